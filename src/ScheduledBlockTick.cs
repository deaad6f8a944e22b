/// <summary>
/// A block tick due at scheduledTime; two of them are the same when they are for the same block at
/// the same position.
/// </summary>
public class ScheduledBlockTick
{
	public Vector3i position;

	public int blockId;

	public ulong scheduledTime;

	public ScheduledBlockTick(Vector3i _position, int _blockId)
	{
		this.position = _position;
		this.blockId = _blockId;
	}

	public void SetScheduledTime(ulong _time)
	{
		this.scheduledTime = _time;
	}

	public override bool Equals(object _o)
	{
		ScheduledBlockTick other = _o as ScheduledBlockTick;
		return other != null && other.position == this.position && other.blockId == this.blockId;
	}

	public override int GetHashCode()
	{
		return this.position.GetHashCode() * 31 + this.blockId;
	}
}
