/*
 * Button that calls GameManager.RestartSameLevel when clicked.
 */
using UnityEngine;

public class Ingame_RestartSameLevel : ButtonClass
{
	public override void DoButton()
	{
		GameManager.instance.RestartSameLevel();
	}
}
