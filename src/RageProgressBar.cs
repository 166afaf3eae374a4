/*
 * Keeps the last value passed to UpdateProgressBar in progress.
 */
using UnityEngine;

public class RageProgressBar : MonoBehaviour
{
	public float progress;

	public void UpdateProgressBar(float value)
	{
		this.progress = value;
	}
}
