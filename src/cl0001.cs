/// <summary>
/// Small number helpers of the entity editor.
/// </summary>
public class cl0001
{
	/// <summary>The larger of the two: a health set with the slider stays at least the floor.</summary>
	public static float md0019(float _value, float _floor)
	{
		return (_value > _floor) ? _value : _floor;
	}
}
