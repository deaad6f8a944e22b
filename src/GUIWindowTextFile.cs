/*
 * Base for simple windows that show one text asset in a scroll view with an Ok button. Subclasses
 * say which text to load and what Ok does, and they can add a second button after Ok.
 */
using UnityEngine;

public abstract class GUIWindowTextFile : GUIWindow
{
	public GUIWindowTextFile() : base(typeof(GUIWindowTextFile).Name, 600, 450, true)
	{
		// Replaces the shared ID with the name of the concrete subclass, such as
		// "GUIWindowLicense".
		this.ID = base.GetType().Name;
		// This virtual call runs during base construction, before the subclass's constructor body.
		// An override must therefore set textAsset without relying on that body.
		this.loadTextFile();
	}

	public override void OnGUI(bool _inputActive)
	{
		base.OnGUI(_inputActive);
		GUI.skin.textArea.wordWrap = false;
		GUI.skin.textArea.fontSize = 10;
		GUILayout.Space(20f);
		GUILayout.BeginVertical();
		GUILayout.BeginHorizontal();
		GUILayout.Space(20f);
		this.scrollPosition = GUILayout.BeginScrollView(this.scrollPosition, GUILayout.Width(560f), GUILayout.Height(370f));
		GUILayout.Label(this.textAsset.text, GUILayout.ExpandHeight(true));
		GUILayout.EndScrollView();
		GUILayout.EndHorizontal();
		GUILayout.Space(10f);
		GUILayout.BeginHorizontal();
		GUILayout.Space(20f);
		if (this.GUILayoutButton("Ok"))
		{
			// The window closes before the subclass hook runs, so the hook can open the next
			// window.
			this.windowManager.Close(this);
			this.onOkClicked();
		}
		GUILayout.Space(10f);
		this.onGUIOtherButton();
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
	}

	protected virtual void onGUIOtherButton()
	{
	}

	protected abstract void loadTextFile();

	protected abstract void onOkClicked();

	protected TextAsset textAsset;

	protected Vector2 scrollPosition;
}
