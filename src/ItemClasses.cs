using System;
using System.Xml;

/// <summary>
/// The items that are not blocks, loaded from their XML file into ItemClass.list.
/// </summary>
public class ItemClasses
{
	/// <summary>
	/// Each &lt;item id="" name=""&gt; (an id from Block.BlockIdRange up) with its StackNumber and
	/// EquipSlot, and the &lt;armor name="Protection.&lt;kind&gt;" value=""/&gt; of a piece of gear.
	/// </summary>
	public static void LoadItems(string _path)
	{
		XmlDocument doc = new XmlDocument();
		doc.Load(_path);
		foreach (XmlElement e in doc.DocumentElement.SelectNodes("item"))
		{
			ItemClass itemClass = new ItemClass(int.Parse(e.GetAttribute("id")), e.GetAttribute("name"));
			if (e.HasAttribute("StackNumber"))
			{
				itemClass.StackNumber = int.Parse(e.GetAttribute("StackNumber"));
			}
			if (e.HasAttribute("EquipSlot"))
			{
				itemClass.EquipSlot = (EnumEquipmentSlot)Enum.Parse(typeof(EnumEquipmentSlot), e.GetAttribute("EquipSlot"));
			}
			foreach (XmlElement armor in e.SelectNodes("armor"))
			{
				itemClass.Armor = itemClass.Armor ?? new DynamicProperties();
				itemClass.Armor.Values[armor.GetAttribute("name")] = armor.GetAttribute("value");
			}
			ItemClass.list[itemClass.Id] = itemClass;
		}
	}
}
