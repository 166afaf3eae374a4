/*
 * Holds inspector references to a popup's three buttons and its text.
 */
using UnityEngine;

public class PopUpScreenshotsLevels : MonoBehaviour
{
	public Button buttonDismissPopup;

	public Button buttonGetFullVersion;

	public Button buttonUnlockAllLevels;

	public CustomText buyLevelsText;
}
