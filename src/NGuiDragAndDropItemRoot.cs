/*
 * Keeps the item being dragged under the mouse cursor. Awake publishes this object's transform as
 * the static parent for dragged items, along with the UIRoot used for scaling. Each Update then
 * moves NGuiDragAndDropItemRoot.item, if one is set, to the cursor.
 */
using UnityEngine;

public class NGuiDragAndDropItemRoot : MonoBehaviour
{
	protected void Awake()
	{
		NGuiDragAndDropItemRoot.root = base.transform;
		NGuiDragAndDropItemRoot.uiRoot = this.UIRootTransform.GetComponent<UIRoot>();
	}

	public static float GetPixelRatioFactor(UIRoot _uiRoot)
	{
		// The factor is re-read only when the cache is empty or the screen height has changed.
		if (NGuiDragAndDropItemRoot.pixelSizeAdjustment == 0f || Screen.height != NGuiDragAndDropItemRoot.prevScreenHeight)
		{
			NGuiDragAndDropItemRoot.pixelSizeAdjustment = _uiRoot.pixelSizeAdjustment;
			NGuiDragAndDropItemRoot.prevScreenHeight = Screen.height;
		}
		return NGuiDragAndDropItemRoot.pixelSizeAdjustment;
	}

	protected void Update()
	{
		if (NGuiDragAndDropItemRoot.item != null)
		{
			// Cursor position relative to the screen centre, lowered 30 pixels and scaled to UI
			// units. For example, on a 1920×1080 screen, a cursor at (960, 600) gives (0, 30)
			// times the factor.
			NGuiDragAndDropItemRoot.item.transform.localPosition = new Vector3((Input.mousePosition.x - Screen.width / 2) * NGuiDragAndDropItemRoot.GetPixelRatioFactor(NGuiDragAndDropItemRoot.uiRoot), (Input.mousePosition.y - Screen.height / 2 - 30f) * NGuiDragAndDropItemRoot.GetPixelRatioFactor(NGuiDragAndDropItemRoot.uiRoot), -3f);
		}
	}

	public Transform UIRootTransform;

	public static Transform root;

	public static NGuiDragAndDropItem item;

	public static UIRoot uiRoot;

	private static float pixelSizeAdjustment;

	private static int prevScreenHeight;
}
