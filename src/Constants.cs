using UnityEngine;

public class Constants
{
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
