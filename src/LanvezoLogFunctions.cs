using UnityEngine;

public class LanvezoLogFunctions
{
	/// <summary>Logs a command that a connected player sent to the console.</summary>
	public static void ExecuteCmdFromClient(ConsoleSdtd _console, NetworkPlayer _networkPlayer, string _playerId, string _command)
	{
		Log.Out("Executing command '" + _command + "' from client " + _playerId + " (" + _networkPlayer.ToString() + ")");
	}
}
