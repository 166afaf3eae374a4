// Stand-in for the game's tutorial overlay: its intro shows for a few seconds, then muffins start; later texts are flags.
using System.Collections;
using UnityEngine;

public class TutorialGUIManager : MonoBehaviour
{
	public const float IntroLength = 3f;

	public bool ShowingGUI;
	public bool muffinsTextShown;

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
		this.muffinsTextShown = true;
	}

	public void DeactivateAndDestroy()
	{
		this.ShowingGUI = false;
		Destroy(this.gameObject);
	}
}
