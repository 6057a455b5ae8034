using UnityEngine;

public class Ingame_TextNextButton : ButtonClass
{
	public bool oneUse;
	public TutorialScreenIntro TutorialScreenIntro;
	
	private int i = 0;
	
	public override void DoButton()
	{
		if (oneUse)
		{
			// A one-use button goes silent after the first press and ignores later ones.
			doSound = false;
			if (i >= 1)
			{
				return;
			}
		}
		i++;

		// An intro sequence takes priority over the level tutorial sequence.
		if (TutorialScreenIntro != null)
		{
			StartCoroutine(TutorialScreenIntro.NextSequence(true));
			return;
		}
		
        LevelManager.instance.tutorialSequence.NextSequence();
		
	}
}
