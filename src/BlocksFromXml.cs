/*
 * Reads two XML files into the game's static tables: materials into MaterialBlock.materials, and
 * blocks into Block instances, each with an ItemClass under the same id. LoadBlocks makes every
 * block by reflection and fills it through readBlock before any Init runs. Then come
 * Block.LateInitAll, the base block values and BlockValue.whiteStone, in that order. A missing
 * number falls back to its default, but a malformed one makes int.Parse throw.
 */
using System;
using System.Globalization;
using System.Xml;

/// <summary>
/// Loads the materials and the blocks from their XML files.
/// </summary>
public class BlocksFromXml
{
	/// <summary>Each &lt;material id=""/&gt; with its attributes.</summary>
	public static void LoadMaterials(string _path)
	{
		XmlDocument doc = new XmlDocument();
		doc.Load(_path);
		// Clearing first makes a second load replace the table; a later material with an id
		// already seen overwrites the earlier one.
		MaterialBlock.materials.Clear();
		foreach (XmlElement e in doc.DocumentElement.SelectNodes("material"))
		{
			MaterialBlock m = new MaterialBlock(e.GetAttribute("id"));
			m.LightOpacity = BlocksFromXml.intAttribute(e, "LightOpacity", 0);
			m.MaxDamage = (float)BlocksFromXml.intAttribute(e, "MaxDamage", 100);
			m.FertileLevel = BlocksFromXml.intAttribute(e, "FertileLevel", 0);
			m.IsLiquid = e.GetAttribute("IsLiquid") == "true";
			m.IsPlant = e.GetAttribute("IsPlant") == "true";
			m.SurfaceCategory = BlocksFromXml.stringAttribute(e, "SurfaceCategory");
			m.ParticleCategory = BlocksFromXml.stringAttribute(e, "ParticleCategory");
			m.ForgeCategory = BlocksFromXml.stringAttribute(e, "ForgeCategory");
			MaterialBlock.materials[m.id] = m;
		}
	}

	/// <summary>
	/// Each &lt;block id="" name="" class=""&gt; (name: the names of its instances, comma separated)
	/// with its material, shape, collisions, properties and drops. Every block is made and named
	/// first, then each is initialised, so that a block may name any other.
	/// </summary>
	public static void LoadBlocks(string _path)
	{
		XmlDocument doc = new XmlDocument();
		doc.Load(_path);
		Block.InitStatic();
		XmlNodeList nodes = doc.DocumentElement.SelectNodes("block");
		Block[] blocks = new Block[nodes.Count];
		for (int i = 0; i < nodes.Count; i++)
		{
			XmlElement e = (XmlElement)nodes[i];
			// The class attribute must name a type in Block's assembly; with throwOnError true an
			// unknown name throws and stops the whole load.
			Block block = (Block)Activator.CreateInstance(typeof(Block).Assembly.GetType(e.GetAttribute("class"), true));
			block.blockID = int.Parse(e.GetAttribute("id"));
			string[] names = e.GetAttribute("name").Split(',');
			for (int j = 0; j < names.Length; j++)
			{
				// Instance j takes the j-th name, so "a,b" names instance 0 "a" and instance 1
				// "b"; the item takes the first name.
				block.SetBlockName((byte)j, names[j]);
			}
			ItemClass.list[block.blockID] = new ItemClass(block.blockID, names[0]);
			BlocksFromXml.readBlock(block, e);
			blocks[i] = block;
		}
		foreach (Block block in blocks)
		{
			block.Init();
		}
		Block.LateInitAll();
		foreach (Block block in blocks)
		{
			// BaseBlock names another block; without it the value is the block's own id with meta,
			// rotation and damage all zero.
			block.baseBlockValue = block.Properties.Values.ContainsKey("BaseBlock") ? Block.GetBlockValue(block.Properties.Values["BaseBlock"]) : new BlockValue((uint)block.blockID);
		}
		BlockValue.whiteStone = Block.GetBlockValue("whiteStone");
	}

	private static void readBlock(Block _block, XmlElement _e)
	{
		if (_e.HasAttribute("material"))
		{
			_block.blockMaterial = MaterialBlock.Get(_e.GetAttribute("material"));
		}
		if (_e.HasAttribute("shape"))
		{
			_block.shape = (BlockShape)Activator.CreateInstance(typeof(Block).Assembly.GetType(_e.GetAttribute("shape"), true));
			_block.shape.Init(_block);
		}
		// The bits of BlockingType: sight, movement, bullets, rockets, melee; a block collides with all unless it says otherwise.
		_block.BlockingType = 31;
		if (_e.HasAttribute("collide"))
		{
			// Once collide is given, only the kinds it lists remain: "movement, melee" gives 1<<1
			// | 1<<4 = 18.
			_block.BlockingType = 0;
			foreach (string kind in _e.GetAttribute("collide").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				_block.BlockingType |= 1 << Array.IndexOf(new string[] { "sight", "movement", "bullet", "rocket", "melee" }, kind.Trim());
			}
		}
		foreach (XmlElement p in _e.SelectNodes("property"))
		{
			// A later property of the same name overwrites an earlier one; param1 is stored only
			// when present.
			_block.Properties.Values[p.GetAttribute("name")] = p.GetAttribute("value");
			if (p.HasAttribute("param1"))
			{
				_block.Properties.Params1[p.GetAttribute("name")] = p.GetAttribute("param1");
			}
		}
		foreach (XmlElement d in _e.SelectNodes("drop"))
		{
			// "2,5" gives a minimum of 2 and a maximum of 5, while "3" gives 3 for both because
			// the first and last parts are the same.
			string[] count = d.GetAttribute("count").Split(',');
			_block.AddDroppedItem((EnumDropEvent)Enum.Parse(typeof(EnumDropEvent), d.GetAttribute("event")), d.GetAttribute("name"), int.Parse(count[0]), int.Parse(count[count.Length - 1]), d.HasAttribute("prob") ? float.Parse(d.GetAttribute("prob"), CultureInfo.InvariantCulture) : 1f);
		}
	}

	private static int intAttribute(XmlElement _e, string _name, int _default)
	{
		return _e.HasAttribute(_name) ? int.Parse(_e.GetAttribute(_name)) : _default;
	}

	private static string stringAttribute(XmlElement _e, string _name)
	{
		// GetAttribute returns an empty string for a missing attribute, so this returns null to
		// tell absent from empty.
		return _e.HasAttribute(_name) ? _e.GetAttribute(_name) : null;
	}
}
