/*
 * Sends every log message on to Unity's Debug.Log.
 */
using UnityEngine;

public static class Trace
{
	public static void Log(object message) {
		Debug.Log(message);
	}
}
