/*
 * Mirrors one part of a TileEntityCampfire, chosen by GridType: fuel, input, utensil or output.
 * Item adds and removes write the grid into the entity through syncUIToTE. Entity change events
 * come back through OnTileEntityChanged into syncTEToUI, and isSyncingToTE makes a grid ignore
 * events raised while it writes. Update polls each frame: the fuel grid ticks the entity and shows
 * burn time, and the output grid shows progress, count and time left. The utensil grid shows or
 * hides input slots to fit the utensil, and the cook button runs Cook.
 */
using System.Collections.Generic;
using UnityEngine;

public class NGuiInvGridCampfire : NGuiInvGrid, ITileEntityChangedListener, INGuiButtonOnClick
{
  /// <summary>
  /// Paces the fuel grid's UpdateTick calls in Update; it is reset each time it has passed.
  /// </summary>
  private CountdownTimer countdownTimer = new CountdownTimer(1f);
  /// <summary>
  /// Public and read in Awake to decide which labels and sprites to look up, so it must be set
  /// before Awake runs.
  /// </summary>
  public EnumCampfireGridType GridType;
  public Transform lblTimeValue;
  public Transform lblCountValue;
  private TileEntityCampfire tileEntity;
  private Transform litTexture;
  private Transform notLitTexture;
  private UILabel lblFuel;
  private UILabel lblInput;
  private UILabel lblUtensil;
  private UILabel lblOutput;
  private UISprite sprPreview;
  private UISprite sprPreviewFilled;
  private UISprite sprItemBurning;
  private UISprite sprPreviewPercentage;
  private int fuelValue;
  private int inputCount;
  private int outputCount;
  private UILabel lblTime;
  private UILabel lblCount;
  private World world;
  /// <summary>
  /// True only while this grid writes into the entity; OnTileEntityChanged skips events in that
  /// window.
  /// </summary>
  private bool isSyncingToTE;
  /// <summary>
  /// Fuel value of the item now burning, set in syncTEToUI; it is the denominator of the burning
  /// icon's fill and keeps its last value when nothing burns.
  /// </summary>
  private int burningItemFuelValue;
  private string[] names;
  private NGuiListCookableItems listCookable;
  private Transform btnCook;
  /// <summary>
  /// Set by SetInputGrid, which GUIWindowCampfire calls only on the utensil grid; syncCookingGrid
  /// shows and hides its first four children.
  /// </summary>
  private UIGrid inputUIGrid;
  private float totalCraftingTime;
  /// <summary>
  /// False until the utensil grid has laid out the input slots once since it was enabled; Update
  /// does that on its first frame.
  /// </summary>
  private bool cookingGridSynced;
  /// <summary>
  /// Bag and belt grids taken from the cookable list; returned output and input go into them.
  /// </summary>
  private NGuiInvGrid bagGrid;
  private NGuiInvGrid quickAccessGrid;
  private GameManager gameManager;

  protected override void Awake()
  {
    base.Awake();
    // Needs a sibling named ListCookable carrying NGuiListCookableItems, and the Find calls below
    // need the named children to exist.
    this.listCookable = this.transform.parent.FindChild("ListCookable").GetComponent<NGuiListCookableItems>();
    this.gameManager = (GameManager) Object.FindObjectOfType(typeof (GameManager));
    this.world = this.gameManager.World;
    this.cookingGridSynced = false;
    Transform parent = this.transform.parent;
    this.btnCook = parent.Find("btnCook");
    if (this.btnCook != null)
      this.btnCook.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
    // Only the fuel grid looks up the lit textures, fuel label and burning sprite; other grid
    // types leave them null, and the code using them runs only for fuel.
    if (this.GridType == EnumCampfireGridType.Fuel)
    {
      this.litTexture = parent.Find("Background/TextureLit");
      this.litTexture.gameObject.SetActive(false);
      this.notLitTexture = parent.Find("Background/TextureNotLit");
      this.lblFuel = parent.Find("fuelGlobalTimer/lblFuel").GetComponent<UILabel>();
      this.sprItemBurning = parent.Find("sprItemBurning").GetComponent<UISprite>();
      this.sprItemBurning.gameObject.SetActive(false);
    }
    else if (this.GridType == EnumCampfireGridType.Input)
    {
      this.lblInput = parent.Find("lblInput").GetComponent<UILabel>();
    }
    else if (this.GridType == EnumCampfireGridType.Utensil)
    {
      this.lblUtensil = parent.Find("lblUtensil").GetComponent<UILabel>();
    }
    // Every grid type takes the shared output label and preview sprites from the common parent.
    this.lblOutput = parent.Find("lblOutput").GetComponent<UILabel>();
    this.sprPreview = parent.Find("sprPreview").GetComponent<UISprite>();
    this.sprPreviewFilled = parent.Find("sprPreviewFilled").GetComponent<UISprite>();
    this.sprPreviewPercentage = parent.Find("sprPreviewPercentage").GetComponent<UISprite>();
    // Optional references; Unity's bool conversion skips them when they are unassigned.
    if (this.lblCountValue)
      this.lblCount = this.lblCountValue.GetComponent<UILabel>();
    if (this.lblTimeValue)
      this.lblTime = this.lblTimeValue.GetComponent<UILabel>();
    if (this.listCookable.InvGridBag != null)
      this.bagGrid = this.listCookable.InvGridBag.GetComponent<NGuiInvGrid>();
    if (this.listCookable.InvGridQuickAccess != null)
      this.quickAccessGrid = this.listCookable.InvGridQuickAccess.GetComponent<NGuiInvGrid>();
  }

