using System.Collections.Generic;
using System.IO;

/// <summary>
/// Keeps chunks in region files of 32 x 32 chunks, r.X.Z.rg in its folder: a count, then each chunk
/// as Chunk.Write writes it.
/// </summary>
public class RegionFileManager
{
	public const int cRegionSize = 32;

	private string loadDir;

	private string saveDir;

	private Dictionary<long, Chunk> chunks = new Dictionary<long, Chunk>();

	public RegionFileManager(string _loadDir, string _saveDir, int _maxChunksInCache, bool _bSaveOnChunkDrop)
	{
		this.loadDir = _loadDir;
		this.saveDir = _saveDir;
	}

	public void AddChunkSync(Chunk _chunk)
	{
		this.chunks[_chunk.Key] = _chunk;
	}

	public static string GetRegionFileName(string _dir, int _chunkX, int _chunkZ)
	{
		int rx = _chunkX >> 5;
		int rz = _chunkZ >> 5;
		return System.IO.Path.Combine(_dir, "r." + rx + "." + rz + ".rg");
	}

	/// <summary>Writes the chunks into their region files, keeping the chunks that a file already holds.</summary>
	public void MakePersistent(object _chunkCache, bool _bSaveAll)
	{
		Directory.CreateDirectory(this.saveDir);
		Dictionary<string, List<Chunk>> regions = new Dictionary<string, List<Chunk>>();
		foreach (Chunk chunk in this.chunks.Values)
		{
			string file = RegionFileManager.GetRegionFileName(this.saveDir, chunk.X, chunk.Z);
			if (!regions.ContainsKey(file))
			{
				regions[file] = RegionFileManager.ReadRegion(file);
			}
			regions[file].RemoveAll((Chunk c) => c.Key == chunk.Key);
			regions[file].Add(chunk);
		}
		foreach (KeyValuePair<string, List<Chunk>> region in regions)
		{
			using (BinaryWriter writer = new BinaryWriter(File.Create(region.Key)))
			{
				writer.Write(region.Value.Count);
				foreach (Chunk chunk in region.Value)
				{
					chunk.Write(writer);
				}
			}
		}
	}

	/// <summary>The chunk from the load folder's region files, or null.</summary>
	public Chunk GetChunkSync(int _chunkX, int _chunkZ)
	{
		return RegionFileManager.ReadRegion(RegionFileManager.GetRegionFileName(this.loadDir, _chunkX, _chunkZ)).Find((Chunk c) => c.X == _chunkX && c.Z == _chunkZ);
	}

	private static List<Chunk> ReadRegion(string _file)
	{
		List<Chunk> list = new List<Chunk>();
		if (!File.Exists(_file))
		{
			return list;
		}
		using (BinaryReader reader = new BinaryReader(File.OpenRead(_file)))
		{
			int count = reader.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				Chunk chunk = new Chunk();
				chunk.Read(reader);
				list.Add(chunk);
			}
		}
		return list;
	}

	/// <summary>Saving is done as MakePersistent returns.</summary>
	public void WaitSaveDone()
	{
	}

	public void Cleanup()
	{
		this.chunks.Clear();
	}
}
