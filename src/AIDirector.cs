public class AIDirector
{
	public static bool DebugOutput;
}