  protected void OnEnable()
  {
    // Passes 0, so neither flag bit is set and neither the fuel-burn nor the completion sound
    // plays.
    this.syncTEToUI(0);
    if (this.GridType == EnumCampfireGridType.Output)
    {
      // Previews the item already in the first output slot.
      this.updateOutputPreview(this.items[0].itemValue);
      // Fill is the progress, one minus time left over crafting time; the guard keeps a zero
      // crafting time from dividing by zero.
      if (this.tileEntity.GetCurrentRecipe() != null && this.tileEntity.GetCurrentRecipe().craftingTime > 0f)
        this.sprPreviewFilled.fillAmount = 1f - this.tileEntity.GetCookingTimeLeft() / this.tileEntity.GetCurrentRecipe().craftingTime;
    }
    if (this.GridType == EnumCampfireGridType.Fuel)
      this.litTexture.gameObject.SetActive(false);
    // When idle with no recipe selected, picks the recipe from what lies in the input slots.
    if (this.GridType == EnumCampfireGridType.Input && !this.tileEntity.isCooking && this.tileEntity.GetCurrentRecipe() == null)
      this.SetSelectedRecipe(this.tileEntity.GetRecipeFromInputGrid());
    if (this.GridType != EnumCampfireGridType.Utensil)
      return;
    // Makes Update lay out the input slots for the utensil on the next frame.
    this.cookingGridSynced = false;
  }

  protected void HighlightInput(int _count)
  {
  }

  public void NGuiButtonOnClick(Transform _t)
  {
    // Only the cook button starts cooking; clicks from any other transform are ignored.
    if (!_t.Equals(this.btnCook))
      return;
    this.Cook();
  }

  public override bool IsRMBPickupSingleItem()
  {
    return true;
  }

  public override bool IgnoreStackLimits()
  {
    // Input slots ignore stack limits, which fits AddItemStackNoUpdate, where input merges
    // same-name stacks with no cap.
    return this.GridType == EnumCampfireGridType.Input;
  }

  public void SetInputGrid(NGuiInvGridCampfire _grid)
  {
    // Expects a GridPanel/UIGrid child under the given input grid.
    this.inputUIGrid = _grid.transform.FindChild("GridPanel/UIGrid").GetComponent<UIGrid>();
  }

  public override bool IsDropEnabled()
  {
    if (!base.IsDropEnabled())
      return false;
    if (NGuiDragAndDropItemRoot.item == null)
      return false;
    bool accepted = false;
    // Fuel accepts only items whose fuel value is above zero, input accepts anything, and utensil
    // accepts four named items. Output keeps the false default, so nothing can be dropped onto it.
    switch (this.GridType)
    {
      case EnumCampfireGridType.Fuel:
        accepted = ItemClass.GetFuelValue(NGuiDragAndDropItemRoot.item.itemStack.itemValue) > 0;
        break;
      case EnumCampfireGridType.Input:
        accepted = true;
        break;
      case EnumCampfireGridType.Utensil:
        ItemValue itemValue = NGuiDragAndDropItemRoot.item.itemStack.itemValue;
        // Matched by item name; these are the same four names that syncCookingGrid lays out slots
        // for.
        string name = ItemClass.list[itemValue.type].GetItemName(itemValue);
        if (name.Equals("stick") || name.Equals("cookingPot") || (name.Equals("cookingGrill") || name.Equals("beaker")))
        {
          accepted = true;
          break;
        }
        break;
    }
    return accepted;
  }

