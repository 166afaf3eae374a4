// Stand-in for the game's camera: zoom (restored from the saved value), pause-menu state and the shakes asked of it.
using UnityEngine;

public class CameraController : MonoBehaviour
{
	public float ZoomInPercent = 0.5f;
	public bool inPauseMenu;
	public int shakes;
	public Vector2 lastShake;
	public bool lastShakeVertical;

	private void Start()
	{
		this.ZoomInPercent = PrefsWriter.GetValueCSPM("ZoomValue_" + GamePlayController.Instance.LEVEL_ACTUALLY_LOADED, this.ZoomInPercent);
	}

	public void EnterPauseMenu(bool enter)
	{
		this.inPauseMenu = enter;
	}

	public void StartShaker(Vector2 shakeData)
	{
		this.Shake(shakeData, false);
	}

	public void StartVerticalShaker(Vector2 shakeData)
	{
		this.Shake(shakeData, true);
	}

	private void Shake(Vector2 shakeData, bool vertical)
	{
		this.shakes++;
		this.lastShake = shakeData;
		this.lastShakeVertical = vertical;
	}
}
