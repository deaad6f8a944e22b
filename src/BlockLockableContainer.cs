/*
 * Provides a container block that keeps loot in a SecureTileEntity and lets players search it,
 * lock it, unlock it or open a keypad for it. Init reads the loot list index. OnBlockAdded creates
 * a tile entity sized from that loot list when none exists, and PlaceBlock empties it and makes a
 * placing player its owner. GetBlockActivationCommands sets which of the four commands are enabled
 * from the lock state and the focusing player's rights, and OnBlockActivated runs the command
 * chosen by its array index. In both OnBlockActivated overloads, a Door tagged block below first
 * moves activation one block down.
 */
using UnityEngine;

public class BlockLockableContainer : Block
{
  /// <summary>
  /// Property key whose value gives this block's index into LootContainer.lootList.
  /// </summary>
  protected static string PropLootList = "LootList";
  protected int lootList;
  /// <summary>
  /// OnBlockActivated switches on positions in this array, so the order must stay search, lock,
  /// unlock, keypad as indices 0 to 3. One array serves every call on this block, and
  /// GetBlockActivationCommands rewrites its enabled flags each time.
  /// </summary>
  private BlockActivationCommand[] activationCommands = new BlockActivationCommand[4]
  {
    new BlockActivationCommand("Search", "search", false),
    new BlockActivationCommand("lock", "locked", false),
    new BlockActivationCommand("unlock", "unlocked", false),
    new BlockActivationCommand("keypad", "keypad", false)
  };

  public BlockLockableContainer()
  {
  }

  public override void Init()
  {
    base.Init();
    // A block definition without a loot list fails at load with an exception instead of creating a
    // container with no size.
    if (!this.Properties.Values.ContainsKey(BlockLockableContainer.PropLootList))
      throw new System.Exception("Block with id " + (object) this.blockID + " doesnt have a loot list");
    // If the value does not parse as an int, TryParse leaves lootList at 0, so loot list 0 is
    // used.
    int.TryParse(this.Properties.Values[BlockLockableContainer.PropLootList], out this.lootList);
  }

  public override void PlaceBlock(
    GameWorld _world,
    Vector3i _blockPos,
    BlockValue _blockValue,
    EntityAlive _ea)
  {
    SecureTileEntity tileEntity = (SecureTileEntity) _world.GetTileEntity(_blockPos);
    if (tileEntity == null)
      return;
    // The contents are emptied on every placement, whoever places the block.
    tileEntity.SetEmpty();
    // Only a player placer marks the storage as player storage and becomes owner; a null or
    // non-player entity leaves the container with no owner set here.
    if (_ea == null || _ea.entityType != EntityType.Player)
      return;
    tileEntity.bPlayerStorage = true;
    // The owner is stored as the id resolved from the entity name, the same kind of id later
    // passed to IsOwner and IsUserAllowed.
    string playerId = SingletonMonoBehaviour<Authenticator>.Instance.GetPlayerId(_ea.EntityName);
    tileEntity.SetOwner(playerId);
  }

  public override string GetActivationText(
    GameWorld _world,
    BlockValue _blockValue,
    Vector3i _blockPos,
    EntityAlive _entityFocusing)
  {
    SecureTileEntity tileEntity = (SecureTileEntity) _world.GetTileEntity(_blockPos);
    string blockName = Localization.Get(Block.list[_blockValue.type].GetLocalizationKey(_blockValue.meta2));
    // Both tooltips are formatted with inputKey[8] and the localized block name; with no tile
    // entity the text is empty.
    return tileEntity != null ? (!tileEntity.IsLocked() ? string.Format(Localization.Get("tooltipUnlocked"), CustomInputs.Instance.inputKey[8], blockName) : string.Format(Localization.Get("tooltipLocked"), CustomInputs.Instance.inputKey[8], blockName)) : string.Empty;
  }

  public override BlockActivationCommand[] GetBlockActivationCommands(
    GameWorld _world,
    BlockValue _blockValue,
    Vector3i _blockPos,
    EntityAlive _entityFocusing)
  {
    SecureTileEntity tileEntity = (SecureTileEntity) _world.GetTileEntity(_blockPos);
    if (tileEntity == null)
      return new BlockActivationCommand[0];
    string playerId = SingletonMonoBehaviour<Authenticator>.Instance.GetPlayerId(_entityFocusing.EntityName);
    PersistentPlayerData playerData = _world.GetGameManager().GetPersistentPlayerList().GetPlayerData(tileEntity.GetOwner());
    // A friend is a player who is not the owner but is listed in the owner's ACL from persistent
    // player data; a missing player record or ACL makes this false.
    bool isFriend = !tileEntity.IsOwner(playerId) && playerData != null && playerData.ACL != null && playerData.ACL.Contains(playerId);
    this.activationCommands[0].enabled = true;
    // Lock is offered on an unlocked container to the owner or a friend, while unlock below is
    // offered only to the owner of a locked one.
    this.activationCommands[1].enabled = !tileEntity.IsLocked() && (tileEntity.IsOwner(playerId) || isFriend);
    this.activationCommands[2].enabled = tileEntity.IsLocked() && tileEntity.IsOwner(playerId);
    // By operator precedence this is (not allowed and has a password and locked) or owner, so the
    // owner always sees the keypad and others see it only on a locked, password-protected
    // container they are not yet allowed into.
    this.activationCommands[3].enabled = !tileEntity.IsUserAllowed(playerId) && tileEntity.HasPassword() && tileEntity.IsLocked() || tileEntity.IsOwner(playerId);
    return this.activationCommands;
  }