  protected void Update()
  {
    // Nothing happens until a tile entity is bound.
    if (this.tileEntity == null)
      return;
    switch (this.GridType)
    {
      case EnumCampfireGridType.Fuel:
        // The entity's UpdateTick is called here, from the fuel grid, each time the countdown
        // passes.
        if (this.countdownTimer.HasPassed())
        {
          this.countdownTimer.Reset();
          this.tileEntity.UpdateTick(this.world);
        }
        // Total burn time is the fuel left in the burning item plus the fuel in storage, shown as
        // whole minutes and two-digit seconds; for example, 125 shows as 2 and 05.
        int burnTime = this.tileEntity.GetFuelLeft(ConnectionManager.Instance.LocalPlayerId) + this.tileEntity.GetFuelInStorage();
        this.lblFuel.text = string.Format(Localization.Get("forgeFuelBurnTime"), burnTime / 60, (burnTime % 60).ToString("D2"));
        // With no fuel left, the burning icon empties and turns opaque black, and the lit texture
        // hides.
        if (burnTime <= 0)
        {
          this.sprItemBurning.fillAmount = 0.0f;
          this.sprItemBurning.color = new Color(0.0f, 0.0f, 0.0f, 1f);
          this.litTexture.gameObject.SetActive(false);
          break;
        }
        // Eases toward fuel left over the burning item's fuel value at a rate tied to frame time;
        // empty until something burns.
        this.sprItemBurning.fillAmount = Mathf.Lerp(this.sprItemBurning.fillAmount, this.burningItemFuelValue > 0 ? (float) this.tileEntity.GetFuelLeft(ConnectionManager.Instance.LocalPlayerId) / this.burningItemFuelValue : 0.0f, Time.deltaTime);
        // The icon's grey level follows its fill at 0.65 alpha, so it darkens as the item burns
        // down.
        this.sprItemBurning.color = new Color(this.sprItemBurning.fillAmount, this.sprItemBurning.fillAmount, this.sprItemBurning.fillAmount, 0.65f);
        this.litTexture.gameObject.SetActive(true);
        break;
      case EnumCampfireGridType.Input:
        Recipe craftableRecipe = this.tileEntity.GetCurrentRecipe();
        // When idle, or once the input is empty, the current recipe is previewed and added to the
        // cookable list unless its name is in the crafted list.
        if (craftableRecipe != null && (!this.tileEntity.isCooking || this.tileEntity.IsInputEmpty()))
        {
          this.updateOutputPreview(craftableRecipe.itemValue);
          this.totalCraftingTime += craftableRecipe.craftingTime;
          if (CraftingManager.AlreadyCraftedList.Contains(craftableRecipe.GetName()))
            break;
          this.listCookable.AddRecipe(craftableRecipe);
          break;
        }
        break;
      case EnumCampfireGridType.Utensil:
        // Lays out the input slots once per enable; a grid with no slots counts as no utensil.
        if (!this.cookingGridSynced)
        {
          if (this.items.Length > 0)
            this.syncCookingGrid(this.items[0]);
          else
            this.syncCookingGrid(new ItemStack(ItemValue.None, 0));
          this.cookingGridSynced = true;
          break;
        }
        break;
      case EnumCampfireGridType.Output:
        float cookingTimeLeft = this.tileEntity.GetCookingTimeLeft();
        Recipe currentRecipe = this.tileEntity.GetCurrentRecipe();
        if (currentRecipe != null)
          this.updateOutputPreview(currentRecipe.itemValue);
        else
          this.tileEntity.isCooking = false;
        if (currentRecipe != null)
        {
          this.updateOutputPreview(currentRecipe.itemValue);
          // Progress is one minus the fraction of time left; for example, 3 s left of a 12 s
          // recipe gives 0.75.
          float leftFraction = cookingTimeLeft / currentRecipe.craftingTime;
          float progress = 1f - leftFraction;
          if (this.tileEntity.isCooking)
          {
            // While the bar is at or behind progress, it eases toward it at half the frame-time
            // rate; if progress falls below the bar, the bar restarts from empty.
            if (this.sprPreviewFilled.fillAmount <= progress)
              this.sprPreviewFilled.fillAmount = Mathf.Lerp(this.sprPreviewFilled.fillAmount, progress, Time.deltaTime * 0.5f);
            else
              this.sprPreviewFilled.fillAmount = 0.0f;
            this.sprPreviewPercentage.fillAmount = this.sprPreviewFilled.fillAmount;
            // The result is used as a batch count: the displayed time and item count are it times
            // the recipe's crafting time and yield.
            float batches = currentRecipe.RemoveRecipeFromItemStack(ItemStack.Clone(this.tileEntity.GetInput()), 1000);
            float batchTime = batches * currentRecipe.craftingTime;
            float batchCount = batches * currentRecipe.count;
            // Subtracts the part of the current batch already done and clamps at zero; for
            // example, 3 batches of 20 s with the bar at 0.5 give 60 - 10 = 50 s, shown as 0:50.
            float timeLeft = batchTime - this.sprPreviewFilled.fillAmount * currentRecipe.craftingTime;
            if (timeLeft < 0.0f)
              timeLeft = 0.0f;
            this.lblCount.text = batchCount.ToString();
            // Minutes, then seconds padded to two digits; for example, 65 s shows as 1:05.
            this.lblTime.text = string.Format("{0}:{1}{2}", (int) timeLeft / 60, (int) timeLeft % 60 < 10 ? "0" : string.Empty, (int) timeLeft % 60);
            break;
          }
          // While idle, the labels show the full time and count for every batch the input allows,
          // with no progress subtracted.
          float idleBatches = currentRecipe.RemoveRecipeFromItemStack(ItemStack.Clone(this.tileEntity.GetInput()), 1000);
          float idleTime = idleBatches * currentRecipe.craftingTime;
          float idleCount = idleBatches * currentRecipe.count;
          this.lblCount.text = idleCount.ToString();
          this.lblTime.text = string.Format("{0}:{1}{2}", (int) idleTime / 60, (int) idleTime % 60 < 10 ? "0" : string.Empty, (int) idleTime % 60);
          break;
        }
        // With no recipe, the preview, both bars and both labels reset to empty values.
        this.updateOutputPreview(ItemValue.None);
        this.sprPreviewPercentage.fillAmount = 0.0f;
        this.sprPreviewFilled.fillAmount = 0.0f;
        this.lblCount.text = "0";
        this.lblTime.text = "0:00";
        break;
    }
  }

