/*
 * Button that moves the camera through GameManager when clicked. It also fades its sprite in after
 * a one-second delay, or hides it at once.
 */
using UnityEngine;
using DG.Tweening;

public class GoToRandomModeButton : ButtonClass
{
	public SpriteRenderer sprite;
	
	public void EnableSprite()
	{
		sprite.DOFade(1,0.5f).SetDelay(1);
		Debug.Log("z");
	}
	
	public void DisableSprite()
	{
		sprite.DOFade(0,0);
	}
	
	public override void DoButton()
	{
		GameManager.instance.MoveCameraWithFollowObj(113);
	}
}
