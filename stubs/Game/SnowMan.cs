// Stand-in for the game's snowman character: its special attack asks the Handler for an ice wall; no walls or ice cubes are made.
using UnityEngine;

public class SnowMan : PlayerType
{
	/// <summary>
	/// The snowman's special attack (typed command while it is the current character).
	/// </summary>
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
		// this stand-in has no ice walls
	}

	public void SpawnLargeIceCube(EnemyModel enemy, float len, PlayerController owner)
	{
		// this stand-in has no ice cubes
	}

	public void SpawnSmallIceCube(EnemyModel enemy, float len, PlayerController owner)
	{
		// this stand-in has no ice cubes
	}
}
