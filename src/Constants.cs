using UnityEngine;

public class Constants
{
	/// <summary>Seconds that a dropped item stays in the world.</summary>
	public const float ItemDropLifetime = 300f;

	/// <summary>The clouds' colour, and the sun and moon light's at night.</summary>
	public static readonly UnityEngine.Color CloudColor = new UnityEngine.Color(0.3f, 0.3f, 0.4f, 0.3f);

	/// <summary>The tint of the fog at the level's border.</summary>
	public static readonly UnityEngine.Color FogColorLevelBorder = new UnityEngine.Color(0.6f, 0.65f, 0.7f, 1f);

	/// <summary>The height of the sea around the world.</summary>
	public const float SeaLevel = 8f;

	/// <summary>The scale of the ground and sky planes around the player.</summary>
	public const float WorldPlaneSize = 200f;

	/// <summary>A block whose damage reaches this is destroyed.</summary>
	public const float MaxBlockDamage = 255f;

	public const int BlockDestroyDamage = (int)Constants.MaxBlockDamage;

	/// <summary>How far from the player blocks get their random display ticks.</summary>
	public const int randomDisplayTickRange = 16;

	/// <summary>The block that convertdtm fills the terrain with.</summary>
	public static BlockValue DtmFillBlock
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

	/// <summary>The highest team number.</summary>
	public static int cMaxTeamNumber = 2;

	/// <summary>The teams' names, by team number.</summary>
	public static string[] cTeamNames = new string[] { "No team", "Red", "Yellow" };

	/// <summary>The least screen resolution that the options offer.</summary>
	public static Vector2i cMinScreenResolution = new Vector2i(1024, 720);
}
