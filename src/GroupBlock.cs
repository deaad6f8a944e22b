using System.Collections.Generic;
using System.IO;
using System.Xml;

/// <summary>
/// A group of the creative menu: its name and the items in its slots, read from its file (group*.xml
/// in Data/Config/Groups, the user's copy where there is one) and written to the user's copy.
/// </summary>
public class GroupBlock
{
	public string name;

	public List<ItemValue> items = new List<ItemValue>();

	/// <summary>Changed since it was read.</summary>
	public bool bDirty;

	private string fileName;

	/// <summary>Puts the item into the slot; ItemValue.None empties it.</summary>
	public void AddBlock(ItemValue _itemValue, int _idx)
	{
		while (this.items.Count <= _idx)
		{
			this.items.Add(ItemValue.None);
		}
		this.items[_idx] = _itemValue;
		this.bDirty = true;
	}

	/// <summary>&lt;group name=""&gt; with an &lt;item slot="" name=""/&gt; for each filled slot.</summary>
	public void SaveToFile()
	{
		XmlDocument doc = new XmlDocument();
		XmlElement group = doc.CreateElement("group");
		group.SetAttribute("name", this.name);
		doc.AppendChild(group);
		for (int i = 0; i < this.items.Count; i++)
		{
			if (this.items[i].type != 0)
			{
				XmlElement item = doc.CreateElement("item");
				item.SetAttribute("slot", i.ToString());
				item.SetAttribute("name", ItemClass.list[this.items[i].type].GetItemName(this.items[i]));
				group.AppendChild(item);
			}
		}
		string folder = System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, "Data/Config/Groups");
		Directory.CreateDirectory(folder);
		doc.Save(System.IO.Path.Combine(folder, this.fileName));
		this.bDirty = false;
	}

	/// <summary>The group of the file, with at least a page (_cols x _rows) of slots.</summary>
	public static GroupBlock FromXml(string _fileName, int _cols, int _rows)
	{
		XmlDocument doc = new XmlDocument();
		doc.Load(DataLoader.PreferredDataPath(System.IO.Path.Combine("Data/Config/Groups", _fileName)));
		GroupBlock group = new GroupBlock();
		group.fileName = _fileName;
		group.name = doc.DocumentElement.GetAttribute("name");
		for (int i = 0; i < _cols * _rows; i++)
		{
			group.items.Add(ItemValue.None);
		}
		foreach (XmlElement item in doc.DocumentElement.SelectNodes("item"))
		{
			group.AddBlock(ItemClass.GetItem(item.GetAttribute("name")), int.Parse(item.GetAttribute("slot")));
		}
		group.bDirty = false;
		return group;
	}
}
