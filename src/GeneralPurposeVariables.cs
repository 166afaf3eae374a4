/// <summary>
/// Static flags that outlive scene loads; the main menu reads each skip flag once in Start and
/// clears it there.
/// </summary>
public static class GeneralPurposeVariables
{
	public static bool CanReceiveCloudUpdates;

	public static bool skipToLevelSelectMenuInMainMenu;

	public static bool skipToPrestigeModeSelectInMainMenu;
}
