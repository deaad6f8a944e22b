/*
 * Holds an explosion's particle index and its block and entity radius and damage. These values are
 * filled either from named properties or from a byte array. The byte form is five 4-byte fields in
 * field order, 20 bytes in all, written by ToByteArray and read back by the byte-array
 * constructor.
 */
using System.IO;

/// <summary>
/// What an explosion does: the radius and damage for blocks and for entities, and its particle.
/// </summary>
public class ExplosionData
{
	public int ParticleIndex;

	public int BlockRadius;

	public float BlockDamage;

	public int EntityRadius;

	public float EntityDamage;

	public ExplosionData(DynamicProperties _properties)
	{
		// Each key is optional; an absent key leaves its field at zero.
		if (_properties.Values.ContainsKey("Explosion.ParticleIndex"))
		{
			this.ParticleIndex = int.Parse(_properties.Values["Explosion.ParticleIndex"]);
		}
		if (_properties.Values.ContainsKey("Explosion.RadiusBlocks"))
		{
			this.BlockRadius = int.Parse(_properties.Values["Explosion.RadiusBlocks"]);
		}
		if (_properties.Values.ContainsKey("Explosion.BlockDamage"))
		{
			// The damages are parsed with CommonUtils.ParseFloat, while the radii and particle
			// index use int.Parse.
			this.BlockDamage = CommonUtils.ParseFloat(_properties.Values["Explosion.BlockDamage"]);
		}
		if (_properties.Values.ContainsKey("Explosion.RadiusEntities"))
		{
			this.EntityRadius = int.Parse(_properties.Values["Explosion.RadiusEntities"]);
		}
		if (_properties.Values.ContainsKey("Explosion.EntityDamage"))
		{
			this.EntityDamage = CommonUtils.ParseFloat(_properties.Values["Explosion.EntityDamage"]);
		}
	}

	public ExplosionData(byte[] _data)
	{
		// Reads must follow ToByteArray's order; an array shorter than 20 bytes makes a read
		// throw.
		BinaryReader reader = new BinaryReader(new MemoryStream(_data));
		this.ParticleIndex = reader.ReadInt32();
		this.BlockRadius = reader.ReadInt32();
		this.BlockDamage = reader.ReadSingle();
		this.EntityRadius = reader.ReadInt32();
		this.EntityDamage = reader.ReadSingle();
	}

	public byte[] ToByteArray()
	{
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		writer.Write(this.ParticleIndex);
		writer.Write(this.BlockRadius);
		writer.Write(this.BlockDamage);
		writer.Write(this.EntityRadius);
		writer.Write(this.EntityDamage);
		return stream.ToArray();
	}
}
