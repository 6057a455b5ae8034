/*
 * Button that calls GameManager.ContinueToNextLevel when clicked.
 */
using UnityEngine;

public class Ingame_ContinueToNextLevel : ButtonClass
{	public override void DoButton()
	{
		GameManager.instance.ContinueToNextLevel();
	}
}
