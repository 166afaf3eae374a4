// Stand-in for the game's enemy: pooled, placed and activated by the Instantiator; a weapon's hit or a collider reaches the Handler.
using UnityEngine;

public class EnemyModel : MonoBehaviour
{
	public int PoolIndex;

	public bool IsInRageMode;

	public bool IsDead;

	public int direction = 1;

	public float AnimationSpeed = 1f;

	public virtual int XPPoints
	{
		get { return 10; }
	}

	public Animation Anim
	{
		get { return this.GetComponent<Animation>(); }
	}

	public Transform XForm
	{
		get { return this.transform; }
	}

	public virtual int EnemyType()
	{
		return 0;
	}

	protected virtual void Awake()
	{
		this.gameObject.AddComponent<Animation>();
		if (this.GetComponent<Collider>() == null)
		{
			this.gameObject.AddComponent<BoxCollider>();
		}
	}

	/// <summary>
	/// A collider that is a child of a player is the player's weapon; any other collider but the player's turns the enemy.
	/// </summary>
	protected void OnTriggerEnter(Collider other)
	{
		if (!this.gameObject.activeInHierarchy || this.IsDead)
		{
			return;
		}
		Transform parent = other.transform.parent;
		PlayerController owner = parent != null ? parent.GetComponent<PlayerController>() : null;
		if (owner != null && owner.CurrentPlayerType is SnowMan)
		{
			GamePlayController.Handler.OnFreezeEnemy(this, WeaponTable.FROST_LENGTH_YETI[owner.CurrentPlayerType.CharacterLevel], owner);
		}
		else if (owner != null)
		{
			GamePlayController.Handler.OnEnemyReceivedFatalDamage(this, new WeaponTable.AttackInfo { owner = owner });
		}
		else if (other.GetComponent<PlayerController>() == null)
		{
			this.HitCollider();
		}
	}

	protected virtual void HitCollider()
	{
		GamePlayController.Handler.OnEnemyHitCollider(this, -this.direction);
	}

	public virtual void Activate(Vector3 position, int movementDirection)
	{
		this.transform.position = position;
		this.direction = movementDirection;
		this.IsDead = false;
		this.IsInRageMode = false;
		this.AnimationSpeed = GamePlayController.Instance.globalEnemyAnimationSpeed;
		this.gameObject.SetActive(true);
	}

	public void Die(WeaponTable.AttackInfo info)
	{
		this.IsDead = true;
		GamePlayController.Handler.OnEnemyKilled(true, info.owner, this);
		GamePlayController.Handler.OnEnemyDeactivated(this);
	}

	public void SimpleDeactivate()
	{
		this.gameObject.SetActive(false);
	}

	public void ChangeDirectionLocal(int dir)
	{
		this.direction = dir;
	}

	public void RefreshEnemyAnimationSpeed()
	{
		this.AnimationSpeed = GamePlayController.Instance.globalEnemyAnimationSpeed;
	}
}
