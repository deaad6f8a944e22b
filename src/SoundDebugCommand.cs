/// <summary>
/// Handles "sounddebug" by flipping the static AudioManager.AudioManager.DebugOutput flag and
/// printing its new state. The flag is shared, so each run reverses the one before it. Any
/// parameters are ignored.
/// </summary>
public class SoundDebugCommand : ConsoleCommand {

    public SoundDebugCommand(ConsoleSdtd _console) : base(_console)
    {
    }

    public override string[] Names()
    {
        return new string[] {
            "sounddebug"
        };
    }

    public override void Run(string[] _params)
    {
        AudioManager.AudioManager.DebugOutput = !AudioManager.AudioManager.DebugOutput;
        if (AudioManager.AudioManager.DebugOutput)
        {
            this.m_Console.PrintLine("SoundManager debug output is ON.");
        }
        else
        {
            this.m_Console.PrintLine("SoundManager debug output is OFF.");
        }
    }

    public override string Description()
    {
        return "Toggles SoundManager debug output.";
    }
}
