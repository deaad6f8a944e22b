using UnityEngine;

/// <summary>
/// On a button: a click goes to OnClickDelegate.
/// </summary>
public class NGuiButtonOnClickHandler : MonoBehaviour
{
	public INGuiButtonOnClick OnClickDelegate;

	private void OnClick()
	{
		if (this.OnClickDelegate != null)
		{
			this.OnClickDelegate.NGuiButtonOnClick(base.transform);
		}
	}
}
