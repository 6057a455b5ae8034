/*
 * Bobs the object 0.2 up over 1.3 s and back down over 0.7 s with easing, repeating while animate
 * stays true. isPlaying prevents overlapping runs.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RedAnimation : AnimationClass
{
	public Tween tween;
	bool isPlaying;
	
	public void Awake()
	{

	}
	
	public override IEnumerator DoAnimation()
	{
		if (animate)
		{
			if (!isPlaying)
			{
				isPlaying = true;
				tween = transform.DOLocalMoveY(0.2f, 1.3f).SetRelative();
				yield return tween.WaitForCompletion();
				
				tween = transform.DOLocalMoveY(-0.2f, 0.7f).SetRelative().SetEase(Ease.InOutQuad);
				yield return tween.WaitForCompletion();
				isPlaying = false;
				StartCoroutine(DoAnimation());
				
				
			}
		}
	}
}
