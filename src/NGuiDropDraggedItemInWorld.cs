/*
 * A left-over press on this widget drops the carried item into the world.
 */
using UnityEngine;

public class NGuiDropDraggedItemInWorld : MonoBehaviour
{
	protected void OnPress(bool _bReleased)
	{
		if (!_bReleased && NGuiDragAndDropItemRoot.item != null)
		{
			NGuiDragAndDropItemRoot.item.DropInWorld();
		}
	}
}
