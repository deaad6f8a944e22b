using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the player does, on a fresh scene.</summary>
public static class Scene
{
	public static GameManager Start(bool _dedicated = true)
	{
		foreach (Object o in Object.FindObjectsOfType(typeof(GameObject)))
		{
			Object.Destroy(o);
		}
		Environment.CommandLine = _dedicated ? new[] { "Player", "-dedicated" } : new[] { "Player" };
		return Host.StartGame();
	}

	public static void Frames(int _count)
	{
		for (int i = 0; i < _count; i++)
		{
			Host.Frame();
		}
	}
}
