// Stand-in for the game's tutorial overlay: its intro shows for a few seconds, then muffins start.
using System.Collections;
using UnityEngine;

public class TutorialGUIManager : MonoBehaviour
{
	public const float IntroLength = 3f;

	public bool ShowingGUI;

	public void Initialize()
	{
		this.ShowingGUI = true;
		this.gameObject.SetActive(true);
		this.StartCoroutine(this.EndIntroCR());
	}

	private IEnumerator EndIntroCR()
	{
		yield return new WaitForSeconds(IntroLength);
		this.ShowingGUI = false;
		GamePlayController.Handler.StartSpawningMuffins();
		GamePlayController.Instance.ShowItemTutor1();
	}

	public void ShowMuffinsText()
	{
		// this stand-in has no tutorial texts
	}

	public void DeactivateAndDestroy()
	{
		this.ShowingGUI = false;
		Destroy(this.gameObject);
	}
}
