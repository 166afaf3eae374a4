// Stand-in for the game's input: shows or hides the perk button.
using UnityEngine;

public class InputController : MonoBehaviour
{
	public GameObject perkButton;

	public void SetPerkButtonActive(bool active)
	{
		this.perkButton.SetActive(active);
	}
}