  public void putOutputInBagOrQuickAccess()
  {
    // Moves the entity's output into the bag, then the belt. Anything that doesn't fit is dropped
    // at the player's position. Then the output slot is emptied and both grids refreshed.
    ItemStack output = this.tileEntity.GetOutput();
    if (output.IsEmpty())
      return;
    NGuiInvGrid.TransferItemStackToBagAndBeltNoUpdate(this.bagGrid, this.quickAccessGrid, ref output, null, null);
    if (!output.IsEmpty())
    {
      this.DropItem(output);
      output.Clear();
    }
    this.tileEntity.SetOutput(new ItemStack(ItemValue.None, 0));
    this.bagGrid.UpdateContent();
    this.quickAccessGrid.UpdateContent();
  }

  private void DropItem(ItemStack _itemStack)
  {
    // Spawns the stack as a world item at the local player's position, using the item's raw data
    // as its type, the standard drop lifetime and the local player's entity id.
    this.gameManager.DropEntityItemServer((int) _itemStack.itemValue.rawData, _itemStack.count, this.gameManager.World.GetLocalPlayer().GetPosition(), Vector3.zero, new Vector3(0.5f, 0.0f, 0.5f), Constants.ItemDropLifetime, this.gameManager.World.GetLocalPlayer().entityId);
    this.gameManager.World.audioManager.PlayOneShot(this.gameManager.World.GetLocalPlayer().entityId, "itemdropped");
  }

