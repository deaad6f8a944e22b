/*
 * Each instance is one of the forge's four inventory grids (fuel, input, mold or output), chosen
 * by GridType, and keeps its slots in step with a forge tile entity. SetTileEntityForge attaches
 * the forge and registers the grid as a listener. When the forge reports a change,
 * OnTileEntityChanged reloads the slots through RefreshFromForge, unless the grid is itself
 * writing through StoreItemsInForge, which isUpdatingForge flags. Adding or removing items writes
 * the slots back into the forge, and Update redraws labels and progress bars every frame from the
 * forge's state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

 

public class NGuiInvGridForge : NGuiInvGrid, ITileEntityChangedListener
{
    /// <summary>
    /// Chooses which forge slot this grid mirrors. Awake looks up only the child objects for this
    /// type, so fields belonging to the other types stay null.
    /// </summary>
    public EnumForgeGridType GridType;
    private TileEntityForge forge;
    private Transform litTexture;
    private Transform notLitTexture;
    private UILabel fuelLabel;
    private UILabel inputLabel;
    private UILabel moldLabel;
    private UILabel outputLabel;
    private UILabel metalTypeLabel;
    private UISprite previewSprite;
    private UISprite previewFilledSprite;
    private UISprite burningItemSprite;
    private UISprite previewPercentageSprite;
    /// <summary>
    /// One-second timer. Only the fuel grid uses it, to advance the forge's tick.
    /// </summary>
    private CountdownTimer updateTimer = new CountdownTimer(1f);
    /// <summary>
    /// Fuel left as the mold grid saw it in the previous frame. A rise means a new item started
    /// burning.
    /// </summary>
    private int lastFuelLeft;
    /// <summary>
    /// Metal forged so far in the previous frame. A drop resets the preview fill.
    /// </summary>
    private int lastMetalForged;
    private World world;
    /// <summary>
    /// Set while StoreItemsInForge writes into the forge, so any change notification raised during
    /// that write does not reload the grid.
    /// </summary>
    private bool isUpdatingForge;
    /// <summary>
    /// Fuel value of the item currently burning, set in RefreshFromForge. Update divides the fuel
    /// left by it to get the burning bar's fill.
    /// </summary>
    private int burningFuelValue;
    /// <summary>
    /// Forge category of the material the current mold's target is made of. It is null when no mold
    /// with a target is set, and then every input drop is refused.
    /// </summary>
    private string forgeCategory;
    private GameManager gameManager;

    public NGuiInvGridForge()
        : base()
    {
    }
    
    protected override void Awake()
    {
        base.Awake();

        // Finds the scene's GameManager. Reading World on the next line throws if there is none.
        gameManager = (GameManager)FindObjectOfType(typeof(GameManager));
        world = gameManager.World;

        // Labels and sprites are found by name under the grid's parent. If a child expected for
        // this grid type is missing, calling GetComponent on the null result throws.
        Transform parent = base.transform.parent;
        if (this.GridType == EnumForgeGridType.Fuel)
        {
            this.litTexture = parent.Find("Background/TextureLit");
            this.litTexture.gameObject.SetActive(false);
            this.notLitTexture = parent.Find("Background/TextureNotLit");
            this.fuelLabel = parent.Find("lblFuel").GetComponent<UILabel>();
        }
        else if (GridType == EnumForgeGridType.Input)
        {
            inputLabel = parent.Find("lblInput").GetComponent<UILabel>();
            metalTypeLabel = parent.Find("lblMetalType").GetComponent<UILabel>();
        }
        else if (GridType == EnumForgeGridType.Mold)
        {
            moldLabel = parent.Find("lblMold").GetComponent<UILabel>();
            burningItemSprite = parent.Find("sprItemBurning").GetComponent<UISprite>();
            burningItemSprite.gameObject.SetActive(false);
            previewSprite = parent.Find("sprPreview").GetComponent<UISprite>();
            previewFilledSprite = parent.Find("sprPreviewFilled").GetComponent<UISprite>();
            previewPercentageSprite = parent.Find("sprPreviewPercentage").GetComponent<UISprite>();
        }
        else if (GridType == EnumForgeGridType.Output)
        {
            outputLabel = parent.Find("lblOutput").GetComponent<UILabel>();
        }
    }
    
    /// <summary>
    /// Each time the grid is enabled, the mold preview fill and the lit fire texture are reset
    /// before the contents load.
    /// </summary>
    protected void OnEnable()
    {
        if (this.GridType == EnumForgeGridType.Mold)
        {
            this.previewFilledSprite.fillAmount = 0f;
        }
        if (this.GridType == EnumForgeGridType.Fuel)
        {
            this.litTexture.gameObject.SetActive(false);
        }
        // Passing 0 leaves the flag bit clear, so no burn sound plays. If no forge is attached
        // yet, RefreshFromForge returns at once.
        this.RefreshFromForge(0);
    }
    
    /// <summary>
    /// Accepts a dragged item only if it suits this grid. Fuel needs a positive fuel value, a mold
    /// needs a mold target, and input needs a positive weight plus a material category equal to
    /// forgeCategory. The output grid has no case, so it refuses every drop.
    /// </summary>
    public override bool IsDropEnabled()
    {
        if (!base.IsDropEnabled())
        {
            return false;
        }
        if (NGuiDragAndDropItemRoot.item == null)
        {
            return false;
        }
        bool result = false;
        switch (GridType)
        {
            case EnumForgeGridType.Fuel:
                result = (ItemClass.GetFuelValue(NGuiDragAndDropItemRoot.item.itemStack.itemValue) > 0);
                break;
            case EnumForgeGridType.Mold:
                result = (!ItemClass.list[NGuiDragAndDropItemRoot.item.itemStack.itemValue.type].MoldTarget.Equals(ItemValue.None));
                break;
            case EnumForgeGridType.Input:
                ItemValue itemValue = NGuiDragAndDropItemRoot.item.itemStack.itemValue;
                result = (ItemClass.GetWeight(itemValue) > 0 && this.forgeCategory != null && this.forgeCategory.Equals(ItemClass.list[itemValue.type].MadeOfMaterial.ForgeCategory));
                break;
        }
        return result;
    }
    
    /// <summary>
    /// Right-clicking takes a single item only from the output grid.
    /// </summary>
    public override bool IsRMBPickupSingleItem()
    {
        return this.GridType == EnumForgeGridType.Output;
    }

    public override bool IgnoreStackLimits()
    {
        return GridType == EnumForgeGridType.Input;
    }

    protected void Update()
    {
        if (forge == null)
        {
            return;
        }
        switch (this.GridType)
        {
            case EnumForgeGridType.Fuel:
                {
                    // Of the four grids, only the fuel grid ticks the forge, about once a second.
                    if (this.updateTimer.HasPassed())
                    {
                        this.updateTimer.Reset();
                        this.forge.UpdateTick(this.world);
                    }
                    // Burn time is split into whole sixties and a two-digit remainder; for
                    // example, 125 shows as 2 and 05.
                    int burnTime = this.forge.GetFuelLeft(ConnectionManager.Instance.LocalPlayerId) + this.forge.GetFuelInStorage();
                    this.fuelLabel.text = string.Format(Localization.Get("forgeFuelBurnTime"), burnTime / 60, (burnTime % 60).ToString("D2"));
                    break;
                }
            case EnumForgeGridType.Input:
                {
                    string category = this.GetMoldMaterialCategory();
                    // Weights are divided by 16 for display, so a combined weight of 40 shows as
                    // 2.5.
                    float weight = (this.forge.GetInputWeight() + this.forge.GetCurrentMetalInForge(ConnectionManager.Instance.LocalPlayerId)) / 16f;
                    this.inputLabel.text = string.Format(Localization.Get("forgeInputWeight"), weight.ToString("0.0"));
                    this.metalTypeLabel.text = string.Format(Localization.Get("forgeInputType"), category != null ? category : string.Empty);
                    break;
                }
            case EnumForgeGridType.Mold:
                {
                    // When fuel left has risen since the last frame, the bar jumps to full and
                    // then eases down. When no fuel is left, it is emptied.
                    if (this.forge.GetFuelLeft(ConnectionManager.Instance.LocalPlayerId) > this.lastFuelLeft)
                    {
                        this.burningItemSprite.fillAmount = 1f;
                    }
                    if (this.forge.GetFuelLeft(ConnectionManager.Instance.LocalPlayerId) == 0)
                    {
                        this.burningItemSprite.fillAmount = 0f;
                    }
                    this.lastFuelLeft = this.forge.GetFuelLeft(ConnectionManager.Instance.LocalPlayerId);
                    // Lerp with Time.deltaTime eases the bar toward the real ratio over several
                    // frames. burningFuelValue is set when the burning item is refreshed; the bar
                    // stays empty until something burns.
                    this.burningItemSprite.fillAmount = Mathf.Lerp(this.burningItemSprite.fillAmount, (this.burningFuelValue > 0) ? ((float)this.forge.GetFuelLeft(ConnectionManager.Instance.LocalPlayerId) / this.burningFuelValue) : 0f, Time.deltaTime);
                    float forged = 0f;
                    // With an output weight of 0, forged stays 0, and there is no division by
                    // zero. If metal forged has dropped since the last frame, the fill restarts at
                    // 0. For example, 8 forged of 32 gives 0.25: the percentage sprite shows it at
                    // once while the filled sprite eases toward it.
                    if (this.forge.GetOutputWeight() != 0)
                    {
                        if (this.forge.GetMetalForgedSoFar(ConnectionManager.Instance.LocalPlayerId) < this.lastMetalForged)
                        {
                            this.previewFilledSprite.fillAmount = forged;
                        }
                        this.lastMetalForged = this.forge.GetMetalForgedSoFar(ConnectionManager.Instance.LocalPlayerId);
                        forged = (float)this.forge.GetMetalForgedSoFar(ConnectionManager.Instance.LocalPlayerId) / this.forge.GetOutputWeight();
                        this.previewFilledSprite.fillAmount = Mathf.Lerp(this.previewFilledSprite.fillAmount, forged, Time.deltaTime);
                    }
                    else
                    {
                        this.previewFilledSprite.fillAmount = 0f;
                    }
                    this.previewPercentageSprite.fillAmount = forged;
                    break;
                }
            case EnumForgeGridType.Output:
                // Output weight uses the same divide-by-16 display unit as the input label.
                this.outputLabel.text = string.Format(Localization.Get("forgeOutputWeight"), (this.forge.GetOutputWeight() / 16f).ToString("0.0"));
                break;
        }
    }

    /// <summary>
    /// Follows the forge's mold to the item it casts and returns that item's material forge
    /// category. It returns null when the mold has no target or the target has no material.
    /// </summary>
    private string GetMoldMaterialCategory()
    {
        ItemValue itemValue = this.forge.GetMold().itemValue;
        if (!ItemClass.list[itemValue.type].MoldTarget.Equals(ItemValue.None))
        {
            ItemClass targetItem = ItemClass.list[ItemClass.list[itemValue.type].MoldTarget.type];
            if (targetItem.MadeOfMaterial != null)
            {
                return targetItem.MadeOfMaterial.ForgeCategory;
            }
        }
        return null;
    }

    /// <summary>
    /// The grid joins the forge's listeners when a forge is given while none is attached, and
    /// leaves them when null is given. GUIWindowForge attaches on open and passes null on close,
    /// which keeps joining and leaving paired.
    /// </summary>
    public void SetTileEntityForge(TileEntityForge _te)
    {
        if (_te == null && this.forge != null)
        {
            this.forge.listeners.Remove(this);
        }
        if (_te != null && this.forge == null)
        {
            _te.listeners.Add(this);
        }
        this.forge = _te;
    }

    /// <summary>
    /// After the change is written to the forge, an empty mold slot sends the forge's input and any
    /// output out of the forge as dropped items.
    /// </summary>
    public override void OnItemRemoved(int _idx)
    {
        base.OnItemRemoved(_idx);
        this.StoreItemsInForge();
        if (GridType == EnumForgeGridType.Mold && this.items[0].IsEmpty() && forge.GetInputWeight() > 0)
        {
            ItemStack[] input = this.forge.GetInput();
            EntityPlayer localPlayer = this.gameManager.World.GetLocalPlayer();
            // Items drop halfway between the local player and the forge. For example, a player at
            // (0,0,0) and a forge at (4,0,2) give (2,0,1).
            Vector3 position = localPlayer.GetPosition() + (this.forge.ToWorldPos().ToVector3() - localPlayer.GetPosition()) / 2f;
            for (int i = 0; i < input.Length; i++)
            {
                if (!input[i].IsEmpty())
                {
                    this.gameManager.DropEntityItemServer((int)input[i].itemValue.rawData, input[i].count, position, Vector3.zero, Vector3.zero, Constants.ItemDropLifetime, localPlayer.entityId);
                    // Each stack is cleared once it is dropped, and the array is written back so
                    // the forge keeps no input.
                    input[i].Clear();
                }
            }
            this.forge.SetInput(input);
        }
        if (GridType == EnumForgeGridType.Mold && this.items[0].IsEmpty() && !this.forge.GetOutput().IsEmpty())
        {
            ItemStack output = this.forge.GetOutput();
            EntityPlayer localPlayer2 = this.gameManager.World.GetLocalPlayer();
            Vector3 position2 = localPlayer2.GetPosition() + (this.forge.ToWorldPos().ToVector3() - localPlayer2.GetPosition()) / 2f;
            this.gameManager.DropEntityItemServer((int)output.itemValue.rawData, output.count, position2, Vector3.zero, Vector3.zero, Constants.ItemDropLifetime, localPlayer2.entityId);
            output.Clear();
            this.forge.SetOutput(output);
        }
    }

    /// <summary>
    /// Shows a tooltip naming the first missing requirement, then writes the slots into the forge.
    /// The checks pass 0 as the player id, where Update passes the local player's id.
    /// </summary>
    public override void OnItemAdded(int _idx, ItemStack _itemStack)
    {
        base.OnItemAdded(_idx, _itemStack);
        switch (GridType)
        {
            // Metal forged, metal in the forge and input weight together must reach the output
            // weight. For example, 10 + 0 + 12 against 32 shows the metal tooltip.
            case EnumForgeGridType.Fuel:
                if (forge.GetMold().Equals(ItemStack.Empty))
                {
                    this.gameManager.ShowTooltip("ttForgeMoldRequired");
                }
                else if (forge.GetMetalForgedSoFar(0) + forge.GetCurrentMetalInForge(0) + forge.GetInputWeight() < forge.GetOutputWeight())
                {
                    this.gameManager.ShowTooltip("ttForgeMetalRequired");
                }
                break;

            case EnumForgeGridType.Input:
                if (forge.GetFuelLeft(0) + forge.GetFuelInStorage() == 0)
                {
                    this.gameManager.ShowTooltip("ttForgeFuelRequired");
                }
                else if (forge.GetMold().Equals(ItemStack.Empty))
                {
                    this.gameManager.ShowTooltip("ttForgeMoldRequired");
                }
                this.world.GetLocalPlayer().PlayOneShot("Forge/forge_place_metal");
                break;

            case EnumForgeGridType.Mold:
                // The metal check also fires when the total metal is 0, even if the output weight
                // is 0 too.
                if (forge.GetFuelLeft(0) + forge.GetFuelInStorage() == 0)
                {
                    this.gameManager.ShowTooltip("ttForgeFuelRequired");
                }
                else if (forge.GetMetalForgedSoFar(0) + forge.GetCurrentMetalInForge(0) + forge.GetInputWeight() == 0 ||
                         forge.GetMetalForgedSoFar(0) + forge.GetCurrentMetalInForge(0) + forge.GetInputWeight() < forge.GetOutputWeight())
                {
                    this.gameManager.ShowTooltip("ttForgeMetalRequired");
                }
                this.world.GetLocalPlayer().PlayOneShot("Forge/forge_place_mold");
                break;
        }
        this.StoreItemsInForge();
        // Off the server, the grid's own stack is cleared once the items are stored, so what it
        // shows afterwards depends on RefreshFromForge reloading it.
        if (!Network.isServer)
        {
            this.ClearItemStack();
        }
    }
    /// <summary>
    /// For a mold, shows the icon of the item it casts twice: a half-transparent outline and an
    /// opaque copy whose fill Update drives. With no mold, both are hidden.
    /// </summary>
    private void UpdateMoldPreview(ItemValue _moldValue)
    {
        if (!_moldValue.Equals(ItemValue.None))
        {
            ItemClass b = ItemClass.list[ItemClass.list[_moldValue.type].MoldTarget.type];
            this.previewSprite.spriteName = b.GetIconName(ItemClass.list[_moldValue.type].MoldTarget);
            this.previewSprite.alpha = 0.5f;
            this.previewFilledSprite.spriteName = b.GetIconName(ItemClass.list[_moldValue.type].MoldTarget);
            this.previewFilledSprite.alpha = 1f;
            return;
        }
        this.previewSprite.alpha = 0f;
        this.previewFilledSprite.alpha = 0f;
    }
    /// <summary>
    /// Reloads this grid from the forge after a change. _dataObject must be a boxed int, or the
    /// cast throws.
    /// </summary>
    private void RefreshFromForge(object _dataObject)
    {
        if (this.forge == null)
        {
            return;
        }
        switch (this.GridType)
        {
            case EnumForgeGridType.Fuel:
                {
                    int fuelLeft = this.forge.GetFuelLeft(0) + this.forge.GetFuelInStorage();
                    // The lit texture follows fuel left plus stored fuel. The fire-dying sound
                    // plays only on the change from lit to unlit.
                    if (fuelLeft > 0 && !this.litTexture.gameObject.activeSelf)
                    {
                        this.litTexture.gameObject.SetActive(true);
                    }
                    else if (fuelLeft == 0 && this.litTexture.gameObject.activeSelf)
                    {
                        this.litTexture.gameObject.SetActive(false);
                        this.world.audioManager.PlayLocalOneShot(this.world.GetLocalPlayer().entityId, "Forge/forge_fire_die");
                    }
                    base.SetContent(this.forge.GetFuel());
                    // Bit 1 set plays the burn-fuel sound: 1 or 3 plays it, while 0 or 2 does not.
                    if (((int)_dataObject & 1) != 0)
                    {
                        this.world.audioManager.PlayLocalOneShot(this.world.GetLocalPlayer().entityId, "Forge/forge_burn_fuel");
                        return;
                    }
                    break;
                }
            case EnumForgeGridType.Input:
                base.SetContent(this.forge.GetInput());
                this.UpdateForgeCategory();
                return;
            case EnumForgeGridType.Mold:
                {
                    ItemStack mold = this.forge.GetMold();
                    base.SetContent(new ItemStack[]
                    {
                        mold
                    });
                    this.UpdateMoldPreview(this.forge.GetMold().itemValue);
                    // The burning item's icon and fuel value feed the burning bar in Update. When
                    // nothing burns, the sprite is hidden and burningFuelValue keeps its last
                    // value.
                    ItemValue burningItemValue = this.forge.GetBurningItemValue();
                    if (!burningItemValue.Equals(ItemValue.None))
                    {
                        this.burningItemSprite.spriteName = ItemClass.list[burningItemValue.type].GetIconName(burningItemValue);
                        this.burningItemSprite.gameObject.SetActive(true);
                        this.burningFuelValue = ItemClass.GetFuelValue(burningItemValue);
                        return;
                    }
                    this.burningItemSprite.gameObject.SetActive(false);
                    break;
                }
            case EnumForgeGridType.Output:
                base.SetContent(new ItemStack[]
                {
                    this.forge.GetOutput()
                });
                break;
            default:
                return;
        }
    }
    
    private void UpdateForgeCategory()
    {
        ItemStack mold = this.forge.GetMold();
        // Recomputes the category that IsDropEnabled checks input items against.
        if (!mold.itemValue.Equals(ItemValue.None) && !ItemClass.list[mold.itemValue.type].MoldTarget.Equals(ItemValue.None))
        {
            // A mold whose target has no MadeOfMaterial gives no category.
            this.forgeCategory = this.GetMoldMaterialCategory();
        }
        else
        {
            this.forgeCategory = null;
        }
    }

    /// <summary>
    /// Each write into the forge is wrapped in isUpdatingForge. The mold and output grids write
    /// only slot 0.
    /// </summary>
    private void StoreItemsInForge()
    {
        if (this.forge == null)
        {
            return;
        }
        switch (GridType)
        {
            case EnumForgeGridType.Fuel:
                isUpdatingForge = true;
                forge.SetFuel(items);
                isUpdatingForge = false;
                break;

            case EnumForgeGridType.Input:
                isUpdatingForge = true;
                forge.SetInput(items);
                isUpdatingForge = false;
                this.UpdateForgeCategory();
                break;

            case EnumForgeGridType.Mold:
                isUpdatingForge = true;
                forge.SetMold(items[0]);
                this.UpdateMoldPreview(items[0].itemValue);
                isUpdatingForge = false;
                break;

            case EnumForgeGridType.Output:
                isUpdatingForge = true;
                forge.SetOutput(items[0]);
                isUpdatingForge = false;
                break;
        }
    }
    
    public void OnTileEntityChanged(TileEntity _te, System.Object _dataObject)
    {
        // Skips changes raised while this grid is storing its own items, which would otherwise
        // reload the grid in the middle of its own write.
        if (this.isUpdatingForge)
        {
            return;
        }
        this.RefreshFromForge(_dataObject);
    }

	
}
