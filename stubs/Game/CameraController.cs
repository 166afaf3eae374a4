// Stand-in for the game's camera: its zoom, restored from the saved value; pause-menu moves and shakes show nothing.
using UnityEngine;

public class CameraController : MonoBehaviour
{
	public float ZoomInPercent = 0.5f;

	private void Start()
	{
		this.ZoomInPercent = PrefsWriter.GetValueCSPM("ZoomValue_" + GamePlayController.Instance.LEVEL_ACTUALLY_LOADED, this.ZoomInPercent);
	}

	public void EnterPauseMenu(bool enter)
	{
		// this stand-in has no pause-menu view
	}

	public void StartShaker(Vector2 shakeData)
	{
		// this stand-in has no camera shake
	}

	public void StartVerticalShaker(Vector2 shakeData)
	{
		// this stand-in has no camera shake
	}
}
