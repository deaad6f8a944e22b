/// <summary>
/// A kind of item.
/// </summary>
public class ItemClass
{
	public virtual bool CanHold()
	{
		return true;
	}
}
