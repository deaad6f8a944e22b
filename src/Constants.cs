using UnityEngine;

public class Constants
{
	/// <summary>Seconds that a dropped item stays in the world.</summary>
	public const float ItemDropLifetime = 300f;

	/// <summary>A block whose damage reaches this is destroyed.</summary>
	public const float MaxBlockDamage = 255f;

	public const int BlockDestroyDamage = (int)Constants.MaxBlockDamage;

	/// <summary>How far from the player blocks get their random display ticks.</summary>
	public const int randomDisplayTickRange = 16;

	/// <summary>The block that convertdtm fills the terrain with.</summary>
	public static BlockValue fd008c
	{
		get { return Block.GetBlockValue("stone"); }
	}

	public const float cWalkSpeed = 0.1f;

	public const float cRunSpeed = 0.2f;

	public const float cCrouchSpeed = 0.05f;

	public const int cPlayerMaxStomach = 100;

	public const int cPlayerMaxWater = 100;

	public const float cPlayerStatsSyncRate = 1f;

	public static Color[] cTeamColors = new Color[]
	{
		Color.white,
		Color.red,
		Color.yellow
	};
}
