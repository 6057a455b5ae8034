/*
 * Button that calls GameManager.ReturnToMenuFromLevel with false when clicked.
 */
using UnityEngine;

public class Ingame_BackToMenu : ButtonClass
{
	public override void DoButton()
	{
		GameManager.instance.ReturnToMenuFromLevel(false);
	}
}
