/*
 * Button with an empty DoButton, so clicks get only ButtonClass's press feedback.
 */
using UnityEngine;

public class GameCenterButton : ButtonClass
{
	public override void DoButton()
	{
	}
}
