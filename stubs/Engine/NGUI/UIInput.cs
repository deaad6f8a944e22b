// Stand-in for the UI kit's text field (UIInput) and its event lists (EventDelegate): the host types
// by setting the field's text, which runs the field's onChange callbacks.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	/// <summary>The field whose callbacks run.</summary>
	public static UIInput current;

	public bool selected;

	public string defaultText;

	public UILabel label;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	private string mValue = string.Empty;

	public string value
	{
		get { return this.mValue; }
		set
		{
			this.mValue = value;
			UIInput.current = this;
			EventDelegate.Execute(this.onChange);
			UIInput.current = null;
		}
	}

	/// <summary>The host presses Enter in the field: its onSubmit callbacks run.</summary>
	public void Submit()
	{
		UIInput.current = this;
		EventDelegate.Execute(this.onSubmit);
		UIInput.current = null;
	}

	public string text
	{
		get { return this.value; }
		set { this.value = value; }
	}
}

public class EventDelegate
{
	public delegate void Callback();

	private Callback callback;

	public EventDelegate(Callback _callback)
	{
		this.callback = _callback;
	}

	public static void Add(List<EventDelegate> _list, Callback _callback)
	{
		_list.Add(new EventDelegate(_callback));
	}

	public static void Execute(List<EventDelegate> _list)
	{
		foreach (EventDelegate d in _list.ToArray())
		{
			d.callback();
		}
	}
}
