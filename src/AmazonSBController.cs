/*
 * Keeps one persistent controller object that answers integer-coded button and axis queries. Awake
 * publishes the object as Instance only when GConst.AmazonStreamingBox is set, and otherwise
 * destroys its GameObject, so callers must check Instance for null. As shown, the query methods
 * ignore their code and report no press and a zero axis.
 */
using UnityEngine;

public class AmazonSBController : MonoBehaviour
{

	/// <summary>
	/// Axis codes to pass to GetAxis; the button codes below go to GetButtonPressed and
	/// GetButtonUp.
	/// </summary>
	public const int AXIS_STICK_L_X = 0;
	public const int AXIS_STICK_L_Y = 1;
	public const int AXIS_STICK_R_X = 11;
	public const int AXIS_STICK_R_Y = 14;
	public const int AXIS_TRIGGER_L = 23;
	public const int AXIS_TRIGGER_R = 22;

	public const int BUTTON_A = 96;
	public const int BUTTON_B = 97;
	public const int BUTTON_DPAD_CENTER = 23;
	public const int BUTTON_DPAD_DOWN = 20;
	public const int BUTTON_DPAD_LEFT = 21;
	public const int BUTTON_DPAD_RIGHT = 22;
	public const int BUTTON_DPAD_UP = 19;
	public const int BUTTON_SHOULDER_L = 102;
	public const int BUTTON_SHOULDER_R = 103;
	public const int BUTTON_STICK_L = 106;
	public const int BUTTON_STICK_R = 107;
	public const int BUTTON_TRIGGER_L = 104;
	public const int BUTTON_TRIGGER_R = 105;
	public const int BUTTON_X = 99;
	public const int BUTTON_Y = 100;

	private static AmazonSBController _intance;

	private AndroidJavaClass amazonProxy;

	public static AmazonSBController Instance { get { return _intance; } }

	void Awake()
	{
		if (GConst.AmazonStreamingBox)
		{
			DontDestroyOnLoad (this);

			// A later instance that passes the check overwrites this reference.
			_intance = this;
		}
		else
		{
			Destroy (gameObject);
		}
	}

	/// =============================================================================
	/// MARK : ----- Public API Methods -----
	/// =============================================================================
	public bool GetButtonPressed(int keycode)
	{
		return false;
	}
	public bool GetButtonUp(int keycode)
	{
		return false;
	}
	public float GetAxis(int axisCode)
	{
		return 0;
	}
}
