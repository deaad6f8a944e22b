/// <summary>
/// The debug interface of a build without the debug tools: it keeps every default of DebugInterface.
/// </summary>
public class DebugInterfaceTemp : DebugInterface
{
}
