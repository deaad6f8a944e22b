using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Where the game's data files are: a file under the user's data folder
/// (Application.persistentDataPath) is preferred to the one that ships with the game; a folder is
/// the game's own.
/// </summary>
public class DataLoader
{
	public static string PreferredDataPath(string _path)
	{
		string userPath = System.IO.Path.Combine(Application.persistentDataPath, _path);
		return File.Exists(userPath) ? userPath : System.IO.Path.Combine(AppContext.BaseDirectory, _path);
	}

	/// <summary>The files of the folder that match the pattern, as FileInfo.</summary>
	public static object[] GetFiles(string _path, string _pattern)
	{
		return new DirectoryInfo(_path).GetFiles(_pattern);
	}
}
