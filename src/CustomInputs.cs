using UnityEngine;

/// <summary>
/// The key bindings and which of them went down this frame: index 8 activates the block looked at,
/// 9 opens and closes the inventory, 10 the creative menu, 11 takes all from a loot container, 12
/// uses the held item, 13 opens the chat, 14 the scoreboard, 15 the radial menu, 17 the console.
/// </summary>
public class CustomInputs
{
	public static CustomInputs Instance = new CustomInputs();

	public KeyCode[] default_inputKeys = new KeyCode[18];

	public KeyCode[] inputKey = new KeyCode[18];

	public bool[] isInputDown = new bool[18];

	public CustomInputs()
	{
		this.default_inputKeys[8] = KeyCode.E;
		this.default_inputKeys[9] = KeyCode.Tab;
		this.default_inputKeys[10] = KeyCode.B;
		this.default_inputKeys[11] = KeyCode.R;
		this.default_inputKeys[12] = KeyCode.Mouse1;
		this.default_inputKeys[13] = KeyCode.T;
		this.default_inputKeys[14] = KeyCode.P;
		this.default_inputKeys[15] = KeyCode.Q;
		this.default_inputKeys[17] = KeyCode.BackQuote;
		this.default_inputKeys.CopyTo(this.inputKey, 0);
	}
}
