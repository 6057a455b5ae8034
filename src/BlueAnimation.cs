/*
 * Bobs the object up by y and back down over one second, then starts itself again for as long as
 * animate stays true.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BlueAnimation : AnimationClass
{
	public Tween tween;
	public float y = 0.2f;
	
	
	public override IEnumerator DoAnimation()
	{
		if (animate)
		{
			// A call made while the previous tween is still playing does nothing, so overlapping
			// calls don't stack bobs.
			if (tween != null)
			{
				if (!tween.IsPlaying())
				{
					// Two yoyo loops of 0.5 s go up by y and come back down, so each cycle ends at
					// the height it started from.
					tween = transform.DOLocalMoveY(y, 0.5f).SetRelative().SetEase(Ease.InOutSine).SetLoops(2,LoopType.Yoyo).SetAutoKill(true);
					yield return tween.WaitForCompletion();
					StartCoroutine(DoAnimation());
				}
			}
			else
			{
				tween = transform.DOLocalMoveY(y, 0.5f).SetRelative().SetEase(Ease.InOutSine).SetLoops(2, LoopType.Yoyo).SetAutoKill(true);
				yield return tween.WaitForCompletion();
				StartCoroutine(DoAnimation());
			}
		}
	}
	
}
