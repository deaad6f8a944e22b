/*
 * Shows the license text from the "Texts/license" resource, and opens the title menu when Ok is
 * pressed.
 */
using UnityEngine;

public class GUIWindowLicense : GUIWindowTextFile
{
	public GUIWindowLicense()
	{
	}

	protected override void loadTextFile()
	{
		this.textAsset = (Resources.Load("Texts/license") as TextAsset);
	}

	protected override void onOkClicked()
	{
		this.windowManager.Open(EnumNGUIWindow.TitleMenu.ToString(), true);
	}

	public new static string ID = typeof(GUIWindowLicense).Name;
}