  public void SetSelectedRecipe(Recipe _recipe)
  {
    // Null clears both the entity's recipe and the output preview.
    this.tileEntity.SetCurrentRecipe(_recipe);
    if (_recipe != null)
      this.updateOutputPreview(_recipe.itemValue);
    else
      this.updateOutputPreview(ItemValue.None);
  }

  public void Cook()
  {
    // Checks ingredients, then the recipe, then fuel; the first failure shows a tooltip and stops.
    // Only when all pass does the click sound play and the entity cook.
    if (this.isItemStackArrayEmpty(this.tileEntity.GetInput()))
    {
      this.gameManager.ShowTooltip("Cannot cook; No ingredients.");
    }
    else
    {
      if (this.tileEntity.GetCurrentRecipe() == null)
      {
        this.gameManager.ShowTooltip("Cannot cook; No current recipe.");
      }
      else
      {
        if (!this.tileEntity.CanOperate(ConnectionManager.Instance.LocalPlayerId))
        {
          this.gameManager.ShowTooltip("Cannot cook; Not enough fuel left.");
          return;
        }
        this.world.audioManager.PlayOneShot(this.world.GetLocalPlayer().entityId, "Campfire/campfire_click_craft");
        this.tileEntity.Cook();
      }
    }
  }

  /// <summary>
  /// Returns true for a zero-length array, and false at the first stack that isn't empty.
  /// </summary>
  protected bool isItemStackArrayEmpty(ItemStack[] _items)
  {
    for (int index = 0; index < _items.Length; ++index)
    {
      if (!_items[index].IsEmpty())
        return false;
    }
    return true;
  }

  protected string getOutputType()
  {
    // Returns an empty string when no recipe is set.
    Recipe currentRecipe = this.tileEntity.GetCurrentRecipe();
    if (currentRecipe != null)
      return ItemClass.list[currentRecipe.itemValue.type].name;
    return string.Empty;
  }

  public void SetTileEntityCampfire(TileEntityCampfire _te)
  {
    // Registration changes only when switching between no entity and an entity, which matches
    // GUIWindowCampfire binding on open and passing null on close.
    if (_te == null && this.tileEntity != null)
      this.tileEntity.listeners.Remove(this);
    if (_te != null && this.tileEntity == null)
      _te.listeners.Add(this);
    this.tileEntity = _te;
  }

  public override void OnItemRemoved(int _idx)
  {
    base.OnItemRemoved(_idx);
    // Removing input writes the grid to the entity first, so the recipe is recomputed from the
    // remaining stacks. Removing the utensil returns all input to the player, reselects the recipe
    // and lays out the slots again. Both stop cooking.
    switch (this.GridType)
    {
      case EnumCampfireGridType.Fuel:
        break;
      case EnumCampfireGridType.Input:
        this.syncUIToTE();
        this.SetSelectedRecipe(this.tileEntity.GetRecipeFromInputGrid());
        this.tileEntity.isCooking = false;
        break;
      case EnumCampfireGridType.Output:
        break;
      case EnumCampfireGridType.Utensil:
        this.putInputInBagOrQuickAccess();
        this.SetSelectedRecipe(this.tileEntity.GetRecipeFromInputGrid());
        this.tileEntity.isCooking = false;
        this.syncCookingGrid(this.items[0]);
        break;
    }
    // Writes the final state to the entity for every grid type.
    this.syncUIToTE();
  }

  private void putInputInBagOrQuickAccess()
  {
    // Each input stack goes to the bag, then the belt; what doesn't fit stays in its slot, and
    // slots that are empty or emptied get a fresh ItemStack.
    ItemStack[] input = this.tileEntity.GetInput();
    for (int index = 0; index < input.Length; ++index)
    {
      if (input[index].IsEmpty())
        input[index] = new ItemStack();
      else
        NGuiInvGrid.TransferItemStackToBagAndBeltNoUpdate(this.bagGrid, this.quickAccessGrid, ref input[index], null, null);
      if (input[index].IsEmpty())
        input[index] = new ItemStack();
    }
    this.bagGrid.UpdateContent();
    this.quickAccessGrid.UpdateContent();
  }

  public Recipe GetCraftableRecipe()
  {
    return this.tileEntity.GetCurrentRecipe();
  }

