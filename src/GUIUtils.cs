/// <summary>
/// Small number helpers of the windows: the scoreboard's column offsets and the entity editor's floor.
/// </summary>
public class GUIUtils
{
	/// <summary>How far a number moves left so that its last digit lines up with a one-digit number's: the width of a digit for each further digit.</summary>
	public static float DigitOffset(int _value, float _digitWidth)
	{
		return -(float)(System.Math.Abs(_value).ToString().Length - 1) * _digitWidth;
	}

	/// <summary>The larger of the two: a health set with the slider stays at least the floor.</summary>
	public static float AtLeast(float _value, float _floor)
	{
		return (_value > _floor) ? _value : _floor;
	}
}
