/*
 * Shows one inventory item stack as an NGUI widget that the player can pick up, split, shift-click
 * to another grid, drop in the world or inspect. Awake finds the child labels and sprites by name.
 * SetItemStack and every count change pass through UpdateDataAndTextures to refresh them. A press
 * lifts part or all of the stack: the widget moves under the shared drag root, becomes
 * NGuiDragAndDropItemRoot.item, and any remainder is written back into its slot. wasDragging and
 * myLastParent remember where it came from until ResetDragState clears them, and hovering fills
 * the shared NGuiWdwInfoPopup with the item's stats.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public class NGuiDragAndDropItem : MonoBehaviour
{
	protected void Awake()
	{
		// The widget's own UILabel is the default name label, and a child named "Name" with a
		// UILabel replaces it; children with the wrong component type are ignored.
		this.uilabelName = base.GetComponent<UILabel>();
		for (int i = 0; i < base.transform.childCount; i++)
		{
			Transform child = base.transform.GetChild(i);
			if (child.name.Equals("Name") && child.gameObject.GetComponent<UILabel>() != null)
			{
				this.uilabelName = child.gameObject.GetComponent<UILabel>();
			}
			if (child.name.Equals("Id") && child.gameObject.GetComponent<UILabel>() != null)
			{
				this.uilabelId = child.gameObject.GetComponent<UILabel>();
			}
			if (child.name.Equals("Count") && child.gameObject.GetComponent<UILabel>() != null)
			{
				this.uilabelCount = child.gameObject.GetComponent<UILabel>();
			}
			if (child.name.Equals("Icon") && child.gameObject.GetComponent<UISprite>() != null)
			{
				this.uiicon = child.gameObject.GetComponent<UISprite>();
			}
			if (child.name.Equals("Health") && child.gameObject.GetComponent<UISprite>() != null)
			{
				this.uihealth = child.gameObject.GetComponent<UISprite>();
			}
			if (child.name.Equals("HealthBackground") && child.gameObject.GetComponent<UISprite>() != null)
			{
				this.uihealthbackground = child.gameObject.GetComponent<UISprite>();
			}
		}
	}

	public ItemStack GetItemStack()
	{
		return this.itemStack;
	}

	public void DecItemStack(int _count)
	{
		// The widget is destroyed only when it is the item being dragged; a slot item whose count
		// drops to zero or below stays and shows that count.
		this.itemStack.count -= _count;
		this.UpdateDataAndTextures();
		if (this.itemStack.count <= 0 && NGuiDragAndDropItemRoot.item == this)
		{
			this.ResetDragState();
			UnityEngine.Object.Destroy(base.transform.gameObject);
		}
	}

	public void SetItemStack(ItemStack _itemStack)
	{
		this.itemStack = _itemStack;
		this.UpdateDataAndTextures();
	}

	private void UpdateDataAndTextures()
	{
		// Depths set below layer the parts from back to front: health 2, icon 3, count 4, name 5,
		// id 6.
		ItemClass itemClass = ItemClass.list[this.itemStack.itemValue.type];
		string itemName = itemClass.GetItemName(this.itemStack.itemValue);
		if (this.uilabelName)
		{
			this.uilabelName.text = itemName;
			this.uilabelName.depth = 5;
			if (this.uilabelName.GetComponent<UILocalize>() != null)
			{
				this.uilabelName.GetComponent<UILocalize>().key = itemName;
			}
		}
		if (this.uilabelId)
		{
			string instance = (this.itemStack.itemValue.blockinst == 0) ? string.Empty : (", " + this.itemStack.itemValue.blockinst);
			// Types at or above Block.MaxBlocks are shown relative to it, so type Block.MaxBlocks
			// + 5 shows as 5 and blocks keep their own number.
			int id = (this.itemStack.itemValue.type < Block.MaxBlocks) ? this.itemStack.itemValue.type : (this.itemStack.itemValue.type - Block.MaxBlocks);
			this.uilabelId.text = string.Format("{0}{1}", id, instance);
			this.uilabelId.depth = 6;
		}
		if (this.uilabelCount)
		{
			// The count label is hidden for item classes that cannot stack.
			this.uilabelCount.gameObject.SetActive(itemClass.CanStack());
			this.uilabelCount.text = string.Empty + this.itemStack.count;
			this.uilabelCount.depth = 4;
		}
		if (this.uiicon)
		{
			this.uiicon.spriteName = itemClass.GetIconName(this.itemStack.itemValue);
			this.uiicon.depth = 3;
		}
		if (this.uihealth)
		{
			this.uihealth.gameObject.SetActive(itemClass.MaxUseTimes > 0);
			this.uihealthbackground.gameObject.SetActive(itemClass.MaxUseTimes > 0);
			this.uihealth.depth = 2;
			if (itemClass.MaxUseTimes > 0)
			{
				// Remaining uses as a percentage, e.g. MaxUseTimes 200 and usetimes 50 give 75, so
				// the bar is 75 wide and green; usetimes 170 gives 15, which is red.
				float durability = (itemClass.MaxUseTimes - this.itemStack.itemValue.usetimes) * 100f / itemClass.MaxUseTimes;
				this.uihealth.width = (int)StaticFunction.Clamp(1f, durability);
				// Above 40 is green, above 15 up to 40 is yellow, and 15 or less is red.
				this.uihealth.color = ((durability <= 40f) ? ((durability <= 15f) ? Color.red : Color.yellow) : Color.green);
			}
		}
		UIPanel component = base.GetComponent<UIPanel>();
		// While dragging, the panel is raised to sorting order 10 so the carried item draws over
		// the grids; this is set once and never lowered here.
		if (component && this.wasDragging && component.sortingOrder != 10)
		{
			component.sortingOrder = 10;
			component.depth = 4;
		}
	}

	private void repositionItemSlots()
	{
		UIGrid uigrid = NGUITools.FindInParents<UIGrid>(base.gameObject);
		if (uigrid != null)
		{
			uigrid.repositionNow = true;
		}
	}

	/// <summary>
	/// Merges only into an equal item value and only within the stack limit, unless the container's
	/// grid ignores limits; otherwise the stack is left unchanged and false is returned.
	/// </summary>
	public bool AddToItemStack(ItemValue _itemValue, int _count)
	{
		if (this.itemStack.itemValue.Equals(_itemValue))
		{
			if (this.itemStack.CanStack(_count) || this.getContainer().grid.IgnoreStackLimits())
			{
				this.itemStack.count += _count;
				this.SetItemStack(this.itemStack);
				return true;
			}
		}
		return false;
	}

	public void DropInWorld()
	{
		GameManager gameManager = (GameManager)UnityEngine.Object.FindObjectOfType(typeof(GameManager));
		if (gameManager)
		{
			gameManager.DropEntityItemServer((int)this.itemStack.itemValue.rawData, this.itemStack.count, gameManager.World.GetLocalPlayer().GetPosition(), Vector3.zero, new Vector3(0.5f, 0f, 0.5f), Constants.ItemDropLifetime, gameManager.World.GetLocalPlayerId());
			gameManager.World.GetLocalPlayer().PlayOneShot("itemdropped");
			UnityEngine.Object.Destroy(base.transform.gameObject);
			this.ResetDragState();
		}
	}

	/// <summary>
	/// Ends a drag: clears the global dragged item, turns slot colliders back off, asks the parent
	/// grid to relayout, tells children to re-check their parent, and clears wasDragging.
	/// </summary>
	private void ResetDragState()
	{
		NGuiDragAndDropItemRoot.item = null;
		NGuiInvGrid.EnableSlotColliders(false);
		this.repositionItemSlots();
		base.BroadcastMessage("CheckParent", SendMessageOptions.DontRequireReceiver);
		this.wasDragging = false;
	}

	private NGuiDragAndDropContainer getContainer()
	{
		// While dragging, the widget is parented to the drag root, so the slot it left is found
		// through myLastParent.
		if (this.wasDragging)
		{
			if (this.myLastParent == null)
			{
				return null;
			}
			return this.myLastParent.GetComponent<NGuiDragAndDropContainer>();
		}
		else
		{
			return (!(base.transform.parent != null)) ? null : base.transform.parent.GetComponent<NGuiDragAndDropContainer>();
		}
	}

	public bool MoveItemToQuickTakeTarget()
	{
		return this.MoveItemToQuickTakeTarget(this.itemStack.count);
	}

	/// <summary>
	/// Returns true only when the whole slot is emptied and the widget destroyed; a partial move,
	/// or no container or quick-take grid, returns false.
	/// </summary>
	public bool MoveItemToQuickTakeTarget(int _itemCount)
	{
		if (this.getContainer() != null && this.getContainer().grid.UiGridQuickTake != null)
		{
			NGuiDragAndDropContainer container = this.getContainer();
			int stackNumber = ItemClass.list[this.itemStack.itemValue.type].StackNumber;
			// At most one full stack moves per call, e.g. count 100 with StackNumber 64 gives
			// moved 64 and left 36.
			int moved = (_itemCount <= stackNumber) ? _itemCount : stackNumber;
			int left = this.itemStack.count - moved;
			this.itemStack.count = moved;
			this.UpdateDataAndTextures();
			// AddItemStack reduces this.itemStack.count by what it accepts; each target is tried
			// first with the flag false, then, for anything left, with it true.
			container.grid.UiGridQuickTake.AddItemStack(ref this.itemStack, false);
			if (this.itemStack.count > 0 && container.grid.UiGridQuickTake2 != null)
			{
				container.grid.UiGridQuickTake2.AddItemStack(ref this.itemStack, false);
			}
			if (this.itemStack.count > 0)
			{
				container.grid.UiGridQuickTake.AddItemStack(ref this.itemStack, true);
				if (this.itemStack.count > 0 && container.grid.UiGridQuickTake2 != null)
				{
					container.grid.UiGridQuickTake2.AddItemStack(ref this.itemStack, true);
				}
			}
			if (this.itemStack.count == 0 && container != null)
			{
				container.grid.OnItemRemoved(container.Index);
			}
			else
			{
				// Anything the targets refused stays in this slot, with what was left behind.
				left += this.itemStack.count;
			}
			// Example: 64 moved out of 100, the targets take 50, so 14 return and the slot is
			// rewritten with 36 + 14 = 50.
			if (left == 0)
			{
				UnityEngine.Object.Destroy(base.transform.gameObject);
				return true;
			}
			ItemStack itemStack = new ItemStack(this.itemStack.itemValue, left);
			NGuiInvGrid.SetItemInSlot(container.grid, container.gameObject, itemStack);
			container.grid.OnItemAdded(container.Index, itemStack);
		}
		return false;
	}

	/// <summary>
	/// Any press hides the tooltip at once; NGUI's mouse IDs are -1 left, -2 right, -3 middle, and
	/// the middle button and releases do nothing further.
	/// </summary>
	protected void OnPress(bool isPressed)
	{
		SingletonMonoBehaviour<NGuiWdwInfoPopup>.Instance.HideNow();
		if (!isPressed || UICamera.currentTouchID == -3)
		{
			return;
		}
		NGuiDragAndDropContainer container = this.getContainer();
		int lifted = 0;
		// A press while already carrying does nothing here; putting the item down is handled by
		// the slot it is dropped on.
		if (this.wasDragging)
		{
			return;
		}
		if (Input.GetKey(KeyCode.LeftShift) && (UICamera.currentTouchID == -1 || UICamera.currentTouchID == -2))
		{
			// Shift with the left button sends the whole stack; shift with the right button sends
			// a single item.
			this.MoveItemToQuickTakeTarget((UICamera.currentTouchID != -1) ? 1 : this.itemStack.count);
			if (container != null && container.grid != null && container.grid.TakeSound != null)
			{
				NGUITools.PlaySound(container.grid.TakeSound);
			}
			else
			{
				UIButtonSound uibuttonSound = null;
				if ((uibuttonSound = base.transform.GetComponent<UIButtonSound>()) != null)
				{
					NGUITools.PlaySound(uibuttonSound.audioClip, uibuttonSound.volume, uibuttonSound.pitch);
				}
			}
		}
		else
		{
			int left = 0;
			if (UICamera.currentTouchID == -1)
			{
				int itemCount = ItemClass.list[this.itemStack.itemValue.type].StackNumber;
				// Left button lifts at most one full stack, e.g. 150 with StackNumber 64 lifts 64
				// and leaves 86 in the slot.
				lifted = ((this.itemStack.count <= itemCount) ? this.itemStack.count : itemCount);
				left = ((this.itemStack.count <= itemCount) ? 0 : (this.itemStack.count - itemCount));
			}
			else if (UICamera.currentTouchID == -2)
			{
				if (container.grid.IsRMBPickupSingleItem())
				{
					lifted++;
					left = this.itemStack.count - lifted;
				}
				else
				{
					// Right button without single-pickup lifts half, rounded down but never below
					// 1: 7 lifts 3 and leaves 4, and 1 lifts 1 and leaves 0.
					lifted = Math.Max(1, this.itemStack.count / 2);
					left = this.itemStack.count - lifted;
				}
			}
			this.wasDragging = true;
			NGuiDragAndDropItemRoot.item = this;
			// The slot must be remembered before reparenting, since getContainer relies on it for
			// the rest of the drag.
			this.myLastParent = base.transform.parent;
			base.transform.parent = NGuiDragAndDropItemRoot.root;
			base.transform.BroadcastMessage("CheckParent", SendMessageOptions.DontRequireReceiver);
			this.itemStack.count = lifted;
			this.UpdateDataAndTextures();
			// The slot is first reported empty, then refilled below with a fresh stack for any
			// remainder, which keeps the grid's bookkeeping in step.
			if (container != null)
			{
				container.grid.OnItemRemoved(container.Index);
			}
			if (left > 0)
			{
				ItemStack itemStack = new ItemStack(this.itemStack.itemValue, left);
				NGuiInvGrid.SetItemInSlot(container.grid, container.gameObject, itemStack);
				container.grid.OnItemAdded(container.Index, itemStack);
			}
			// Slot colliders are enabled so the next click lands on a slot; the carried item's own
			// collider is switched off so it does not catch that click.
			NGuiInvGrid.EnableSlotColliders(true);
			base.collider.enabled = false;
		}
	}

	protected void OnHover(bool isOver)
	{
		if (this.uilabelName)
		{
			this.uilabelName.gameObject.SetActive(isOver);
		}
		// The id label shows only on hover, and only when the slot's grid has IsShowItemId set.
		if (this.uilabelId != null && base.transform.parent != null)
		{
			NGuiDragAndDropContainer component = base.transform.parent.GetComponent<NGuiDragAndDropContainer>();
			this.uilabelId.gameObject.SetActive(isOver && component != null && component.grid != null && component.grid.IsShowItemId);
		}
		if (this.uiicon)
		{
			// Hovering brings the icon forward from z -1 to z -2.
			this.uiicon.transform.localPosition = new Vector3(this.uiicon.transform.localPosition.x, this.uiicon.transform.localPosition.y, (float)((!isOver) ? -1 : -2));
		}
		if (isOver)
		{
			// The header is the localized name, and CalculateStats then replaces the empty content
			// passed to Show.
			SingletonMonoBehaviour<NGuiWdwInfoPopup>.Instance.Show(Localization.Get(this.uilabelName.text), string.Empty);
			SingletonMonoBehaviour<NGuiWdwInfoPopup>.Instance.Header = Localization.Get(this.uilabelName.text);
			this.CalculateStats();
		}
		else
		{
			SingletonMonoBehaviour<NGuiWdwInfoPopup>.Instance.Hide();
		}
	}

	public bool IsDragging()
	{
		return this.wasDragging;
	}

	/// <summary>
	/// Builds the tooltip body line by line in NGUI colour markup, where [rrggbb] starts a colour
	/// and [-] ends it, then hands the finished text to the popup.
	/// </summary>
	protected void CalculateStats()
	{
		string content = string.Empty;
		ItemClass itemClass = ItemClass.list[this.itemStack.itemValue.type];
		if (itemClass == null)
		{
			SingletonMonoBehaviour<NGuiWdwInfoPopup>.Instance.Content = content;
			return;
		}
		if (itemClass.IsBlock())
		{
			Block block = Block.list[this.itemStack.itemValue.ToBlockValue().type];
			content += string.Format("Group: {0}\n", block.GroupName);
		}
		else
		{
			content += string.Format("Group: {0}\n", itemClass.GroupName);
		}
		int maxUseTimes = itemClass.MaxUseTimes;
		float condition = 1f;
		if (maxUseTimes > 0)
		{
			// condition scales the damage lines, e.g. MaxUseTimes 100 and usetimes 25 give 0.75,
			// so base entity damage 20 at setting 3 shows 20 × 1.5 × 0.75 = 22.5.
			condition = (float)(maxUseTimes - this.itemStack.itemValue.usetimes) / maxUseTimes;
			content += string.Format("Durability: [e9db68]{0}/{1}[-]\n", maxUseTimes - this.itemStack.itemValue.usetimes, maxUseTimes);
		}
		if (itemClass.AttackAction != null)
		{
			ItemActionAttack itemActionAttack = itemClass.AttackAction as ItemActionAttack;
			if (itemActionAttack != null)
			{
				float damageScale = 0f;
				int damageGiven = GameStats.GetInt(EnumGameStats.PlayerDamageGiven);
				// The game's player-damage setting maps 0 to 4 onto multipliers from 0.5 to 2; any
				// other value counts as 1. Block damage is not scaled by it.
				switch (damageGiven)
				{
				case 0:
					damageScale = 0.5f;
					break;
				case 1:
					damageScale = 0.75f;
					break;
				case 2:
					damageScale = 1f;
					break;
				case 3:
					damageScale = 1.5f;
					break;
				case 4:
					damageScale = 2f;
					break;
				default:
					damageScale = 1f;
					break;
				}
				content += string.Format("Entity Damage: [e9db68]{0}[-]\n", itemActionAttack.GetEntityDamage() * damageScale * condition);
				content += string.Format("Block Damage: [e9db68]{0}[-]\n", itemActionAttack.GetBlockDamage() * condition);
				content += this.EffectsToTooltips(itemActionAttack);
			}
		}
		if (itemClass.UseAction != null)
		{
			ItemActionEat itemActionEat = itemClass.UseAction as ItemActionEat;
			if (itemActionEat != null)
			{
				content += this.getColoredItemStat("Health", itemActionEat.GainHealth);
				content += this.getColoredItemStat("Stamina", itemActionEat.GainStamina);
				content += this.getColoredItemStat("Fullness", itemActionEat.GainFood);
				content += this.getColoredItemStat("Hydration", itemActionEat.GainWater);
				// Sickness and gas gains are negated, so a positive gain shows as a red loss of
				// Wellness or Gassiness.
				content += this.getColoredItemStat("Wellness", -itemActionEat.GainSickness);
				content += this.getColoredItemStat("Gassiness", -itemActionEat.GainGas);
				if (itemClass.Smell != null)
				{
					content += string.Format("Bag Smell Range: [e9db68]{0} m[-]\n", itemClass.Smell.range);
					content += string.Format("Bag Smell Str.: [e9db68]{0} m[-]\n", itemClass.Smell.strength);
					content += string.Format("Belt Smell Range: [e9db68]{0} m[-]\n", itemClass.Smell.beltRange);
					content += string.Format("Belt Smell Str.: [e9db68]{0} m[-]\n", itemClass.Smell.beltStrength);
				}
				content += this.EffectsToTooltips(itemActionEat);
			}
			ItemActionRepair itemActionRepair = itemClass.UseAction as ItemActionRepair;
			if (itemActionRepair != null)
			{
				content += string.Format("Block Repair: [e9db68]{0}[-]\n", itemActionRepair.GetRepairAmount());
			}
			ItemActionLearnRecipe itemActionLearnRecipe = itemClass.UseAction as ItemActionLearnRecipe;
			if (itemActionLearnRecipe != null)
			{
				content += string.Format("Title: [e9db68]{0}[-]\n", itemActionLearnRecipe.Title);
				content += string.Format("Description: [e9db68]{0}[-]\n", itemActionLearnRecipe.Description);
			}
		}
		if (itemClass.Armor != null)
		{
			content += string.Format("Gear Slot: [e9db68]{0}[-]\n", itemClass.EquipSlot.ToString());
			// One protection line for each of the first five armor type values, given as a
			// percentage of the absorption.
			for (int i = 0; i < 5; i++)
			{
				content += string.Format("{0} Protection: [e9db68]{1}%[-]\n", ((EnumArmorTypes)i).ToString(), Equipment.CalcAbsorbtion(this.itemStack.itemValue, Equipment.GetDamageSourceFromArmorType((EnumArmorTypes)i), EnumArmorDamageModifier.ItemDegradation) * 100f);
			}
		}
		if (itemClass.FuelValue > 0)
		{
			// Minutes are FuelValue / 60 and seconds are the remainder modulo 60.
			content += string.Format("Burn Time: [e9db68]{0}m {1}s[-]\n", itemClass.FuelValue / 60, itemClass.FuelValue % 60f);
		}
		if (itemClass.MadeOfMaterial.ForgeCategory != null)
		{
			string forgeCategory = itemClass.MadeOfMaterial.ForgeCategory;
			forgeCategory = forgeCategory.Replace("_", " ");
			// Underscores become spaces and the first letter is uppercased, so "scrap_iron" shows
			// as "Scrap iron".
			content += string.Format("Forge Material: [e9db68]{0}{1}[-]\n", forgeCategory.Substring(0, 1).ToUpper(), forgeCategory.Substring(1));
			if (itemClass.Weight > 0)
			{
				content += string.Format("Forge Weight: [e9db68]{0}[-]\n", itemClass.Weight);
			}
		}
		if (itemClass.IsBlock())
		{
			Block block2 = Block.list[this.itemStack.itemValue.ToBlockValue().type];
			if (block2.GetHardness() > 0f)
			{
				// Hardness is shown after the game's block durability modifier is applied.
				content += string.Format("Hardness: [e9db68]{0}[-]\n", block2.GetHardness() * GameStats.GetFloat(EnumGameStats.BlockDurabilityModifier));
			}
			content += string.Format("Max Load: [e9db68]{0}[-]\n", block2.blockMaterial.MaxAllowedWeight);
			content += string.Format("Mass: [e9db68]{0}[-]\n", block2.blockMaterial.Mass);
			if (block2.FuelValue > 0)
			{
				content += string.Format("Burn Time: [e9db68]{0}m {1}s[-]\n", block2.FuelValue / 60, block2.FuelValue % 60f);
			}
			if (block2.blockMaterial.ForgeCategory != null)
			{
				content += string.Format("Forge Material: [e9db68]{0}{1}[-]\n", block2.blockMaterial.ForgeCategory.Substring(0, 1).ToUpper(), block2.blockMaterial.ForgeCategory.Substring(1));
				if (block2.Weight > 0)
				{
					content += string.Format("Forge Weight: [e9db68]{0}[-]\n", block2.Weight);
				}
			}
		}
		// Repair tools are listed only for items that wear out; a single tool stays on the header
		// line, and several each get their own line.
		if (maxUseTimes > 0 && itemClass.RepairTools != null && itemClass.RepairTools.Length > 0)
		{
			if (itemClass.RepairTools.Length > 1)
			{
				content += "Repair items:\n";
			}
			else
			{
				content += "Repair item: ";
			}
			for (int j = 0; j < itemClass.RepairTools.Length; j++)
			{
				content += string.Format("[00ff00]{0}[-]\n", Localization.Get(itemClass.RepairTools[j]));
			}
		}
		if (itemClass.RepairAmount > 0)
		{
			content += string.Format("[00ff00]Repair Amount: {0}[-]\n", itemClass.RepairAmount.ToString());
		}
		SingletonMonoBehaviour<NGuiWdwInfoPopup>.Instance.Content = content;
	}

	private string EffectsToTooltips(ItemAction _action)
	{
		if (_action.BuffActions == null || _action.BuffActions.IsEmpty<MultiBuffClassAction>())
		{
			return string.Empty;
		}
		string tooltips = string.Empty;
		foreach (MultiBuffClassAction multiBuffClassAction in _action.BuffActions)
		{
			tooltips += string.Format("Effect: [e9db68]{0}[-]\n", multiBuffClassAction.Class.Name);
			// Chance is rounded to the nearest whole percent, e.g. 0.256 becomes floor(25.6 + 0.5)
			// = 26.
			tooltips += string.Format("Effect Chance: [e9db68]{0}%[-]\n", (int)Mathf.Floor(multiBuffClassAction.Chance * 100f + 0.5f));
			tooltips += string.Format("Effect Description: [e9db68]{0}[-]\n", multiBuffClassAction.Class.Description);
		}
		return tooltips;
	}

	/// <summary>
	/// Positive values get a green plus sign, negative values show red with their minus sign, and
	/// zero adds no line at all.
	/// </summary>
	protected string getColoredItemStat(string _title, int _value)
	{
		if (_value > 0)
		{
			return string.Format("{0}: [00ff00]+{1}[-]\n", _title, _value);
		}
		if (_value < 0)
		{
			return string.Format("{0}: [ff0000]{1}[-]\n", _title, _value);
		}
		return string.Empty;
	}

	public ItemStack itemStack;

	/// <summary>
	/// The slot transform the item was lifted from; it is read only while wasDragging is true.
	/// </summary>
	public Transform myLastParent;

	public UILabel uilabelName;

	public UILabel uilabelCount;

	public UILabel uilabelId;

	public UISprite uiicon;

	public UISprite uihealth;

	public UISprite uihealthbackground;

	/// <summary>
	/// True from the moment the item is picked up until ResetDragState runs.
	/// </summary>
	private bool wasDragging;
}
