/// <summary>
/// A w x h array addressed around the origin: x runs from MinPos.x (-w/2) to MaxPos.x - 1, y likewise.
/// </summary>
public class ArrayWithOffset<T>
{
	public Vector2i MinPos;

	public Vector2i MaxPos;

	private T[] data;

	private int width;

	public ArrayWithOffset(int _width, int _height)
	{
		this.width = _width;
		this.data = new T[_width * _height];
		this.MinPos = new Vector2i(-_width / 2, -_height / 2);
		this.MaxPos = new Vector2i(this.MinPos.x + _width, this.MinPos.y + _height);
	}

	public T this[int _x, int _y]
	{
		get { return this.data[(_x - this.MinPos.x) + (_y - this.MinPos.y) * this.width]; }
		set { this.data[(_x - this.MinPos.x) + (_y - this.MinPos.y) * this.width] = value; }
	}
}
