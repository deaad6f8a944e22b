using UnityEngine;

/// <summary>
/// A list control of the windows: its entries, drawn one button each, and the selected one.
/// </summary>
public class GUICompList
{
	public int SelectedItemIndex;

	private Rect rect;

	private string[] entries;

	public GUICompList(Rect _rect, string[] _entries)
	{
		this.rect = _rect;
		this.entries = _entries;
	}

	/// <summary>Selects the entry with that text; false when there is none.</summary>
	public bool SelectEntry(string _text)
	{
		int index = System.Array.IndexOf(this.entries, _text);
		if (index >= 0)
		{
			this.SelectedItemIndex = index;
		}
		return index >= 0;
	}

	public void OnGUILayout()
	{
		for (int i = 0; i < this.entries.Length; i++)
		{
			if (GUILayout.Button(this.entries[i], GUILayout.Width(this.rect.width)))
			{
				this.SelectedItemIndex = i;
			}
		}
	}
}
