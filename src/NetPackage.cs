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

	/// <summary>An empty package of the type, for Read to fill.</summary>
	public static NetPackage Create(NetPackageType _type)
	{
		switch (_type)
		{
		case NetPackageType.AudioManagerClientMessage:
			return new NetPackageAudioManagerClientMessage();
		case NetPackageType.BanNotice:
			return new BanNoticeMessage();
		case NetPackageType.Disconnect:
			return new DisconnectMessage();
		case NetPackageType.MultiBuffClassActionExecute:
			return new MultiBuffClassActionMessage();
		case NetPackageType.EntityStatBuff:
			return new EntityBuffMessage();
		case NetPackageType.BiomeIntensity:
			return new BiomeIntensityPackage();
		default:
			return new EntityStatMessage();
		}
	}

	public byte[] ToBytes()
	{
		MemoryStream stream = new MemoryStream();
		this.Write(new BinaryWriter(stream));
		return stream.ToArray();
	}
}
