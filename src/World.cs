/// <summary>
/// The game world: its time, counted in ticks (24000 to a day).
/// </summary>
public class World
{
	public ulong gameTime;

	public void Tick()
	{
		this.gameTime++;
	}
}
