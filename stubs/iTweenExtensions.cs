// Stand-in for the project's iTween shortcuts: PunchScale with the arguments in a row.
using UnityEngine;

public static class iTweenExtensions
{
	public static void PunchScale(GameObject target, Vector3 amount, float time, float delay, bool ignoreTimeScale)
	{
		iTween.PunchScale(target, amount, time, delay, ignoreTimeScale);
	}
}
