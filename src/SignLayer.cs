using UnityEngine;
using UnityEngine.UI;

public class SignLayer : MonoBehaviour
{
	private void Start()
	{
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
