// Stand-in for the game's loading screen: once the level is loaded it hides itself and tells the Handler to start.
using UnityEngine;

public class LoadingScreen : MonoBehaviour
{
	public void LevelWasLoaded(bool fade)
	{
		this.gameObject.SetActive(false);
		GamePlayController.Handler.ReadyToStartLevel();
	}
}
