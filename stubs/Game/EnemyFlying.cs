// Stand-in for the game's flying enemy (pool 2): tells the Handler when it takes off; its update loop runs while it is active.
using System.Collections;
using UnityEngine;

public class EnemyFlying : EnemyModel
{
	public override int EnemyType()
	{
		return 2;
	}

	public override void Activate(Vector3 position, int movementDirection)
	{
		base.Activate(position, movementDirection);
		GamePlayController.Handler.OnFlyEnabled(this);
	}

	public IEnumerator UpdateCR()
	{
		while (this.gameObject.activeInHierarchy)
		{
			yield return null;
		}
	}
}
