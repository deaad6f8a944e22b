/// <summary>
/// Tags a block may carry: none, door or window.
/// </summary>
public enum BlockTags
{
	None,
	Door,
	Window
}
