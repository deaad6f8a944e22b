/// <summary>
/// Integer 2D pair, such as a container's columns and rows; zero is (0, 0).
/// </summary>
public struct Vector2i
{
	public static readonly Vector2i zero = new Vector2i(0, 0);

	public int x;

	public int y;

	public Vector2i(int _x, int _y)
	{
		this.x = _x;
		this.y = _y;
	}
}
