/// <summary>
/// Tag byte written ahead of a timer's fields; BuffTimer.Read picks the matching subclass by it.
/// </summary>
public enum BuffTimerClassId : byte
{
	Null,
	Duration,
	Scheduled
}
