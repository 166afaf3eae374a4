/*
 * Bridges the game to a Java-side object on Android. Each call builds an AndroidJavaClass for
 * m_packageName, gets an instance through the static method named by m_getObjFunname, and calls a
 * named Java method on it. A purchase stores the index and callbacks on this object, then passes a
 * game object name and "payCallBack" to Java. payCallBack later sends the reply string to the
 * matching callback. Query methods turn Java int replies into bools or into the static fields
 * m_simType, m_showVipState and m_onLineState. The constructor registers itself as the shared
 * instance and fills a fixed table of eight price/point pairs.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
public class PurchaseAndroid {

	/// <summary>
	/// Set by the constructor and by getInstance; each new PurchaseAndroid replaces it.
	/// </summary>
	private static PurchaseAndroid m_purchaseInstance;

	/// <summary>
	/// Only one set of callbacks is held, so a second purchase before the reply overwrites the
	/// first one's callbacks and index.
	/// </summary>
	private callFun m_payFailed;
	private callFun m_paySuccess;
	private callFun m_paySuccess3;

    /// <summary>
    /// Sent back to whichever callback fires, as text.
    /// </summary>
    private int m_payIndex = 0;

    public static bool m_showVipState = false;

	/// <summary>
	/// Used by every Java call here. Because these are public and static, they can be changed
	/// before calls are made.
	/// </summary>
	public static string m_packageName = "com.csharp.message.MUtils";
	public static string m_getObjFunname = "getInstance";
	public static string m_funName = "pay";

	List<PayInf>  m_payInfList;
	public static bool m_onLineState = true;
	/// <summary>
	/// index must be 0–7 for the eight entries, or List throws ArgumentOutOfRangeException.
	/// </summary>
	public PayInf getPayInfByIndex(int index) {
		return m_payInfList [index];
	}

	public string getVersonName(){
		// m_showVipState is filled by getTanChuangState, so that call must come first for this
		// result to reflect Java.
		if (m_showVipState) {
			return "NoTip";
		}

		return "hasTip";
	}
	public bool getShowAboutState(){
		AndroidJavaClass jc = new AndroidJavaClass(m_packageName);
		AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
		// Only a reply of exactly 1 gives true; any other value gives false.
		int ret = jo.Call<int>("showAboutGame");
		if (ret == 1) {
			return true;
		}
		return false;
	}

    /// <summary>
    /// Raw integer from getSimCardType, stored without interpretation.
    /// </summary>
    public static int m_simType;

    public static bool gIsQQJingPin;

    public static bool gIsThirdPay;

    /// <summary>
    /// Makes this object the shared instance, so creating another one redirects getInstance.
    /// </summary>
    public PurchaseAndroid()
    {
        m_payIndex = 0;
        m_purchaseInstance = this;
        m_payInfList = new List<PurchaseAndroid.PayInf>();

        // The first argument goes to priceNum and the second to pointNum.
        PurchaseAndroid.PayInf payInf1 = new PurchaseAndroid.PayInf("1", "2");
        m_payInfList.Add(payInf1);

        PurchaseAndroid.PayInf payInf2 = new PurchaseAndroid.PayInf("2", "5");
        m_payInfList.Add(payInf2);

        PurchaseAndroid.PayInf payInf3 = new PurchaseAndroid.PayInf("4", "10");
        m_payInfList.Add(payInf3);

        PurchaseAndroid.PayInf payInf4 = new PurchaseAndroid.PayInf("6", "15");
        m_payInfList.Add(payInf4);

        PurchaseAndroid.PayInf payInf5 = new PurchaseAndroid.PayInf("8", "20");
        m_payInfList.Add(payInf5);

        PurchaseAndroid.PayInf payInf6 = new PurchaseAndroid.PayInf("10", "25");
        m_payInfList.Add(payInf6);

        PurchaseAndroid.PayInf payInf7 = new PurchaseAndroid.PayInf("15", "40");
        m_payInfList.Add(payInf7);

        PurchaseAndroid.PayInf payInf8 = new PurchaseAndroid.PayInf("20", "60");
        m_payInfList.Add(payInf8);
    }

	public bool getShowMoreGameState(){
		AndroidJavaClass jc = new AndroidJavaClass(m_packageName);
		AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
		int ret = jo.Call<int>("showMoreGame");
		if (ret == 1) {
			return true;
		}
		return false;
	}
	public bool getLoginState(){
	
		AndroidJavaClass jc = new AndroidJavaClass(m_packageName);
		AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
		int ret =  jo.Call<int>("getLoginState");
		Debug.Log("getLoginState s value = "+ret);
		if (ret == 1) {
			return true;
		}
		return false;
	}
	public void getSimCardType(){

		AndroidJavaClass jc = new AndroidJavaClass(m_packageName);
		AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
		int ret =  jo.Call<int>("getSimCardType");
		// The result goes only into the static m_simType; nothing is returned.
		m_simType = ret;
	}

	public void getTanChuangState(){
		AndroidJavaClass jc = new AndroidJavaClass(m_packageName);
		AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
		int ret =  jo.Call<int>("getTanChuangState");
		if (ret == 1) {
			m_showVipState = true;
		} else {
			m_showVipState = false;
		}
	}

	public void getOnLineState(){
		AndroidJavaClass jc = new AndroidJavaClass(m_packageName);
		AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
		int ret =  jo.Call<int>("getOnLineState");
		if (ret == 1) {
			m_onLineState = true;
		}
		else
		{
			m_onLineState = false;
		}

	}
	public static bool gLoginSuccess;

	private bool m_isLianTong;

	public bool getIsLianTong(){
		// Always returns false, whatever the field held before.
		m_isLianTong = false;
		return m_isLianTong;
	}

	/// <summary>
	/// Creates the instance on first use.
	/// </summary>
	public static PurchaseAndroid getInstance() {
		if (null != m_purchaseInstance) {
			return m_purchaseInstance;
		}
		m_purchaseInstance = new PurchaseAndroid ();
		return m_purchaseInstance;
	}



	public void ExchageCode(string gameObjName,string functionName,string exCode){
		AndroidJavaClass jc = new AndroidJavaClass(m_packageName);
		AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
		jo.Call("NewRequestExchangeCode",gameObjName,functionName,exCode);
	}

	public void purchase(int index, string objName,callFun paySuccess, callFun paySuccess3, callFun payFailed){
		Debug.Log("PurchaseAndroid purchase");
        m_payIndex = index;
        // Concatenation turns the int into text, e.g. 3 becomes "3".
        string strIndex = string.Empty + m_payIndex;
        m_paySuccess = paySuccess;
        m_paySuccess3 = paySuccess3;
        m_payFailed = payFailed;
		AndroidJavaClass jc = new AndroidJavaClass(m_packageName);
		AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
        // Java receives the target object name, the method name "payCallBack" and the index as
        // text.
        jo.Call(m_funName, objName, "payCallBack", strIndex);
		
	}

	/// <summary>
	/// m_paySuccess3 is not set here, so a "Success3" reply runs whatever callback an earlier
	/// purchase call stored.
	/// </summary>
	public void purchaseThird(int index, string objName,callFun paySuccess, callFun payFailed){
		Debug.Log("PurchaseAndroid purchase");
		m_payIndex = index;
		string strIndex = string.Empty + m_payIndex;
		m_paySuccess = paySuccess;
		m_payFailed = payFailed;

        string payMethod = "payByThird";
		
		AndroidJavaClass jc = new AndroidJavaClass(m_packageName);
		AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
        jo.Call(payMethod, objName, "payCallBack", strIndex);
		
	}

	public void payCallBack(string end){
		Debug.Log("purchase callback = "+end);
		// "Success" and "Success3" pick their own callbacks; any other string, null included, goes
		// to m_payFailed. The stored index is sent in each case.
		if("Success".Equals(end)) {
			m_paySuccess(string.Empty + m_payIndex);
		} else if ("Success3".Equals(end)) {
            m_paySuccess3(string.Empty + m_payIndex);
        }else{
			m_payFailed(string.Empty + m_payIndex);
		}
	}

	public void qqLogin(){
		AndroidJavaClass jc = new AndroidJavaClass(m_packageName);
		AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
		jo.Call("qqLogin");
	}
	public void weixinLogin(){
		AndroidJavaClass jc = new AndroidJavaClass(m_packageName);
		AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
		jo.Call("weixinLogin");
	}

	public void youkeLogin(){
		AndroidJavaClass jc = new AndroidJavaClass(m_packageName);
		AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
		jo.Call("youkeLogin");
	}

	public void ExitGame(){
		AndroidJavaClass jc = new AndroidJavaClass(m_packageName);
		AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
		jo.Call("exitGame");
	}

	public void LoginOut(){
		// The flag is cleared before Java is asked to log out.
		gLoginSuccess = false;
		AndroidJavaClass jc = new AndroidJavaClass(m_packageName);
		AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
		jo.Call("logout");
	}

	public void MoreGames(){
		AndroidJavaClass jc = new AndroidJavaClass(m_packageName);
		AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
		jo.Call("moreGame");
	}

	public void SendEevent(int index,string ext0 = "",string ext1 = "",string ext2 = ""){
		AndroidJavaClass jc = new AndroidJavaClass(m_packageName);
		AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
		// Passes the index and three extra strings, which default to empty.
		jo.Call("sendUmengEvent",index,ext0,ext1,ext2);
	}

	public void SetLevelState(int state,string levelId){
		AndroidJavaClass jc = new AndroidJavaClass(m_packageName);
		AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
		jo.Call("setLevelState",state,levelId);
	}
	
	public void PayEvent(int index){
		AndroidJavaClass jc = new AndroidJavaClass(m_packageName);
		AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
		jo.Call ("PayEvent", index);
	}

	public void QQlogin(){
		AndroidJavaClass jc = new AndroidJavaClass(m_packageName);
		AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
		jo.Call ("qqLogin");
	}
	public void WXLogin(){
		AndroidJavaClass jc = new AndroidJavaClass(m_packageName);
		AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
		jo.Call ("weixinLogin");
	}
	public void YoukeLogin(){
		AndroidJavaClass jc = new AndroidJavaClass(m_packageName);
		AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
		jo.Call ("youkeLogin");
	}
	public void ShowBanner(bool enable){
		AndroidJavaClass jc = new AndroidJavaClass(m_packageName);
		AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
		jo.Call("ShowBanner",enable);
		
	}
	
	public void ShowCP(bool enable){
        // Only logs an error; nothing is sent to Java.
        Debug.LogError("ShowCP ShowCP ShowCP ShowCP ShowCP");
	}
	
	public void ShowNative(bool enable){
		AndroidJavaClass jc = new AndroidJavaClass(m_packageName);
		AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
		jo.Call("ShowNative",enable);
	}
	
	/// <summary>
	/// Holds a price and a point count as strings.
	/// </summary>
	public class PayInf{
		public string priceNum;
		public string pointNum;
		public PayInf(string pN, string tN){
			priceNum = pN;
			pointNum = tN;
		}
	}
}
