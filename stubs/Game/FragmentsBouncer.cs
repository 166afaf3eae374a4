// Stand-in for the game's lava-ball fragments: the explosion asked of them shows nothing.
using UnityEngine;

public class FragmentsBouncer : MonoBehaviour
{
	public void ExplodeFragments(Vector3 velocity)
	{
		// this stand-in has no fragments to throw
	}
}
