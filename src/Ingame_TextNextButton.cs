/*
 * Button that advances the tutorial. It uses the linked TutorialScreenIntro when one is set and
 * LevelManager's tutorial sequence otherwise. oneUse allows only one press and turns off sound.
 */
using UnityEngine;

public class Ingame_TextNextButton : ButtonClass
{
	public bool oneUse;
	public TutorialScreenIntro TutorialScreenIntro;
	
	private int presses = 0;
	
	public override void DoButton()
	{
		if (oneUse)
		{
			doSound = false;
			if (presses >= 1)
			{
				return;
			}
		}
		presses++;

		if (TutorialScreenIntro != null)
		{
			StartCoroutine(TutorialScreenIntro.NextSequence(true));
			return;
		}
		
        LevelManager.instance.tutorialSequence.NextSequence();
		
	}
}
