/*
 * Forwards login button presses to PurchaseAndroid and runs the log-out confirmation. QuitQQ opens
 * the confirmation and hides the main menu. OK logs out after resetting the login state, music and
 * m_zhuxiaoGameObj, while Cancel closes the confirmation and brings the menu back.
 */
using UnityEngine;

public class TencentLogin : MonoBehaviour
{
	public GameObject m_quitObj;

	public GameObject m_firstObj;

	private void Start()
	{
	}

	public void QQLogin()
	{
		PurchaseAndroid.getInstance().QQlogin();
	}

	public void WXLogin()
	{
		PurchaseAndroid.getInstance().WXLogin();
	}

	public void YouKeLogin()
	{
		PurchaseAndroid.getInstance().YoukeLogin();
	}

	public void QuitQQ()
	{
		this.m_quitObj.SetActive(true);
		MainMenuView.Instance.ShowMainMenu(false);
	}

	public void OK()
	{
		this.m_quitObj.SetActive(false);
		MainMenuView.Instance.SetQQLoginState(true);
		MainMenuView.Instance.ShowMainMenu(false);
		MainMenuView.Instance.musicManager.StopMusic();
		MainMenuView.Instance.m_zhuxiaoGameObj.SetActive(false);
		PurchaseAndroid.getInstance().LoginOut();
	}

	public void Cancel()
	{
		this.m_quitObj.SetActive(false);
		MainMenuView.Instance.ShowMainMenu(true);
	}

	public void FirstOk()
	{
		this.m_firstObj.SetActive(false);
		// Closes the first-run panel and starts the main menu.
		MainMenuView.Instance.StartInMainMenu();
	}
}
