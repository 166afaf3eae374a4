// Stand-in for the game's beanstalk level modules: counts the resets to the first module.
using UnityEngine;

public class LevelModuleController : MonoBehaviour
{
	public int resets;

	public void ResetToInitialState()
	{
		this.resets++;
	}
}
