/*
 * Steps through a list of TextSequences during a tutorial level. LevelManager starts the first,
 * each NextSequence call either finishes the typing or moves on, and at the level's end
 * LoadNextTutotial shows a closing sequence before continuing.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;

public class Tutorial : MonoBehaviour {

    public TextSequence[] sequences;
    public TextSequence lastSeq;
    int cur;
    bool doingLastSeq;
    public LevelSelect nextTutorial;
    float timeToNextTutorial = 5;

    public void Start() {
        StartEverything();
    }

    public void StartEverything() {
        foreach (TextSequence seq in sequences) {
            seq.Disable();
        }
        cur = 0;
    }

    public void StartSequence() {
        StartCoroutine(sequences[cur].Enable(2f));
    }
    
    /// <summary>
    /// On a sequence that is still typing, the first call only completes its text and the next call
    /// moves on; on the last sequence it then does nothing. During the closing sequence it
    /// completes that text and cuts the wait from 5 to 4 seconds.
    /// </summary>
    public void NextSequence() {
         if(doingLastSeq) {
             lastSeq.DoFinish();
             timeToNextTutorial = 4;
             return;
         }
        if (!sequences[cur].finished) {           
            sequences[cur].DoFinish();            
            return;
        }
        if (cur + 1 < sequences.Length) {            
            sequences[cur].Disable();              
            cur++;
            StartCoroutine(sequences[cur].Enable(0));
        }
    }
    
    public void DoLastSequence() {
        doingLastSeq = true;
        StartCoroutine(lastSeq.Enable(0));
    }

    /// <summary>
    /// The wait time is read each frame, so a tap during the wait shortens it.
    /// </summary>
    public IEnumerator LoadNextTutotial() {   
         if(lastSeq != null) {
             sequences[cur].Disable();
             DoLastSequence();
             for(float t = 0; t < timeToNextTutorial; t += Time.deltaTime) yield return null;
         }
	GameManager.instance.ContinueToNextLevel();
    }
}
