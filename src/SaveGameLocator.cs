using System.IO;
using UnityEngine;

/// <summary>
/// Where the game's saves lie: under the engine's folder for the user's data.
/// </summary>
public class SaveGameLocator
{
	public static string GetSaveGameRegionDirDefault(string _worldName)
	{
		return System.IO.Path.Combine(Application.persistentDataPath, "Worlds", _worldName, "Region");
	}
}
