using UnityEngine;

/// <summary>
/// A client's connection to the server: its packages go to the server's RPC_NetPackage.
/// </summary>
public class NetConnection
{
	private NetworkView networkView;

	public NetConnection(NetworkView _networkView)
	{
		this.networkView = _networkView;
	}

	public void SendPackage(NetPackage _package)
	{
		this.networkView.RPC("RPC_NetPackage", RPCMode.Server, new object[]
		{
			_package.ToBytes()
		});
	}
}
