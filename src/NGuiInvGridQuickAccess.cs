/*
 * Belt grid that attaches to the local player's inventory on the first frame where the player
 * exists, and moves a highlight frame over the focused slot while holdingItemIdx is not negative.
 */
using UnityEngine;

public class NGuiInvGridQuickAccess : NGuiInvGridInventory
{
	private const float SlotWidth = 127f;

	private float highlightStartX;

	public Transform TransformHighlightSlot;

	private GameManager gameManager;

	protected void Start()
	{
		gameManager = (GameManager)FindObjectOfType(typeof(GameManager));
		if (TransformHighlightSlot != null)
		{
			highlightStartX = TransformHighlightSlot.localPosition.x;
		}
	}

	protected void Update()
	{
		if (TransformHighlightSlot == null)
		{
			return;
		}
		if (attachedInventory == null && gameManager.World != null && gameManager.World.GetLocalPlayer() != null)
		{
			SetInventory(gameManager.World.GetLocalPlayer().inventory);
		}
		if (attachedInventory != null && attachedInventory.holdingItemIdx >= 0)
		{
			TransformHighlightSlot.gameObject.SetActive(true);
			// Slots are SlotWidth apart: focused index 2 puts the highlight at highlightStartX +
			// 254.
			TransformHighlightSlot.localPosition = new Vector3(highlightStartX + attachedInventory.GetFocusedItemIdx() * SlotWidth, TransformHighlightSlot.localPosition.y, TransformHighlightSlot.localPosition.z);
		}
		else
		{
			TransformHighlightSlot.gameObject.SetActive(false);
		}
	}
}
