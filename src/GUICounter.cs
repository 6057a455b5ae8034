/*
 * Moves two counters, Objects[0] and Objects[1], between the PositionsShow and PositionsHide
 * positions with DOTween, and recolors them along with the plus sprites. Objects[2] is only
 * switched on and off. showingCounters is also read by Counter to decide whether the clock sound
 * plays. ButtonClicked toggles between showing and hiding, and must be started as a coroutine.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class GUICounter : MonoBehaviour {
	public GameObject[] Objects;

	public Vector2[] PositionsShow;
	public Vector2[] PositionsHide;

	public GameObject PlusLineSprite;
	public SpriteRenderer PlusSprite;

	bool busy;
	public bool showingCounters = true;

	public void changeColor(Color color) {
		// Objects needs at least three entries. Entries 0 and 1 need a TextMesh, a child
		// SpriteRenderer and a Counter.
		Objects[0].GetComponentInChildren<SpriteRenderer>().color = color;
		Objects[1].GetComponentInChildren<SpriteRenderer>().color = color;
		PlusLineSprite.GetComponent<SpriteRenderer>().color = color;

		Objects[0].GetComponent<TextMesh>().color = color;
		Objects[1].GetComponent<TextMesh>().color = color;

		PlusSprite.color = color;
	}

	public void EnableCounters(Color color) {
		Objects[0].SetActive(true);
		Objects[0].GetComponent<Counter>().enable(color);
		Objects[1].SetActive(true);
		Objects[1].GetComponent<Counter>().enable(color);

		Objects[2].SetActive(true);

		changeColor(color);
	}

	public void DisableCounters() {
		Objects[0].SetActive(false);
		Objects[1].SetActive(false);
		Objects[2].SetActive(false);
	}

	public void ShowCounters() {
		showingCounters = true;

		// The plus line shrinks to zero height while the counters are shown and grows back to 1
		// when they hide.
		PlusLineSprite.transform.DOScaleY(0,0.3f).SetDelay(0.2f);
		ShowCounter(0,0);
		ShowCounter(1,0.1f);
	}

	public void HideCounters() {
		showingCounters = false;

		PlusLineSprite.transform.DOScaleY(1,0.3f).SetDelay(0.2f);
		// Hiding staggers the counters in the reverse order of showing.
		HideCounter(0,0.1f);
		HideCounter(1,0);
	}

	public void HideCounter(int counter, float delay) {
		Objects[counter].transform.DOLocalMove(PositionsHide[counter], 0.5f).SetEase(Ease.InBack).SetDelay(delay);
	}

	public void ShowCounter(int counter, float delay) {
		Objects[counter].transform.DOLocalMove(PositionsShow[counter], 0.5f).SetEase(Ease.OutBack).SetDelay(delay);
	}

	public IEnumerator ButtonClicked() {
		if(!busy) {
			busy = true;

			if(showingCounters) {
				HideCounters();
			}else if(!showingCounters) {
				ShowCounters();
			}

			// busy makes clicks within 0.4 s of a toggle do nothing, which is a little longer than
			// the 0.3 s tweens plus their 0.2 s delay overlap.
			yield return new WaitForSeconds(0.4f);
			busy = false;
		}
	}
}
