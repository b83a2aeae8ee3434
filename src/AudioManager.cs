/*
 * Holds one background-music source and two lists of clips keyed by SFX values. Space slowly
 * lowers the music's pitch to zero and A raises it back to one, each through a coroutine. Sound
 * effects play as one-shot clips at the main camera's position, and PlayBGM swaps the clip on the
 * music source.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AudioKeys
{
	public SFX m_key;
	public AudioClip m_clip;
}

public class AudioManager : MonoBehaviour 
{
	public AudioKeys[] m_audioClips;
	public AudioKeys[] m_bgmClips;
	public AudioSource m_bgm;

	void Start()
	{
		m_bgm.Play ();
	}

	void Update()
	{
		if (Input.GetKeyDown (KeyCode.Space))
		{
			PauseBGM();
		}
		if (Input.GetKeyDown(KeyCode.A))
		{
			ResumeBGM();
		}
	}

	public void PauseBGM()
	{
		// Stops any running pitch ramp first, so a slow and a fast ramp never run at once and
		// change the same pitch.
		StopAllCoroutines();
		StartCoroutine(SlowPitch());
	}
	
	public void ResumeBGM()
	{
		StopAllCoroutines();
		StartCoroutine(FastPitch());
	}
	
	IEnumerator SlowPitch()
	{
		// Pitch drops by 0.01 each frame, so a full ramp from 1 takes about 100 frames; the
		// assignment after the loop clamps any overshoot below zero.
		while (m_bgm.pitch > 0)
		{
			m_bgm.pitch -= 0.01f;
			yield return 0;
		}
		
		m_bgm.pitch = 0;
	}
	
	IEnumerator FastPitch()
	{
		while (m_bgm.pitch < 1)
		{
			m_bgm.pitch += 0.01f;
			yield return 0;
		}
		
		m_bgm.pitch = 1;
	}
	
	public void PlaySFX(SFX snd)
	{
		// Every entry whose key matches plays its clip, so duplicate keys play several clips
		// together, and a key with no entry plays nothing.
		for (int i = 0; i < m_audioClips.Length; ++i)
		{
			if (m_audioClips[i].m_key == snd)
			{
				AudioSource.PlayClipAtPoint(m_audioClips[i].m_clip, Camera.main.transform.position);
			}
		}
	}

	public void PlayBGM(SFX bgm)
	{
		// Each matching entry sets the clip and restarts playback, so with duplicate keys the last
		// match is the one left playing.
		for (int i = 0; i < m_bgmClips.Length; ++i)
		{
			if (m_bgmClips[i].m_key == bgm)
			{
				m_bgm.clip = m_bgmClips[i].m_clip;
				m_bgm.Play();
			}
		}
	}
}
