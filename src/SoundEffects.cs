/*
 * Plays the game's one-shot sound effects through a single AudioSource, reached via the static
 * instance. Most methods fire one clip at a fixed volume. Button sounds rotate through their
 * array, typing sounds play on every second call, and the step sound waits a tenth of a second.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SoundEffects : MonoBehaviour {
    public static SoundEffects instance;

    public AudioSource AudioSource;


    public AudioClip moveSound;
    public AudioClip[] buttonSounds;
    /// <summary>
    /// Index of the next button clip to play; it wraps to 0 after the last, so clips cycle in
    /// order.
    /// </summary>
    int buttonSoundIndex;
    public AudioClip clockSound;
    public AudioClip stepSound;
    public AudioClip vorhangSound;
    public AudioClip nogoSound;
    public AudioClip Success;
    public AudioClip[] Awards;
    public AudioClip[] keys;
    /// <summary>
    /// Flipped on each call; the first call only flips it, so a clip plays on the second call, the
    /// fourth, and so on.
    /// </summary>
    bool keyswitcher;

    public void Awake()
    {
        instance = this;
    }

    public void PlayMoveSound()
    {
        AudioSource.PlayOneShot(moveSound,1);
    }

    public void PlayButtonSound()
    {
        AudioSource.PlayOneShot(buttonSounds[buttonSoundIndex],1);
        buttonSoundIndex++;
        if (buttonSoundIndex >= buttonSounds.Length)
        {
            buttonSoundIndex = 0;
        }
    }

    public void PlayClockSound(float vol)
    {
        AudioSource.PlayOneShot(clockSound, vol);
    }

    /// <summary>
    /// The delay happens only when the caller runs this with StartCoroutine; a plain call only
    /// builds the iterator and plays nothing.
    /// </summary>
    public IEnumerator PlayStepSound(float vol)
    {
        yield return new WaitForSeconds(0.1f);
        AudioSource.PlayOneShot(stepSound, vol);
    }

    public void PlayVorhangSound()
    {
        AudioSource.PlayOneShot(vorhangSound,0.77f);
    }

    public void PlayNogoSound()
    {
        AudioSource.PlayOneShot(nogoSound, 0.9f);
    }

    public void PlayTypingKeySound()
    {
        if (keyswitcher)
        {
            AudioSource.PlayOneShot(keys[UnityEngine.Random.Range(0, keys.Length - 1)], 0.75f);

            keyswitcher = false;
        }
        else
        {

            keyswitcher = true;
        }
    }

    public void PlayAwardMenuSound()
    {
        AudioSource.PlayOneShot(Success, 1f);
    }

    /// <summary>
    /// Values other than 0, 1 or 2 play nothing.
    /// </summary>
    public void PlayAwardSound(int awardNr)
    {
        if (awardNr == 0)
        {
        AudioSource.PlayOneShot(Awards[0], 1f);
        }
        if (awardNr == 1)
        {
            AudioSource.PlayOneShot(Awards[1], 1f);
        }
        if (awardNr == 2)
        {
            AudioSource.PlayOneShot(Awards[2], 1f);
        }
    }
}
