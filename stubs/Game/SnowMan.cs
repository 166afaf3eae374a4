// Stand-in for the game's snowman character: records the ice walls and ice cubes it is asked to make.
using UnityEngine;

public class SnowMan : PlayerType
{
	public int iceWalls;
	public Vector3 lastIceWall;
	public EnemyModel frozenEnemy;
	public float frostLength;
	public bool largeCube;

	/// <summary>The snowman's special attack (typed command while it is the current character).</summary>
	public void BuildIceWall()
	{
		if (this.gameObject.activeInHierarchy)
		{
			PlayerController owner = this.transform.parent.GetComponent<PlayerController>();
			GamePlayController.Handler.OnSpawnIceWall(owner.XForm.position, this.CharacterLevel, owner);
		}
	}

	public void SpawnIceWall(Vector3 position, int lvl)
	{
		this.iceWalls++;
		this.lastIceWall = position;
	}

	public void SpawnLargeIceCube(EnemyModel enemy, float len, PlayerController owner)
	{
		this.Freeze(enemy, len, true);
	}

	public void SpawnSmallIceCube(EnemyModel enemy, float len, PlayerController owner)
	{
		this.Freeze(enemy, len, false);
	}

	private void Freeze(EnemyModel enemy, float len, bool large)
	{
		this.frozenEnemy = enemy;
		this.frostLength = len;
		this.largeCube = large;
	}
}
