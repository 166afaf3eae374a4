/*
 * Reads int and bool preferences through PrefsWriter and builds preference key names tied to a
 * character slot and player mode. The setter, sync and delete methods have empty bodies. HasKey
 * always returns false.
 */
using UnityEngine;

class iCloudPrefsManager{
	private static bool iCloudAvailable = true;
	
    public static bool ICloudAvailable{
        get{
            return iCloudAvailable;
        }
    }

	public static void SetPlayerPrefsForAllSlotsAndModes()
	{

	}
	
	public static void SetPlayerPrefs(){

	}
	
	private static void SendPlayerPrefs(){

	}
	
	private static void SendPlayerPrefsForSlotAndMode(int slot, int mode){

	}
	
	public static void Synchronize()
	{

	}
		
	public static void SetValueCS<T>(string aPrefName, T aValue, bool playerModeDependent){	

	}
	
	public static void SetValueCS<T>(string aPrefName, T aValue, bool playerModeDependent, int slot, int mode){		
	
	}
	
	public static void SetMaxValue(string key, int value){

	}
	
	public static void SetValue(string key, object aValue)
	{

	}
	
	private static void SetString(string key, string value){
		if(iCloudAvailable){
		}
	}
	
	private static void SetInt(string key, int value){
		if(iCloudAvailable){
		}
	}
	
	private static void SetDouble(string key, double value){
		if(iCloudAvailable){
		}
	}
	
	private static void SetBool(string key, bool value){
		if(iCloudAvailable){
		}
	}
	
	public static int GetInt(string key){
		if(iCloudAvailable){
		}
		// Returns the PrefsWriter value, defaulting to 0, whether or not iCloudAvailable is set.
		return PrefsWriter.GetValue<int>(key, 0);
	}
	
	public static bool HasKey(string key){
		return false;
	}
	
	public static bool GetBool(string key){
		return PrefsWriter.GetValue<bool>(key, false);
	}
	
	public static void GetICloudValueAndSaveInPrefs(string key)
	{
		
	}
	
	
	public static void Delete()
	{

	}
	
	public static string GetName(string aPrefName, bool playerModeDependent)
	{
		if(playerModeDependent)
		{
			// Reads CharacterSlot and PlayerMode, both defaulting to 0. The prefix is joined with
			// no separator, so "Score" with slot 1 and mode 2 gives "ScoreSlot_1_Mode_2".
			return aPrefName+"Slot_"+PrefsWriter.GetValue<int>("CharacterSlot", 0)+"_Mode_"+PrefsWriter.GetValueCS<int>("PlayerMode", 0);
		}else{
			return aPrefName+"Slot_"+PrefsWriter.GetValue<int>("CharacterSlot", 0);
		}
	}
	
	public static string GetName(string aPrefName, int slot, int mode, bool playerModeDependent)
	{
		if(playerModeDependent)
		{
			// Same format with an explicit slot and mode, e.g. "Score", 0, 1 gives
			// "ScoreSlot_0_Mode_1".
			return aPrefName + "Slot_" + slot + "_Mode_" + mode;
		}else{
			return aPrefName + "Slot_" + slot;
		}
	}
}
