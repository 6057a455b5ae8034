/*
 * Sways the object 0.2 to the right and back, one second each way, repeating while animate stays
 * true.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GreenAnimation : AnimationClass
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
			// isPlaying blocks a second run from starting during a cycle.
			if (!isPlaying)
			{
				isPlaying = true;
				tween = transform.DOLocalMoveX(0.2f, 1f).SetRelative();
				yield return tween.WaitForCompletion();
				
				tween = transform.DOLocalMoveX(-0.2f, 1f).SetRelative();
				yield return tween.WaitForCompletion();
				isPlaying = false;
				// A fresh coroutine starts each cycle, so animate is checked again every time.
				StartCoroutine(DoAnimation());
				
				
			}
		}
	}
}
