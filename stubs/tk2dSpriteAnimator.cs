// Small working replacement for 2D Toolkit's sprite animator, not the real one: a clip is only a
// name and a length in frames, played once through at one frame per engine frame. Each clip
// played and frame set is printed as a line, in place of the sprite a player would see.
using System;
using System.Linq;
using UnityEngine;

public class tk2dSpriteAnimationClip
{
	public string name;
	public int frames;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	// The clips this animator can play, set by the scene.
	public tk2dSpriteAnimationClip[] clips;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

	tk2dSpriteAnimationClip m_clip;
	int m_frame;
	bool m_playing;

	public void Play(string name)
	{
		m_clip = clips.First(c => c.name == name);
		m_frame = 0;
		m_playing = true;
		Engine.Report(gameObject.name + " plays " + name);
	}

	public void SetFrame(int frame)
	{
		m_frame = frame;
		Engine.Report(gameObject.name + " shows " + m_clip?.name + " frame " + frame);
	}

	void Update()
	{
		if (m_playing && ++m_frame >= m_clip.frames)
		{
			m_playing = false;
			AnimationCompleted?.Invoke(this, m_clip);
		}
	}
}
