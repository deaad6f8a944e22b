/*
 * Builds region files for the fixed world "Navezgane" from its height-map texture, and does so
 * only on the server; _params is not read. Run copies the texture's gray levels into a byte height
 * grid. It then walks the grid in 16 by 16 chunks and fills each chunk with ConvertChunkFromDTM.
 * Each chunk goes to a RegionFileManager, which is saved, cleaned up and replaced at intervals.
 */
using UnityEngine;

public class ConvertDtmCommand : ConsoleCommand 
{
    private GameManager gameManager;

    public ConvertDtmCommand(ConsoleSdtd _console, GameManager _gm) : base(_console)
    {
        this.gameManager = _gm;
    }

    public override string[] Names()
    {
        return new string[] {
            "convertdtm",
            string.Empty
        };
    }

    public override void Run(string[] _params)
    {
        if (UnityEngine.Network.isServer)
        {
            string worldName = "Navezgane";
            Texture2D texture2D = Resources.Load("Data/Worlds/" + worldName + "/dtm", typeof(Texture2D)) as Texture2D;
            Color[] pixels = texture2D.GetPixels();
            ArrayWithOffset<byte> arrayWithOffset = new ArrayWithOffset<byte>(texture2D.width, texture2D.height);
            for (int i = 0; i < texture2D.width; i++)
            {
                for (int j = 0; j < texture2D.height; j++)
                {
                    // Pixels are stored row by row, so column i of row j sits at width * j + i.
                    // Gray from 0 to 1 is scaled to 0 to 255 and the cast truncates, so gray 0.5
                    // gives 127. Indices are shifted by MinPos so that the array's own coordinate
                    // range is filled.
                    arrayWithOffset[i + arrayWithOffset.MinPos.x, j + arrayWithOffset.MinPos.y] = (byte)(pixels[texture2D.width * j + i].grayscale * 255f);
                }
            }
            Resources.UnloadAsset(texture2D);
            string saveGameRegionDirDefault = SaveGameLocator.GetSaveGameRegionDirDefault(worldName);
            RegionFileManager regionFileManager = new RegionFileManager(saveGameRegionDirDefault, saveGameRegionDirDefault, 0, true);
            for (int k = arrayWithOffset.MinPos.x; k < arrayWithOffset.MaxPos.x; k += 16)
            {
                for (int l = arrayWithOffset.MinPos.y; l < arrayWithOffset.MaxPos.y; l += 16)
                {
                    Chunk chunk = new Chunk();
                    // A right shift by 4 divides by 16 and rounds down, so grid x 32 gives chunk 2
                    // and x -32 gives chunk -2.
                    chunk.X = k >> 4;
                    chunk.Z = l >> 4;
                    this.ConvertChunkFromDTM(chunk, arrayWithOffset, GameConstants.DtmFillBlock);
                    chunk.ResetStability();
                    chunk.RefreshSunlight();
                    chunk.NeedsDecoration = false;
                    regionFileManager.AddChunkSync(chunk);
                }
                // C#'s % keeps the sign, so a save runs after each strip whose k is a multiple of
                // 64, negative ones included, such as -64, 0 and 64.
                if (k % 64 == 0)
                {
                    Log.Out("x=" + k + " saving...");
                    regionFileManager.MakePersistent(null, true);
                    regionFileManager.WaitSaveDone();
                    regionFileManager.Cleanup();
                    regionFileManager = new RegionFileManager(saveGameRegionDirDefault, saveGameRegionDirDefault, 0, true);
                }
            }
            // This writes out the chunks added since the last periodic save.
            regionFileManager.MakePersistent(null, true);
            regionFileManager.WaitSaveDone();
            regionFileManager.Cleanup();
        }
    }

    /// <summary>
    /// Fills the chunk from the height grid at the chunk's world origin, which is chunk.X * 16 and
    /// chunk.Z * 16. In each column, cells 0 through height get the fill block and terrain density,
    /// and every cell above that, up to 255, gets air density. A height of 10 therefore gives 11
    /// solid cells. The same-density and same-solid checks run once, after all 256 columns are
    /// written.
    /// </summary>
    private void ConvertChunkFromDTM(Chunk chunk, ArrayWithOffset<byte> heights, BlockValue blockValue)
    {
        int originX = chunk.X << 4;
        int originZ = chunk.Z << 4;
        for (int i = 0; i < 16; i++)
        {
            for (int j = 0; j < 16; j++)
            {
                byte height = heights[i + originX, j + originZ];
                int index = BlockColumnIndex.GetIndex(i, j);
                int index2 = ChunkDensityLayer.CalcOffset(i, j);
                for (int k = 0; k <= height; k++)
                {
                    chunk.SetBlockRaw(index, k, blockValue);
                    chunk.SetDensity(index2, k, MarchingCubes.DensityTerrain);
                }
                // height+1 is computed as an int, so height 255 starts at 256 and the air loop does not
                // run; it does not wrap to 0.
                for (int l = height + 1; l < 256; l++)
                {
                    chunk.SetDensity(index2, l, MarchingCubes.DensityAir);
                }
                chunk.SetHeight(i, j, height);
                chunk.SetTerrainHeight(i, j, height);
            }
        }
        chunk.CheckSameDensity();
        chunk.CheckSameSolidState();
    }

    public override string Description()
    {
        return "Specify the world as parameter";
    }
}
