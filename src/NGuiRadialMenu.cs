using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The radial menu's script: when the menu opens, each enabled activation command of the block that
/// the local player looks at gets one of its buttons, labelled with the command's text; a click runs
/// that command on the block and closes the menu.
/// </summary>
public class NGuiRadialMenu : MonoBehaviour, INGuiButtonOnClick
{
	/// <summary>The menu's buttons, each with a Label; those that no command needs are hidden.</summary>
	public Transform[] Buttons;

	private GameManager gameManager;

	private Vector3i blockPos;

	/// <summary>The index of the command that each shown button runs.</summary>
	private List<int> commandIndices = new List<int>();

	private void OnEnable()
	{
		this.gameManager = (GameManager)Object.FindObjectOfType(typeof(GameManager));
		World world = this.gameManager.World;
		BlockActivationCommand[] commands = new BlockActivationCommand[0];
		if (GUIInGame.IsLookingAtBlock(world, world.GetLocalPlayer()))
		{
			this.blockPos = Voxel.voxelRayHitInfo.hit.blockPos;
			BlockValue blockValue = world.GetBlock(this.blockPos);
			commands = Block.list[blockValue.type].GetBlockActivationCommands(world, blockValue, this.blockPos, world.GetLocalPlayer());
		}
		this.commandIndices.Clear();
		for (int i = 0; i < commands.Length; i++)
		{
			if (commands[i].enabled)
			{
				this.commandIndices.Add(i);
			}
		}
		for (int i = 0; i < this.Buttons.Length; i++)
		{
			this.Buttons[i].gameObject.SetActive(i < this.commandIndices.Count);
			if (i < this.commandIndices.Count)
			{
				this.Buttons[i].Find("Label").GetComponent<UILabel>().text = commands[this.commandIndices[i]].text;
				this.Buttons[i].GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
			}
		}
	}

	public void NGuiButtonOnClick(Transform _t)
	{
		World world = this.gameManager.World;
		BlockValue blockValue = world.GetBlock(this.blockPos);
		Block.list[blockValue.type].OnBlockActivated(this.commandIndices[System.Array.IndexOf(this.Buttons, _t)], world, this.blockPos, 0, blockValue, world.GetLocalPlayer());
		this.gameManager.windowManager.Close(GUIWindowRadialMenu.ID);
	}
}
