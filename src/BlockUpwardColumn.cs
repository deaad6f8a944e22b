/*
 * Provides a column block that fills its position plus upwardsCount blocks above it with the same
 * type, marking the fillers with meta bit 0. It follows the trunk's base and filler scheme: base
 * removal clears the column to air, filler removal searches down for the base and removes it on
 * non-remote worlds, and only the base draws decorations.
 */
using UnityEngine;

public class BlockUpwardColumn : Block
{
  private int upwardsCount;

  public BlockUpwardColumn()
  {
  }

  public override void Init()
  {
    base.Init();
    if (this.Properties.Values.ContainsKey("UpwardsCount"))
      this.upwardsCount = int.Parse(this.Properties.Values["UpwardsCount"]);
    else
      this.upwardsCount = 1;
    this.IsNotifyOnLoadUnload = true;
    // Unlike the trunk, the column is not marked as terrain decoration.
    this.IsTerrainDecoration = false;
  }

  public override void OnBlockAdded(
    GameWorld world,
    Chunk _chunk,
    int _x,
    int _y,
    int _z,
    BlockValue _blockValue)
  {
    if ((_blockValue.meta & 1) != 0)
      return;
    this.shape.OnBlockAdded(world, _chunk, _x, _y, _z, _blockValue);
    _blockValue.meta |= 1;
    for (int y = _y + 1; y < _y + this.upwardsCount + 1; ++y)
      _chunk.SetBlockRaw(World.toBlockXZ(_x), y, World.toBlockXZ(_z), _blockValue);
  }

  public override void OnBlockRemoved(
    GameWorld _world,
    Chunk _chunk,
    int _x,
    int _y,
    int _z,
    BlockValue _blockValue)
  {
    if (_chunk == null)
      _chunk = (Chunk) _world.GetChunkFromWorldPos(_x, _y, _z);
    if (_chunk == null)
      return;
    if ((_blockValue.meta & 1) == 0)
    {
      this.shape.OnBlockRemoved(_world, _chunk, _x, _y, _z, _blockValue);
      for (int index = _y + 1; index < _y + this.upwardsCount + 1; ++index)
        _chunk.SetBlockRaw(World.toBlockXZ(_x), index, World.toBlockXZ(_z), BlockValue.Air);
    }
    else
    {
      if (_world.IsRemote())
        return;
      // Same downward search as the trunk: stop on a different type, clear the first base found,
      // and skip the loop at height 0.
      for (int index2 = _y - 1; index2 >= _y - this.upwardsCount && _y >= 1; --index2)
      {
        BlockValue block = _world.GetBlock(_x, index2, _z);
        if (block.type == _blockValue.type)
        {
          if ((block.meta & 1) == 0)
          {
            _world.SetBlockRPC(new Vector3i(_x, index2, _z), BlockValue.Air);
            break;
          }
        }
        else
          break;
      }
    }
  }

  public override void renderDecorations(
    BlockValue _blockValue,
    Vector3 _drawPos,
    Vector3[] _vertices,
    LightingAround _lightingAround,
    BlockMesh[] _meshes)
  {
    // Fillers draw nothing, so the shape's decorations are drawn only for the base.
    if ((_blockValue.meta & 1) != 0)
      return;
    this.shape.renderDecorations(_blockValue, _drawPos, _vertices, _lightingAround, _meshes);
  }
}
