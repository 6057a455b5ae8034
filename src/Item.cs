using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Item : MonoBehaviour {
	LevelManager LevelManager;
	public colorType color;
	// Starting Base of an Item
	public Base curBase;
	public GameObject Body;
	public SpriteRenderer Shadow;
	bool isbusy;
	bool isclicked;

	public bool isPlaying;

	void Awake() {
		name = "Robot " + color;
		LevelManager = LevelManager.instance;
	}

	void Start () {
	}

	// animator is enabled when robots are allowed to play
	public void enableAnimator() {
		Body.GetComponent<Animator>().enabled = true;
	}

	// Player clicked on Item
	void OnMouseDown() {
		// Dont allow clicking if no level was chosen
		if(!GameManager.instance.canPlay) {
			return;
		}
		// Check if a nearby Base is free
		int index = curBase.CheckNearbyForFree();
		if(index < 0) {
			StartCoroutine(NoMoveAnimation());
			return;
		}
		Base targetBase = curBase.connectionsToBases[index];
		if(targetBase != null && isLineColor(index)) {
			// Start move
			moveSmoothly(targetBase);
		}else{
			StartCoroutine(NoMoveAnimation());
		}
	}

	bool isLineColor(int i) {
		// Check if line color of Base is the same as this Item
		if(curBase.basesColor.Length > 0) {
			if(color == curBase.basesColor[i] || curBase.basesColor[i] == colorType.NONE) {
				return true;
			}else{
				return false;
			}
		// There is no rule for this path, so return true
		}else{
			return true;
		}
	}

	// Move to other Base
	public void moveSmoothly(Base targetBase) {
		// Moves to z -3 in front of the base, while moveQuick and changeBase use -1.
		gameObject.transform.DOMove(targetBase.transform.position + new Vector3(0,0,-3),0.5f);
		SoundEffects.instance.PlayMoveSound();
		// LevelManager will note, that this Base is free now
		curBase.curItem = null;
		curBase.isFree = true;
		LevelManager.instance.freeBase = curBase;
		// New Base will be the Item's curBase, is is alse marked as not free from now on
		curBase = targetBase;
		targetBase.curItem = this;
		targetBase.isFree = false;
		// Remove 1 step counter
		LevelManager.instance.MinusStep();
		// Check if last move was needed to win
		LevelManager.instance.CheckIfFinished();
		// Change animation
		checkHappy();
	}

	// Move to other Base
	public void moveQuick(Base targetBase) {
		// Instant move with no step cost, sound or win check.
		gameObject.transform.position = targetBase.transform.position + new Vector3(0,0,-1);
		// LevelManager will note, that this Base is free now
		curBase.curItem = null;
		curBase.isFree = true;
		LevelManager.instance.freeBase = curBase;
		// New Base will be the Item's curBase, is is alse marked as not free from now on
		curBase = targetBase;
		targetBase.curItem = this;
		targetBase.isFree = false;
	}

	public void changeBase(Base targetBase) {
		// Change position
		gameObject.transform.position = targetBase.transform.position + new Vector3(0,0,-1);
		// New Base will be the Item's curBase, is is alse marked as not free from now on
		curBase = targetBase;
		targetBase.curItem = this;
		targetBase.isFree = false;
		// Remember this Base as item's startig base in case something goes wrong
		targetBase.startingItem = this;
	}

	// Animation which plays when an Item is clicked illegally
	IEnumerator NoMoveAnimation() {
		// isPlaying stops repeated clicks from stacking shakes; the 0.7 s wait covers the 0.35 s
		// shake plus a pause.
		if(!isPlaying) {
			// Block other animations
			isPlaying = true;
			SoundEffects.instance.PlayNogoSound();

			// Timing
			Sequence blockSequence = DOTween.Sequence();
			// Relative moves +0.1, -0.2, +0.1 total zero, so the item ends where it started.
			blockSequence.Append(gameObject.transform.DOMoveX(0.1f,0.1f).SetRelative().SetEase(Ease.OutBack));
			blockSequence.Append(gameObject.transform.DOMoveX(-0.2f,0.15f).SetRelative().SetEase(Ease.OutBack));
			blockSequence.Append(gameObject.transform.DOMoveX(0.1f,0.1f).SetRelative().SetEase(Ease.OutBounce));
			blockSequence.Play();

			// Block other animations
			yield return new WaitForSeconds(0.7f);
			isPlaying = false;
		}
	}

	public void checkHappy() {
		if(curBase == null) {
			return;
		}
		// The robot looks happy only while it stands on a base of its own colour.
		if(curBase.color == color) {
			Body.GetComponent<Animator>().SetBool("happy", true);
		}else{
			Body.GetComponent<Animator>().SetBool("happy", false);
		}
	}
}
