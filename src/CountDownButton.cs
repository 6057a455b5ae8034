/*
 * A click starts Count, which fades out the hand, ticks nr down once a second with camera shakes,
 * then turns on the particle objects, starts a long shake and lifts the spaceship. Exit then
 * stores the tutorial flag, fades the particle audio, stops the long shake and returns to the
 * menu. The busy flag and nr keep the sequence from starting twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public partial class CountDownButton : ButtonClass
{
	public int nr = 10;
	private TextMesh TextMesh;
	private bool busy;
	public GameObject[] Particles;
	public GameObject Spaceship;
	public SpriteRenderer Hand;
	
	private Tween LongShake;
	
	void Start()
	{
		TextMesh = this.GetComponent<TextMesh>();
	}
	
	public override void DoButton()
	{
		// This runs at most once, since busy is left set after the first start and nr ends at 0.
		if(busy || nr <= 0) 
		{
			return;
		}
		else
		{
			busy = true;
		}
		StartCoroutine(Count());
	}
	
	
	/// <summary>
	/// Counts nr down to 0, one number a second with a shake, stronger for the last three; at 0
	/// the rocket lifts off.
	/// </summary>
	IEnumerator Count()
	{
		Hand.DOFade(0, 0.5f);
		while(nr > 0)
		{
			yield return new WaitForSeconds(1);
			nr--;
			// The value shown is the one after the decrement, so from 10 the display reads 9 first
			// and 0 last.
			TextMesh.text = nr.ToString();
			// The last four numbers shown, 3, 2, 1 and 0, get the stronger medium shake.
			if(nr > 3)
			{
				SmallCameraShake();
			}
			else
			{
				MediumCameraShake();
			}
		}
		foreach(GameObject item in Particles)
		{
			item.SetActive(true);
		}
		LongCameraShake();
		Spaceship.transform.DOLocalMoveY(60, 6f).SetEase(Ease.InCubic).SetRelative();
		StartCoroutine(Exit());
	}
	
	public void SmallCameraShake()
	{
		// The saved position lets the delayed move return the camera group there once the shake
		// ends.
		Vector3 pos = GameManager.instance.camGroup.transform.localPosition;
		GameManager.instance.camGroup.transform.DOShakePosition(0.2f,0.2f,30,90,false).Play();
		GameManager.instance.camGroup.transform.DOLocalMove(pos,0.25f).SetDelay(0.2f);
	}
	
	public void MediumCameraShake()
	{
		Vector3 pos = GameManager.instance.camGroup.transform.localPosition;
		GameManager.instance.camGroup.transform.DOShakePosition(0.3f,1f,30,90,false).Play();
		GameManager.instance.camGroup.transform.DOLocalMove(pos,0.25f).SetDelay(0.3f);
	}
	
	public void LongCameraShake()
	{
		// The shake lasts 100 seconds unless Exit kills it through LongShake.
		LongShake = GameManager.instance.camGroup.transform.DOShakePosition(100,0.3f,50,90,false).Play();
	}
	

	
	
	public IEnumerator Exit()
	{
		PlayerPrefs.SetInt("FirstTimeTutorial", 1);
		// The 6.2 s wait outlasts the 6-second liftoff tween started just before.
		yield return new WaitForSeconds(6.2f);
		
		foreach(GameObject item in Particles)
		{
			// Every particle object needs an AudioSource, or GetComponent returns nothing here.
			item.GetComponent<AudioSource>().DOFade(0,3);
		}
		
		LongShake.Kill();
		
		GameManager.instance.ReturnToMenuFromLevel(true);
		
		yield return new WaitForSeconds(3);
	}
}
