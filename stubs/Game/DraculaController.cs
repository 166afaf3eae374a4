// Stand-in for the game's Dracula (Halloween level): counts the times it is asked to appear.
using UnityEngine;

public class DraculaController : MonoBehaviour
{
	public int timesShown;

	public void ShowDracula()
	{
		this.timesShown++;
	}

	public void PlayerDiedWhileAnimating()
	{
		// this stand-in has no appearance to end
	}
}
