/// <summary>
/// How the frame stands between two world ticks: interpolation 0 is the tick itself.
/// </summary>
public class TimeSettings
{
	public static TimeSettings Instance = new TimeSettings();

	public float interpolation;
}
