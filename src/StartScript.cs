/*
 * Starts the game half a second after launch and loads the main scene additively. On a first run
 * it shows the tutorial intro; otherwise it goes to the last played level or the menu. It also
 * fades in the corner graphics.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class StartScript : MonoBehaviour
{
	public GameObject camGroup;

	public TutorialScreenIntro TutorialScreenIntro;

	public Camera cam;

	public Color colorMain;

	public Color colorTutorial;

	public Color colorblack;

	public Graphic[] corners;

	public float time;

	public IEnumerator Start()
	{
		yield return new WaitForSeconds(0.5f);
		this.LoadMain();
		// No key means a first run; a stored 0 starts neither path.
		if (UnityEngine.PlayerPrefs.HasKey("FirstTimeTutorial"))
		{
			if (UnityEngine.PlayerPrefs.GetInt("FirstTimeTutorial") != 0)
			{
				base.StartCoroutine(this.SwitchToMain());
			}
		}
		else
		{
			base.StartCoroutine(this.SwitchToTutorial());
		}
		foreach (Graphic graphic in this.corners)
		{
			graphic.DOFade(1f, 0.75f).SetDelay(2.5f);
		}
		Debug.Log("aaa");
		yield break;
	}

	private IEnumerator SwitchToTutorial()
	{
		TutorialScreenIntro tutorialIntro = UnityEngine.Object.Instantiate<TutorialScreenIntro>(this.TutorialScreenIntro);
		this.camGroup.transform.position = new Vector3(-150f, -34.81f, -50f);
		yield return new WaitForSeconds(0.5f);
		base.StartCoroutine(tutorialIntro.Sequence0());
		yield break;
	}

	private void LoadMain()
	{
		Application.LoadLevelAdditive("main");
	}

	private IEnumerator SwitchToMain()
	{
		// Polls every 0.1 seconds until the splash screen is gone.
		while (Application.isShowingSplashScreen)
		{
			yield return new WaitForSeconds(0.1f);
		}
		yield return new WaitForSeconds(1f);
		GameManager.instance.GoToLastPlayedOrMenu();
		GameManager.instance.busy = true;
		// busy holds for the 4-second wait and is cleared right after GameManager's InitializeGame
		// starts, not when it ends.
		base.StartCoroutine(this.InitializeGame());
		yield break;
	}

	private IEnumerator InitializeGame()
	{
		yield return new WaitForSeconds(4f);
		base.StartCoroutine(GameManager.instance.InitializeGame());
		GameManager.instance.busy = false;
		yield break;
	}
}
