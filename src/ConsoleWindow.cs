using UnityEngine;

/// <summary>
/// A GUIWindow whose content a subclass draws in DrawWindow.
/// </summary>
public abstract class ConsoleWindow : GUIWindow
{
	protected bool isClosable = true;

	public ConsoleWindow(string _id, Rect _rect) : base(_id, _rect)
	{
	}

	public override void OnGUI(bool _inputActive)
	{
		base.OnGUI(_inputActive);
		this.DrawWindow(_inputActive);
	}

	public virtual void DrawWindow(bool _inputActive)
	{
	}
}
