// Stand-in for the game's Dracula (Halloween level): appears when asked; a player's death ends the appearance.
using UnityEngine;

public class DraculaController : MonoBehaviour
{
	public bool Showing;
	public int timesShown;

	public void ShowDracula()
	{
		this.Showing = true;
		this.timesShown++;
	}

	public void PlayerDiedWhileAnimating()
	{
		this.Showing = false;
	}
}
