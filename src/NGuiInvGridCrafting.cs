/*
 * Runs a crafting grid whose contents are matched against recipes, with a single output slot fed
 * from it over time. UpdateCraftedItem runs whenever the grid or the output slot changes. It picks
 * the recipe (a lookup, a built-on-the-fly repair, or a weight-based forge recipe), fills in the
 * preview, count and time labels, and sets craftableRecipe. The craft button only sets isCrafting.
 * Each frame, Update uses that flag, craftTimeLeft and lastTick to take ingredients out of the
 * grid and stack the product into the output slot. Items that no longer fit are moved to the bag
 * and quick-access grids through putOutputInBagOrQuickAccess and ClearBadItems, and whatever those
 * cannot hold is dropped at the player's feet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class NGuiInvGridCrafting : NGuiInvGrid, INGuiButtonOnClick, IInvGridChangedListener
{
    /// <summary>
    /// Set by Initialize, so it stays null until that has run once.
    /// </summary>
    public static NGuiInvGridCrafting Instance;
    public Transform CraftedGrid;
    public Transform RecipeList;
    public Transform btnCraft;
    public Transform sprPreview;
    public Transform sprPreviewFilled;
    public Transform sprPreviewPercentage;
    public Transform lblTimeValue;
    public Transform lblCountValue;
    public Transform lblOutput;
    private UISprite previewSprite;
    private UISprite previewFilledSprite;
    private UISprite previewPercentageSprite;
    private UILabel timeValueLabel;
    private UILabel countValueLabel;
    private UILabel outputLabel;
    /// <summary>
    /// Single-slot output grid; every access in this class goes through slot 0 of its stack.
    /// </summary>
    public NGuiInvGridCrafted uiInvGridCraftedItem;
    private NGuiListCraftableItems craftableItemsList;
    /// <summary>
    /// Recipe currently previewed and crafted. It may come from CraftingManager or be built here,
    /// as a repair recipe or a weight-based forge recipe. Null means nothing can be crafted, and
    /// most reset paths set it back to null.
    /// </summary>
    private Recipe craftableRecipe;
    /// <summary>
    /// Last recipe UpdateCraftedItem or SetSelectedRecipe settled on; highlightIngredientSlots
    /// falls back to it when craftableRecipe is null.
    /// </summary>
    private Recipe lastRecipe;
    private GameManager gameManager;
    /// <summary>
    /// Set only by StartCrafting; cleared when the grid empties, the recipe can no longer be made,
    /// the output type conflicts, or a new recipe is selected.
    /// </summary>
    private bool isCrafting;
    /// <summary>
    /// GameTimer tick seen at the end of the previous Update; 0 means not yet recorded.
    /// </summary>
    private ulong lastTick;
    /// <summary>
    /// Seconds left on the current unit; -1 is the sentinel that makes Update reload it from
    /// GetModifiedRecipeTime.
    /// </summary>
    private float craftTimeLeft;
    /// <summary>
    /// Destination grids for items pushed out of the crafting or output grid.
    /// </summary>
    public NGuiInvGrid uiBag;
    public NGuiInvGrid uiQuickAccess;


    /// <summary>
    /// Resolves every UI component from its Transform and registers as a change listener on the
    /// output grid. Must run before OnEnable, Update or any handler, since they use these
    /// components without null checks.
    /// </summary>
    public void Initialize()
    {
        NGuiInvGridCrafting.Instance = this;
        this.gameManager = (GameManager)UnityEngine.Object.FindObjectOfType(typeof(GameManager));
        if (this.CraftedGrid) {
            this.uiInvGridCraftedItem = this.CraftedGrid.GetComponent<NGuiInvGridCrafted>();
            // Registering here is what routes output-slot changes into OnInvGridItemAdded and
            // OnInvGridItemRemoved.
            this.uiInvGridCraftedItem.AddChangeListener(this);
        }
        if (this.RecipeList) {
            this.craftableItemsList = this.RecipeList.GetComponent<NGuiListCraftableItems>();
        }
        if (this.btnCraft) {
            // Makes the craft button call NGuiButtonOnClick on this object.
            this.btnCraft.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        }
        if (this.sprPreview) {
            this.previewSprite = this.sprPreview.GetComponent<UISprite>();
        }
        if (this.sprPreviewFilled) {
            this.previewFilledSprite = this.sprPreviewFilled.GetComponent<UISprite>();
        }
        if (this.sprPreviewPercentage) {
            this.previewPercentageSprite = this.sprPreviewPercentage.GetComponent<UISprite>();
        }
        if (this.lblCountValue) {
            this.countValueLabel = this.lblCountValue.GetComponent<UILabel>();
        }
        if (this.lblTimeValue) {
            this.timeValueLabel = this.lblTimeValue.GetComponent<UILabel>();
        }
        if (this.lblOutput) {
            this.outputLabel = this.lblOutput.GetComponent<UILabel>();
        }
        // The bag and quick-access grids are taken from the recipe list's references, so
        // craftableItemsList must already be resolved at this point.
        if (this.craftableItemsList.InvGridBag != null) {
            this.uiBag = this.craftableItemsList.InvGridBag.GetComponent<NGuiInvGrid>();
        }
        if (this.craftableItemsList.InvGridQuickAccess != null) {
            this.uiQuickAccess = this.craftableItemsList.InvGridQuickAccess.GetComponent<NGuiInvGrid>();
        }
        // Start with no unit in progress and no recorded tick, so the first crafting frame sets
        // both.
        this.craftTimeLeft = -1f;
        this.lastTick = 0;
    }


    /// <summary>
    /// Hides a stale preview when the panel reappears with no recipe, and resets slot highlights to
    /// the recipe outlines.
    /// </summary>
    protected void OnEnable()
    {
        if (this.craftableRecipe == null) {
            this.previewSprite.gameObject.SetActive(false);
            this.previewFilledSprite.gameObject.SetActive(false);
            this.craftTimeLeft = -1f;
        }
        highlightIngredientSlots(false);
    }


    /// <summary>
    /// Slot backgrounds are reset once the base class has built the slots, so they start with only
    /// recipe outlines shown.
    /// </summary>
    protected override void createSlots()
    {
        base.createSlots();
        highlightIngredientSlots(false);
    }


    /// <summary>
    /// When an ingredient leaves the grid, crafting stops and the preview is hidden if the current
    /// recipe can no longer be made. The output is then recomputed.
    /// </summary>
    public override void OnItemRemoved(int _idx)
    {
        base.OnItemRemoved(_idx);
        // An output the user placed stands for a broken-down item; taking an ingredient out clears
        // the whole grid, so the breakdown cannot be half kept.
        if (this.uiInvGridCraftedItem.IsItemPlacedByUser()) {
            this.ClearItemStack();
        }
        // The CraftingGrid wraps this.items in the grid's col by row layout so recipe checks see
        // the current slots.
        CraftingGrid cg = new CraftingGrid(this.items, this.col, this.row);
        if (this.craftableRecipe == null || !cg.CanCraft(this.craftableRecipe)) {
            this.isCrafting = false;
            this.previewFilledSprite.fillAmount = 0;
            this.previewPercentageSprite.fillAmount = 0;
            this.craftableRecipe = null;
            this.previewSprite.gameObject.SetActive(false);
            this.previewFilledSprite.gameObject.SetActive(false);
        }
        this.UpdateCraftedItem();
    }


    /// <summary>
    /// Any added ingredient may complete a different recipe, so the output and labels are rebuilt.
    /// </summary>
    public override void OnItemAdded(int _idx, ItemStack _itemStack)
    {
        base.OnItemAdded(_idx, _itemStack);
        this.UpdateCraftedItem();
    }

    
    public Recipe GetCraftableRecipe()
    {
        return this.craftableRecipe;
    }


    /// <summary>
    /// True when any grid slot holds the same item type as the output slot.
    /// </summary>
    private bool outputMatchesInput()
    {
        foreach (ItemStack itemstack in this.items) {
            if (itemstack.itemValue.type.Equals(this.uiInvGridCraftedItem.GetItemStack()[0].itemValue.type)) {
                return true;
            }
        }
        return false;
    }


	/// <summary>
	/// First non-empty slot's value in slot order, or ItemValue.None for an empty grid.
	/// </summary>
	protected ItemValue matchingInputItem()
	{
		foreach (ItemStack itemstack in this.items) {
			if (!itemstack.itemValue.Equals(ItemValue.None)) {
				return itemstack.itemValue;
			}
		}
		return ItemValue.None;
	}


	/// <summary>
	/// Applies the CraftTimer game setting to the recipe's base time: 0 makes crafting instant, 2
	/// halves it, and any other value keeps it. Example: a 30-second recipe gives 0, 15 or 30.
	/// Returns 0 when no recipe is set.
	/// </summary>
	protected float GetModifiedRecipeTime()
	{
        float f = 0;
        if (this.craftableRecipe != null) {
            f = this.craftableRecipe.craftingTime;
            if (GameStats.GetInt(EnumGameStats.CraftTimer) == 0) {
                f = 0;
            }
            else if (GameStats.GetInt(EnumGameStats.CraftTimer) == 2) {
                f /= 2;
            }
        }
        return f;
	}


    /// <summary>
    /// Builds a one-off repair recipe when the grid holds a repairable tool and a material listed
    /// in its RepairTools. Returns false for a tool with no wear, no matching material, or no tool.
    /// The last repair material scanned wins; its count is summed over its stacks and taken from each.
    /// </summary>
    private bool setupRepairRecipe()
    {
        // Scan state: the repair material's value and its summed count, and the tool's value. A
        // slot counts as material when its class has a RepairAmount, and as a tool when it lists
        // RepairTools.
        ItemValue repairMaterial = ItemValue.None;
        int materialCount = 0;
        ItemValue tool = ItemValue.None;
        foreach (ItemStack itemstack in this.items) {
            if (!itemstack.IsEmpty()) {
                if (ItemClass.list[itemstack.itemValue.type].RepairAmount > 0) {
                    repairMaterial = itemstack.itemValue;
                    materialCount += itemstack.count;
                }
                else if (ItemClass.list[itemstack.itemValue.type].RepairTools != null && ItemClass.list[itemstack.itemValue.type].RepairTools.Length > 0) {
                    tool = itemstack.itemValue;
                }
            }
        }
        // Without a tool there is nothing to repair.
        if (tool.Equals(ItemValue.None)) {
            return false;
        }
        bool materialFits = false;
        // The material matches when its class name appears in the tool's RepairTools list.
        for (int i = 0; i < ItemClass.list[tool.type].RepairTools.Length; ++i) {
            if (ItemClass.list[tool.type].RepairTools[i].Equals(ItemClass.list[repairMaterial.type].name)) {
                materialFits = true;
                break;
            }
        }
        if (!materialFits) {
            return false;
        }
        bool toolAdded = false;
        if (!tool.Equals(ItemValue.None) && !repairMaterial.Equals(ItemValue.None)) {
            int toolUseTimes = tool.usetimes;
            int usedMaterial = materialCount;
            int repairAmount = ItemClass.list[repairMaterial.type].RepairAmount;
            // usetimes counts wear, so a tool at 0 has nothing to repair.
            if (tool.usetimes == 0) {
                return false;
            }
            // Wear drops by RepairAmount per unit of material and is floored at 0. Example: wear
            // 70 with 5 units at 20 each is 100 of repair, so wear becomes 0.
            int totalRepair = (ItemClass.list[repairMaterial.type].RepairAmount * usedMaterial);
            if (totalRepair > toolUseTimes)
                tool.usetimes = 0;
            else
                tool.usetimes -= ItemClass.list[repairMaterial.type].RepairAmount * usedMaterial;
            // When the total repair exceeds the tool's current wear, only enough material to
            // cover that wear is consumed, capped at what is present. Example: 70 / 20
            // gives 3 units.
            if (totalRepair > toolUseTimes) {
                if (repairAmount > 0)
                    usedMaterial = toolUseTimes / repairAmount;
                else
                    usedMaterial = 0;
                if (materialCount < usedMaterial)
                    usedMaterial = materialCount;
            }
            // The material is taken from as many of its stacks as it needs.
            int materialLeft = usedMaterial;
            // A fresh recipe that yields the repaired tool once and cannot be scrapped.
            this.craftableRecipe = new Recipe();
            this.craftableRecipe.scrapable = false;
            this.craftableRecipe.count = 1;
            this.craftableRecipe.wildcardForgeCategory = false;
            // The tool's slot and enough material slots to cover usedMaterial become the
            // ingredients. The tool goes in at its full count, and each material slot gives at
            // most what is still needed.
            for (int i = 0; i < this.items.Length; ++i) {
                if ((this.items[i].itemValue.type == tool.type && !toolAdded) || (this.items[i].itemValue.type == repairMaterial.type && materialLeft > 0)) {
                    // Turns the flat slot index into a grid-centered position. Example: with 3
                    // columns and 3 rows, index 5 maps to (5%3-1, 5/3-1) = (1, 0).
                    Vector2i pos = new Vector2i(i % this.col - this.col / 2, i / this.col - this.row / 2);
                    if (this.items[i].itemValue.type == tool.type)
                        this.craftableRecipe.AddIngredient(pos, this.items[i].itemValue, this.items[i].count);
                    else
                        this.craftableRecipe.AddIngredient(pos, this.items[i].itemValue, Math.Min(materialLeft, this.items[i].count));
                    if (this.items[i].itemValue.type == tool.type)
                        toolAdded = true;
                    else
                        materialLeft -= Math.Min(materialLeft, this.items[i].count);
                }
            }
            // Repair time scales with the material used. Example: 3 units with a RepairTime of 4
            // give 12 seconds before the CraftTimer setting is applied.
            this.craftableRecipe.craftingTime = (usedMaterial * ItemClass.list[repairMaterial.type].RepairTime);
            this.craftableRecipe.craftingArea = string.Empty;
            this.craftableRecipe.craftingTool = ItemValue.None;
            // The output is the tool value with its reduced wear.
            this.craftableRecipe.itemValue = tool;
            return true;
        }
        return false;
    }


    /// <summary>
    /// Tests whether every non-empty slot holds the same item and, if so, merges their remaining
    /// durability into one item returned through _itemValue.
    /// </summary>
    private bool checkCombineItems(out ItemValue _itemValue)
    {
        int stackCount = 0;
        float condition = 0;
        _itemValue = ItemValue.None;
        foreach (ItemStack itemstack in this.items) {
            if (!itemstack.IsEmpty()) {
                ++stackCount;
                if (_itemValue.Equals(ItemValue.None)) {
                    // Items without a use limit cannot be merged.
                    if (ItemClass.list[itemstack.itemValue.type].MaxUseTimes == 0)
                        return false;
                    _itemValue = itemstack.itemValue;
                    // Condition is the fraction of uses left, (MaxUseTimes - usetimes) /
                    // MaxUseTimes, summed over all matching stacks.
                    condition = (ItemClass.list[itemstack.itemValue.type].MaxUseTimes - itemstack.itemValue.usetimes) / (float)ItemClass.list[itemstack.itemValue.type].MaxUseTimes;
                }
                else {
                    if (!_itemValue.Equals(itemstack.itemValue))
                        return false;
                    condition += (ItemClass.list[itemstack.itemValue.type].MaxUseTimes - itemstack.itemValue.usetimes) / (float)ItemClass.list[itemstack.itemValue.type].MaxUseTimes;
                }
            }
        }
        // A lone stack has nothing to merge with.
        if (stackCount == 1) {
            return false;
        }
        else {
            // Condition is capped at a full item, then turned back into wear. Example: MaxUseTimes
            // 100 with wear 70 and 60 gives 0.3 + 0.4 = 0.7, so useTimes is 70 and the merged
            // item's wear is 30.
            condition = Mathf.Min(1f, condition);
            int useTimes = (int)Mathf.Min(condition * (float)ItemClass.list[_itemValue.type].MaxUseTimes, (float)ItemClass.list[_itemValue.type].MaxUseTimes);
            _itemValue.usetimes = ItemClass.list[_itemValue.type].MaxUseTimes - useTimes;
            if (!_itemValue.Equals(ItemValue.None)) {
                return true;
            }
            else {
                return false;
            }
        }
    }
    
    
    /// <summary>
    /// Advances crafting each frame. It does nothing unless isCrafting is set and a recipe exists.
    /// Whole units owed for a long gap since the last frame are made in one batch. The countdown of
    /// the current unit, the labels and the progress fill are updated. A unit is finished when
    /// craftTimeLeft reaches 0.
    /// </summary>
    protected void Update()
    {
        // An empty grid can craft nothing, so crafting stops.
        if (IsItemStackEmpty()) {
            this.isCrafting = false;
        }
        // While idle, lastTick keeps following the timer, so the tick gap measured once crafting
        // starts counts only from that moment.
        if (!this.isCrafting || this.craftableRecipe == null) {
            if (this.craftableRecipe == null) {
                this.countValueLabel.text = "0";
                this.timeValueLabel.text = string.Format("{0}:{1}{2}", 0, 0, 0);
            }
            this.craftTimeLeft = -1f;
            this.lastTick = GameTimer.Instance.ticks;
            return;
        }
       
        this.outputLabel.text = Localization.Get(this.craftableRecipe.GetName());
        
        // -1 means no unit has started yet, so the countdown loads the full modified recipe time.
        if (this.craftTimeLeft == -1f) {
            this.craftTimeLeft = this.GetModifiedRecipeTime();
        }
        if (this.lastTick == 0) {
            this.lastTick = GameTimer.Instance.ticks;
        }
        ItemStack iS = this.uiInvGridCraftedItem.GetItemStack()[0];

        // The output slot can stack only one type; anything else in it is moved to the inventory
        // before new products go in.
        if (!iS.itemValue.type.Equals(ItemValue.None.type) && this.craftableRecipe != null) {
            if ((!this.craftableRecipe.itemValue.type.Equals(iS.itemValue.type))) {
                this.putOutputInBagOrQuickAccess();
                this.gameManager.ShowTooltip("Moving output overflow to inventory.");
            }
        }

        // Whole seconds elapsed since the last frame, at 20 ticks each. The integer division drops
        // the remainder, so 39 ticks count as 1. A normal frame therefore yields 0 and the batch
        // below does not run.
        ulong diff = GameTimer.Instance.ticks - this.lastTick;
        float timeToCraft = (float)(diff / 20);
        int cCount = 0;
        // Number of whole units that fit in that gap, with the remainder kept in rTime. A zero
        // recipe time makes 64 units per frame. Example: 5 seconds elapsed with a 2-second recipe
        // gives cCount 2 and rTime 1.
        cCount = (int)(this.GetModifiedRecipeTime() == 0 ? 64 : timeToCraft / this.GetModifiedRecipeTime());
        float rTime = this.GetModifiedRecipeTime() == 0 ? 0 : timeToCraft % this.GetModifiedRecipeTime();
        int previousCount = iS.count;
        CraftingGrid cg = new CraftingGrid(this.items, this.col, this.row);
        if (cCount > 0) {
            // The grid is rebuilt on each pass so CanCraft sees the items left by the previous
            // removal. A pass that cannot craft adds nothing.
            for (int i = 0; i < cCount; i++) {
                cg = new CraftingGrid(this.items, this.col, this.row);
                if (cg.CanCraft(this.craftableRecipe)) {
                    // When the output cannot take another batch, the full stack is pushed to the
                    // inventory and counting restarts at 0. previousCount is reset so the change
                    // is still noticed below.
                    if (!iS.CanStack(this.craftableRecipe.count)) {
                        this.uiInvGridCraftedItem.SetItemInSlot(0, iS);
                        this.putOutputInBagOrQuickAccess();
                        iS.count = 0;
                        previousCount = 0;
                    }
                    iS.count += this.craftableRecipe.count;
                    if (iS.count > 0 && (iS.itemValue.type != this.craftableRecipe.itemValue.type)) {
                        iS.itemValue = this.craftableRecipe.itemValue;
                    }
                    cg.Remove(this.craftableRecipe, 1);
                    this.SetContent(this.items);
                    this.ClearBadItems();
                }
            }
            this.uiInvGridCraftedItem.SetItemInSlot(0, iS);
        }
        // The remainder of the gap counts toward the unit in progress.
        this.craftTimeLeft -= rTime;
        
        cg = new CraftingGrid(this.items, this.col, this.row);
        float craftableCount = 0;
        if (cg.CanCraft(this.craftableRecipe)) {
            // Counts the units still makeable by removing from a clone, with an upper limit of
            // 1000, so the real grid is untouched.
            craftableCount = this.craftableRecipe.RemoveRecipeFromItemStack(ItemStack.Clone(this.items), 1000);
        }
        
        // Time for all remaining units minus what has already run on the current one. Example: 5
        // units of 10 seconds with 4 seconds left on the current unit gives 50 - 6 = 44.
        float predictedTimeOfCraft = craftableCount * this.GetModifiedRecipeTime();
        predictedTimeOfCraft -= this.GetModifiedRecipeTime() - this.craftTimeLeft;
        predictedTimeOfCraft = predictedTimeOfCraft < 0 ? 0 : predictedTimeOfCraft;
        craftableCount *= this.craftableRecipe.count;
        this.countValueLabel.text = craftableCount.ToString();
        // Formats seconds as m:ss, padding seconds below 10 with a zero. Example: 65 shows as 1:05
        // and 44 as 0:44.
        this.timeValueLabel.text = string.Format("{0}:{1}{2}", (int)predictedTimeOfCraft / 60, (int)predictedTimeOfCraft % 60 < 10 ? "0" : string.Empty, (int)predictedTimeOfCraft % 60);
        // The batch may have used up the ingredients; everything is reset and the labels are
        // zeroed.
        if (!cg.CanCraft(this.craftableRecipe)) {
            this.previewFilledSprite.fillAmount = 0;
            this.previewPercentageSprite.fillAmount = 0;
            this.craftableRecipe = null;
            this.previewSprite.gameObject.SetActive(false);
            this.previewFilledSprite.gameObject.SetActive(false);
            this.isCrafting = false;
            this.countValueLabel.text = "0";
            this.timeValueLabel.text = string.Format("{0}:{1}{2}", 0, 0, 0);
            return;
        }
        // The current unit is done: its product is stacked (moving a full output to the inventory
        // first), one set of ingredients is removed, and the timer restarts.
        if (this.craftTimeLeft <= 0) {
            if (!iS.CanStack(this.craftableRecipe.count)) {
                this.putOutputInBagOrQuickAccess();
                iS.count = 0;
                previousCount = 0;
            }
            iS.count += this.craftableRecipe.count;    
            iS.itemValue = this.craftableRecipe.itemValue;

            cg.Remove(this.craftableRecipe, 1);
            this.SetContent(this.items);
            this.ClearBadItems();
            this.craftTimeLeft = this.GetModifiedRecipeTime();
            cg = new CraftingGrid(this.items, this.col, this.row);
            if (!cg.CanCraft(this.craftableRecipe)) {
                this.isCrafting = false;
            }
        }
        if (this.isCrafting) {
            float recipeTime = this.GetModifiedRecipeTime();
            // Progress is the finished share of the current unit. Example: 4 of 10 seconds left
            // shows 0.6. A zero recipe time shows full.
            this.previewPercentageSprite.fillAmount = (recipeTime > 0f) ? 1 - (this.craftTimeLeft / recipeTime) : 1f;
            this.previewFilledSprite.fillAmount = this.previewPercentageSprite.fillAmount;
        }
        else {
            this.previewFilledSprite.fillAmount = 0;
            this.previewPercentageSprite.fillAmount = 0;
            this.craftableRecipe = null;
            this.previewSprite.gameObject.SetActive(false);
            this.previewFilledSprite.gameObject.SetActive(false);
            if (this.uiInvGridCraftedItem != null) {
                this.uiInvGridCraftedItem.EnableBackground(0, false);
            }
        }

		// The output grid is only refreshed when products were added in this frame.
		if (previousCount != iS.count) {
            this.uiInvGridCraftedItem.SetContent(new ItemStack[1] { iS }, true);
			// Instant recipes play the completion sound only once the grid is empty, so a batch of
			// instant crafts sounds once. Timed recipes sound on every refresh.
			if ((this.GetModifiedRecipeTime() == 0 && this.IsItemStackEmpty()) || this.GetModifiedRecipeTime() != 0) {
                this.gameManager.World.audioManager.PlayLocalOneShot(this.gameManager.World.GetLocalPlayerId(), "Crafting/craft_complete_item");
			}
        }

        // The new tick base and the frame's delta keep the countdown moving between batches.
        this.lastTick = GameTimer.Instance.ticks;
        this.craftTimeLeft -= Time.deltaTime;
    }


    /// <summary>
    /// Moves slots that do not belong to the current recipe out of the grid into the bag and
    /// quick-access grids, dropping what they cannot hold. The recipe's kind decides which slots
    /// count as bad. The inventory grids are refreshed at the end of each branch, since the
    /// transfers skip updating them.
    /// </summary>
    public void ClearBadItems()
    {
        // Forge recipes accept any item with weight, so only slots whose item class has no
        // positive Weight are removed.
        if (this.craftableRecipe != null && this.craftableRecipe.wildcardForgeCategory && !IsItemStackEmpty()) {
            CraftingGrid cg = new CraftingGrid(this.items, this.col, this.row);

            for (int i = 0; i < this.items.Length; i++) {
                if (ItemClass.list[this.items[i].itemValue.type].Weight <= 0) {
                    if (this.items[i].IsEmpty()) {
                            this.items[i] = new ItemStack();
                    }
                    else {
                        NGuiInvGrid.TransferItemStackToBagAndBeltNoUpdate(this.uiBag, this.uiQuickAccess, ref this.items[i], null, null);
                        if (!this.items[i].IsEmpty()) {
                            this.Drop(this.items[i]);
                            this.items[i].Clear();
                        }
                        else {
                            this.items[i] = new ItemStack();
                        }
                    }
                }
            }
            uiBag.UpdateContent();
            uiQuickAccess.UpdateContent();
        }
        else if (this.craftableRecipe != null) {
            CraftingGrid cg = new CraftingGrid(this.items, this.col, this.row);

            for (int i = 0; i < this.items.Length; i++) {
                if (!this.craftableRecipe.ingredients.ContainsKey(cg.IdxToGridPos(i))) {
                    if (this.items[i].IsEmpty()) {
                        this.items[i] = new ItemStack();
                    }
                    else {
                        NGuiInvGrid.TransferItemStackToBagAndBeltNoUpdate(this.uiBag, this.uiQuickAccess, ref this.items[i], null, null);
                        if (!this.items[i].IsEmpty()) {
                            this.Drop(this.items[i]);
                            this.items[i].Clear();
                        }
                        else {
                            this.items[i] = new ItemStack();
                        }
                    }
                }
            }
            uiBag.UpdateContent();
            uiQuickAccess.UpdateContent();
        }
        else if (!this.isCrafting) {
            for (int i = 0; i < this.items.Length; i++) {
                if (!this.uiInvGridCraftedItem.IsItemPlacedByUser()) {
                    if (this.items[i].IsEmpty()) {
                        this.items[i] = new ItemStack();
                    }
                    else {
                        NGuiInvGrid.TransferItemStackToBagAndBeltNoUpdate(this.uiBag, this.uiQuickAccess, ref this.items[i], null, null);
                        if (!this.items[i].IsEmpty()) {
                            this.Drop(this.items[i]);
                            this.items[i].Clear();
                        }
                        else {
                            this.items[i] = new ItemStack();
                        }
                    }
                }
                else {
                    this.items[i] = new ItemStack();
                    continue;
                }
            }
            uiBag.UpdateContent();
            uiQuickAccess.UpdateContent();
        }
        SetContent(this.items);
    }


    /// <summary>
    /// Recomputes the output slot, the current recipe, the preview and the count and time labels
    /// from the grid. It runs on every grid or output change. A repair recipe takes precedence over
    /// the looked-up one, and a forge recipe is rebuilt from the grid's weights. The result is
    /// recorded as lastRecipe.
    /// </summary>
    public void UpdateCraftedItem()
    {
		if (this.uiInvGridCraftedItem == null) {
			return;
		}
        ItemStack iS = this.uiInvGridCraftedItem.GetItemStack()[0];
        int recipeCount = 0;
        // The lookup works on a clone, so the real slots are not changed.
        this.craftableRecipe = CraftingManager.GetCraftableRecipe(new CraftingGrid(ItemStack.Clone(this.items), this.col, this.row), out recipeCount);
        // The output is kept as a copy unless there is no recipe and the output was user-placed.
        // In that case it shows empty.
        ItemStack[] outputStacks = new ItemStack[1] { (this.craftableRecipe != null || !this.uiInvGridCraftedItem.IsItemPlacedByUser() ? new ItemStack(iS.itemValue, iS.count): ItemStack.Empty) };
        
        // While crafting, an output of a different type than the new recipe's product is moved
        // out, and crafting stops, before the new recipe can fill the slot.
        if (this.isCrafting) {
            if (!iS.itemValue.type.Equals(ItemValue.None.type) && this.craftableRecipe != null) {
                if ((!this.craftableRecipe.itemValue.type.Equals(iS.itemValue.type))) {
                    this.isCrafting = false;
                    this.putOutputInBagOrQuickAccess();
                    this.uiInvGridCraftedItem.ClearItemStack();
                    this.uiInvGridCraftedItem.UpdateContent();
                    outputStacks = new ItemStack[1] { new ItemStack() };
                    this.previewPercentageSprite.fillAmount = 0;
                    this.previewFilledSprite.fillAmount = 0;
                    this.gameManager.ShowTooltip("Moving output overflow to inventory.");
                }
                
            }
        }
        this.uiInvGridCraftedItem.SetContent(outputStacks);
		CraftingGrid grid = new CraftingGrid(ItemStack.Clone(this.items), this.col, this.row);
        float craftCount = 0f;
        float craftTime = 0f;
        bool isForgeRecipe = false;
        // setupRepairRecipe replaces craftableRecipe when it succeeds, and resets the countdown to
        // the repair time.
        if (this.setupRepairRecipe()) {
            this.craftTimeLeft = this.GetModifiedRecipeTime();
            craftCount = 1f;
            craftTime = craftCount * this.GetModifiedRecipeTime();
            craftCount *= this.craftableRecipe.count;
        }
        else if (this.craftableRecipe != null) {
            // A forge recipe turns all grid weight into the output item: each stack adds count
            // times its weight divided by the output's weight. Example: 10 items of weight 5 for
            // an output of weight 2 give 25 units.
            if (this.craftableRecipe.wildcardForgeCategory) {
                 
                ItemValue itemValue = this.craftableRecipe.itemValue;
                // Each forge unit takes a fifth of the looked-up recipe's base time. Example: a
                // 10-second base gives 2 seconds, so 25 units take 50.
                float timePerWC = this.craftableRecipe.craftingTime * 0.2f;
                bool bad = false;
                this.craftableRecipe = new Recipe();
                this.craftableRecipe.scrapable = false;
                this.craftableRecipe.wildcardForgeCategory = false;
                this.craftableRecipe.craftingArea = string.Empty;
                this.craftableRecipe.craftingTool = ItemValue.None;
                this.craftableRecipe.itemValue = itemValue;

                for (int i = 0; i < this.items.Length; i++) {
                    Vector2i idx = new Vector2i(i % this.col - this.col / 2, i / this.col - this.row / 2);
                    if (!this.items[i].IsEmpty()) {
                        if (ItemClass.list[this.items[i].itemValue.type].Weight > 0) {
                            craftCount += this.items[i].count * ((float)ItemClass.list[this.items[i].itemValue.type].Weight / (float)ItemClass.list[itemValue.type].Weight);
                            this.craftableRecipe.AddIngredient(idx, this.items[i].itemValue, this.items[i].count);
                        }
                        else if (Block.list[this.items[i].itemValue.ToBlockValue().type].Weight > 0) {
                            craftCount += this.items[i].count * ((float)Block.list[this.items[i].itemValue.ToBlockValue().type].Weight / (float)ItemClass.list[itemValue.type].Weight);
                            this.craftableRecipe.AddIngredient(idx, this.items[i].itemValue, this.items[i].count);
                        }
                        else {
                            // One slot without any weight invalidates the whole forge recipe.
                            bad = true;
                        }
                    }
                }
                if (!bad) {
                    craftTime += (int)craftCount * timePerWC;
                    this.craftableRecipe.count = (int)craftCount;
                    this.craftableRecipe.craftingTime = (int)craftTime;
                    // The recipe keeps the base time; the label shows it as the setting modifies it.
                    craftTime = this.GetModifiedRecipeTime();
                    isForgeRecipe = true;
                }
                else {
                    this.craftableRecipe = null;
                }
             
            }
            else {
                // Counts how many times the recipe fits by removing it from the cloned grid until
                // it no longer can.
                while (grid.CanCraft(this.craftableRecipe)) {                  
                    craftCount += 1f;
                    grid.Remove(this.craftableRecipe, 1);
                }
                craftTime = craftCount * this.GetModifiedRecipeTime();
                // Units are converted to output items. Example: 3 crafts of a recipe yielding 2
                // show a count of 6.
                craftCount *= this.craftableRecipe.count;
            }
        }
        if (this.craftableRecipe == null) {
            this.previewPercentageSprite.fillAmount = 0;
            this.craftTimeLeft = -1f;
            this.isCrafting = false;
        }
        else {
            this.previewSprite.gameObject.SetActive(true);
            this.previewFilledSprite.gameObject.SetActive(true);
            this.previewSprite.spriteName = this.craftableRecipe.GetIcon();
            this.previewFilledSprite.spriteName = this.previewSprite.spriteName;
        }
        
        craftTime = craftTime < 0f ? 0f : craftTime;
        this.countValueLabel.text = ((int)craftCount).ToString();
        this.timeValueLabel.text = string.Format("{0}:{1}{2}", (int)craftTime / 60, (int)craftTime % 60 < 10 ? "0" : string.Empty, (int)craftTime % 60);
        if (this.craftableRecipe != null && this.craftableItemsList != null) {
            this.outputLabel.text = Localization.Get(this.craftableRecipe.GetName());
            // Forge recipes are built for this grid alone, so they are not added to the recipe
            // list.
            if (!isForgeRecipe) {
                this.craftableItemsList.AddRecipe(this.craftableRecipe);
            }
        }
        this.lastRecipe = this.craftableRecipe;
    }

    
    protected bool isOutputEmpty()
    {
        return this.uiInvGridCraftedItem.GetItemStack()[0].itemValue.Equals(ItemValue.None);
    }


    /// <summary>
    /// Selecting null clears the recipe and timer only. Selecting a different recipe resets the
    /// countdown and fill, flushes the output to the inventory and stops crafting. Selecting the
    /// same recipe changes nothing.
    /// </summary>
    public void SetSelectedRecipe(Recipe _recipe)
    {
        if (_recipe == null) {
            this.craftableRecipe = null;
            this.craftTimeLeft = -1f;
        }
        if (this.craftableRecipe != _recipe) {
            this.craftableRecipe = _recipe;
            this.lastRecipe = this.craftableRecipe;
            this.craftTimeLeft = this.GetModifiedRecipeTime();
            this.previewPercentageSprite.fillAmount = 0;
            this.previewFilledSprite.fillAmount = 0;
            putOutputInBagOrQuickAccess();
            this.isCrafting = false;
        }
    }


    /// <summary>
    /// Shows a recipe's layout without selecting it: ingredient slots are outlined with previews of
    /// their items, and the icon and name are displayed. _recipe must not be null, since its icon
    /// and name are read.
    /// </summary>
    public void OutlineRecipe(Recipe _recipe)
    {
        this.outlineIngredientSlots( _recipe);
        this.previewSprite.gameObject.SetActive(true);
        this.previewFilledSprite.gameObject.SetActive(true);
        this.previewSprite.spriteName = _recipe.GetIcon();
        this.previewFilledSprite.spriteName = this.previewSprite.spriteName;
        this.outputLabel.text = Localization.Get(_recipe.GetName());
    }


    /// <summary>
    /// Marks the output slot's background.
    /// </summary>
    public void HightlightCraftedGrid()
    {
        this.uiInvGridCraftedItem.EnableBackground(0, true);
    }


    /// <summary>
    /// Lights every grid slot, not just ingredient positions.
    /// </summary>
    public void HightlightCraftingGrid()
    {
        highlightIngredientSlots(true);
    }


    /// <summary>
    /// Moves every non-empty output stack to the bag and quick-access grids and drops any part they
    /// cannot hold. The output grid is then cleared, and the inventory grids are refreshed once
    /// afterwards.
    /// </summary>
    public void putOutputInBagOrQuickAccess()
    {
        foreach (ItemStack items in this.uiInvGridCraftedItem.GetItemStack()) {
            ItemStack itemStack = items;
            if (itemStack.IsEmpty()) {
                continue;
            }
            NGuiInvGrid.TransferItemStackToBagAndBeltNoUpdate(this.uiBag, this.uiQuickAccess, ref itemStack, null, null);
            if (!itemStack.IsEmpty()) {
                this.Drop(itemStack);
                itemStack.Clear();
            }
        }
        this.uiInvGridCraftedItem.ClearItemStack();
        uiBag.UpdateContent();
        uiQuickAccess.UpdateContent();
    }


    /// <summary>
    /// Sets each slot's background from centered grid coordinates: on when _highlightAll is set, or
    /// when the current recipe (or lastRecipe if there is none) uses that position. Example: 3
    /// columns span x from -1 to 1. The output slot's highlight is always turned off.
    /// </summary>
    private void highlightIngredientSlots(bool _highlightAll)
    {
        if (this.uiInvGridCraftedItem != null) {
            this.uiInvGridCraftedItem.EnableBackground(0, false);
        }
        CraftingGrid cg = new CraftingGrid(this.items, this.col, this.row);
        for (int x = -this.col / 2; x <= this.col / 2; x++) {
            for (int y = -this.row / 2; y <= this.row / 2; y++) {
                Vector2i key = new Vector2i(x, y);
                bool bg = _highlightAll;
                bg |= this.craftableRecipe == null ? false : this.craftableRecipe.ingredients.ContainsKey(key);
                if (this.craftableRecipe == null) {
                    bg |= this.lastRecipe == null ? false : this.lastRecipe.ingredients.ContainsKey(key);
                }
                int idx = CraftingGrid.GridPosToIdx(x, y, this.col, this.row);
                this.EnableBackground(idx, bg);
                this.EnableBackgroundPreview(idx, bg, ItemValue.None);
            }
        }
    }


    /// <summary>
    /// Like highlightIngredientSlots, but only _recipe's positions are lit, each with a preview of
    /// its ingredient's item.
    /// </summary>
    private void outlineIngredientSlots(Recipe _recipe)
    {
        if (this.uiInvGridCraftedItem != null) {
            this.uiInvGridCraftedItem.EnableBackground(0, false);
        }
        CraftingGrid cg = new CraftingGrid(this.items, this.col, this.row);

        for (int x = -this.col / 2; x <= this.col / 2; x++) {
            for (int y = -this.row / 2; y <= this.row / 2; y++) {
                Vector2i key = new Vector2i(x, y);
                bool bg = false;
                bg |= _recipe == null ? false : _recipe.ingredients.ContainsKey(key);
                int idx = CraftingGrid.GridPosToIdx(x, y, this.col, this.row);
                if (_recipe.ingredients.ContainsKey(key)) {
                    this.EnableBackground(idx, true);
                    this.EnableBackgroundPreview(idx, bg, _recipe.ingredients[key].itemValue);
                }
                else {
                    this.EnableBackground(idx, false);
                    this.EnableBackgroundPreview(idx, bg, ItemValue.None);
                }
            }
        }
    }


    /// <summary>
    /// Called when something leaves the output slot. If it had been placed by the user, the grid is
    /// cleared, undoing a breakdown. Otherwise a recipe that can no longer be made is dropped and
    /// the list selection cleared before the output is rebuilt.
    /// </summary>
    public void OnInvGridItemRemoved(NGuiInvGrid _invGrid, int _idx, ItemStack _itemStack)
    {
        if (_invGrid == this.uiInvGridCraftedItem) {
            if (this.uiInvGridCraftedItem.IsItemPlacedByUser()) {
                this.ClearItemStack();
            }
            if (this.craftableRecipe == null) {
                return;
            }
            if (!new CraftingGrid(this.items, this.col, this.row).CanCraft(this.craftableRecipe)) {
                this.craftableRecipe = null;
                this.craftableItemsList.UnSelectAll();
            }
            this.UpdateCraftedItem();
            this.highlightIngredientSlots(false);
            this.gameManager.World.audioManager.PlayLocalOneShot(this.gameManager.World.GetLocalPlayerId(), "Crafting/craft_take_item");
        }
    }


    /// <summary>
    /// Putting an item into the output slot breaks it down: the first scrapable recipe for it adds
    /// its ingredients to the grid, once per item in the stack. Items without such a recipe add
    /// nothing.
    /// </summary>
    public void OnInvGridItemAdded(NGuiInvGrid _invGrid, int _idx, ItemStack _itemStack)
    {
        if (_invGrid == this.uiInvGridCraftedItem) {
            Recipe recipeFromFirstScrapableInput = CraftingManager.GetFirstScrapableRecipe(_itemStack.itemValue);
            if (recipeFromFirstScrapableInput != null) {
                CraftingGrid _grid = new CraftingGrid(this.items, this.col, this.row);
                _grid.Add(recipeFromFirstScrapableInput, _itemStack.count);
                this.SetContent(this.items);
                this.gameManager.World.audioManager.PlayLocalOneShot(this.gameManager.World.GetLocalPlayerId(), "Crafting/craft_breakdown_item");
            }
        }
    }


    /// <summary>
    /// While the output holds a user-placed item, the grid refuses drops, so its breakdown contents
    /// cannot be mixed with new items.
    /// </summary>
    public override bool IsDropEnabled()
    {
        if (!base.IsDropEnabled()) {
            return false;
        }
        if (uiInvGridCraftedItem == null) {
            return true;
        }
        if (this.uiInvGridCraftedItem.IsItemPlacedByUser()) {
            return false;
        }
        return true;
    }


    /// <summary>
    /// Spawns the stack as a world item at the local player's position with the standard drop
    /// lifetime, owned by the local player, and plays the drop sound.
    /// </summary>
    private void Drop(ItemStack _itemStack)
    {
        this.gameManager.DropEntityItemServer((int)_itemStack.itemValue.rawData, _itemStack.count, this.gameManager.World.GetLocalPlayer().GetPosition(), Vector3.zero, new Vector3(0.5f, 0f, 0.5f), Constants.ItemDropLifetime, this.gameManager.World.GetLocalPlayer().entityId);
        this.gameManager.World.audioManager.PlayOneShot(this.gameManager.World.GetLocalPlayer().entityId, "itemdropped");
    }


    /// <summary>
    /// Only the craft button, wired in Initialize, triggers anything.
    /// </summary>
    public void NGuiButtonOnClick(Transform _t)
    {
        if (_t.Equals(this.btnCraft)) {
            this.StartCrafting();
        }
    }


    /// <summary>
    /// Only sets the flag Update reads; the click sound plays only when crafting was not already
    /// running.
    /// </summary>
    protected void StartCrafting()
    {

        if (!this.isCrafting) {
            this.gameManager.World.audioManager.PlayOneShot(this.gameManager.World.GetLocalPlayer().position, "Crafting/craft_click_craft");
        }
        this.isCrafting = true;
    }
}
