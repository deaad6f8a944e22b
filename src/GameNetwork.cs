/// <summary>
/// The server's side of the network: it sends a package to the client whose player an entity is.
/// </summary>
public class GameNetwork
{
	public void SendPackageToEntity(int _entityId, int _instigatorId, NetPackage _package)
	{
		SingletonMonoBehaviour<ConnectionManager>.Instance.SendToConnectedClients(_entityId, 1, _package);
	}
}
