// Stand-in for the iTween tweening library: ScaleTo and PunchScale on a coroutine, the newer tween of a kind replacing the older on its object.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	private string kind;

	private Vector3 startScale;

	public static void ScaleTo(GameObject target, Vector3 scale, float time, bool ignoreTimeScale, GameObject onCompleteTarget, string onComplete)
	{
		iTween tween = Begin(target, "scale");
		tween.StartCoroutine(tween.Scale(scale, time, ignoreTimeScale, onCompleteTarget, onComplete));
	}

	public static void PunchScale(GameObject target, Vector3 amount, float time, float delay, bool ignoreTimeScale)
	{
		iTween tween = Begin(target, "punchscale");
		tween.StartCoroutine(tween.Punch(amount, time, delay, ignoreTimeScale));
	}

	private static iTween Begin(GameObject target, string kind)
	{
		foreach (iTween old in target.GetComponents<iTween>())
		{
			if (old.kind == kind)
			{
				old.StopAllCoroutines();
				if (kind == "punchscale")
				{
					target.transform.localScale = old.startScale;
				}
				Object.Destroy(old);
				old.kind = null;
			}
		}
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.startScale = target.transform.localScale;
		return tween;
	}

	private static float Delta(bool ignoreTimeScale)
	{
		return ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
	}

	private IEnumerator Scale(Vector3 scale, float time, bool ignoreTimeScale, GameObject onCompleteTarget, string onComplete)
	{
		for (float t = 0f; t < time; t += Delta(ignoreTimeScale))
		{
			// The scale moves linearly in time, unlike iTween, whose ScaleTo eases by default.
			this.transform.localScale = Vector3.Lerp(this.startScale, scale, t / time);
			yield return null;
		}
		this.transform.localScale = scale;
		Object.Destroy(this);
		if (onCompleteTarget)
		{
			onCompleteTarget.SendMessage(onComplete);
		}
	}

	private IEnumerator Punch(Vector3 amount, float time, float delay, bool ignoreTimeScale)
	{
		for (float t = 0f; t < delay; t += Delta(ignoreTimeScale))
		{
			yield return null;
		}
		for (float t = 0f; t < time; t += Delta(ignoreTimeScale))
		{
			float wave = (float)System.Math.Sin(t / time * System.Math.PI * 4) * (1f - t / time);
			this.transform.localScale = this.startScale + amount * wave;
			yield return null;
		}
		this.transform.localScale = this.startScale;
		Object.Destroy(this);
	}
}
