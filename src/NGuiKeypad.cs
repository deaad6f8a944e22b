using UnityEngine;

/// <summary>
/// The keypad window's script: the container whose code it checks.
/// </summary>
public class NGuiKeypad : MonoBehaviour
{
	public static NGuiKeypad Instance;

	public SecureTileEntity2 SecureTileEntity;

	private void Awake()
	{
		NGuiKeypad.Instance = this;
	}
}
