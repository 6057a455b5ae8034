/*
 * Rocks the object about Z to 25°, then -25°, then 0°, half a second each, and restarts while
 * animate stays true. isPlaying prevents overlapping runs.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OrangeAnimation : AnimationClass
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
				// The targets are absolute local angles, not relative ones, so every cycle ends at
				// exactly 0°.
				tween = transform.DOLocalRotate(new Vector3(0,0,25), .5f).SetEase(Ease.Linear);
				yield return tween.WaitForCompletion();
				
				tween = transform.DOLocalRotate(new Vector3(0,0,-25), .5f).SetEase(Ease.OutCubic);
				yield return tween.WaitForCompletion();
				
				tween = transform.DOLocalRotate(new Vector3(0,0,0), .5f).SetEase(Ease.OutCubic);
				yield return tween.WaitForCompletion();
				
				isPlaying = false;
				StartCoroutine(DoAnimation());
				
				
			}
		}
	}
}
