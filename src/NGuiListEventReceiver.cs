using UnityEngine;

/// <summary>
/// On a row of an NGuiList: a click on the row tells the list.
/// </summary>
public class NGuiListEventReceiver : MonoBehaviour
{
	public NGuiList parentList;

	public int itemIdx;

	public string text;

	private void OnClick()
	{
		this.parentList.InternalOnClicked(this.itemIdx, this.text);
	}
}
