/*
 * Holds a level's layout objects and hands itself to GamePlayController.Handler once in Start,
 * which relies on Handler having been set in Awake.
 */
using UnityEngine;

public class LevelSetUp : MonoBehaviour
{
	public GameObject easyLevelLayout;

	public GameObject hardLevelLayout;

	public GameObject ropeOverPit;

	private void Start()
	{
		GamePlayController.Handler.OnLevelSetupReady(this);
	}
}
