/// <summary>
/// How far the mesher may move a block's vertices, sideways and up or down; keepHeight keeps them at
/// their height.
/// </summary>
public class BlockJitter
{
	public bool enabled;

	public bool keepHeight;

	public float horizontal;

	public float vertical;

	public float GetHorizontal()
	{
		return this.horizontal;
	}

	public float GetVertical()
	{
		return this.vertical;
	}
}
