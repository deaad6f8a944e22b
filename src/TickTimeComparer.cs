using System.Collections;

/// <summary>
/// Orders scheduled ticks by their time; ticks due at the same time are ordered by position and
/// block, so that each of them keeps its own place in the list.
/// </summary>
public class TickTimeComparer : IComparer
{
	public int Compare(object _a, object _b)
	{
		ScheduledBlockTick a = (ScheduledBlockTick)_a;
		ScheduledBlockTick b = (ScheduledBlockTick)_b;
		int result = a.scheduledTime.CompareTo(b.scheduledTime);
		if (result == 0)
		{
			result = a.position.x.CompareTo(b.position.x);
		}
		if (result == 0)
		{
			result = a.position.y.CompareTo(b.position.y);
		}
		if (result == 0)
		{
			result = a.position.z.CompareTo(b.position.z);
		}
		if (result == 0)
		{
			result = a.blockId.CompareTo(b.blockId);
		}
		return result;
	}
}
