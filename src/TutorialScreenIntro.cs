/*
 * Runs the first-run tutorial as numbered steps that move the camera group and show TextSequence
 * texts. Sequence0 opens it, and after that each NextSequence call advances sequenceNr and runs
 * the matching step. busy blocks further advances until the current step ends. curText tracks the
 * last text shown, so a click can first finish that text.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class TutorialScreenIntro : MonoBehaviour
{
	private GameObject camGroup;

	private bool busy;

	public int sequenceNr;

	public TextSequence[] texts;

	public float[] positions;

	public LevelSelect TutorialLevel;

	private int curText;

	public void Awake()
	{
		// The camera group is the parent of the object tagged MainCamera.
		this.camGroup = GameObject.FindWithTag("MainCamera").transform.parent.gameObject;
	}

	public IEnumerator Sequence0()
	{
		base.StartCoroutine(this.texts[7].Enable(1f));
		this.curText = 7;
		yield return new WaitForSeconds(3f);
		this.camGroup.transform.DOLocalMoveY(-26.3f, 3f, false).SetEase(Ease.InOutCubic);
		yield break;
	}

	public IEnumerator Sequence1()
	{
		// Starts the tutorial music while the camera moves.
		base.StartCoroutine(SoundSources.instance.StartTutorialSound());
		this.camGroup.transform.DOLocalMoveY(-19f, 3f, false).SetEase(Ease.InOutCubic);
		yield return new WaitForSeconds(2f);
		base.StartCoroutine(this.texts[0].Enable(0f));
		this.curText = 0;
		yield return new WaitForSeconds(3f);
		this.camGroup.transform.DOLocalMoveY(this.positions[0], 7f, false).SetEase(Ease.InOutCubic);
		yield return new WaitForSeconds(2f);
		base.StartCoroutine(this.texts[1].Enable(0f));
		this.curText = 1;
		base.StartCoroutine(this.texts[2].Enable(0.55f));
		// Texts 1 and 2 show together; curText ends on the last one enabled.
		this.curText = 2;
		yield return new WaitForSeconds(5f);
		this.texts[1].Disable();
		this.texts[2].Disable();
		base.StartCoroutine(this.texts[3].Enable(0.1f));
		this.curText = 3;
		// Clearing busy lets the next NextSequence call advance.
		this.busy = false;
		yield break;
	}

	public IEnumerator Sequence2()
	{
		this.texts[3].Disable();
		yield return new WaitForSeconds(0.2f);
		base.StartCoroutine(this.texts[4].Enable(0f));
		this.curText = 4;
		this.busy = false;
		yield break;
	}

	public IEnumerator Sequence3()
	{
		yield return new WaitForSeconds(0.5f);
		// Registers this intro with GameManager before switching to the first level button's
		// level.
		GameManager.instance.TutorialScreenIntro = this;
		Debug.Log("asdf");
		base.StartCoroutine(GameManager.instance.SwitchToLevelFromMenu(GameProgress.instance.LevelButtons[0]));
		yield return new WaitForSeconds(2f);
		this.texts[4].Disable();
		this.busy = false;
		yield break;
	}

	public IEnumerator Sequence4()
	{
		yield return new WaitForSeconds(2f);
		base.StartCoroutine(this.texts[5].Enable(0f));
		this.curText = 5;
		this.busy = false;
		yield break;
	}

	public IEnumerator Sequence5()
	{
		yield return new WaitForSeconds(0.3f);
		// positions[1] is the camera's second tutorial stop, after positions[0] in Sequence1.
		this.camGroup.transform.DOLocalMoveY(this.positions[1], 6f, false).SetEase(Ease.InOutCubic);
		yield return new WaitForSeconds(2f);
		base.StartCoroutine(this.texts[6].Enable(0f));
		this.curText = 6;
		yield return new WaitForSeconds(2f);
		this.busy = false;
		yield break;
	}

	public IEnumerator NextSequence(bool clickedButton)
	{
		// A click on an unfinished text only finishes it; the next click advances.
		if (clickedButton && !this.texts[this.curText].finished)
		{
			this.texts[this.curText].DoFinish();
			yield break;
		}
		if (!this.busy)
		{
			this.busy = true;
			// sequenceNr starts at 0, so the first advance runs Sequence1.
			this.sequenceNr++;
			if (this.sequenceNr == 1)
			{
				yield return base.StartCoroutine(this.Sequence1());
			}
			else if (this.sequenceNr == 2)
			{
				yield return base.StartCoroutine(this.Sequence2());
			}
			else if (this.sequenceNr == 3)
			{
				yield return base.StartCoroutine(this.Sequence3());
			}
			else if (this.sequenceNr == 4)
			{
				yield return base.StartCoroutine(this.Sequence4());
			}
			else if (this.sequenceNr == 5)
			{
				yield return base.StartCoroutine(this.Sequence5());
			}
		}
		yield break;
	}
}
