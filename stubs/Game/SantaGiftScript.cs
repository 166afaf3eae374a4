// Stand-in for the game's Santa gift (Christmas level): the player touching it reaches the Handler; keeps its carrier.
using UnityEngine;

public class SantaGiftScript : MonoBehaviour
{
	public PlayerController Carrier;

	private void OnTriggerEnter(Collider other)
	{
		PlayerController pc = other.GetComponent<PlayerController>();
		if (pc != null && this.Carrier == null)
		{
			GamePlayController.Handler.OnPlayerTouchedGift(pc, this);
		}
	}

	public void SetCarrier(PlayerController pc)
	{
		this.Carrier = pc;
	}

	public void MakeInvisible(bool invisible)
	{
		// this stand-in has no sprite to hide
	}
}
