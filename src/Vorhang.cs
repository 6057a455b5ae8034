/*
 * Two curtain objects slide along X with relative DOTween moves to cover and uncover the screen.
 * ChangeColors paints the sprites and materials in two color groups, chosen by array index. Out
 * destroys the whole curtain when the second slide ends, so an instance cannot be used again after
 * Out.
 */
using UnityEngine;
using DG.Tweening;

public class Vorhang : MonoBehaviour {
	// Vorhangbilder
	public SpriteRenderer[] VorhangSprites;
	public Renderer[] VorhangMats;
	// Vorhangobjekte
	public GameObject Vorhang1Obj;
	public GameObject Vorhang2Obj;
	// TIMING VARIABLEN - VORHANG
	public float VorhangTimeIn;
	// Start Position
	public Vector3 startPos;
	public float xIn;
	public float xOut;
	//Levelnummer
	public TextMesh levelNr;


	public void Awake() {
		transform.localPosition = startPos;
	}

	/// <summary>
	/// Needs at least 10 sprites and 3 renderers.
	/// </summary>
	public void ChangeColors(Color color1, Color color2) {
		VorhangMats[0].material.color = color1;
		VorhangSprites[0].color = color1;
		VorhangSprites[1].color = color1;
		VorhangSprites[6].color = color1;

		VorhangMats[1].material.color = color2;
		VorhangMats[2].material.color = color2;
		VorhangSprites[2].color = color2;
		VorhangSprites[3].color = color2;
		VorhangSprites[4].color = color2;
		VorhangSprites[5].color = color2;
		VorhangSprites[7].color = color2;
		VorhangSprites[8].color = color2;
		VorhangSprites[9].color = color2;
	}
	public void showLevelNr(string nr){

		levelNr.gameObject.SetActive(true);
		levelNr.text = nr;

	}
	public void In() {
		// The moves are relative, and the first curtain travels 5 units less; for example, xIn =
		// 10 moves it by 5 and the second by 10.
		Vorhang1Obj.transform.DOLocalMoveX(xIn-5, VorhangTimeIn).SetRelative();
		Vorhang2Obj.transform.DOLocalMoveX(xIn,VorhangTimeIn).SetRelative();
		SoundEffects.instance.PlayVorhangSound();
	}

	public void Out() {
		SoundEffects.instance.PlayVorhangSound();
		Vorhang1Obj.transform.DOLocalMoveX(xOut,VorhangTimeIn).SetRelative();
		// Only the second tween's completion destroys the object, which takes the first curtain
		// with it because both tweens last VorhangTimeIn.
		Vorhang2Obj.transform.DOLocalMoveX(xOut,VorhangTimeIn).SetRelative().OnComplete(DeleteMe);
	}
	public void DeleteMe() {
		Destroy(gameObject);
	}
}
