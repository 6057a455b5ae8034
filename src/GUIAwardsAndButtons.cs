using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class GUIAwardsAndButtons : MonoBehaviour {
	// Awards 
	public GameObject NormalAward;
	public GameObject TimeAward;
	public GameObject StepsAward;
	public SpriteRenderer[] AwardBackgrounds;
	public Renderer Background;
	public float yPos;
	// Buttons
	public GameObject NextButton;
	Vector3 orgPosNextButton;
	public float xPosNextButton;
	public GameObject MenuButton;
	Vector3 orgPosMenuButton;
	public float xPosMenuButton;
	// Position outside of screen
	Vector3 orgPos = new Vector3(0,0,-15);

	/// <summary>
	/// Button start positions must be stored before Reset, which moves them back to these values.
	/// </summary>
	public void Awake() {
		orgPos = transform.localPosition;
		orgPosNextButton = NextButton.transform.localPosition;
		orgPosMenuButton = MenuButton.transform.localPosition;
		Reset();
	}

	public void Reset() {
		// Get back into original position
		transform.localPosition = orgPos;
		// Disable all the awards
		NormalAward.SetActive(false);
		TimeAward.SetActive(false);
		StepsAward.SetActive(false);
		// Move the buttons together
		NextButton.transform.localPosition = orgPosNextButton;
		MenuButton.transform.localPosition = orgPosMenuButton;
	}

	/// <summary>
	/// Coroutine; run it with StartCoroutine. Timings chain: 0.5 s slide in, then 0.2 s after each
	/// award, then 0.5 s before the buttons come in.
	/// </summary>
	public IEnumerator ShowAwards(bool time, bool steps) {
		// Start this menu invisible
		NormalAward.SetActive(false);
		TimeAward.SetActive(false);
		StepsAward.SetActive(false);
		// Move the menu
		transform.DOLocalMoveY(yPos, 0.5f);
		// Sound
		SoundEffects.instance.PlayAwardMenuSound();

		// Wait until the menu is in position
		yield return new WaitForSeconds(0.5f);
		// Show "normal" award
		SingleAwardShow(NormalAward);
		SoundEffects.instance.PlayAwardSound(0);

		// Delay between awards
		yield return new WaitForSeconds(0.2f);
		// Show "bonus" award, if level was finished in time
		if(time) {
			SingleAwardShow(TimeAward);
			SoundEffects.instance.PlayAwardSound(1);

			// Delay between awards
			yield return new WaitForSeconds(0.2f);
		}
		// Show "bonus" award, if level was finished with less (or the same as in likely solution) steps
		if(steps) {
			SingleAwardShow(StepsAward);
			SoundEffects.instance.PlayAwardSound(2);
			
			// Delay between awards
			yield return new WaitForSeconds(0.2f);
		}

		// Wait with buttons until all awards are shown
		yield return new WaitForSeconds(0.5f);
		// Animate the buttons
		NextButton.transform.DOLocalMoveX(xPosNextButton, 0.5f).SetEase(Ease.OutBack);
		MenuButton.transform.DOLocalMoveX(xPosMenuButton, 0.5f).SetEase(Ease.OutBack);
	}

	// Show a single award - called from coroutine ShowAwards
	void SingleAwardShow(GameObject award) {
		float objectY = award.transform.localPosition.y;
		// Starts 0.2 higher and drops back to its scene height with an overshoot.
		award.transform.localPosition += new Vector3(0,0.2f,0);
		award.SetActive(true);
		award.transform.DOLocalMoveY(objectY, 1).SetEase(Ease.OutBack);
	}
}
