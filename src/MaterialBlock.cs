/*
 * Holds block materials in a static dictionary keyed by id and looks them up by id, with Water and
 * Lava as lookups of fixed ids. DefaultMaterial is made here but is not added to the dictionary
 * here.
 */
using System.Collections.Generic;

/// <summary>
/// What a block is made of; the loader reads them from materials.xml by id.
/// </summary>
public class MaterialBlock
{
	public static Dictionary<string, MaterialBlock> materials = new Dictionary<string, MaterialBlock>();

	public static MaterialBlock DefaultMaterial = new MaterialBlock("default");

	public string id;

	public int LightOpacity;

	public float MaxDamage = 100f;

	public float Resistance = 1f;

	public bool IsLiquid;

	public bool IsPlant;

	public int FertileLevel;

	public string ForgeCategory;

	public int Mass;

	public int MaxAllowedWeight;

	public string SurfaceCategory;

	public string ParticleCategory;

	public string ParticleDestroyCategory;

	public MaterialBlock(string _id)
	{
		this.id = _id;
	}

	public static MaterialBlock Water
	{
		get { return MaterialBlock.Get("water"); }
	}

	public static MaterialBlock Lava
	{
		get { return MaterialBlock.Get("lava"); }
	}

	public static MaterialBlock Get(string _id)
	{
		MaterialBlock material;
		// An unknown id gives null rather than an exception, while a null id still throws from the
		// dictionary.
		return MaterialBlock.materials.TryGetValue(_id, out material) ? material : null;
	}
}
