using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the player does, on a fresh scene, and types into its console.</summary>
public static class Scene
{
	/// <summary>A start; unless asked for the generated terrain, the ground is levelled as the tests expect it: stone up to 9, fertile dirt at 10, air above.</summary>
	public static GameManager Start(bool _dedicated = true, bool _terrain = false)
	{
		foreach (Object o in Object.FindObjectsOfType(typeof(GameManager)))
		{
			((GameManager)o).Shutdown();
		}
		foreach (Object o in Object.FindObjectsOfType(typeof(GameObject)))
		{
			Object.Destroy(o);
		}
		Environment.CommandLine = _dedicated ? new[] { "Player", "-dedicated" } : new[] { "Player" };
		GameManager gm = Host.StartGame();
		if (!_terrain)
		{
			foreach (Chunk chunk in gm.World.ChunkCache.GetChunkArrayCopySync())
			{
				for (int i = 0; i < Chunk.cSizeXZ * Chunk.cSizeXZ; i++)
				{
					for (int y = 0; y < 64; y++)
					{
						chunk.SetBlockRaw(i, y, (y < 10) ? Block.GetBlockValue("stone") : (y == 10) ? Block.GetBlockValue("fertileDirt") : BlockValue.Air);
					}
				}
				chunk.RefreshSunlight();
				chunk.ResetStability();
			}
		}
		return gm;
	}

	public static void Frames(int _count)
	{
		for (int i = 0; i < _count; i++)
		{
			Host.Frame();
		}
	}

	/// <summary>The name of the block at the position, with its meta where that is not 0.</summary>
	public static string BlockAt(World _world, int _x, int _y, int _z)
	{
		BlockValue blockValue = _world.GetBlock(_x, _y, _z);
		return Block.list[blockValue.type].GetBlockName() + ((blockValue.meta != 0) ? ":" + blockValue.meta : string.Empty);
	}

	public static ConsoleSdtd Console(GameManager _gm)
	{
		return (ConsoleSdtd)_gm.windowManager.GetWindow(ConsoleSdtd.WindowName);
	}

	/// <summary>Types each line into the console, one a frame, and returns what the program printed.</summary>
	public static string Type(GameManager _gm, params string[] _lines)
	{
		return Scene.Output(() =>
		{
			foreach (string line in _lines)
			{
				Scene.Console(_gm).QueueCommand(line);
				Host.Frame();
			}
		});
	}

	/// <summary>A key event goes down in one frame and up in the next, as the engine sends it; text, where given, is typed into the next field first.</summary>
	public static void KeyEvent(KeyCode _key, string _typed)
	{
		if (_typed != null)
		{
			GUILayout.SetTextField(_typed);
		}
		Event.current.isKey = true;
		Event.current.keyCode = _key;
		try
		{
			Event.current.type = EventType.KeyDown;
			Scene.Frames(1);
			Event.current.type = EventType.KeyUp;
			Scene.Frames(1);
		}
		finally
		{
			Event.current.isKey = false;
			Event.current.type = EventType.KeyDown;
		}
	}

	/// <summary>What the program printed while the action ran.</summary>
	public static string Output(System.Action _action)
	{
		TextWriter stdout = System.Console.Out;
		StringWriter output = new StringWriter();
		System.Console.SetOut(output);
		try
		{
			_action();
		}
		finally
		{
			System.Console.SetOut(stdout);
		}
		return output.ToString();
	}
}
