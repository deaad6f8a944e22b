using UnityEngine;
using UnityForms;

public class NGuiInventoryMenu : MonoBehaviour, INGuiButtonOnClick
{
	public Transform btnCrafting;

	public Transform btnCharacter;

	public Transform btnFriends;

	private GameManager gameManager;

	private cl00ca inventoryWindow;

	private Color selectedColor;

	protected void Awake()
	{
		selectedColor = new Color(0.9607843f, 0.9019608f, 109f / 255f, 1f);
		gameManager = (GameManager)FindObjectOfType(typeof(GameManager));
		inventoryWindow = (cl00ca)gameManager.windowManager.GetWindow(cl00ca.fd0006);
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

	/// <summary>
	/// Highlight follows the window's current view every frame, so switching views from elsewhere
	/// is also reflected.
	/// </summary>
	protected void Update()
	{
		if (inventoryWindow.md0004().Equals(GUIWindowCrafting.ID))
		{
			HighlightButton(btnCrafting);
		}
		else if (inventoryWindow.md0004().Equals(GUIWindowCharacter.ID))
		{
			HighlightButton(btnCharacter);
		}
		else if (inventoryWindow.md0004().Equals(cl00c7.fd0004))
		{
			HighlightButton(btnFriends);
		}
	}

	public void NGuiButtonOnClick(Transform _t)
	{
		if (_t == btnCrafting)
		{
			inventoryWindow.md0005(GUIWindowCrafting.ID);
		}
		else if (_t == btnCharacter)
		{
			inventoryWindow.md0005(GUIWindowCharacter.ID);
		}
		else if (_t == btnFriends)
		{
			inventoryWindow.md0005(cl00c7.fd0004);
		}
	}

	private void HighlightButton(Transform _button)
	{
		// Every child of this object must have a "Label" child with a UILabel, otherwise this
		// throws.
		foreach (Transform item in base.transform)
		{
			item.FindChild("Label").GetComponent<UILabel>().color = Color.white;
		}
		_button.FindChild("Label").GetComponent<UILabel>().color = selectedColor;
	}
}
