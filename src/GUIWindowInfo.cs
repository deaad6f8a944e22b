/*
 * Shows a fixed 900×400 window whose only control is a "Done" button that closes it.
 */
using UnityEngine;

public class GUIWindowInfo : GUIWindow
{
	public GUIWindowInfo() : base(GUIWindowInfo.ID, 900, 400, true)
	{
	}

	public override void OnGUI(bool _inputActive)
	{
		base.OnGUI(_inputActive);
		if (GUI.Button(new Rect(250f, 350f, 200f, 30f), "Done"))
		{
			this.windowManager.Close(this);
		}
	}

	public override void OnOpen()
	{
	}

	public new static string ID = typeof(GUIWindowInfo).Name;
}
