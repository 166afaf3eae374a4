/*
 * A character's card, whose level is read on each access from the game controller's saved prefs,
 * keyed by the character type's name and defaulting to 0.
 */
using UnityEngine;

public class CharacterCard : MonoBehaviour
{
	public PlayerType.CharacterType playerType;

	public int muffinsRequiredToUnlock;

	public int CurrentLevel
	{
		get
		{
			return GamePlayController.Instance.PrefKeeper.GetValueCSPM<int>(this.playerType.ToString(), 0);
		}
	}
}
