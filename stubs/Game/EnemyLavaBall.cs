// Stand-in for the game's lava ball (pool 3): hitting a collider explodes it into its fragments through the Handler.
using UnityEngine;

public class EnemyLavaBall : EnemyModel
{
	public FragmentsBouncer fragmentsBouncer;

	public CharacterController CharacterController
	{
		get { return this.GetComponent<CharacterController>(); }
	}

	public override int EnemyType()
	{
		return 3;
	}

	protected override void Awake()
	{
		this.gameObject.AddComponent<CharacterController>();
		base.Awake();
		GameObject fragments = new GameObject(this.name + "_Fragments");
		fragments.transform.SetParent(this.transform, false);
		this.fragmentsBouncer = fragments.AddComponent<FragmentsBouncer>();
		fragments.SetActive(false);
	}

	protected override void HitCollider()
	{
		GamePlayController.Handler.OnLavaBallExplode(this);
	}
}
