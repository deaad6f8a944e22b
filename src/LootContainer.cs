using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

/// <summary>
/// A kind of loot container, by its id in loot.xml: its size in columns and rows, its sounds, how long
/// searching it takes and the items that it holds when first searched.
/// </summary>
public class LootContainer
{
	public static LootContainer[] lootList = new LootContainer[0];

	public Vector2i size;

	public string soundOpen;

	public string soundClose;

	public float openTime;

	private List<KeyValuePair<string, int>> items = new List<KeyValuePair<string, int>>();

	/// <summary>
	/// Reads every &lt;lootcontainer id="" size="columns,rows" sound_open="" sound_close=""
	/// open_time=""&gt; of the file with its &lt;item name="" count=""/&gt;.
	/// </summary>
	public static void LoadLootContainers(string _path)
	{
		XmlDocument doc = new XmlDocument();
		doc.Load(_path);
		XmlNodeList nodes = doc.DocumentElement.SelectNodes("lootcontainer");
		int count = 0;
		foreach (XmlElement e in nodes)
		{
			count = System.Math.Max(count, int.Parse(e.GetAttribute("id")) + 1);
		}
		LootContainer.lootList = new LootContainer[count];
		foreach (XmlElement e in nodes)
		{
			string[] size = e.GetAttribute("size").Split(',');
			LootContainer container = new LootContainer
			{
				size = new Vector2i(int.Parse(size[0]), int.Parse(size[1])),
				soundOpen = e.HasAttribute("sound_open") ? e.GetAttribute("sound_open") : null,
				soundClose = e.HasAttribute("sound_close") ? e.GetAttribute("sound_close") : null,
				openTime = e.HasAttribute("open_time") ? float.Parse(e.GetAttribute("open_time"), CultureInfo.InvariantCulture) : 0f
			};
			foreach (XmlElement item in e.SelectNodes("item"))
			{
				container.items.Add(new KeyValuePair<string, int>(item.GetAttribute("name"), int.Parse(item.GetAttribute("count"))));
			}
			LootContainer.lootList[int.Parse(e.GetAttribute("id"))] = container;
		}
	}

	/// <summary>Puts the loot into the first slots of the container.</summary>
	public void SpawnItems(ItemStack[] _slots)
	{
		for (int i = 0; i < this.items.Count && i < _slots.Length; i++)
		{
			_slots[i] = new ItemStack(ItemClass.GetItem(this.items[i].Key), this.items[i].Value);
		}
	}
}