  public override void OnBlockAdded(
    GameWorld world,
    Chunk _chunk,
    int _x,
    int _y,
    int _z,
    BlockValue _blockValue)
  {
    base.OnBlockAdded(world, _chunk, _x, _y, _z, _blockValue);
    SecureTileEntity tileEntity = (SecureTileEntity) world.GetTileEntity(new Vector3i(_x, _y, _z));
    // An existing tile entity at this position is kept; a new one is created only when none
    // exists.
    if (tileEntity != null)
      return;
    SecureTileEntity newEntity = new SecureTileEntity(_chunk);
    // The tile entity stores a chunk-local position: x and z go through World.toBlockXZ, y is
    // kept.
    newEntity.localChunkPos = new Vector3i(World.toBlockXZ(_x), _y, World.toBlockXZ(_z));
    newEntity.lootListIndex = (ushort) this.lootList;
    // The capacity comes from the loot list entry chosen in Init.
    newEntity.SetContainerSize(LootContainer.lootList[this.lootList].size);
    _chunk.AddTileEntity(newEntity);
  }

  public override void OnBlockRemoved(
    GameWorld world,
    Chunk _chunk,
    int _x,
    int _y,
    int _z,
    BlockValue _blockValue)
  {
    base.OnBlockRemoved(world, _chunk, _x, _y, _z, _blockValue);
    SecureTileEntity tileEntity = (SecureTileEntity) world.GetTileEntity(new Vector3i(_x, _y, _z));
    if (tileEntity == null)
      return;
    // Removal resets both touched flags on the tile entity still found at that position.
    tileEntity.bTouched = false;
    tileEntity.bWasTouched = false;
  }

  public override void OnEntityDetected(
    GameWorld _world,
    Vector3i _blockPos,
    BlockValue _blockValue,
    int _entityId)
  {
  }

  public override bool OnBlockActivated(
    int _indexInBlockActivationCommands,
    GameWorld _world,
    Vector3i _blockPos,
    int _cIdx,
    BlockValue _blockValue,
    EntityAlive _player)
  {
    BlockValue blockBelow = _world.GetBlock(_blockPos.x, _blockPos.y - 1, _blockPos.z);
    // Activating a block that sits on a Door tagged block acts on the position below instead; the
    // recursion repeats for each Door tagged block further down, while _blockValue stays the one
    // first passed in.
    if (Block.list[blockBelow.type].HasTag(BlockTags.Door))
    {
      _blockPos = new Vector3i(_blockPos.x, _blockPos.y - 1, _blockPos.z);
      return this.OnBlockActivated(_indexInBlockActivationCommands, _world, _blockPos, _cIdx, _blockValue, _player);
    }
    SecureTileEntity tileEntity = (SecureTileEntity) _world.GetTileEntity(_blockPos);
    if (tileEntity == null)
      return false;
    switch (_indexInBlockActivationCommands)
    {
      case 0:
        // Search goes to the five-argument overload when the container is unlocked or the player
        // is allowed; otherwise the locked sound plays and false is returned.
        if (!tileEntity.IsLocked() || tileEntity.IsUserAllowed(SingletonMonoBehaviour<Authenticator>.Instance.GetPlayerId(_player.EntityName)))
          return this.OnBlockActivated(_world, _blockPos, _cIdx, _blockValue, _player);
        _player.PlayOneShot("Misc/locked");
        return false;
      case 1:
        tileEntity.SetLocked(true);
        _player.PlayOneShot("Misc/locking");
        _world.GetGameManager().ShowTooltip("containerLocked");
        return true;
      case 2:
        tileEntity.SetLocked(false);
        _player.PlayOneShot("Misc/unlocking");
        _world.GetGameManager().ShowTooltip("containerUnlocked");
        return true;
      case 3:
        // The window is opened before the keypad is handed the tile entity it will act on.
        _world.GetGameManager().windowManager.Open(EnumNGUIWindow.Keypad.ToString(), true);
        NGuiKeypad.Instance.SecureTileEntity = tileEntity;
        return true;
      default:
        return false;
    }
  }

  public override bool OnBlockActivated(
    GameWorld _world,
    Vector3i _blockPos,
    int _cIdx,
    BlockValue _blockValue,
    EntityAlive _player)
  {
    BlockValue blockBelow = _world.GetBlock(_blockPos.x, _blockPos.y - 1, _blockPos.z);
    if (Block.list[blockBelow.type].HasTag(BlockTags.Door))
    {
      _blockPos = new Vector3i(_blockPos.x, _blockPos.y - 1, _blockPos.z);
      return this.OnBlockActivated(_world, _blockPos, _cIdx, _blockValue, _player);
    }
    SecureTileEntity tileEntity = (SecureTileEntity) _world.GetTileEntity(_blockPos);
    if (tileEntity == null)
      return false;
    // Aiming stops, bTouched is copied into bWasTouched, and the game manager gets TELockServer
    // with the world position, the tile entity id and the player's entity id.
    _player.AimingGun = false;
    // ToWorldPos turns the chunk-local position set in OnBlockAdded back into world coordinates.
    Vector3i worldPos = tileEntity.ToWorldPos();
    tileEntity.bWasTouched = tileEntity.bTouched;
    _world.GetGameManager().TELockServer(worldPos.x, worldPos.y, worldPos.z, tileEntity.entityId, _player.entityId);
    return true;
  }
}
