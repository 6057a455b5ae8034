/*
 * Button that calls SoundSources.muteMusic when clicked.
 */
using UnityEngine;

public class MuteButton : ButtonClass
{
	public override void DoButton()
	{
		SoundSources.instance.muteMusic();
	}
}
