using System.IO;
using System.Xml;

/// <summary>
/// A kind of loot container, by its id in loot.xml: how many slots it has.
/// </summary>
public class LootContainer
{
	public static LootContainer[] lootList = new LootContainer[0];

	public int size;

	/// <summary>Reads every &lt;lootcontainer id="" size=""/&gt; of the file.</summary>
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
			LootContainer.lootList[int.Parse(e.GetAttribute("id"))] = new LootContainer
			{
				size = int.Parse(e.GetAttribute("size"))
			};
		}
	}
}
