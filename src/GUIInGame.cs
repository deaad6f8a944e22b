using UnityEngine;

/// <summary>
/// The local player's input in the game: each frame it reads the keys of CustomInputs, opens and
/// closes the inventory, the creative menu, the scoreboard and the radial menu, opens the chat, uses
/// the held item or places the held block and activates the block that the player looks at.
/// </summary>
public class GUIInGame
{
	/// <summary>How far off a block can be activated.</summary>
	private const float cActivationDistance = 4f;

	private GameManager gameManager;

	public GUIInGame(GameManager _gameManager)
	{
		this.gameManager = _gameManager;
	}

	public void Update()
	{
		CustomInputs inputs = CustomInputs.Instance;
		for (int i = 0; i < inputs.inputKey.Length; i++)
		{
			inputs.isInputDown[i] = Input.GetKeyDown(inputs.inputKey[i]);
		}
		if (inputs.isInputDown[9])
		{
			this.toggleWindow(GUIWindowInventory.ID);
		}
		if (inputs.isInputDown[10])
		{
			this.toggleWindow(GUIWindowCreativeMenu.ID);
		}
		if (inputs.isInputDown[13] && this.gameManager.windowManager.GetWindow(GUIWindowChat.ID) != null)
		{
			this.gameManager.windowManager.Open(GUIWindowChat.ID, true);
		}
		if (inputs.isInputDown[14])
		{
			this.toggleWindow(GUIWindowScoreboard.ID);
		}
		if (inputs.isInputDown[15])
		{
			this.toggleWindow(GUIWindowRadialMenu.ID);
		}
		EntityPlayer player = this.gameManager.World.GetLocalPlayer();
		if (inputs.isInputDown[12] && player.inventory.holdingItem != null && player.inventory.holdingItem.IsBlock())
		{
			this.placeHeldBlock(player);
		}
		if (inputs.isInputDown[12] && player.inventory.holdingItem != null && player.inventory.holdingItem.UseAction != null)
		{
			player.inventory.holdingItem.UseAction.ExecuteAction(player);
		}
		if (inputs.isInputDown[8])
		{
			this.activateBlockLookedAt(this.gameManager.World.GetLocalPlayer());
		}
	}

	/// <summary>Opens the window, modal, or closes it when it is open.</summary>
	private void toggleWindow(string _id)
	{
		if (this.gameManager.windowManager.IsWindowOpen(_id))
		{
			this.gameManager.windowManager.Close(_id);
		}
		else
		{
			this.gameManager.windowManager.Open(_id, true);
		}
	}

	public void OnGUI()
	{
		this.gameManager.World.GetLocalPlayer().OnHUD(this);
	}

	/// <summary>Where the player looks: along its yaw and pitch.</summary>
	private static Vector3 lookDirection(EntityPlayer _player)
	{
		float pitch = _player.rotation.x * Mathf.Deg2Rad;
		float yaw = _player.rotation.y * Mathf.Deg2Rad;
		return new Vector3(Mathf.Sin(yaw) * Mathf.Cos(pitch), -Mathf.Sin(pitch), Mathf.Cos(yaw) * Mathf.Cos(pitch));
	}

	/// <summary>Whether a block is in the player's line of sight, within reach; Voxel.voxelRayHitInfo tells which and where.</summary>
	public static bool IsLookingAtBlock(World _world, EntityPlayer _player)
	{
		return Voxel.Raycast(_world, new Ray(_player.getHeadPosition(), GUIInGame.lookDirection(_player)), GUIInGame.cActivationDistance, 255, 0f);
	}

	/// <summary>Runs the first enabled activation command of the block in the player's line of sight.</summary>
	private void activateBlockLookedAt(EntityPlayer _player)
	{
		World world = this.gameManager.World;
		if (!GUIInGame.IsLookingAtBlock(world, _player))
		{
			return;
		}
		Vector3i pos = Voxel.voxelRayHitInfo.hit.blockPos;
		BlockValue blockValue = world.GetBlock(pos);
		BlockActivationCommand[] commands = Block.list[blockValue.type].GetBlockActivationCommands(world, blockValue, pos, _player);
		for (int i = 0; i < commands.Length; i++)
		{
			if (commands[i].enabled)
			{
				Block.list[blockValue.type].OnBlockActivated(i, world, pos, 0, blockValue, _player);
				return;
			}
		}
	}

	/// <summary>
	/// The held block goes against the face of the block that the player looks at, where it may be
	/// placed; the value that the block gives on placing is set, the block learns who placed it, and
	/// one of the held stack is used.
	/// </summary>
	private void placeHeldBlock(EntityPlayer _player)
	{
		World world = this.gameManager.World;
		if (!GUIInGame.IsLookingAtBlock(world, _player))
		{
			return;
		}
		WorldRayHitInfo.HitInfoDetails hit = Voxel.voxelRayHitInfo.hit;
		Vector3i pos = World.worldToBlockPos(hit.pos - GUIInGame.lookDirection(_player) * 0.01f);
		BlockValue blockValue = _player.inventory.CloneItemStack()[_player.inventory.holdingItemIdx].itemValue.ToBlockValue();
		if (!Block.list[blockValue.type].CanPlaceBlockOnSide(world, pos, hit.blockFace, blockValue))
		{
			return;
		}
		blockValue = Block.list[blockValue.type].OnBlockPlaced(world, pos, blockValue, _player);
		world.SetBlockRPC(pos, blockValue);
		Block.list[blockValue.type].PlaceBlock(world, pos, blockValue, _player);
		_player.inventory.DecHoldingItem();
	}
}
