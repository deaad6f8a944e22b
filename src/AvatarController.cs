/// <summary>
/// Turns the model's head and arms.
/// </summary>
public class AvatarController
{
	public float headAngle;

	public float armsAngle;

	public void SetHeadAngles(float _x, float _y)
	{
		this.headAngle = _x;
	}

	public void SetArmsAngles(float _x, float _y)
	{
		this.armsAngle = _x;
	}
}
