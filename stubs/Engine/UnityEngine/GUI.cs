// Stand-in for the engine's immediate-mode GUI (GUI, GUILayout, Event, KeyCode). It draws nothing: a
// control returns its current value, a button returns true (a toggle turns over) only once after the
// host pressed a control with that text (GUI.Press), a slider takes the value the host set
// (GUILayout.SetSlider) and a text field what the host typed (GUILayout.SetTextField). Layout groups
// must close in order.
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
		Mouse1,
		W,
		A,
		S,
		D,
		C,
		Space,
		T,
		P,
		Q
	}

	/// <summary>How a label is drawn: its font, size, style and colour.</summary>
	public class GUIStyle
	{
		public Font font;

		public int fontSize;

		public FontStyle fontStyle;

		public bool wordWrap;

		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUISkin
	{
		public GUIStyle textArea = new GUIStyle();
	}

	public class GUIContent
	{
		public string text;

		public GUIContent(string _text)
		{
			this.text = _text;
		}
	}

	public enum EventType
	{
		KeyDown,
		KeyUp
	}

	/// <summary>The event being handled: a key goes down in one event and up in another.</summary>
	public class Event
	{
		public static Event current = new Event();

		public bool isKey;

		public EventType type;

		public KeyCode keyCode;
	}

	public class GUILayoutOption
	{
	}

	public static class GUI
	{
		private static readonly HashSet<string> pressed = new HashSet<string>();

		public static Color color = Color.white;

		public static GUISkin skin = new GUISkin();

		/// <summary>The labels drawn since the host last cleared the list: what the windows show.</summary>
		public static readonly List<string> labels = new List<string>();

		public static void Label(Rect _rect, string _text, GUIStyle _style)
		{
			GUI.labels.Add(_text);
		}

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

		/// <summary>A toggle turns over in the frame after the host pressed it (GUI.Press with its text).</summary>
		public static bool Toggle(Rect _rect, bool _value, string _text)
		{
			return GUI.TakePress(_text) ? !_value : _value;
		}

		public static string TextField(Rect _rect, string _text)
		{
			return GUILayout.TextField(_text);
		}

		public static void SetNextControlName(string _name)
		{
		}

		public static void FocusControl(string _name)
		{
		}
	}

	/// <summary>
	/// Lays controls out in nested groups: each End closes the group of its own kind or throws. A
	/// slider returns what the host set for it (GUILayout.SetSlider), once, else its value.
	/// </summary>
	public static class GUILayout
	{
		private static readonly Stack<string> groups = new Stack<string>();

		private static readonly Queue<float> sliderValues = new Queue<float>();

		/// <summary>The host moves the next slider drawn to this value.</summary>
		public static void SetSlider(float _value)
		{
			GUILayout.sliderValues.Enqueue(_value);
		}

		public static void BeginVertical(params GUILayoutOption[] _options)
		{
			GUILayout.groups.Push("Vertical");
		}

		public static void BeginHorizontal(params GUILayoutOption[] _options)
		{
			GUILayout.groups.Push("Horizontal");
		}

		public static void EndVertical()
		{
			GUILayout.endGroup("Vertical");
		}

		public static void EndHorizontal()
		{
			GUILayout.endGroup("Horizontal");
		}

		private static void endGroup(string _kind)
		{
			if (GUILayout.groups.Count == 0 || GUILayout.groups.Pop() != _kind)
			{
				GUILayout.groups.Clear();
				throw new System.InvalidOperationException("End" + _kind + " does not close a " + _kind.ToLower() + " group");
			}
		}

		public static void Label(GUIContent _content, params GUILayoutOption[] _options)
		{
		}

		public static bool Toggle(bool _value, string _text, params GUILayoutOption[] _options)
		{
			return GUI.TakePress(_text) ? !_value : _value;
		}

		private static readonly Queue<string> textFieldValues = new Queue<string>();

		/// <summary>The host types into the next text field drawn (GUI's or GUILayout's).</summary>
		public static void SetTextField(string _text)
		{
			GUILayout.textFieldValues.Enqueue(_text);
		}

		public static string TextField(string _text, params GUILayoutOption[] _options)
		{
			return GUILayout.textFieldValues.Count > 0 ? GUILayout.textFieldValues.Dequeue() : _text;
		}

		public static GUILayoutOption ExpandHeight(bool _expand)
		{
			return new GUILayoutOption();
		}

		public static float HorizontalSlider(float _value, float _min, float _max, params GUILayoutOption[] _options)
		{
			return GUILayout.sliderValues.Count > 0 ? System.Math.Max(_min, System.Math.Min(_max, GUILayout.sliderValues.Dequeue())) : _value;
		}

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
			GUI.labels.Add(_text);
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
