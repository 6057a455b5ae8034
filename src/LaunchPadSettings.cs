/*
 * Keeps its object across scene loads, sets fullscreen, stops the app running in the background,
 * and quits on Escape.
 */
using UnityEngine;


public class LaunchPadSettings : MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad(this.gameObject);
		Application.runInBackground = false;
		Screen.fullScreen = true;
	}
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}
}
