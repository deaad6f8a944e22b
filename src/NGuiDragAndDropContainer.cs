using UnityEngine;

/// <summary>
/// A slot of an inventory grid that an item can be dragged into: its grid and its index there.
/// </summary>
public class NGuiDragAndDropContainer : MonoBehaviour
{
	public NGuiInvGrid grid;

	public int Index;
}
