// Stand-in for the game's rolling pumpkin (Halloween level): hitting the player or a collider reaches the Handler.
using UnityEngine;

public class Pumpkin : MonoBehaviour
{
	public float direction = 1f;

	private void OnTriggerEnter(Collider other)
	{
		PlayerController pc = other.GetComponent<PlayerController>();
		if (pc != null)
		{
			GamePlayController.Handler.OnPumkinHitPlayer(pc, this);
		}
		else
		{
			GamePlayController.Handler.OnPumpkinHitCollider(this, -this.direction);
		}
	}

	public void ChangeDirectionLocal(float newDirection)
	{
		this.direction = newDirection;
	}
}
