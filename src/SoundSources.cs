/*
 * Plays background music through one AudioSource and publishes its instance in Awake. GetNextSong
 * plays the track at clipNr and uses Invoke to call playNextMusicTrack when that track ends.
 * playNextMusicTrack fades out, swaps the clip and fades back in, so the list loops. Star map and
 * tutorial starts fade out and pause first, and a mute toggle pauses the music and later resumes
 * it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class SoundSources : MonoBehaviour
{
	public static SoundSources instance;

	public AudioSource musicSource;

	public int clipNr;

	public List<AudioClip> musicTracks = new List<AudioClip>();

	public float musicVolume;

	public AudioClip starmapClip;

	public AudioClip tutorialClip;

	public AudioSource effectsSource;

	public TextMesh[] muteButtons;

	public SpriteRenderer[] muteButtonSprites;

	public bool isMuted;

	public void Awake()
	{
		SoundSources.instance = this;
	}

	/// <summary>
	/// Toggles mute. Muting fades and pauses the music and dims each mute button to alpha 0.6.
	/// Unmuting resumes the track list inside a level (CurrentLevel not null) or the star map clip
	/// otherwise, and restores alpha 1.
	/// </summary>
	public void muteMusic()
	{
		if (!this.isMuted)
		{
			this.isMuted = true;
			this.musicSource.DOFade(0f, 1f);
			base.StartCoroutine(this.StopMusic(1f));
			foreach (TextMesh textMesh in this.muteButtons)
			{
				textMesh.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, 0.6f);
			}
			foreach (SpriteRenderer sprite in this.muteButtonSprites)
			{
				sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0.6f);
			}
		}
		else
		{
			this.isMuted = false;
			if (GameManager.instance.CurrentLevel != null)
			{
				this.playNextMusicTrack();
			}
			else
			{
				base.StartCoroutine(this.StartStarmapMusic());
			}
			foreach (TextMesh textMesh in this.muteButtons)
			{
				textMesh.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, 1f);
			}
			foreach (SpriteRenderer sprite in this.muteButtonSprites)
			{
				sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1f);
			}
		}
	}

	public IEnumerator StopMusic(float time)
	{
		// Cancels any queued track change so that it does not restart playback after the pause; a
		// star map start checks isMuted after its own wait.
		base.CancelInvoke("playNextMusicTrack");
		base.StopCoroutine("StartStarmapMusic");
		this.musicSource.DOFade(0f, time);
		// The extra 0.1 seconds lets the fade finish before Pause.
		yield return new WaitForSeconds(time + 0.1f);
		this.musicSource.Pause();
		yield break;
	}

	public IEnumerator StartStarmapMusic()
	{
		if (!this.isMuted)
		{
			base.CancelInvoke("playNextMusicTrack");
			yield return base.StartCoroutine(this.StopMusic(3f));
			// A mute during the fade-out ends this start here; StopMusic's stop by name does not
			// reach a coroutine started from its enumerator.
			if (this.isMuted)
			{
				yield break;
			}
			this.musicSource.DOFade(this.musicVolume, 6f);
			this.musicSource.clip = this.starmapClip;
			this.musicSource.Play();
			this.clipNr = 0;
			base.Invoke("playNextMusicTrack", this.starmapClip.length);
		}
		yield break;
	}

	public void StartMusic(bool tutorial)
	{
		base.CancelInvoke("playNextMusicTrack");
		if (tutorial)
		{
			this.clipNr = 0;
			this.playNextMusicTrack();
		}
		else
		{
			// Random.Range with ints excludes the upper bound, so the start index lies between 0
			// and Count - 1.
			this.clipNr = UnityEngine.Random.Range(0, this.musicTracks.Count);
			this.playNextMusicTrack();
		}
	}

	public void playNextMusicTrack()
	{
		Debug.Log("doingstuff");
		// Queued calls from Invoke still arrive here while muted, and they do nothing.
		if (this.isMuted)
		{
			return;
		}
		this.musicSource.DOFade(0f, 1f).OnComplete(delegate()
		{
			this.GetNextSong();
		});
		// The 1-second delay starts the fade-in when the fade-out ends, after GetNextSong has
		// swapped the clip.
		this.musicSource.DOFade(this.musicVolume, 1f).SetDelay(1f);
	}

	public void GetNextSong()
	{
		this.musicSource.clip = this.musicTracks[this.clipNr];
		this.musicSource.Play();
		base.Invoke("playNextMusicTrack", this.musicTracks[this.clipNr].length);
		this.clipNr++;
		// Wraps to the first track: with 3 tracks, playing index 2 leaves clipNr at 0.
		if (this.clipNr == this.musicTracks.Count)
		{
			this.clipNr = 0;
		}
	}

	public IEnumerator StartTutorialSound()
	{
		base.CancelInvoke("playNextMusicTrack");
		yield return base.StartCoroutine(this.StopMusic(3f));
		// Muted before or during the fade-out, the tutorial track does not start.
		if (this.isMuted)
		{
			yield break;
		}
		this.musicSource.DOFade(this.musicVolume, 6f);
		this.musicSource.clip = this.tutorialClip;
		// No next-track call is scheduled here; StartTutorialSoundEnd hands back to the track
		// list.
		this.musicSource.Play();
		yield break;
	}

	public void StartTutorialSoundEnd()
	{
		this.playNextMusicTrack();
	}
}
