// Small working replacement for LeanTween, not the real library: linear moves and turns, stepped
// once a frame by the engine stand-in's frame loop, as LeanTween's own Update steps them in Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LTDescr
{
	internal GameObject m_object;
	internal Vector3 m_from, m_to, m_axis;
	internal float m_degrees, m_seconds, m_elapsed;
	internal bool m_turn;
	internal Action m_onComplete;

	public LTDescr setOnComplete(Action onComplete)
	{
		m_onComplete = onComplete;
		return this;
	}
}

public static class LeanTween
{
	internal static readonly List<LTDescr> s_tweens = new List<LTDescr>();

	// Moves the object from where it is to the position over the seconds.
	public static LTDescr move(GameObject gameObject, Vector3 to, float time) =>
		Add(new LTDescr { m_object = gameObject, m_from = gameObject.transform.position, m_to = to, m_seconds = time });

	// Turns the object about its own position by the degrees around the axis over the seconds.
	public static LTDescr rotateAround(GameObject gameObject, Vector3 axis, float add, float time) =>
		Add(new LTDescr { m_object = gameObject, m_axis = axis, m_degrees = add, m_seconds = time, m_turn = true });

	// Stops the object's tweens where they are; with callComplete, each one's completion is called.
	public static void cancel(GameObject gameObject, bool callComplete)
	{
		var cancelled = s_tweens.Where(tween => tween.m_object == gameObject).ToList();
		s_tweens.RemoveAll(cancelled.Contains);
		if (callComplete)
			foreach (var tween in cancelled)
				tween.m_onComplete?.Invoke();
	}

	static LTDescr Add(LTDescr tween)
	{
		s_tweens.Add(tween);
		return tween;
	}

	static float Progress(LTDescr tween) => tween.m_seconds > 0 ? Math.Min(1, tween.m_elapsed / tween.m_seconds) : 1;

	internal static void Step()
	{
		foreach (var tween in s_tweens.ToList().Where(s_tweens.Contains))
		{
			float done = Progress(tween);
			tween.m_elapsed += Time.deltaTime;
			float now = Progress(tween);
			var transform = tween.m_object.transform;
			if (tween.m_turn)
				transform.RotateAround(transform.position, tween.m_axis, tween.m_degrees * (now - done));
			else
				transform.position = tween.m_from + (tween.m_to - tween.m_from) * now;
			if (now >= 1 && s_tweens.Remove(tween))
				tween.m_onComplete?.Invoke();
		}
	}
}
