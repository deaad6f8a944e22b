public class StaticFunction
{
	/// <summary>The value, at least _min.</summary>
	public static float Clamp(float _min, float _value)
	{
		return (_value < _min) ? _min : _value;
	}
}
