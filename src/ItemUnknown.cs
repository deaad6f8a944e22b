/// <summary>
/// What an id that no item or block uses holds, so that ItemClass.list has no empty entries.
/// </summary>
public class ItemUnknown : ItemClass
{
	public ItemUnknown(int _id) : base(_id, null)
	{
		this.GroupName = null;
	}

	public override bool CanHold()
	{
		return false;
	}
}