  public override void OnItemAdded(int _idx, ItemStack _itemStack)
  {
    base.OnItemAdded(_idx, _itemStack);
    switch (this.GridType)
    {
      // Adding fuel only shows a hint: it asks for a utensil first, otherwise for ingredients.
      case EnumCampfireGridType.Fuel:
        if (this.tileEntity.GetUtensil().Equals(ItemStack.Empty))
          this.gameManager.ShowTooltip("ttCampfireUtensilRequired");
        else if (this.tileEntity.IsInputEmpty())
        {
          this.gameManager.ShowTooltip("ttCampfireIngredientsRequired");
          break;
        }
        break;
      case EnumCampfireGridType.Input:
        // The grid is written to the entity before the recipe lookup, so the lookup sees the new
        // stack.
        this.syncUIToTE();
        Recipe recipeFromInputGrid = this.tileEntity.GetRecipeFromInputGrid();
        this.SetSelectedRecipe(recipeFromInputGrid);
        // When idle with a matching recipe, output of a different item type is first moved to the
        // player.
        if (recipeFromInputGrid != null && !this.tileEntity.isCooking)
        {
          if (!this.tileEntity.GetOutput().IsEmpty() && this.tileEntity.GetOutput().itemValue.type != recipeFromInputGrid.itemValue.type)
          {
            Log.Out("Not the same item!");
            this.putOutputInBagOrQuickAccess();
          }
          this.totalCraftingTime += recipeFromInputGrid.craftingTime;
          if (!CraftingManager.AlreadyCraftedList.Contains(recipeFromInputGrid.GetName()))
            this.listCookable.AddRecipe(recipeFromInputGrid);
        }
        this.world.audioManager.PlayOneShot(this.world.GetLocalPlayer().entityId, "Campfire/campfire_place_ingrediant");
        // Checks fuel before the utensil; only the first missing one gets a tooltip.
        if (this.isItemStackArrayEmpty(this.tileEntity.GetFuel()))
        {
          this.gameManager.ShowTooltip("ttCampfireFuelRequired");
          break;
        }
        if (this.tileEntity.GetUtensil().Equals(ItemStack.Empty))
        {
          this.gameManager.ShowTooltip("ttCampfireUtensilRequired");
          break;
        }
        break;
      case EnumCampfireGridType.Utensil:
        if (this.isItemStackArrayEmpty(this.tileEntity.GetFuel()))
          this.gameManager.ShowTooltip("ttCampfireFuelRequired");
        else if (this.tileEntity.IsInputEmpty())
          this.gameManager.ShowTooltip("ttCampfireIngredientsRequired");
        // The utensil grid then holds only the added stack in its single slot, and the input slots
        // are laid out for it.
        this.SetContent(new ItemStack[1]{ _itemStack });
        this.syncCookingGrid(_itemStack);
        break;
      case EnumCampfireGridType.Output:
        this.world.audioManager.PlayOneShot(this.world.GetLocalPlayer().entityId, "Campfire/campfire_complete_item");
        break;
    }
    // Writes the grid to the entity again for every grid type.
    this.syncUIToTE();
  }

