/// <summary>
/// Turns seconds into whole milliseconds and reports once the inherited stopwatch's elapsed
/// milliseconds exceed them.
/// </summary>
public class CountdownTimer : MicroStopwatch
{
	public CountdownTimer(float _seconds)
	{
		this.milliSeconds = (int)(_seconds * 1000f);
	}

	public bool HasPassed()
	{
		return base.ElapsedMilliseconds > this.milliSeconds;
	}

	private int milliSeconds;
}
