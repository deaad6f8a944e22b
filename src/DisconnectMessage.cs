using System.IO;

/// <summary>
/// Tells a client that the server closes its connection.
/// </summary>
public class DisconnectMessage : NetPackage
{
	public override NetPackageType GetMessageType()
	{
		return NetPackageType.Disconnect;
	}

	public override void Read(BinaryReader _reader)
	{
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		Log.Out("Disconnected by the server");
	}
}
