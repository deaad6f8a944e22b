// Stand-in for the engine's runtime services: Time, Screen, Application (log callbacks, Quit), Debug,
// Environment (the player's command line), Resources, TextAsset, Texture2D and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using StbImageSharp;

namespace UnityEngine
{
	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}

	/// <summary>The host advances these each frame.</summary>
	public static class Time
	{
		public static float deltaTime = 0.05f;

		public static float timeScale = 1f;

		public static float time;

		public static int frameCount;
	}

	public struct Resolution
	{
		public int width;

		public int height;

		public int refreshRate;
	}

	/// <summary>The screen: its size, the resolutions it offers and whether it is full screen; SetResolution changes them.</summary>
	public static class Screen
	{
		public static int width = 1280;

		public static int height = 720;

		public static bool fullScreen;

		public static Resolution[] resolutions = new Resolution[]
		{
			new Resolution { width = 800, height = 600, refreshRate = 60 },
			new Resolution { width = 900, height = 600, refreshRate = 60 },
			new Resolution { width = 1280, height = 720, refreshRate = 60 },
			new Resolution { width = 1920, height = 1080, refreshRate = 60 }
		};

		public static void SetResolution(int _width, int _height, bool _fullScreen)
		{
			Screen.width = _width;
			Screen.height = _height;
			Screen.fullScreen = _fullScreen;
		}
	}

	/// <summary>The volume of all sound; sound itself is not played.</summary>
	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public enum FilterMode
	{
		Point,
		Bilinear
	}

	public enum FontStyle
	{
		Normal,
		Bold
	}

	public class Font : Object
	{
	}

	public static class Application
	{
		public delegate void LogCallback(string _condition, string _stackTrace, LogType _type);

		private static LogCallback logCallback;

		/// <summary>The folder for the user's data; the host may set it.</summary>
		public static string persistentDataPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Game");

		/// <summary>Set by Quit; the host's loop ends when it sees it.</summary>
		public static bool isQuitting;

		public static void RegisterLogCallbackThreaded(LogCallback _callback)
		{
			Application.logCallback = _callback;
		}

		public static void Quit()
		{
			Application.isQuitting = true;
		}

		internal static void Log(object _message, LogType _type)
		{
			string text = (_message == null) ? "Null" : _message.ToString();
			Console.Out.WriteLine(text);
			LogCallback callback = Application.logCallback;
			if (callback != null)
			{
				callback(text, string.Empty, _type);
			}
		}
	}

	public static class Debug
	{
		public static void Log(object _message)
		{
			Application.Log(_message, LogType.Log);
		}

		public static void LogWarning(object _message)
		{
			Application.Log(_message, LogType.Warning);
		}

		public static void LogError(object _message)
		{
			Application.Log(_message, LogType.Error);
		}

		public static void LogException(Exception _e)
		{
			Application.Log(_e.ToString(), LogType.Exception);
		}
	}

	/// <summary>The command line that the player was started with; the host may set it.</summary>
	public static class Environment
	{
		public static string[] CommandLine = System.Environment.GetCommandLineArgs();

		public static string[] GetCommandLineArgs()
		{
			return Environment.CommandLine;
		}
	}

	/// <summary>A sound; sound is not played.</summary>
	public class AudioClip : Object
	{
	}

	/// <summary>A box collider; physics takes the call and does nothing.</summary>
	public class BoxCollider : Component
	{
		public bool enabled = true;

		public Vector3 center;

		public Vector3 size;
	}

	/// <summary>The keys that the host holds down.</summary>
	public static class Input
	{
		public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();

		/// <summary>The keys that the host pressed for the next frame; the player lets them go at its end.</summary>
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		public static Vector3 mousePosition;

		public static bool GetKey(KeyCode _key)
		{
			return Input.keysHeld.Contains(_key);
		}

		public static bool GetKeyDown(KeyCode _key)
		{
			return Input.keysDown.Contains(_key);
		}
	}

	public class TextAsset : Object
	{
		public string text;

		public byte[] bytes;
	}

	public class Texture2D : Object
	{
		public FilterMode filterMode;

		public int width;

		public int height;

		/// <summary>Row by row from the bottom row up, as the engine keeps them.</summary>
		private Color[] pixels;

		public Texture2D(int _width, int _height)
		{
			this.width = _width;
			this.height = _height;
			this.pixels = new Color[_width * _height];
		}

		internal static Texture2D FromPng(byte[] _data)
		{
			ImageResult image = ImageResult.FromMemory(_data, ColorComponents.RedGreenBlueAlpha);
			Texture2D tex = new Texture2D(image.Width, image.Height);
			for (int y = 0; y < image.Height; y++)
			{
				for (int x = 0; x < image.Width; x++)
				{
					int i = ((image.Height - 1 - y) * image.Width + x) * 4;
					tex.pixels[y * image.Width + x] = new Color(image.Data[i] / 255f, image.Data[i + 1] / 255f, image.Data[i + 2] / 255f, image.Data[i + 3] / 255f);
				}
			}
			return tex;
		}

		public Color[] GetPixels()
		{
			return (Color[])this.pixels.Clone();
		}
	}

	public static class Resources
	{
		private static readonly string[] textExtensions = { ".txt", ".html", ".htm", ".xml", ".bytes", ".json", ".csv" };

		/// <summary>The game's Resources folder, beside the program.</summary>
		public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string _path, Type _type)
		{
			Object asset = Resources.Load(_path);
			return (asset != null && _type.IsInstanceOfType(asset)) ? asset : null;
		}

		/// <summary>A prefab ("Prefabs/...") is not written: it loads as an empty, inactive object.</summary>
		public static Object Load(string _path)
		{
			if (_path.StartsWith("Prefabs/"))
			{
				GameObject prefab = new GameObject(Path.GetFileName(_path));
				prefab.SetActive(false);
				return prefab;
			}
			string dir = Path.Combine(Resources.Root, Path.GetDirectoryName(_path) ?? string.Empty);
			if (!Directory.Exists(dir))
			{
				return null;
			}
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(_path) + ".*"))
			{
				string ext = Path.GetExtension(file).ToLowerInvariant();
				if (ext == ".png")
				{
					Texture2D tex = Texture2D.FromPng(File.ReadAllBytes(file));
					tex.name = Path.GetFileName(_path);
					return tex;
				}
				if (ext == ".ttf")
				{
					return new Font { name = Path.GetFileName(_path) };
				}
				if (Array.IndexOf(Resources.textExtensions, ext) >= 0)
				{
					byte[] bytes = File.ReadAllBytes(file);
					return new TextAsset { name = Path.GetFileName(_path), bytes = bytes, text = File.ReadAllText(file) };
				}
			}
			return null;
		}

		/// <summary>Every image file in the folder.</summary>
		public static Object[] LoadAll(string _path, Type _type)
		{
			string dir = Path.Combine(Resources.Root, _path);
			List<Object> assets = new List<Object>();
			if (Directory.Exists(dir))
			{
				foreach (string file in Directory.GetFiles(dir, "*.png"))
				{
					assets.Add(Resources.Load(Path.Combine(_path, Path.GetFileNameWithoutExtension(file))));
				}
			}
			return assets.ToArray();
		}

		public static void UnloadAsset(Object _asset)
		{
		}
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static bool HasKey(string _key)
		{
			return PlayerPrefs.values.ContainsKey(_key);
		}

		public static int GetInt(string _key, int _default = 0)
		{
			return PlayerPrefs.values.TryGetValue(_key, out object v) && v is int i ? i : _default;
		}

		public static void SetInt(string _key, int _value)
		{
			PlayerPrefs.values[_key] = _value;
		}

		public static float GetFloat(string _key, float _default = 0f)
		{
			return PlayerPrefs.values.TryGetValue(_key, out object v) && v is float f ? f : _default;
		}

		public static void SetFloat(string _key, float _value)
		{
			PlayerPrefs.values[_key] = _value;
		}
	}
}
