// Stand-in for the engine's player, the host's part and no more: it makes the one scene object (a
// GameObject holding GameManager), runs Awake and Start, then each frame Update and OnGUI of the active
// behaviours at a fixed time step (Update, LateUpdate, then the coroutines), until Application.Quit. Each line of standard input goes to the
// console, as the telnet server's lines do.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using UnityEngine;

public static class Host
{
	public const float FrameSeconds = 0.05f;

	private static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

	public static int Main(string[] _args)
	{
		GameManager gm = Host.StartGame();
		ConsoleSdtd console = (ConsoleSdtd)gm.windowManager.GetWindow(ConsoleSdtd.WindowName);
		Thread input = new Thread(() =>
		{
			string line;
			while ((line = Console.In.ReadLine()) != null)
			{
				console.QueueCommand(line);
			}
		});
		input.IsBackground = true;
		input.Start();
		while (!Application.isQuitting)
		{
			long begin = System.Environment.TickCount64;
			Host.Frame();
			int wait = (int)(FrameSeconds * 1000f) - (int)(System.Environment.TickCount64 - begin);
			if (wait > 0)
			{
				Thread.Sleep(wait);
			}
		}
		return 0;
	}

	/// <summary>Makes the scene object; AddComponent runs GameManager's Awake, and its Start runs here.</summary>
	public static GameManager StartGame()
	{
		Application.isQuitting = false;
		GameManager gm = new GameObject("GameManager").AddComponent<GameManager>();
		Host.Call(gm, "Start");
		Host.started.Add(gm);
		return gm;
	}

	/// <summary>One frame: Start of newly active behaviours, then Update, LateUpdate and OnGUI of all active ones (one that becomes active meanwhile starts before its first call); the coroutines go on after LateUpdate; the keys pressed for this frame are let go at its end.</summary>
	public static void Frame()
	{
		Time.deltaTime = FrameSeconds;
		Time.time += FrameSeconds;
		Time.frameCount++;
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)))
		{
			MonoBehaviour mb = (MonoBehaviour)o;
			if (mb && mb.enabled && mb.gameObject.activeInHierarchy && Host.started.Add(mb))
			{
				Host.Call(mb, "Start");
			}
		}
		foreach (string message in new[] { "Update", "LateUpdate", "OnGUI" })
		{
			if (message == "OnGUI")
			{
				MonoBehaviour.RunCoroutines();
			}
			foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)))
			{
				MonoBehaviour mb = (MonoBehaviour)o;
				if (!mb || !mb.enabled || !mb.gameObject.activeInHierarchy)
				{
					continue;
				}
				if (Host.started.Add(mb))
				{
					Host.Call(mb, "Start");
				}
				Host.Call(mb, message);
			}
		}
		Input.keysDown.Clear();
	}

	private static void Call(MonoBehaviour _mb, string _message)
	{
		try
		{
			_mb.CallMessage(_message);
		}
		catch (TargetInvocationException e)
		{
			Debug.LogException(e.InnerException ?? e);
		}
	}
}
