// Stand-in for the game's portal (portal level): the player entering it reaches the Handler unless it is cooling down.
using UnityEngine;

public class Portal : MonoBehaviour
{
	public const float DeactivationTime = 2f;

	public Portal destinationPortal;

	private float activeAgainAt;

	public bool CoolingDown
	{
		get { return Time.time < this.activeAgainAt; }
	}

	public void StartDeactivationTimer()
	{
		this.activeAgainAt = Time.time + DeactivationTime;
	}

	private void OnTriggerEnter(Collider other)
	{
		PlayerController pc = other.GetComponent<PlayerController>();
		if (pc != null && !this.CoolingDown)
		{
			GamePlayController.Handler.OnPlayerEnterPortal(pc, this);
		}
	}
}
