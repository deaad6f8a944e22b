/// <summary>
/// The debug interface of this build: the debug menu can be turned on; no god mode.
/// </summary>
public class DebugInterfaceTemp : DebugInterface
{
	public override bool IsDebugMenuEnabled()
	{
		return true;
	}
}
