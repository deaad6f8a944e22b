namespace AudioManager
{
	public class AudioManager
	{
		public static bool DebugOutput;
	}
}
