// Stand-in for the game's bull character: a timed rage that reports its progress, blinks, then gives the held character back.
using System.Collections;
using UnityEngine;

public class Bull : PlayerType
{
	public const float RageLength = 5f;

	public PlayerType.CharacterType PreviousPlayerCharacterType;

	public void StartRage(PlayerType.CharacterType previous)
	{
		this.PreviousPlayerCharacterType = previous;
		this.StopAllCoroutines();
		this.StartCoroutine(this.RageCR());
	}

	private IEnumerator RageCR()
	{
		for (float left = RageLength; left > 0; left -= 0.5f)
		{
			GamePlayController.Handler.OnUpdateRageProgressBar(left / RageLength, this);
			yield return new WaitForSeconds(0.5f);
		}
		yield return this.StartCoroutine(GamePlayController.Handler.OnBlinkOneRound(this, 1f));
		GamePlayController.Handler.OnPlayerChangeWeapon((int)this.PreviousPlayerCharacterType, 0);
	}

	public IEnumerator BlinkOneRoundSimple(float blinkLength)
	{
		yield return new WaitForSeconds(blinkLength);
	}
}
