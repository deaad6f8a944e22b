using UnityEngine;

/// <summary>
/// The keypad window's script: the container whose code it checks. A code submitted in its input
/// becomes the container's code when the local player owns it; anyone else is let in by the right
/// code and refused with a tooltip by a wrong one. Then the window closes.
/// </summary>
public class NGuiKeypad : MonoBehaviour
{
	public static NGuiKeypad Instance;

	public SecureTileEntity SecureTileEntity;

	private void Awake()
	{
		NGuiKeypad.Instance = this;
	}

	public void OnCodeInput()
	{
		GameManager gameManager = (GameManager)Object.FindObjectOfType(typeof(GameManager));
		string code = UIInput.current.value;
		string playerId = SingletonMonoBehaviour<Authenticator>.Instance.GetPlayerId(gameManager.World.GetLocalPlayer().EntityName);
		if (this.SecureTileEntity.IsOwner(playerId))
		{
			this.SecureTileEntity.SetPassword(code);
		}
		else if (!this.SecureTileEntity.CheckPassword(code, playerId))
		{
			gameManager.ShowTooltip("ttKeypadWrongCode");
		}
		gameManager.windowManager.Close(EnumNGUIWindow.Keypad.ToString());
	}
}
