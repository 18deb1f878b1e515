// Stand-in for LeanTween: delayed calls only, on a clock that the host moves on.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween
{
	private static readonly List<(float due, Action call)> _calls = new();
	private static float _time;

	public static void delayedCall(GameObject gameObject, float delayTime, Action callback) => _calls.Add((_time + delayTime, callback));

	// Moves the clock on and runs each call that has come due.
	public static void Advance(float seconds)
	{
		_time += seconds;
		List<(float due, Action call)> due = _calls.FindAll(c => c.due <= _time);
		_calls.RemoveAll(due.Contains);
		due.ForEach(c => c.call());
	}
}
