using System.Diagnostics;

/// <summary>
/// A stopwatch that runs from the moment it is made; Reset starts it again from zero.
/// </summary>
public class MicroStopwatch : Stopwatch
{
	public MicroStopwatch()
	{
		this.Start();
	}

	public new void Reset()
	{
		this.Restart();
	}
}
