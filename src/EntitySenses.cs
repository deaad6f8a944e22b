using System.Collections.Generic;

/// <summary>
/// The sounds that an entity heard since its last live update.
/// </summary>
public class EntitySenses
{
	private List<string> sounds = new List<string>();

	public void ClearSounds()
	{
		this.sounds.Clear();
	}
}
