/*
 * Implements a tree trunk that fills its own position plus upwardsCount blocks above it with the
 * same block type, using meta bit 0 to tell filler blocks from the base. Only the base handles
 * shape add and remove, and the tick, neighbor and value-change overrides pass only the base on to
 * the parent class. Removing the base clears the column above it to air, while removing a filler
 * walks down to the base and sets it to air through SetBlockRPC on non-remote worlds. Explosions
 * and destruction drop items and spawn particles, with a custom effect and sound when
 * ParticleOnDeath is set.
 */
using UnityEngine;

public class BlockTreeTrunk : BlockShapeBase
{
  /// <summary>
  /// Number of filler blocks stacked above the base; 0 when the property is absent.
  /// </summary>
  private int upwardsCount;
  /// <summary>
  /// Stays null when the property is absent, which makes SpawnDestroyParticleEffect fall back to
  /// the parent class.
  /// </summary>
  private string particleOnDeath;

  public BlockTreeTrunk() => this.fertileLevel = 1;

  public override void Init()
  {
    base.Init();
    // Any other shape makes Init throw an exception.
    if (!(this.shape is BlockShapeModelEntity))
      throw new System.Exception("Block id " + (object) this.blockID + " needs the shape BlockShapeModelEntity");
    if (this.Properties.Values.ContainsKey("UpwardsCount"))
      this.upwardsCount = int.Parse(this.Properties.Values["UpwardsCount"]);
    if (this.Properties.Values.ContainsKey("ParticleOnDeath"))
      this.particleOnDeath = this.Properties.Values["ParticleOnDeath"];
    this.IsNotifyOnLoadUnload = true;
    this.IsTerrainDecoration = true;
  }

  public override void OnTickUnlessFlagged(
    GameWorld _world,
    Vector3i _blockPos,
    BlockValue _blockValue)
  {
    // Meta bit 0 set marks a filler block, which skips the parent tick handling.
    if ((_blockValue.meta & 1) != 0)
      return;
    base.OnTickUnlessFlagged(_world, _blockPos, _blockValue);
  }

  public override void OnNeighborBlockChange(
    GameWorld _world,
    Vector3i _myBlockPos,
    BlockValue _newNeighborBlockValue,
    BlockValue _oldNeighborBlockValue,
    Vector3i _blockPosThatChanged)
  {
    if ((_world.GetBlock(_myBlockPos).meta & 1) != 0)
      return;
    base.OnNeighborBlockChange(_world, _myBlockPos, _newNeighborBlockValue, _oldNeighborBlockValue, _blockPosThatChanged);
  }

  public override void OnBlockValueChanged(
    GameWorld _world,
    int _x,
    int _y,
    int _z,
    BlockValue _oldBlockValue,
    BlockValue _newBlockValue)
  {
    if ((_newBlockValue.meta & 1) != 0)
      return;
    base.OnBlockValueChanged(_world, _x, _y, _z, _oldBlockValue, _newBlockValue);
  }

  public override void UpdateTick(
    GameWorld _world,
    int _x,
    int _y,
    int _z,
    BlockValue _blockValue)
  {
  }

  public override bool CanPlaceBlockAt(GameWorld _world, Vector3i _blockPos, BlockValue _blockValue)
  {
    // Scans a 7 by 7 square at the same height centred on the position, so any trunk within 3
    // blocks on x and z, the position itself included, blocks placement; for x = 10 the scan
    // covers x 7 to 13.
    for (int x = _blockPos.x - 3; x <= _blockPos.x + 3; ++x)
    {
      for (int z = _blockPos.z - 3; z <= _blockPos.z + 3; ++z)
      {
        if (Block.list[_world.GetBlock(new Vector3i(x, _blockPos.y, z)).type] is BlockTreeTrunk)
          return false;
      }
    }
    return true;
  }

  public override void OnBlockAdded(
    GameWorld world,
    Chunk _chunk,
    int _x,
    int _y,
    int _z,
    BlockValue _blockValue)
  {
    // A value with bit 0 set is a filler and adds nothing more.
    if ((_blockValue.meta & 1) != 0)
      return;
    this.shape.OnBlockAdded(world, _chunk, _x, _y, _z, _blockValue);
    // Fillers are written with the same value plus bit 0, which is what later routes their removal
    // to the downward search.
    _blockValue.meta |= 1;
    // For a base at y = 20 with upwardsCount 3, fillers go to y 21, 22 and 23 in the same local
    // column of this chunk.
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
    // Ordinary removal passes no causing entity and no explosion, so nothing drops here.
    this.RemoveTrunk(_world, _chunk, _x, _y, _z, _blockValue, Entity.InvalidEntityId, false);
  }

