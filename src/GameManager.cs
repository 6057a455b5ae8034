/*
 * Runs a Unity game's screen changes between the star-map menu, levels, mode games and a tutorial
 * intro, reached through a static instance set in Awake. Most changes are coroutines that set
 * busy, spawn a Vorhang on the camera and wait its VorhangTimeIn. While the Vorhang covers the
 * view they move the camera group, destroy the old CurrentLevel and build or restart a level, then
 * call Out and clear busy. Most public entry points return at once while busy is set, so a second
 * change is dropped rather than queued. Camera position is split between camGroup, which is placed
 * directly or tweened with DOTween, and its child camera, which shakes and tweens locally and is
 * reset to zero local position on direct moves.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class GameManager : MonoBehaviour {
	public GameObject camGroup;
	GameObject cam;
	SmoothFollow camSmoothFollow;
	/// <summary>
	/// Assigned in Awake so other scripts can use it from their own Start; a second GameManager
	/// would overwrite it.
	/// </summary>
	public static GameManager instance;
	/// <summary>
	/// busy is set for the length of a change coroutine, and the entry points below use it to
	/// reject overlapping changes.
	/// </summary>
	public bool busy, canPlay;
	bool inStarsMenu;
	public LevelManager CurrentLevel;
	public Transform MenuCamPos, LevelCamPos;
	public Menu MainScreenMenu;
	public GoToRandomModeButton GoToRandomButton;
	public Menu GameScreenMenu;
	public GUICounter GUICounter;
	public Counter[] Counters;
	public GUIAwardsAndButtons GUIAwardsPrefab, GUIAwards;
	public Vorhang VorhangPrefab;
	Vorhang CurrentVorhang;
	/// <summary>
	/// Only indices 0 and 1 are read, so at least two entries are needed; going into a level passes
	/// them as 0 then 1, and returning to the menu swaps the order.
	/// </summary>
	public Color[] standardVorhangColors;
	public AnimationCurve CamMenuMoveEase;
	public GameObject RestartButton;
	public Transform PlanetPos;
	public TextMesh LevelName;
	public TutorialScreenIntro TutorialScreenIntro, TutorialScreenPrefab;
	public ModeSelect RandomMode;

	void Awake() {
		instance = this;
	}

	// Use this for initialization
	void Start() {
		// Needs a camera tagged MainCamera whose parent carries SmoothFollow; camGroup is
		// overwritten with that parent whatever the inspector held.
		cam = GameObject.FindWithTag("MainCamera");
		camGroup = cam.transform.parent.gameObject;
		camSmoothFollow = camGroup.GetComponent<SmoothFollow>();

		// Reparenting changes what localPosition refers to, so the old local value is saved and
		// restored to keep the menu at the same offset from its new parent and moving with the
		// camera group.
		Vector3 pos = MainScreenMenu.transform.localPosition;
		MainScreenMenu.transform.parent = camGroup.transform;
		MainScreenMenu.transform.localPosition = pos;
		MainScreenMenu.DisableAll(0f);
	}

	/// <summary>
	/// Keeps busy set throughout, hands the camera group to SmoothFollow, and shows the random-mode
	/// button only if RandomMode is unlocked.
	/// </summary>
	public IEnumerator InitializeGame() {
		busy = true;
		yield return new WaitForSeconds(0.1f);
		StartCoroutine(SoundSources.instance.StartStarmapMusic());
		GameProgress.instance.InitializeGame();
		allowCamMovement(true);
		MainScreenMenu.OnGameStart(1f, false);
		if(RandomMode.unlocked) {
			GoToRandomButton.gameObject.SetActive(true);
			GoToRandomButton.EnableSprite();
		}
		busy = false;
	}

	public void allowCamMovement(bool allow) {
		camSmoothFollow.active = allow;
		inStarsMenu = allow;
		// Moves the follow target to the group's x and the camera's y and z, so following starts
		// from the current view instead of an older target position.
		camSmoothFollow.target.position = new Vector3(camSmoothFollow.gameObject.transform.position.x, cam.transform.position.y, cam.transform.position.z);
	}

	public void SpawnGame(LevelSelect LevelSelect) {
		CurrentLevel = Instantiate(LevelSelect.Level, LevelCamPos.transform.position, LevelCamPos.transform.rotation) as LevelManager;
		CurrentLevel.SetValues(LevelSelect);
		CurrentLevel.BuildLevel();

		// Tutorial levels hide every menu; other levels show the game screen menu with restart
		// allowed.
		if(!LevelSelect.isTutorial)
			enableGameScreenMenu(true);
		else
			DisableAllMenus();
	}

	public void SpawnModeGame(ModeSelect Mode) {
		LevelManager level = Mode.GetLevel();
		CurrentLevel = Instantiate(level, LevelCamPos.transform.position, LevelCamPos.transform.rotation) as LevelManager;
		// The mode keeps a reference to the level built from it before SetValues and BuildLevel
		// run.
		Mode.curLevel = CurrentLevel;
		CurrentLevel.SetValues(Mode);
		CurrentLevel.BuildLevel();


		enableGameScreenMenu(Mode.RandomMode);
	}

	public void enableGameScreenMenu(bool canRestart) {
		GoToRandomButton.DisableSprite();
		GoToRandomButton.gameObject.SetActive(false);
		MainScreenMenu.gameObject.SetActive(false);
		GameScreenMenu.gameObject.SetActive(true);
		// The level's normalLineColor value is cast to an int to index the shared colour table.
		GameScreenMenu.ChangeColors(Colors.instance.colors[(int)CurrentLevel.normalLineColor]);
		GameScreenMenu.OnGameStart(3f, canRestart);
	}

	public void enableMainMenu() {
		if(RandomMode.unlocked) {
			GoToRandomButton.gameObject.SetActive(true);
			GoToRandomButton.EnableSprite();
		}
		GameScreenMenu.gameObject.SetActive(false);
		MainScreenMenu.gameObject.SetActive(true);
		MainScreenMenu.Reset();
	}

	public void DisableAllMenus() {
		GameScreenMenu.gameObject.SetActive(false);
		MainScreenMenu.gameObject.SetActive(false);
		GoToRandomButton.DisableSprite();
		GoToRandomButton.gameObject.SetActive(false);
	}

	public void GetGUIAwards() {
		// The old awards object is destroyed first so only one exists; the new one is parented to
		// CurrentLevel and is therefore removed with the level.
		if(GUIAwards != null) {
			Destroy(GUIAwards.gameObject);
		}
		GUIAwards = Instantiate(GUIAwardsPrefab, GUIAwardsPrefab.transform.position, GUIAwardsPrefab.transform.rotation) as GUIAwardsAndButtons;
		GUIAwards.transform.parent = CurrentLevel.transform;
		GUIAwards.transform.localPosition = new Vector3(0f, 0f, -15f);
	}

	public void DisableAllCounters() {
		GUICounter.gameObject.SetActive(false);
		foreach(Counter c in Counters) c.gameObject.SetActive(false);
	}

	/// <summary>
	/// Every counter is hidden first. Both shows GUICounter, TimeAndScore shows Counters 0 and 1,
	/// and StepsAndScore shows Counters 0 and 2, so Counters needs at least three entries. Any
	/// other value leaves all counters hidden.
	/// </summary>
	public void GetCounter(counterType counterType, Color color) {
		DisableAllCounters();
		if(counterType == global::counterType.Both) {
			GUICounter.gameObject.SetActive(true);
			GUICounter.EnableCounters(color);
		} else if(counterType == global::counterType.TimeAndScore) {
			Counters[0].gameObject.SetActive(true);
			Counters[0].enable(color);
			Counters[1].gameObject.SetActive(true);
			Counters[1].enable(color);
		}else if(counterType == global::counterType.StepsAndScore) {
			Counters[0].gameObject.SetActive(true);
			Counters[0].enable(color);
			Counters[2].gameObject.SetActive(true);
			Counters[2].enable(color);
		}
	}

	public void ReturnToMenuFromLevel(bool fromTutorial) {
		if(busy) return;
		// A tutorial level always goes back to the tutorial intro, whatever fromTutorial says.
		if(CurrentLevel != null && CurrentLevel.isTutorial) {
			StartCoroutine(DoSwitchToTutorialIntroAfterTutorial());
		} else {
			StartCoroutine(DoReturnToMenuFromLevel(fromTutorial));
		}
	}

	public IEnumerator DoReturnToMenuFromLevel(bool fromTutorial) {
		busy = true;
		DoVorhang(standardVorhangColors[1], standardVorhangColors[0]);
		yield return new WaitForSeconds(CurrentVorhang.VorhangTimeIn);
		// LastPlayed is an index into LevelButtons. The camera group takes that button's y with
		// MenuCamPos's x, and MoveCameraGroup forces z to -50.
		if(PlayerPrefs.HasKey("LastPlayed")) {
			Vector3 pos = GameProgress.instance.LevelButtons[PlayerPrefs.GetInt("LastPlayed")].gameObject.transform.position;
			pos.x = MenuCamPos.position.x;
			MoveCameraGroup(pos);
		}  else {
			MoveCameraGroup(MenuCamPos.position);
		}
		enableMainMenu();
		if(CurrentLevel != null) Destroy(CurrentLevel.gameObject);
		// Coming from a tutorial, the running music fades to musicVolume over 3 s unless muted,
		// instead of restarting the star-map music.
		if(!fromTutorial) {
			StartCoroutine(SoundSources.instance.StartStarmapMusic());
		}else if(!SoundSources.instance.isMuted) {
			SoundSources.instance.musicSource.DOFade(SoundSources.instance.musicVolume,3f);
		}
		yield return new WaitForSeconds(0.6f);
		CurrentVorhang.Out();
		busy = false;
		allowCamMovement(true);
		// InitializeGame sets busy again, and the tutorial intro is destroyed one second later,
		// after the menu has been brought up.
		if(fromTutorial) {
			StartCoroutine(InitializeGame());
			yield return new WaitForSeconds(1f);
			Destroy(TutorialScreenIntro.gameObject);
		}
	}

	public void DoSwitchToLevelFromMenu(LevelSelect LevelSelect) {
		StartCoroutine(SwitchToLevelFromMenu(LevelSelect));
		Debug.Log("asdffff");
	}

	public IEnumerator SwitchToLevelFromMenu(LevelSelect LevelSelect) {
		// Camera following is switched off before the busy check, so a call made while busy still
		// stops following without changing level.
		allowCamMovement(false);
		if(!busy) {
			busy = true;
			DoVorhang(standardVorhangColors[0], standardVorhangColors[1], LevelSelect.customLevelName);
			yield return new WaitForSeconds(CurrentVorhang.VorhangTimeIn);
			MoveCameraGroup(LevelCamPos.position);
			if(CurrentLevel != null) Destroy(CurrentLevel.gameObject);

			if(!LevelSelect.isTutorial) {
				SoundSources.instance.StartMusic(false);
			}else {
				SoundSources.instance.StartMusic(true);
			}

			SpawnGame(LevelSelect);

			// The last played planet is saved only after the level is spawned;
			// DoReturnToMenuFromLevel later reads it through LastPlayed.
			GameProgress.instance.SetLastPlanetPlayed(LevelSelect);
			yield return new WaitForSeconds(0.6f);
			CurrentVorhang.Out();
			busy = false;
		}
	}

	public void ContinueToNextLevel() {
		if(busy) return;
		// Mode games replay through SwitchToMode. Otherwise the bound check comes before any
		// LevelNumber + 1 lookup: with 10 buttons, LevelNumber 9 gives 9 >= 9 and returns to the
		// menu. A missing or locked next button, or backToMenuAfterComplete, also returns to the
		// menu, and the last tutorial goes to the intro.
		if(CurrentLevel.curMode != null) {
			SwitchToMode(CurrentLevel.curMode);
			return; 
		}
		if(CurrentLevel.currentLevelSelect.LevelNumber >= GameProgress.instance.LevelButtons.Count - 1) {
			ReturnToMenuFromLevel(false);
			return;
		}
		
		if(GameProgress.instance.LevelButtons[CurrentLevel.currentLevelSelect.LevelNumber + 1] == null) {
			ReturnToMenuFromLevel(false);
			return;			
		}
 
		if(!GameProgress.instance.LevelButtons[CurrentLevel.currentLevelSelect.LevelNumber + 1].unlocked) {
			ReturnToMenuFromLevel(false);
			return;
		}

		if(CurrentLevel.currentLevelSelect.backToMenuAfterComplete) {
			ReturnToMenuFromLevel(false);
			return;
		}
		if(CurrentLevel.isLastTutorial) {
			StartCoroutine(DoSwitchToTutorialIntroAfterTutorial());
			return;
		}
		if(CurrentLevel.isTutorial && CurrentLevel.tutorialSequence.nextTutorial != null) {
			StartCoroutine(DoContinueToNextLevel(CurrentLevel.tutorialSequence.nextTutorial));
		}else {
			StartCoroutine(DoContinueToNextLevel());
		}
	}


	IEnumerator DoContinueToNextLevel() {
		busy = true;
		LevelSelect nextLevel;
		// customNextLevel takes priority over the button after the current LevelNumber.
		if(CurrentLevel.currentLevelSelect.customNextLevel != null) {
			nextLevel = CurrentLevel.currentLevelSelect.customNextLevel;
		} else {
			int curLevelNr = CurrentLevel.currentLevelSelect.LevelNumber;
			nextLevel = GameProgress.instance.LevelButtons[curLevelNr + 1];
		}
		
		DoVorhang(standardVorhangColors[0], standardVorhangColors[1], nextLevel.customLevelName);
		yield return new WaitForSeconds(CurrentVorhang.VorhangTimeIn);
		Destroy(CurrentLevel.gameObject);

		// Destroy only takes effect at the end of the frame, so this wait lets the old level go
		// before the next one is built.
		yield return new WaitForSeconds(0.1f);

		SpawnGame(nextLevel);
		CurrentVorhang.Out();
		busy = false;
	}

	IEnumerator DoContinueToNextLevel(LevelSelect nextTutorial) {
		busy = true;

		// Tutorial transitions show "?" on the Vorhang instead of a level name.
		DoVorhang(standardVorhangColors[0], standardVorhangColors[1], "?");
		yield return new WaitForSeconds(CurrentVorhang.VorhangTimeIn);
		Destroy(CurrentLevel.gameObject);

		yield return new WaitForSeconds(0.1f);

		SpawnGame(nextTutorial);
		CurrentVorhang.Out();
		busy = false;
	}

	public void RestartSameLevel() {
		if(!busy)
			StartCoroutine(DoRestartSameLevel());
	}

	IEnumerator DoRestartSameLevel() {
		busy = true;
		// Mode levels get a Vorhang with no name. Tutorials are destroyed and respawned from their
		// LevelSelect, while other levels call RestartLevel in place.
		if(CurrentLevel.curMode != null) {
			DoVorhang(standardVorhangColors[0], standardVorhangColors[1]);
		} else {
			DoVorhang(standardVorhangColors[0], standardVorhangColors[1], CurrentLevel.currentLevelSelect.customLevelName);
		}
		yield return new WaitForSeconds(CurrentVorhang.VorhangTimeIn);
		if(CurrentLevel.isTutorial) {
			LevelSelect temp = CurrentLevel.currentLevelSelect;
			Destroy(CurrentLevel.gameObject);
			SpawnGame(temp);
		} else 
			CurrentLevel.RestartLevel();
		cam.transform.localPosition = Vector3.zero;
		CurrentVorhang.Out();
		// busy is held until a second VorhangTimeIn passes after Out, which is longer than the
		// other changes hold it.
		yield return new WaitForSeconds(CurrentVorhang.VorhangTimeIn);
		busy = false;
	}

	public void SwitchToMode(ModeSelect Mode) {
		if(!busy)
			StartCoroutine(DoSwitchToMode(Mode));
	}

	IEnumerator DoSwitchToMode(ModeSelect Mode) {
		allowCamMovement(false);
		busy = true;
		DoVorhang(standardVorhangColors[0], standardVorhangColors[1]);
		yield return new WaitForSeconds(CurrentVorhang.VorhangTimeIn);
		MoveCameraGroup(LevelCamPos.position);
		if(CurrentLevel != null) Destroy(CurrentLevel.gameObject);
		SpawnModeGame(Mode);
		yield return new WaitForSeconds(0.6f);
		CurrentVorhang.Out();
		busy = false;
	}

	public void SwitchToTutorialIntro() {
		if(!busy)
			StartCoroutine(DoSwitchToTutorialIntro());
	}

	IEnumerator DoSwitchToTutorialIntro() {
		// The intro screen is created from its prefab on first use and reused afterwards.
		if(TutorialScreenIntro == null)
			TutorialScreenIntro = Instantiate(TutorialScreenPrefab, TutorialScreenPrefab.transform.position, TutorialScreenPrefab.transform.rotation) as TutorialScreenIntro;
		allowCamMovement(false);
		busy = true;
		DoVorhang(standardVorhangColors[0], standardVorhangColors[1]);
		yield return new WaitForSeconds(CurrentVorhang.VorhangTimeIn);
		DisableAllCounters();
		DisableAllMenus();
		MoveCameraGroup(new Vector3(-150f, -34.81f, -50f));

		if(CurrentLevel != null) Destroy(CurrentLevel.gameObject);
		yield return new WaitForSeconds(0.1f);
		CurrentVorhang.Out();
		busy = false;
		// The intro sequence and tutorial sound start only after busy is cleared and the Vorhang
		// is going out.
		StartCoroutine(TutorialScreenIntro.Sequence0());
		StartCoroutine(SoundSources.instance.StartTutorialSound());
	}

	IEnumerator DoSwitchToTutorialIntroAfterTutorial() {
		allowCamMovement(false);
		busy = true;
		DoVorhang(standardVorhangColors[0], standardVorhangColors[1]);
		yield return new WaitForSeconds(CurrentVorhang.VorhangTimeIn);
		DisableAllCounters();
		DisableAllMenus();
		// Uses the intro's first stored height for the camera group, so TutorialScreenIntro must
		// exist at this point.
		MoveCameraGroup(new Vector3(-150f, TutorialScreenIntro.positions[0], -50f));

		if(CurrentLevel != null) Destroy(CurrentLevel.gameObject);
		// Clearing CurrentLevel makes the later null checks skip it, and lets
		// ReturnToMenuFromLevel take the non-tutorial path.
		CurrentLevel = null;
		yield return new WaitForSeconds(0.1f);
		CurrentVorhang.Out();
		busy = false;
		StartCoroutine(TutorialScreenIntro.NextSequence(false));
	}

	public void GoToLastPlayedOrMenu() {
		// Tweens the camera group over 4 s to the last played button's height, or to
		// LevelButtons[1] when nothing is saved, with z fixed at -50.
		if(PlayerPrefs.HasKey("LastPlayed")) {
			Vector3 pos = new Vector3(MenuCamPos.position.x, GameProgress.instance.LevelButtons[PlayerPrefs.GetInt("LastPlayed")].gameObject.transform.position.y, -50f);
			camGroup.transform.DOMove(pos, 4f).SetEase(Ease.InOutCubic).SetRelative(false);
		}else {
			Vector3 pos = new Vector3(MenuCamPos.position.x, GameProgress.instance.LevelButtons[1].gameObject.transform.position.y, -50f);
			Debug.Log(pos);
			camGroup.transform.DOMove(pos, 4f).SetEase(Ease.InOutCubic).SetRelative(false);
		}
	}

	public void MoveCameraGroup(Vector3 newPos) {
		newPos.z = -50f;
		// The child camera goes back to zero local position, so the group's position is the view
		// position and any leftover tween or shake offset is cleared.
		cam.transform.localPosition = Vector3.zero;
		camGroup.transform.position = newPos;
	}

	public void MoveCameraSmooth(Vector3 newPos) {
		newPos.z = -50f;
		// Moves the child camera in world space, leaving it offset from camGroup until
		// MoveCameraSmoothBackToNormal tweens it back to local zero.
		cam.transform.DOMove(newPos, 0.75f).SetEase(CamMenuMoveEase);
	}
	
	public void MoveCameraWithFollowObj(float y) {
		camSmoothFollow.target.transform.position = new Vector3(camSmoothFollow.target.transform.position.x, y, camSmoothFollow.target.transform.position.z);
	}
	
	public void MoveCameraSmooth(Vector3 newPos, bool camMovement) {
		newPos.z = -50f;
		allowCamMovement(camMovement);
		// Following is turned on again when the tween completes, whatever camMovement was.
		cam.transform.DOMove(newPos, 0.75f).SetEase(CamMenuMoveEase).OnComplete(() => {allowCamMovement(true);});
	}
	public void MoveCameraSmoothBackToNormal() {
		cam.transform.DOLocalMove(Vector3.zero, 0.75f).SetEase(CamMenuMoveEase);
	}

	public void DoVorhang(Color color1, Color color2) {
		// The previous Vorhang is removed first so CurrentVorhang is the only one in use. The new
		// one is parented to the camera at its startPos so it stays in view.
		if(CurrentVorhang != null) {
			CurrentVorhang.DeleteMe();
		}
		CurrentVorhang = Instantiate(VorhangPrefab, Vector3.zero, VorhangPrefab.transform.rotation) as Vorhang;
		CurrentVorhang.gameObject.transform.parent = cam.transform;
		CurrentVorhang.transform.localPosition = CurrentVorhang.startPos;
		CurrentVorhang.ChangeColors(color1, color2);
		CurrentVorhang.In();
	}

	/// <summary>
	/// Same as the two-colour overload, then shows the given text on the Vorhang after In.
	/// </summary>
	public void DoVorhang(Color color1, Color color2, string levelNr) {
		if(CurrentVorhang != null) {
			CurrentVorhang.DeleteMe();
		}
		CurrentVorhang = Instantiate(VorhangPrefab, Vector3.zero, VorhangPrefab.transform.rotation) as Vorhang;
		CurrentVorhang.gameObject.transform.parent = cam.transform;
		CurrentVorhang.transform.localPosition = CurrentVorhang.startPos;
		CurrentVorhang.ChangeColors(color1, color2);
		CurrentVorhang.In();
		CurrentVorhang.showLevelNr(levelNr);
	}

	public IEnumerator SweetCameraShake(float amount, float delay) {
		yield return new WaitForSeconds(delay);
		// The 0.1 s shake has finished before the 0.2 s delay ends, so the camera then eases back
		// to local zero over 0.35 s.
		cam.transform.DOShakePosition(0.1f, amount, 7, 90f);
		cam.transform.DOLocalMove(Vector3.zero, 0.35f).SetDelay(0.2f);
	}

	Tween tween;
	public void TimeCameraShake() {
		// A new one-second shake starts only when none exists or the previous one is not playing,
		// so repeated calls do not stack. Shakes after the first use InCubic easing.
		if(tween == null) {
			tween = cam.transform.DOShakePosition(1f, 0.1f, 6, 80f).SetAutoKill(true);
		}else if(!tween.IsPlaying())
			tween = cam.transform.DOShakePosition(1f, 0.1f, 6, 80f).SetAutoKill(true).SetEase(Ease.InCubic);
	}

	public void StopCameraShake() {
		// Kill(false) stops the shake without jumping it to its end, leaving the camera at its
		// current offset.
		if(tween != null) tween.Kill(false);
	}
}
