// Stand-in for the engine's immediate-mode GUI (GUI, GUILayout, Event, KeyCode). It draws nothing: a
// control returns its current value, and a button returns true only once after the host pressed a
// control with that text (GUI.Press).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None,
		Return,
		Escape,
		UpArrow,
		DownArrow,
		BackQuote,
		LeftShift,
		Tab,
		E,
		B,
		R,
		Mouse1
	}

	public class Event
	{
		public static Event current = new Event();

		public bool isKey;

		public KeyCode keyCode;
	}

	public class GUILayoutOption
	{
	}

	public static class GUI
	{
		private static readonly HashSet<string> pressed = new HashSet<string>();

		public static Color color = Color.white;

		public static bool enabled = true;

		/// <summary>The host presses the control with this text; it reports the press on its next draw.</summary>
		public static void Press(string _text)
		{
			GUI.pressed.Add(_text);
		}

		internal static bool TakePress(string _text)
		{
			return GUI.pressed.Remove(_text);
		}

		public static void Box(Rect _rect, string _text)
		{
		}

		public static bool Button(Rect _rect, string _text)
		{
			return GUI.TakePress(_text);
		}

		public static string TextField(Rect _rect, string _text)
		{
			return _text;
		}

		public static void SetNextControlName(string _name)
		{
		}

		public static void FocusControl(string _name)
		{
		}
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float _width)
		{
			return new GUILayoutOption();
		}

		public static GUILayoutOption Height(float _height)
		{
			return new GUILayoutOption();
		}

		public static Vector2 BeginScrollView(Vector2 _scrollPosition, params GUILayoutOption[] _options)
		{
			return _scrollPosition;
		}

		public static void EndScrollView()
		{
		}

		public static void Label(string _text, params GUILayoutOption[] _options)
		{
		}

		public static void Space(float _pixels)
		{
		}

		public static bool Button(string _text, params GUILayoutOption[] _options)
		{
			return GUI.TakePress(_text);
		}
	}
}
