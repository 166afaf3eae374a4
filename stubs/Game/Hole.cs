// Stand-in for a level's pit: an enemy, the player or a muffin falling in reaches the Handler.
using UnityEngine;

public class Hole : MonoBehaviour
{
	private void OnTriggerEnter(Collider other)
	{
		EnemyModel enemy = other.GetComponent<EnemyModel>();
		PlayerController pc = other.GetComponent<PlayerController>();
		MuffinScript muffin = other.GetComponent<MuffinScript>();
		if (!other.gameObject.activeInHierarchy)
		{
			return;
		}
		if (enemy != null)
		{
			GamePlayController.Handler.OnEnemyFallThroughHole(enemy);
		}
		else if (pc != null && pc.Alive)
		{
			GamePlayController.Handler.OnPlayerFallThroughHole(pc, GamePlayController.Instance.GetRndSpawnPosition());
		}
		else if (muffin != null)
		{
			GamePlayController.Handler.OnMuffinFallThroughHole(muffin);
		}
	}
}
