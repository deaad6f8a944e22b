/// <summary>
/// A kind of item; the blocks are items too, under their block ids.
/// </summary>
public class ItemClass
{
	public const int MaxItems = 8192;

	public static ItemClass[] list = new ItemClass[ItemClass.MaxItems];

	public int Id;

	public string name;

	public string GroupName = "Miscellaneous";

	public int StackNumber = 64;

	public int Weight;

	public int FuelValue;

	public int MaxUseTimes;

	public int RepairAmount;

	public float RepairTime;

	public string[] RepairTools;

	public MaterialBlock MadeOfMaterial = MaterialBlock.DefaultMaterial;

	public ItemAction AttackAction;

	public ItemAction UseAction;

	public DynamicProperties Armor;

	public EnumEquipmentSlot EquipSlot;

	public ItemSmell Smell;

	/// <summary>What a mold casts; ItemValue.None for an item that is no mold.</summary>
	public ItemValue MoldTarget = ItemValue.None;

	public ItemClass(int _id, string _name)
	{
		this.Id = _id;
		this.name = _name;
	}

	/// <summary>The item or block of that name (a block also by the name of one of its instances), or ItemValue.None.</summary>
	public static ItemValue GetItem(string _name)
	{
		for (int i = 1; i < ItemClass.list.Length; i++)
		{
			if (ItemClass.list[i] != null && ItemClass.list[i].name == _name)
			{
				ItemValue itemValue = new ItemValue();
				itemValue.type = i;
				return itemValue;
			}
		}
		BlockValue blockValue = Block.GetBlockValue(_name);
		return blockValue.Equals(BlockValue.Air) ? ItemValue.None : blockValue.ToItemValue();
	}

	/// <summary>The forge weight of one: a block's Weight, else the item's.</summary>
	public static int GetWeight(ItemValue _itemValue)
	{
		ItemClass itemClass = ItemClass.list[_itemValue.type];
		return itemClass.IsBlock() ? Block.list[_itemValue.type].Weight : itemClass.Weight;
	}

	/// <summary>The seconds that one burns: a block's FuelValue, else the item's.</summary>
	public static int GetFuelValue(ItemValue _itemValue)
	{
		ItemClass itemClass = ItemClass.list[_itemValue.type];
		return itemClass.IsBlock() ? Block.list[_itemValue.type].FuelValue : itemClass.FuelValue;
	}

	public bool IsBlock()
	{
		return this.Id < Block.BlockIdRange;
	}

	public bool CanStack()
	{
		return this.StackNumber > 1;
	}

	public string GetItemName(ItemValue _itemValue)
	{
		return this.IsBlock() ? Block.list[_itemValue.type].GetBlockName(_itemValue.blockinst) : this.name;
	}

	public string GetIconName(ItemValue _itemValue)
	{
		return this.GetItemName(_itemValue);
	}

	/// <summary>The meta that a new item of this kind starts with.</summary>
	public virtual byte GetInitialMetadata(ItemValue _itemValue)
	{
		return 0;
	}

	public virtual bool CanHold()
	{
		return true;
	}

	public virtual float GetLifetimeOnDrop()
	{
		return Constants.ItemDropLifetime;
	}
}
