/*
 * Sends one BiomeIntensity from the server to a client as eight bytes, and the client stores it in
 * its local player's biome data. Write and Read must keep the same byte order, biome1 through
 * roadIntensity, because the bytes carry no field names.
 */
using System.IO;

/// <summary>
/// The biome intensity where a client's player stands, from the server; the client keeps it in its
/// local player's biome data.
/// </summary>
public class BiomeIntensityPackage : NetPackage
{
	private BiomeIntensity intensity;

	public BiomeIntensityPackage()
	{
	}

	public BiomeIntensityPackage(BiomeIntensity _intensity)
	{
		this.intensity = _intensity;
	}

	public override NetPackageType GetMessageType()
	{
		return NetPackageType.BiomeIntensity;
	}

	public override void Read(BinaryReader _reader)
	{
		// ReadBytes returns fewer than eight bytes if the stream ends early, and indexing b[7]
		// then throws.
		byte[] b = _reader.ReadBytes(8);
		this.intensity = new BiomeIntensity { biome1 = b[0], biome2 = b[1], biome1Intensity = b[2], biome2Intensity = b[3], biomeForDust = b[4], biomeIsWinter = b[5], riverIntensity = b[6], roadIntensity = b[7] };
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(new byte[] { this.intensity.biome1, this.intensity.biome2, this.intensity.biome1Intensity, this.intensity.biome2Intensity, this.intensity.biomeForDust, this.intensity.biomeIsWinter, this.intensity.riverIntensity, this.intensity.roadIntensity });
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		// Without a world or a local player, the received intensity is dropped.
		if (_world != null && _world.GetLocalPlayer() != null)
		{
			_world.GetLocalPlayer().biomeData.biomeIntensity = this.intensity;
		}
	}
}