  protected void syncCookingGrid(ItemStack _itemStack)
  {
    // Returns when the input grid has no child slots; otherwise it expects at least four.
    if (this.inputUIGrid.transform.childCount == 0)
      return;
    ItemClass itemClass = ItemClass.list[_itemStack.itemValue.type];
    string name = itemClass.GetItemName(_itemStack.itemValue) ?? string.Empty;
    // Pot, grill and beaker show all four input slots at the origin. A stick shows only the first
    // slot, at an offset. Any other item, including none, hides all four. Every case keeps two
    // slots per row.
    if (name.Equals("cookingPot"))
    {
      this.inputUIGrid.maxPerLine = 2;
      this.inputUIGrid.transform.GetChild(0).gameObject.SetActive(true);
      this.inputUIGrid.transform.GetChild(1).gameObject.SetActive(true);
      this.inputUIGrid.transform.GetChild(2).gameObject.SetActive(true);
      this.inputUIGrid.transform.GetChild(3).gameObject.SetActive(true);
      this.inputUIGrid.transform.localPosition = Vector3.zero;
    }
    else if (name.Equals("stick"))
    {
      this.inputUIGrid.maxPerLine = 2;
      this.inputUIGrid.transform.GetChild(0).gameObject.SetActive(true);
      this.inputUIGrid.transform.GetChild(1).gameObject.SetActive(false);
      this.inputUIGrid.transform.GetChild(2).gameObject.SetActive(false);
      this.inputUIGrid.transform.GetChild(3).gameObject.SetActive(false);
      this.inputUIGrid.transform.localPosition = new Vector3(71f, -45f, 0.0f);
    }
    else if (name.Equals("cookingGrill"))
    {
      this.inputUIGrid.maxPerLine = 2;
      this.inputUIGrid.transform.GetChild(0).gameObject.SetActive(true);
      this.inputUIGrid.transform.GetChild(1).gameObject.SetActive(true);
      this.inputUIGrid.transform.GetChild(2).gameObject.SetActive(true);
      this.inputUIGrid.transform.GetChild(3).gameObject.SetActive(true);
      this.inputUIGrid.transform.localPosition = Vector3.zero;
    }
    else if (name.Equals("beaker"))
    {
      this.inputUIGrid.maxPerLine = 2;
      this.inputUIGrid.transform.GetChild(0).gameObject.SetActive(true);
      this.inputUIGrid.transform.GetChild(1).gameObject.SetActive(true);
      this.inputUIGrid.transform.GetChild(2).gameObject.SetActive(true);
      this.inputUIGrid.transform.GetChild(3).gameObject.SetActive(true);
      this.inputUIGrid.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
    }
    else
    {
      this.inputUIGrid.maxPerLine = 2;
      this.inputUIGrid.transform.GetChild(0).gameObject.SetActive(false);
      this.inputUIGrid.transform.GetChild(1).gameObject.SetActive(false);
      this.inputUIGrid.transform.GetChild(2).gameObject.SetActive(false);
      this.inputUIGrid.transform.GetChild(3).gameObject.SetActive(false);
      this.inputUIGrid.transform.localPosition = Vector3.zero;
    }
    // After the slots are repositioned, the utensil is set as content again and the cookable list
    // is refreshed.
    this.inputUIGrid.Reposition();
    this.SetContent(new ItemStack[1]{ _itemStack });
    this.listCookable.UpdateCookableItems();
  }

  protected void updateOutputPreview(ItemValue _output)
  {
    // Shows the output icon twice: a half-transparent base and a full-alpha copy whose fill Update
    // drives as progress. ItemValue.None blanks both icons and the label.
    if (!_output.Equals(ItemValue.None))
    {
      ItemClass itemClass = ItemClass.list[_output.type];
      this.lblOutput.text = Localization.Get(itemClass.name);
      this.sprPreview.spriteName = itemClass.GetIconName(_output);
      this.sprPreview.alpha = 0.5f;
      this.sprPreviewFilled.spriteName = itemClass.GetIconName(_output);
      this.sprPreviewFilled.alpha = 1f;
    }
    else
    {
      this.lblOutput.text = string.Empty;
      this.sprPreview.spriteName = string.Empty;
      this.sprPreviewFilled.spriteName = string.Empty;
      this.sprPreview.alpha = 0.0f;
      this.sprPreviewFilled.alpha = 0.0f;
    }
  }

