/*
 * Button that runs the linked GUICounter's ButtonClicked coroutine on this component.
 */
using UnityEngine;

public class Ingame_PlusCounter : ButtonClass
{
	public GUICounter GUICounter;
	
	public override void DoButton()
	{
		StartCoroutine(GUICounter.ButtonClicked());
	}
}
