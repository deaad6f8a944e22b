/*
 * Tab bar for the inventory window with crafting, character and friends buttons. Awake routes the
 * clicks of all three buttons to NGuiButtonOnClick, which opens the matching tab in the inventory
 * window. Update then recolours the labels every frame so that the button of the open tab stands
 * out. Buttons left unassigned get no click handler.
 */
using UnityEngine;
using UnityForms;

public class NGuiInventoryMenu : MonoBehaviour, INGuiButtonOnClick
{
	public Transform btnCrafting;

	public Transform btnCharacter;

	public Transform btnFriends;

	private GameManager gameManager;

	private GUIWindowInventory inventoryWindow;

	private Color selectedColor;

	protected void Awake()
	{
		selectedColor = new Color(0.9607843f, 0.9019608f, 109f / 255f, 1f);
		gameManager = (GameManager)FindObjectOfType(typeof(GameManager));
		inventoryWindow = (GUIWindowInventory)gameManager.windowManager.GetWindow(GUIWindowInventory.ID);
		if (btnCrafting != null)
		{
			btnCrafting.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		if (btnCharacter != null)
		{
			btnCharacter.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		if (btnFriends != null)
		{
			btnFriends.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
	}

	protected void Update()
	{
		// If the open tab matches none of the three, the labels keep their last colours.
		if (inventoryWindow.GetOpenTab().Equals(GUIWindowCrafting.ID))
		{
			HighlightButton(btnCrafting);
		}
		else if (inventoryWindow.GetOpenTab().Equals(GUIWindowCharacter.ID))
		{
			HighlightButton(btnCharacter);
		}
		else if (inventoryWindow.GetOpenTab().Equals(GUIWindowFriends.ID))
		{
			HighlightButton(btnFriends);
		}
	}

	public void NGuiButtonOnClick(Transform _t)
	{
		if (_t == btnCrafting)
		{
			inventoryWindow.OpenTab(GUIWindowCrafting.ID);
		}
		else if (_t == btnCharacter)
		{
			inventoryWindow.OpenTab(GUIWindowCharacter.ID);
		}
		else if (_t == btnFriends)
		{
			inventoryWindow.OpenTab(GUIWindowFriends.ID);
		}
	}

	private void HighlightButton(Transform _button)
	{
		foreach (Transform item in base.transform)
		{
			// Assumes every child of this object has a child named Label carrying a UILabel.
			item.FindChild("Label").GetComponent<UILabel>().color = Color.white;
		}
		_button.FindChild("Label").GetComponent<UILabel>().color = selectedColor;
	}
}
