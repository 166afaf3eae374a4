// Stand-in for the game's muffin spawn point (named "MuffinSpawnPoint_<n>", a child of the Instantiator): picks the next point.
using UnityEngine;

public class MuffinSpawnPoint : MonoBehaviour
{
	public float spawnPointRadius = 1f;

	/// <summary>
	/// Another of the Instantiator's points at random (this one only when it is the only point).
	/// </summary>
	public MuffinSpawnPoint GetNextSpawnPoint(int difficulty)
	{
		ItemList<MuffinSpawnPoint> points = Instantiator.Instance.muffinSpawnPositions;
		return points[(points.Items.IndexOf(this) + Random.Range(1, points.Items.Count)) % points.Items.Count];
	}
}
