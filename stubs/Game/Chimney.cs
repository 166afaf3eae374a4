// Stand-in for the chimney of the Christmas level (on gc.Chimney): the player entering it while it is open reaches the Handler.
using UnityEngine;

public class Chimney : MonoBehaviour
{
	private void OnTriggerEnter(Collider other)
	{
		PlayerController pc = other.GetComponent<PlayerController>();
		if (pc != null && this.gameObject.activeInHierarchy)
		{
			GamePlayController.Handler.OnPlayerEnterChimney(pc);
		}
	}
}
