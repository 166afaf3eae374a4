// Stand-in for the game's lava-ball fragments: records the explosion and the velocity it was given.
using UnityEngine;

public class FragmentsBouncer : MonoBehaviour
{
	public int explosions;
	public Vector3 lastVelocity;

	public void ExplodeFragments(Vector3 velocity)
	{
		this.explosions++;
		this.lastVelocity = velocity;
	}
}
