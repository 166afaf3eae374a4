// Stand-in for the game's spawner: makes the enemy and muffin pools, spawns over time through the Handler, records texts and effects.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Instantiator : MonoBehaviour
{
	public const int EnemyPoolSize = 6;

	public const int MuffinPoolSize = 5;

	public static Instantiator Instance;

	public List<EnemyModel>[] enemyPools;

	public List<EnemyModel> activeEnemies = new List<EnemyModel>();

	public ObjectPool<MuffinScript>[] muffinPools;

	public ItemList<MuffinSpawnPoint> muffinSpawnPositions = new ItemList<MuffinSpawnPoint>();

	public MuffinSpawnPoint CurrentMuffinSpawnPoint;

	public Vector3[] enemySpawnPositions = new Vector3[] { new Vector3(-8f, 4f, 0f), new Vector3(0f, 8f, 0f), new Vector3(8f, 4f, 0f) };

	public bool ResetEnemySpawner;

	public bool StartedSpawningEnemies;

	public int lastScore;

	public int starsHitEffects;

	private void Awake()
	{
		Instance = this;
		this.muffinSpawnPositions.Items.AddRange(this.GetComponentsInChildren<MuffinSpawnPoint>(true));
		this.enemyPools = new List<EnemyModel>[] { this.CreateEnemies<EnemySmall>(), this.CreateEnemies<EnemyLarge>(), this.CreateEnemies<EnemyFlying>(), this.CreateEnemies<EnemyLavaBall>() };
		List<MuffinScript> muffins = this.CreateObjects<MuffinScript>("Muffin", MuffinPoolSize);
		for (int i = 0; i < muffins.Count; i++)
		{
			muffins[i].PoolIndex = i;
		}
		this.muffinPools = new ObjectPool<MuffinScript>[] { new ObjectPool<MuffinScript>(muffins) };
	}

	private List<EnemyModel> CreateEnemies<T>() where T : EnemyModel
	{
		List<EnemyModel> pool = new List<EnemyModel>();
		foreach (T enemy in this.CreateObjects<T>(typeof(T).Name, EnemyPoolSize))
		{
			enemy.PoolIndex = pool.Count;
			pool.Add(enemy);
		}
		return pool;
	}

	private List<T> CreateObjects<T>(string prefix, int count) where T : Component
	{
		List<T> objects = new List<T>();
		for (int i = 0; i < count; i++)
		{
			GameObject go = new GameObject(prefix + "_" + i);
			go.transform.SetParent(this.transform, false);
			objects.Add(go.AddComponent<T>());
			go.SetActive(false);
		}
		return objects;
	}

	/// <summary>
	/// Every delay seconds, while fewer than max enemies are active, spawns a free enemy of the level's kind through the Handler.
	/// </summary>
	public IEnumerator SpawnEnemiesCR(int max, float delay)
	{
		this.StartedSpawningEnemies = true;
		int spawned = 0;
		while (true)
		{
			yield return new WaitForSeconds(delay);
			if (this.ResetEnemySpawner)
			{
				this.ResetEnemySpawner = false;
				spawned = 0;
			}
			if (this.activeEnemies.Count < max && !GamePlayController.Handler.ShouldNOTSpawnNewEnemies())
			{
				int level = GamePlayController.Instance.LEVEL_ACTUALLY_LOADED;
				int type = level == 11 ? 2 : level == 10 ? (spawned % 2) * 3 : (spawned % 3 == 2 ? 1 : 0);
				int index = this.enemyPools[type].FindIndex(e => !e.gameObject.activeSelf);
				if (index >= 0)
				{
					spawned++;
					GamePlayController.Handler.OnInstantiatorSpawnedEnemy(type, index, Random.Range(0, this.enemySpawnPositions.Length), false);
				}
			}
		}
	}

	/// <summary>
	/// Spawn point indices outside the table are drawn at random; enemies from the right-hand point walk left.
	/// </summary>
	public int GetSpawnPointIndexAndMovementDirection(int spawnPointIndex, out int movementDirection)
	{
		if (spawnPointIndex < 0 || spawnPointIndex >= this.enemySpawnPositions.Length)
		{
			spawnPointIndex = Random.Range(0, this.enemySpawnPositions.Length);
		}
		movementDirection = spawnPointIndex == this.enemySpawnPositions.Length - 1 ? -1 : 1;
		return spawnPointIndex;
	}

	public void SpawnEnemySimple(int enemyType, int enemyPoolIndex, int poolIndex, int movementDirection, bool angry)
	{
		EnemyModel enemy = this.enemyPools[enemyType][enemyPoolIndex];
		if (!this.activeEnemies.Contains(enemy))
		{
			this.activeEnemies.Add(enemy);
		}
		enemy.Activate(this.enemySpawnPositions[poolIndex], movementDirection);
		if (angry)
		{
			GamePlayController.Handler.OnEnemyInRageMode(enemyType, enemyPoolIndex);
		}
	}

	public void SpawnMuffin(int type, int poolIndex, float x, float y, float z)
	{
		MuffinScript muffin = this.muffinPools[type].objects[poolIndex];
		muffin.transform.position = new Vector3(x, y, z);
		muffin.gameObject.SetActive(true);
	}

	public void DeactivateMuffin(int poolIndex)
	{
		this.muffinPools[0].objects[poolIndex].gameObject.SetActive(false);
	}

	public void SpawnScoreText(Vector3 position, int score)
	{
		this.lastScore = score;
	}

	public void SpawnFloatingText(Vector3 position, string text)
	{
		// this stand-in has no floating texts
	}

	public void SpawnStarsHitEffect(Vector3 position, bool fromLeft)
	{
		this.starsHitEffects++;
	}
}
