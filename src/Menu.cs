/*
 * Controls a menu with two swapped buttons. GoToMenu moves the camera to MenuPos, hides
 * Buttons[0], shows Buttons[1], and can stop the level timer. BackFromMenu moves the camera back,
 * swaps the buttons the other way, and can start LevelManager.ResumeTime(1). A shown button fades
 * in and gets its BoxCollider back after the same delay. A hidden button fades out and loses its
 * collider at once.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Menu : MonoBehaviour
{
	public GameObject MenuPos;
	public SpriteRenderer[] Buttons;
	public float ButtonsY;
	public TextMesh[] textButtons;
	public SpriteRenderer[] otherSprites;
	public bool inMenu;
	public bool mainMenu = false;
	
	public GameObject RestartButton;
	
	public void GoToMenu(bool stopTime)
	{
		if (mainMenu)
		{
			// For the main menu, false is passed as MoveCameraSmooth's second argument; other
			// menus use its default.
			GameManager.instance.MoveCameraSmooth(MenuPos.transform.position,false);
		}
		else
		{
			GameManager.instance.MoveCameraSmooth(MenuPos.transform.position);
		}
		inMenu = true;
		// The outgoing collider goes off at once, while the incoming one comes on only after 0.5
		// s, so neither button is clickable during the swap.
		DisableButton(Buttons[0],0.3f);
		EnableButton(Buttons[1],0.5f);
		if (stopTime)
		{
			LevelManager.instance.timeRunning = false;
		}
	}
	
	public void BackFromMenu(bool stopTime)
	{
		
		GameManager.instance.MoveCameraSmoothBackToNormal();
		inMenu = false;
		DisableButton(Buttons[1],0.3f);
		EnableButton(Buttons[0],0.5f);
		if (stopTime)
		{
			StartCoroutine(LevelManager.instance.ResumeTime(1));
		}
	}
	
	public void DisableButton(SpriteRenderer btn, float time)
	{
		btn.DOFade(0,time);
		// The collider is disabled right away rather than after the fade, so a button that is
		// fading out can't be clicked.
		DisableColliderOfButton(btn.gameObject);
	}
	
	
	public void EnableButton(SpriteRenderer btn, float delay)
	{
		// The fade always lasts 0.5 s; delay only postpones its start and the collider.
		btn.DOFade(1,0.5f).SetDelay(delay);
		StartCoroutine(EnableColliderOfButton(btn.gameObject,delay));
	}
	
	public IEnumerator EnableColliderOfButton(GameObject btn, float delay)
	{
		yield return new WaitForSeconds(delay);
		// Every button in Buttons needs a BoxCollider, or this throws.
		btn.GetComponent<BoxCollider>().enabled = true;
	}
	
	public void DisableColliderOfButton(GameObject btn)
	{
		btn.GetComponent<BoxCollider>().enabled = false;
	}
	
	/// <summary>
	/// Shows every button at once and clears inMenu.
	/// </summary>
	public void Reset()
	{
		foreach (SpriteRenderer i in Buttons)
		{
			EnableButton(i,0);
		}
		inMenu = false;
	}
	
	public void DisableAll(float time)
	{
		foreach (SpriteRenderer i in Buttons)
		{
			DisableButton(i,time);
		}
	}
	
	public void ChangeColors(Color color)
	{
		foreach (TextMesh i in textButtons)
		{
			// Each element keeps its current alpha, so hidden or fading elements only change hue.
			i.color = new Color(color.r,color.g,color.b,i.color.a);
		}
		
		foreach (SpriteRenderer i in Buttons)
		{
			i.color = new Color(color.r,color.g,color.b,i.color.a);
		}
		
		foreach (SpriteRenderer i in otherSprites)
		{
			i.color = new Color(color.r,color.g,color.b,i.color.a);
		}
	}
	
	
	public void OnGameStart(float delay, bool hasRestart)
	{
		// All buttons are hidden at once, then only Buttons[0] comes back after delay.
		foreach(SpriteRenderer item in Buttons)
		{
			DisableButton(item,0);
		}
		EnableButton(Buttons[0],delay);
		
		// RestartButton is optional; without it only the buttons are changed.
		if (RestartButton == null)
		{
			return;
		}
		else
		{
			if (hasRestart)
			{
				RestartButton.SetActive(true);
			}
			else
			{
				RestartButton.SetActive(false);
			}
		}

	}
}
