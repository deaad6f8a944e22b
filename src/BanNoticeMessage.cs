/*
 * Carries a ban reason from the server to a client as one string. The client's Process only logs
 * the reason. The empty constructor lets an instance be built before Read fills it in.
 */
using System.IO;

/// <summary>
/// Tells a client why it is banned.
/// </summary>
public class BanNoticeMessage : NetPackage
{
	public string reason;

	public BanNoticeMessage()
	{
	}

	public BanNoticeMessage(string _reason)
	{
		this.reason = _reason;
	}

	public override NetPackageType GetMessageType()
	{
		return NetPackageType.BanNotice;
	}

	public override void Read(BinaryReader _reader)
	{
		this.reason = _reader.ReadString();
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(this.reason);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		Log.Out("You are banned from this server: " + this.reason);
	}
}
