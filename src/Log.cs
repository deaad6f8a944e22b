/*
 * Sends messages to Unity's Debug log at info, warning or error level.
 */
using UnityEngine;

public class Log
{
	public static void Out(string _s)
	{
		Debug.Log(_s);
	}

	public static void Warning(string _s)
	{
		Debug.LogWarning(_s);
	}

	public static void Error(string _s)
	{
		Debug.LogError(_s);
	}
}
