/*
 * Button that deletes every saved PlayerPrefs key when clicked.
 */
using UnityEngine;

public class ClearPlayerPrefs : ButtonClass
{
	public override void DoButton()
	{
		PlayerPrefs.DeleteAll();
	}
}
