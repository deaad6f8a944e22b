using System;
using System.IO;

/// <summary>
/// How long a buff or stat modifier lasts; the subclasses count by seconds (Duration), by world
/// ticks (Scheduled) or never run out (Null). Written as its class id, then its own fields.
/// </summary>
public abstract class BuffTimer
{
	public static readonly BuffTimer Null = new BuffTimerNull();

	private BuffTimerClassId classId;

	public BuffTimer()
	{
	}

	public BuffTimer(BuffTimerClassId _classId)
	{
		this.classId = _classId;
	}

	public abstract void Reset();

	public abstract bool Expired { get; }

	public abstract float TimeFraction { get; }

	public virtual void Tick(float _dt, ulong _worldTime)
	{
	}

	public virtual void Write(BinaryWriter _stream)
	{
		_stream.Write((byte)this.classId);
	}

	public virtual void Read(BinaryReader _stream, int _version)
	{
	}

	/// <summary>Reads a timer that Write wrote: a Null timer is the shared one.</summary>
	public static BuffTimer Read(BinaryReader _stream)
	{
		BuffTimerClassId classId = (BuffTimerClassId)_stream.ReadByte();
		BuffTimer timer;
		switch (classId)
		{
		case BuffTimerClassId.Duration:
			timer = new BuffTimerDuration();
			break;
		case BuffTimerClassId.Scheduled:
			timer = new BuffTimerScheduled();
			break;
		case BuffTimerClassId.Null:
			return BuffTimer.Null;
		default:
			throw new Exception("BuffTimer class id '" + classId + "' does not exist.");
		}
		timer.classId = classId;
		timer.Read(_stream, 1);
		return timer;
	}
}
