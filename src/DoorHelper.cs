/// <summary>
/// A door's state in its block value's meta: bit 0 set while it is open.
/// </summary>
public class DoorHelper
{
	public static bool IsDoorOpen(byte _meta)
	{
		return (_meta & 1) != 0;
	}
}