  private void RemoveTrunk(
    GameWorld world,
    Chunk chunk,
    int x,
    int y,
    int z,
    BlockValue blockValue,
    int entityIdThatCaused,
    bool isExploded)
  {
    // The explosion path passes a null chunk, so it is looked up from the world position; if that
    // also fails, nothing is removed.
    if (chunk == null)
      chunk = (Chunk) world.GetChunkFromWorldPos(x, y, z);
    if (chunk == null)
      return;
    // Only explosions drop items and spawn particles here; other destruction does this in
    // OnBlockDestroyed.
    if (isExploded)
    {
      Vector3i blockPos = new Vector3i(x, y, z);
      this.DropItems(world, blockPos, blockValue, entityIdThatCaused);
      float brightness = world.GetLightBrightness(blockPos);
      this.SpawnDestroyParticleEffect(world, blockValue, blockPos, brightness, GetColorForSide(blockValue, BlockFace.Top), entityIdThatCaused);
    }
    if ((blockValue.meta & 1) == 0)
    {
      this.shape.OnBlockRemoved(world, chunk, x, y, z, blockValue);
      for (int index = y + 1; index < y + this.upwardsCount + 1; ++index)
        chunk.SetBlockRaw(World.toBlockXZ(x), index, World.toBlockXZ(z), BlockValue.Air);
    }
    else
    {
      if (world.IsRemote())
        return;
      // Walks down at most upwardsCount blocks while the type matches and sets the first base it
      // meets to air. For a base at 20 with upwardsCount 3, removing the filler at 22 checks 21, a
      // filler, then 20, the base. A start height of 0 skips the loop.
      for (int belowY = y - 1; belowY >= y - this.upwardsCount && y >= 1; --belowY)
      {
        BlockValue block = world.GetBlock(x, belowY, z);
        if (block.type == blockValue.type)
        {
          if ((block.meta & 1) == 0)
          {
            world.SetBlockRPC(new Vector3i(x, belowY, z), BlockValue.Air);
            break;
          }
        }
        else
          break;
      }
    }
  }

  private void DropItems(
    GameWorld world,
    Vector3i blockPos,
    BlockValue blockValue,
    int entityIdThatCaused)
  {
    // Items drop for the Destroy event at the block's transform position, with an offset of (0.5,
    // 0, 0.5).
    Block.list[blockValue.type].DropItemsOnEvent(world, blockValue, EnumDropEvent.Destroy, 1f, World.blockToTransformPos(blockPos), new Vector3(0.5f, 0.0f, 0.5f), 0.0f, entityIdThatCaused, true);
  }

  public override void OnBlockDestroyedByExplosion(
    GameWorld _world,
    Vector3i _blockPos,
    BlockValue _blockValue,
    int _playerThatStartedExpl)
  {
    this.RemoveTrunk(_world, (Chunk) null, _blockPos.x, _blockPos.y, _blockPos.z, _blockValue, _playerThatStartedExpl, true);
  }

  public override void OnBlockDestroyed(GameWorld _world, Vector3i _blockPos, BlockValue _blockValue)
  {
    float brightness = _world.GetLightBrightness(_blockPos);
    this.SpawnDestroyParticleEffect(_world, _blockValue, _blockPos, brightness, GetColorForSide(_blockValue, BlockFace.Top), Entity.InvalidEntityId);
    this.DropItems(_world, _blockPos, _blockValue, Entity.InvalidEntityId);
  }

  public override void SpawnDestroyParticleEffect(
    GameWorld _world,
    BlockValue _blockValue,
    Vector3i _blockPos,
    float _lightValue,
    Color _color,
    int _entityIdThatCaused)
  {
    if (this.particleOnDeath == null)
    {
      base.SpawnDestroyParticleEffect(_world, _blockValue, _blockPos, _lightValue, _color, _entityIdThatCaused);
      return;
    }
    // With a custom effect, the "trunkbreaks" sound is sent to all clients by RPC, and the named
    // particle spawns half a block above the block, tagged with the material's surface category
    // plus "destroy".
    _world.GetGameManager().GetRPCNetworkView().RPC("RPC_PlaySoundAtPosition", RPCMode.All, (object) _blockPos.ToVector3(), (object) "trunkbreaks", (object) 0, (object) 100);
    _world.GetGameManager().SpawnParticleEffect(new ParticleEffect(this.particleOnDeath, World.blockToTransformPos(_blockPos) + new Vector3(0.0f, 0.5f, 0.0f), _lightValue, _color, this.blockMaterial.SurfaceCategory + "destroy", (Transform) null, true), false, _entityIdThatCaused);
  }

  /// <summary>
  /// Fluid never replaces a trunk block.
  /// </summary>
  public override bool IsFluidReplaceable() => false;
}
