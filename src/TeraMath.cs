/// <summary>
/// Floors downward: the int cast gives -1 for -1.5, then subtracting one gives -2.
/// </summary>
public class TeraMath
{
	public static int fastFloor(float _d)
	{
		int i = (int)_d;
		return (_d < 0f && _d != (float)i) ? (i - 1) : i;
	}
}
