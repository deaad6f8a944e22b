public enum EnumNGUIWindow
{
	Keypad
}
