// Stand-in for the game's lava boss: laughs and counts muffins; lava balls thrown on its head kill it, which reaches the Handler.
using UnityEngine;

public class DiabloController : MonoBehaviour
{
	public int health = 3;

	public bool IsDead;

	public int laughs;

	public int muffinsPicked;

	public void StartLaughing()
	{
		this.laughs++;
	}

	public void OneMuffinWasPicked()
	{
		this.muffinsPicked++;
	}

	public void ThrowABallOnBossHead()
	{
		this.health--;
		if (this.health <= 0)
		{
			this.Die();
		}
	}

	public void Die()
	{
		if (!this.IsDead)
		{
			this.IsDead = true;
			GamePlayController.Handler.OnLavaBossKilled();
		}
	}
}