  /// <summary>
  /// _dataObject is cast to int and read as flags: bit 1 plays the fuel-burn sound on the fuel
  /// grid, and bit 4 plays the completion sound on the output grid.
  /// </summary>
  protected void syncTEToUI(object _dataObject)
  {
    if (this.tileEntity == null)
      return;
    switch (this.GridType)
    {
      case EnumCampfireGridType.Fuel:
        int fuelLeft = this.tileEntity.GetFuelLeft(0UL) + this.tileEntity.GetFuelInStorage();
        // The lit texture changes only when its state changes, so the fire-die sound plays once,
        // when fuel reaches exactly zero while lit.
        if (fuelLeft > 0 && !this.litTexture.gameObject.activeSelf)
          this.litTexture.gameObject.SetActive(true);
        else if (fuelLeft == 0 && this.litTexture.gameObject.activeSelf)
        {
          this.litTexture.gameObject.SetActive(false);
          this.world.audioManager.PlayLocalOneShot(this.world.GetLocalPlayer().entityId, "Forge/forge_fire_die");
        }
        this.SetContent(this.tileEntity.GetFuel());
        if (((int) _dataObject & 1) != 0)
          this.world.audioManager.PlayLocalOneShot(this.world.GetLocalPlayer().entityId, "Forge/forge_burn_fuel");
        ItemValue burningItemValue = this.tileEntity.GetBurningItemValue();
        if (!burningItemValue.Equals(ItemValue.None))
        {
          this.sprItemBurning.spriteName = ItemClass.list[burningItemValue.type].GetIconName(burningItemValue);
          this.sprItemBurning.gameObject.SetActive(true);
          // Stored as the denominator of the burning icon's fill in Update.
          this.burningItemFuelValue = ItemClass.GetFuelValue(burningItemValue);
        }
        else
        {
          this.sprItemBurning.gameObject.SetActive(false);
          break;
        }
        break;
      case EnumCampfireGridType.Input:
        this.SetContent(this.tileEntity.GetInput());
        break;
      case EnumCampfireGridType.Utensil:
        this.SetContent(new ItemStack[1]{ this.tileEntity.GetUtensil() });
        break;
      case EnumCampfireGridType.Output:
        this.SetContent(new ItemStack[1]{ this.tileEntity.GetOutput() });
        if (((int) _dataObject & 4) != 0)
        {
          this.world.audioManager.PlayOneShot(this.world.GetLocalPlayer().entityId, "Campfire/campfire_complete_item");
          break;
        }
        break;
    }
  }

  public void SetInput(ItemStack[] _items)
  {
    // Ignored for a null array or when this isn't the input grid; otherwise the entity and the
    // grid get the same array.
    if (_items == null || !this.GridType.Equals(EnumCampfireGridType.Input))
      return;
    this.tileEntity.SetInput(_items);
    this.SetContent(_items);
  }

  protected void syncUIToTE()
  {
    if (this.tileEntity == null)
      return;
    // Each write sets isSyncingToTE around it, so change events raised by the entity during the
    // write don't reload this grid. Utensil and output write only slot 0.
    switch (this.GridType)
    {
      case EnumCampfireGridType.Fuel:
        this.isSyncingToTE = true;
        this.tileEntity.SetFuel(this.items);
        this.isSyncingToTE = false;
        break;
      case EnumCampfireGridType.Input:
        this.isSyncingToTE = true;
        this.tileEntity.SetInput(this.items);
        this.isSyncingToTE = false;
        break;
      case EnumCampfireGridType.Utensil:
        this.isSyncingToTE = true;
        this.tileEntity.SetUtensil(this.items[0]);
        this.isSyncingToTE = false;
        break;
      case EnumCampfireGridType.Output:
        this.isSyncingToTE = true;
        this.tileEntity.SetOutput(this.items[0]);
        this.isSyncingToTE = false;
        break;
    }
  }

  public override int AddItemStackNoUpdate(ItemStack _itemStack)
  {
    int slot = -1;
    switch (this.GridType)
    {
      case EnumCampfireGridType.Fuel:
        slot = base.AddItemStackNoUpdate(_itemStack);
        break;
      case EnumCampfireGridType.Input:
        // Input takes the first slot that is either empty or holds an item with the same class
        // name: an empty slot stores the stack itself, and a matching slot adds its count. Returns
        // -1 when no slot qualifies.
        for (int index = 0; index < this.items.Length; ++index)
        {
          if (this.items[index].IsEmpty())
          {
            this.items[index] = _itemStack;
            slot = index;
            break;
          }
          // For example, dropping 3 of an item onto a slot holding 5 of the same name leaves 8
          // there.
          if (ItemClass.list[_itemStack.itemValue.type].name.Equals(ItemClass.list[this.items[index].itemValue.type].name))
          {
            this.items[index].count += _itemStack.count;
            slot = index;
            break;
          }
        }
        break;
      case EnumCampfireGridType.Output:
        slot = base.AddItemStackNoUpdate(_itemStack);
        break;
      case EnumCampfireGridType.Utensil:
        slot = base.AddItemStackNoUpdate(_itemStack);
        break;
    }
    return slot;
  }

  public void OnTileEntityChanged(TileEntity _te, object _dataObject)
  {
    // Events raised by this grid's own writes are skipped; others reload the grid, passing their
    // flags on.
    if (this.isSyncingToTE)
      return;
    this.syncTEToUI(_dataObject);
  }
}
