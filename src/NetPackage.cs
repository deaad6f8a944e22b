using System.IO;

/// <summary>
/// A message between server and clients: its type byte, then what the subclass writes.
/// </summary>
public abstract class NetPackage
{
	public abstract NetPackageType GetMessageType();

	public abstract void Read(BinaryReader _reader);

	public virtual void Write(BinaryWriter _writer)
	{
		_writer.Write((byte)this.GetMessageType());
	}

	public abstract void Process(World _world, INetConnectionCallbacks _netConnectionCallback);

	public virtual int GetPriority()
	{
		return 0;
	}

	public virtual int GetLength()
	{
		return 0;
	}

	public byte[] ToBytes()
	{
		MemoryStream stream = new MemoryStream();
		this.Write(new BinaryWriter(stream));
		return stream.ToArray();
	}
}
