// Stand-in for the game's muffin: a pooled pickup whose trigger with the player reaches the Handler.
using UnityEngine;

public class MuffinScript : MonoBehaviour
{
	public int PoolIndex;

	private void Awake()
	{
		this.gameObject.AddComponent<BoxCollider>();
	}

	private void OnTriggerEnter(Collider other)
	{
		PlayerController pc = other.GetComponent<PlayerController>();
		if (pc != null && this.gameObject.activeInHierarchy)
		{
			GamePlayController.Handler.OnPlayerTouchedMuffin(pc, this);
		}
	}
}
