using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

/// <summary>
/// The items: the ids of blocks (below MaxBlockTypes) and of other items (up to MaxItemTypeTypes), the
/// texture instances of each block, and the loader of the items that are not blocks.
/// </summary>
public class ItemClasses
{
	public static int MaxBlockTypes = Block.BlockIdRange;

	public static int MaxItemTypeTypes = ItemClass.MaxItems;

	/// <summary>For each block id, the texture instances that its names give.</summary>
	public static List<byte>[] AllowedBlockInst = new List<byte>[ItemClasses.MaxBlockTypes];

	/// <summary>
	/// Each &lt;item id="" name=""&gt; (an id from Block.BlockIdRange up) with its StackNumber, Group,
	/// EquipSlot, MaxUseTimes, RepairTools (comma separated), RepairAmount, RepairTime, FuelValue,
	/// Weight, Material (whose ForgeCategory it melts into) and MoldTarget (the item a mold casts), and the
	/// &lt;armor name="Protection.&lt;kind&gt;" value=""/&gt; of a piece of gear, and the &lt;eat health=""
	/// stamina="" food="" water="" sickness="" gas="" buffs=""/&gt; of food (a buff that does not
	/// exist is left out), and the &lt;learn recipe="" title="" description=""/&gt; of a book. Ids that nothing uses
	/// then hold an ItemUnknown.
	/// </summary>
	public static void LoadItems(string _path)
	{
		XmlDocument doc = new XmlDocument();
		doc.Load(_path);
		foreach (XmlElement e in doc.DocumentElement.SelectNodes("item"))
		{
			ItemClass itemClass = new ItemClass(int.Parse(e.GetAttribute("id")), e.GetAttribute("name"));
			itemClass.StackNumber = ItemClasses.intAttribute(e, "StackNumber", itemClass.StackNumber);
			itemClass.MaxUseTimes = ItemClasses.intAttribute(e, "MaxUseTimes", 0);
			itemClass.RepairAmount = ItemClasses.intAttribute(e, "RepairAmount", 0);
			itemClass.FuelValue = ItemClasses.intAttribute(e, "FuelValue", 0);
			itemClass.Weight = ItemClasses.intAttribute(e, "Weight", 0);
			if (e.HasAttribute("Material"))
			{
				itemClass.MadeOfMaterial = MaterialBlock.Get(e.GetAttribute("Material"));
			}
			if (e.HasAttribute("Group"))
			{
				itemClass.GroupName = e.GetAttribute("Group");
			}
			if (e.HasAttribute("EquipSlot"))
			{
				itemClass.EquipSlot = (EnumEquipmentSlot)Enum.Parse(typeof(EnumEquipmentSlot), e.GetAttribute("EquipSlot"));
			}
			if (e.HasAttribute("RepairTools"))
			{
				itemClass.RepairTools = e.GetAttribute("RepairTools").Split(',');
			}
			if (e.HasAttribute("RepairTime"))
			{
				itemClass.RepairTime = float.Parse(e.GetAttribute("RepairTime"), CultureInfo.InvariantCulture);
			}
			foreach (XmlElement eat in e.SelectNodes("eat"))
			{
				ItemActionEat action = new ItemActionEat();
				action.GainHealth = ItemClasses.intAttribute(eat, "health", 0);
				action.GainStamina = ItemClasses.intAttribute(eat, "stamina", 0);
				action.GainFood = ItemClasses.intAttribute(eat, "food", 0);
				action.GainWater = ItemClasses.intAttribute(eat, "water", 0);
				action.GainSickness = ItemClasses.intAttribute(eat, "sickness", 0);
				action.GainGas = ItemClasses.intAttribute(eat, "gas", 0);
				action.BuffActions = new List<MultiBuffClassAction>();
				foreach (string buff in eat.GetAttribute("buffs").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
				{
					if (MultiBuffClass.FindClass(buff.Trim()) == null)
					{
						Log.Error("Item " + itemClass.name + ": buff '" + buff.Trim() + "' does not exist");
						continue;
					}
					action.BuffActions.Add(MultiBuffClassAction.ParseXmlString(buff.Trim()));
				}
				itemClass.UseAction = action;
			}
			foreach (XmlElement learn in e.SelectNodes("learn"))
			{
				ItemActionLearnRecipe action = new ItemActionLearnRecipe();
				action.RecipeToLearn = learn.GetAttribute("recipe");
				action.Title = learn.GetAttribute("title");
				action.Description = learn.GetAttribute("description");
				itemClass.UseAction = action;
			}
			foreach (XmlElement armor in e.SelectNodes("armor"))
			{
				itemClass.Armor = itemClass.Armor ?? new DynamicProperties();
				itemClass.Armor.Values[armor.GetAttribute("name")] = armor.GetAttribute("value");
			}
			ItemClass.list[itemClass.Id] = itemClass;
		}
		foreach (XmlElement e in doc.DocumentElement.SelectNodes("item[@MoldTarget]"))
		{
			ItemClass.list[int.Parse(e.GetAttribute("id"))].MoldTarget = ItemClass.GetItem(e.GetAttribute("MoldTarget"));
		}
		for (int i = 0; i < ItemClass.list.Length; i++)
		{
			if (i < ItemClasses.MaxBlockTypes)
			{
				ItemClasses.AllowedBlockInst[i] = new List<byte>();
				for (int inst = 0; inst < 8 && Block.list[i] != null; inst++)
				{
					if (Block.list[i].GetBlockName((byte)inst) != null)
					{
						ItemClasses.AllowedBlockInst[i].Add((byte)inst);
					}
				}
			}
			if (ItemClass.list[i] == null)
			{
				ItemClass.list[i] = new ItemUnknown(i);
			}
		}
	}

	private static int intAttribute(XmlElement _e, string _name, int _default)
	{
		return _e.HasAttribute(_name) ? int.Parse(_e.GetAttribute(_name)) : _default;
	}
}
