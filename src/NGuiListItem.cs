using UnityEngine;

/// <summary>
/// A row of an NGuiList: its text and colour, the label that shows it, and the caller's data.
/// </summary>
public class NGuiListItem
{
	public string text;

	public Color color;

	public UILabel uiLabel;

	public object userData;

	public NGuiListItem(string _text, Color _color)
	{
		this.text = _text;
		this.color = _color;
	}

	/// <summary>A row of each text, in the default colour.</summary>
	public static NGuiListItem[] ToArray(string[] _texts)
	{
		NGuiListItem[] items = new NGuiListItem[_texts.Length];
		for (int i = 0; i < _texts.Length; i++)
		{
			items[i] = new NGuiListItem(_texts[i], Color.white);
		}
		return items;
	}
}
