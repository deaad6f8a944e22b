/// <summary>
/// One of the commands that a player can use on a block: its text, its icon and whether it is on.
/// </summary>
public class BlockActivationCommand
{
	public string text;

	public string icon;

	public bool enabled;

	public BlockActivationCommand(string _text, string _icon, bool _enabled)
	{
		this.text = _text;
		this.icon = _icon;
		this.enabled = _enabled;
	}
}
