/*
 * Shows a once-a-day sign-in layer. Start hides it when the saved sign day and month match today.
 * AddPoint grants the buff, records today's date and saves it under "songBingBuff".
 */
using UnityEngine;
using UnityEngine.UI;

public class SignLayer : MonoBehaviour
{
	private void Start()
	{
		int day = ToolsFun.GetInstance().GetDay();
		int month = ToolsFun.GetInstance().GetMonth();
		if (ToolsFun.GetInstance().GetSignDay() == day && ToolsFun.GetInstance().GetSignMonth() == month)
		{
			base.gameObject.SetActive(false);
		}
	}

	public void AddPoint()
	{
		base.gameObject.SetActive(false);
		ToolsFun.GetInstance().SetSongBingBuff(1);
		int day = ToolsFun.GetInstance().GetDay();
		int month = ToolsFun.GetInstance().GetMonth();
		ToolsFun.GetInstance().SetSignDay(day);
		ToolsFun.GetInstance().SetSignMonth(month);
		ToolsFun.GetInstance().SaveCurrentTimeData("songBingBuff");
	}
}
