/*
 * Shows one tutorial step. After a delay it types a localized text one character at a time with a
 * key sound, reveals its attached objects, and can advance the tutorial on its own. Enable starts
 * it, DoFinish completes the typing at once, and Disable hides it; sequences with allowPlay also
 * start the level clock through LevelManager.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;

public class TextSequence : MonoBehaviour {

    public float allowDelay = 0.5f;
    public float doNextSeqDelay = 3;
    public TextMesh text;
    public string[] texts;
    public GameObject[] objects;
    public float delay;
    public bool finished;
    int lang;
    public bool allowPlay;
    public bool doNextSeq;

    public void Awake() {
    }

    public IEnumerator Enable(float delayEnable) {
        finished = false;        
        yield return new WaitForSeconds(delayEnable);
        StartCoroutine(WriteText(LanguageManager.instance.curLanguageInt));
        StartCoroutine(ShowObjects());

        if (doNextSeq) {
            yield return new WaitForSeconds(doNextSeqDelay);
            LevelManager.instance.tutorialSequence.NextSequence();
        }
    }

    public void Disable() {
        HideObjects();        
        text.gameObject.SetActive(false);
    }

    /// <summary>
    /// Falls back to the first text when there is no entry for the language, and ___ becomes a line
    /// break. Each character costs 0.03 s, so 100 characters take about 3 s unless finished is set
    /// meanwhile.
    /// </summary>
    IEnumerator WriteText(int language) {
        if(allowPlay) {
            StartCoroutine(LevelManager.instance.StartTime(allowDelay));
        }
        lang = language;
        text.gameObject.SetActive(true);
        string tempString;
        if(language < texts.Length) {
            tempString = texts[language].Replace("___", "\n");
        } else {
            tempString = texts[0].Replace("___", "\n");
        }        
        text.text = string.Empty;
        for (int i = 0; i < tempString.Length; i++) {
            text.text = text.text + tempString[i];
            SoundEffects.instance.PlayTypingKeySound();            
            yield return new WaitForSeconds(0.03f);
            if (finished) {                
                break;                
            }
        }
        finished = true;
    }

    /// <summary>
    /// The typing loop sees finished after its current wait and stops adding characters, while the
    /// full text is written here at once.
    /// </summary>
    public void DoFinish() {
        finished = true;
        StopCoroutine("WriteText");
        text.text = (lang < texts.Length ? texts[lang] : texts[0]).Replace("___", "\n");
        if(allowPlay) {
            StartCoroutine(LevelManager.instance.StartTime(0.3f));
        }
    }

    IEnumerator ShowObjects() {
        yield return new WaitForSeconds(delay);
        foreach (GameObject go in objects) {            
            if (go.GetComponent<SpriteRenderer>() != null) {                
                go.SetActive(true);
                go.GetComponent<SpriteRenderer>().DOFade(1f, 0.5f);                
            } else {
                go.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Sprites are only faded to transparent and stay active, so ShowObjects can fade them back in;
    /// other objects are switched off.
    /// </summary>
    void HideObjects() {        
        foreach (GameObject go in objects) {
            if (go.GetComponent<SpriteRenderer>() != null) {               
                go.GetComponent<SpriteRenderer>().DOFade(0, 0.5f);                
            } else {
                go.SetActive(false);
            }
        }
    }
}
