using UnityEngine;

/// <summary>
/// The key bindings; index 17 opens and closes the console.
/// </summary>
public class CustomInputs
{
	public static CustomInputs Instance = new CustomInputs();

	public KeyCode[] default_inputKeys = new KeyCode[18];

	public KeyCode[] inputKey = new KeyCode[18];

	public CustomInputs()
	{
		this.default_inputKeys[17] = KeyCode.BackQuote;
		this.default_inputKeys.CopyTo(this.inputKey, 0);
	}
}
