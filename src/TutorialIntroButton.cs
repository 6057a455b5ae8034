/*
 * Button that calls GameManager.SwitchToTutorialIntro when clicked.
 */
using UnityEngine;

public class TutorialIntroButton : ButtonClass
{
	public override void DoButton()
	{
		GameManager.instance.SwitchToTutorialIntro();
	}
}
