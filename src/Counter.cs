/*
 * Shows the remaining time, the remaining steps or the current mode's score in a TextMesh. It
 * reads the value from LevelManager.instance each frame while GameManager has a current level.
 * Only the first set flag of countTime, countSteps and countScore is used. A negative time or step
 * value switches the counter to a faded disabled state, and it stays there until enable is called.
 */
using UnityEngine;

public class Counter : MonoBehaviour {
	public GameManager GameManager;
	public GUICounter GUICounter;
	public TextMesh text;
	public bool countTime;
	public bool countSteps;
	public bool countScore;
	public bool disabled;
	public SpriteRenderer sprite;
	public TextMesh ScoreText;

	void Awake() {
		text = GetComponent<TextMesh>();
		sprite = GetComponentInChildren<SpriteRenderer>();
	}

	void Update() {
		if(disabled) {
			return;
		}
		// Only count when there's a level loaded
		if(GameManager.CurrentLevel) {
			// Show time
			if(countTime) {
				if(LevelManager.instance.currentTime < 0) {
					disable();
				}else{
					// Casting to int truncates, so 5.7 s shows "5". The text and the clock sound
					// change only when that whole number changes, so the sound plays at most once
					// per shown second.
					string CurrentTime = ((int)LevelManager.instance.currentTime).ToString();
					// Change the counter on the screen if it's different
					if(text.text != CurrentTime) {
						text.text = CurrentTime;
						if(GUICounter != null) {
							// With a GUICounter, the clock ticks only while the counters are shown
							// and under 6 s. For example, at t = 4.9 the argument is 0.8 - 0.49 =
							// 0.31.
							if(GUICounter.showingCounters && LevelManager.instance.currentTime < 6) {
								// No tick when the shown value equals the truncated timeRequired.
								if(CurrentTime != ((int)LevelManager.instance.timeRequired).ToString()) {
									SoundEffects.instance.PlayClockSound(0.8f - (LevelManager.instance.currentTime / 10));
								}
							}
						}else{
							// Without a GUICounter, every change ticks, with a divisor of 14; for
							// example, t = 7 gives 0.3.
							if(CurrentTime != ((int)LevelManager.instance.timeRequired).ToString()) {
								SoundEffects.instance.PlayClockSound(0.8f - (LevelManager.instance.currentTime / 14));
							}
						}
					}
				}
			// Show the steps
			}else if(countSteps) {
				if(LevelManager.instance.currentSteps < 0) {
					disable();
				}else if(text.text != LevelManager.instance.currentSteps.ToString()) {
					text.text = LevelManager.instance.currentSteps.ToString();
				}
			}else if(countScore) {
				// The score text is rewritten every frame, unlike the other two modes.
				if(LevelManager.instance.curMode != null)
					text.text = LevelManager.instance.curMode.curScore.ToString();
			}
		}
	}

	// disable counter
	void disable() {
		if(!disabled) {
			colorType ColorType = GameManager.CurrentLevel.normalLineColor;
			// Uses the numeric colorType as an index, matching the order used in Colors.SetColor.
			Color color = Colors.instance.colors[(int)ColorType];
			Color ghostColor = new Color(color.r,color.g,color.b,0.2f);
			disabled = true;
			ChangeColors(ghostColor);
		}
	}
	// enable counter
	public void enable(Color levelColor) {
		// Alpha is forced to 1 whatever alpha levelColor has, which undoes the 0.2 ghost alpha.
		Color color = new Color(levelColor.r,levelColor.g,levelColor.b,1);
		disabled = false;
		ChangeColors(color);
	}

	/// <summary>
	/// sprite and ScoreText are optional; text is not.
	/// </summary>
	public void ChangeColors(Color color) {
		text.color = color;
		if(sprite != null) {
			sprite.color = color;
		}
		if(ScoreText != null) {
			ScoreText.color = color;
		}
	}
}
