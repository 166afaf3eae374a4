// Stand-in for the native Android helper that PurchaseAndroid calls by name: records and logs each call, answers unpaid.
using System.Collections.Generic;
using UnityEngine;

namespace com.csharp.message
{
	public class MUtils
	{
		/// <summary>
		/// Each call as "method arg1 arg2 ...".
		/// </summary>
		public static List<string> Calls = new List<string>();

		/// <summary>
		/// What pay and payByThird answer; null answers "Fail". Only a test sets it.
		/// </summary>
		public static string PayAnswer;

		public static int LoginState;
		public static int SimCardType;
		public static int TanChuangState;
		public static int OnLineState;
		public static int AboutGame;
		public static int MoreGame;

		private static MUtils instance = new MUtils();

		public static MUtils getInstance()
		{
			return instance;
		}

		public static void Reset()
		{
			Calls.Clear();
			PayAnswer = null;
			LoginState = 0;
			SimCardType = 0;
			TanChuangState = 0;
			OnLineState = 0;
			AboutGame = 0;
			MoreGame = 0;
		}

		private static void Record(params object[] call)
		{
			string line = string.Join(" ", call);
			Calls.Add(line);
			Debug.Log("MUtils " + line);
		}

		public void pay(string objName, string callbackName, string index)
		{
			Record("pay", objName, callbackName, index);
			EngineLoop.UnitySendMessage(objName, callbackName, PayAnswer ?? "Fail");
		}

		public void payByThird(string objName, string callbackName, string index)
		{
			Record("payByThird", objName, callbackName, index);
			EngineLoop.UnitySendMessage(objName, callbackName, PayAnswer ?? "Fail");
		}

		public void qqLogin()
		{
			Record("qqLogin");
		}

		public void weixinLogin()
		{
			Record("weixinLogin");
		}

		public void youkeLogin()
		{
			Record("youkeLogin");
		}

		public void logout()
		{
			Record("logout");
		}

		public void exitGame()
		{
			Record("exitGame");
		}

		public void moreGame()
		{
			Record("moreGame");
		}

		public void sendUmengEvent(int index, string ext0, string ext1, string ext2)
		{
			Record("sendUmengEvent", index, ext0, ext1, ext2);
		}

		public void setLevelState(int state, string levelId)
		{
			Record("setLevelState", state, levelId);
		}

		public void PayEvent(int index)
		{
			Record("PayEvent", index);
		}

		public void ShowBanner(bool enable)
		{
			Record("ShowBanner", enable);
		}

		public void ShowNative(bool enable)
		{
			Record("ShowNative", enable);
		}

		public void NewRequestExchangeCode(string objName, string callbackName, string code)
		{
			Record("NewRequestExchangeCode", objName, callbackName, code);
		}

		public int getLoginState()
		{
			return LoginState;
		}

		public int getSimCardType()
		{
			return SimCardType;
		}

		public int getTanChuangState()
		{
			return TanChuangState;
		}

		public int getOnLineState()
		{
			return OnLineState;
		}

		public int showAboutGame()
		{
			return AboutGame;
		}

		public int showMoreGame()
		{
			return MoreGame;
		}
	}
}
