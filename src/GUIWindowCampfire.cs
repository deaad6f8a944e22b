/*
 * Connects a campfire tile entity to its NGUI windows. SetTileEntity must run before OnOpen.
 * OnOpen binds the entity to the fuel, input, utensil and output grids, then opens the campfire
 * window (or the editor variant in edit mode) and the bag. OnClose reverses this: it unbinds the
 * grids, closes the windows and asks the server to unlock the entity at its world position.
 */
using UnityEngine;

public class GUIWindowCampfire : GUIWindow
{
  public static string ID = typeof (GUIWindowCampfire).Name;
  /// <summary>
  /// Set only through SetTileEntity; OnOpen and OnClose both dereference it, so it must be assigned
  /// before the window opens.
  /// </summary>
  private TileEntityCampfire tileEntity;
  private string label;
  private Transform windowTransform;
  private GameManager gameManager;

  public GUIWindowCampfire(GameManager _gm)
    : base(GUIWindowCampfire.ID, 0, 0, false)
  {
    this.gameManager = _gm;
  }

  public void SetTileEntity(TileEntityCampfire _te)
  {
    this.tileEntity = _te;
  }

  public override void OnOpen()
  {
    this.gameManager.World.audioManager.PlayOneShot(this.gameManager.World.GetLocalPlayerId(), "Campfire/campfire_open");
    this.tileEntity.isOpeningUI = true;
    // Binds before the NGUI window opens, because each grid's OnEnable reads its tile entity.
    this.setTEToGrids(this.tileEntity);
    if (!this.gameManager.IsEditMode())
      NGUIWindowManager.Instance.Open(EnumNGUIWindow.Campfire);
    else
      NGUIWindowManager.Instance.Open(EnumNGUIWindow.CampfireEditor);
    // Opens the bag only when it isn't already open.
    if (this.windowManager.IsWindowOpen(EnumNGUIWindow.Bag.ToString()))
      return;
    this.windowManager.Open(EnumNGUIWindow.Bag.ToString(), false);
  }

  protected void setTEToGrids(TileEntityCampfire _te)
  {
    // Grids are always looked up under the Campfire window, in edit mode too; if that window
    // doesn't exist, nothing is bound or unbound.
    Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Campfire);
    if (window == null)
      return;
    Transform fuel = window.Find("InvFuel");
    if (fuel != null && fuel.GetComponent<NGuiInvGridCampfire>() != null)
      fuel.GetComponent<NGuiInvGridCampfire>().SetTileEntityCampfire(_te);
    Transform input = window.Find("InvInput");
    if (input != null && input.GetComponent<NGuiInvGridCampfire>() != null)
      input.GetComponent<NGuiInvGridCampfire>().SetTileEntityCampfire(_te);
    Transform utensil = window.Find("InvUtensil");
    if (utensil != null && utensil.GetComponent<NGuiInvGridCampfire>() != null)
    {
      utensil.GetComponent<NGuiInvGridCampfire>().SetTileEntityCampfire(_te);
      // The utensil grid also gets the input grid, so it can show or hide the input slots to fit
      // the utensil placed in it.
      utensil.GetComponent<NGuiInvGridCampfire>().SetInputGrid(input.GetComponent<NGuiInvGridCampfire>());
    }
    Transform output = window.Find("InvOutput");
    if (output == null || output.GetComponent<NGuiInvGridCampfire>() == null)
      return;
    output.GetComponent<NGuiInvGridCampfire>().SetTileEntityCampfire(_te);
  }

  public override void OnClose()
  {
    this.gameManager.World.audioManager.PlayOneShot(this.gameManager.World.GetLocalPlayerId(), "Campfire/campfire_close");
    this.tileEntity.isClosingUI = true;
    // Passing null makes each grid remove itself from the entity's listeners.
    this.setTEToGrids(null);
    if (!this.gameManager.IsEditMode())
      NGUIWindowManager.Instance.Close(EnumNGUIWindow.Campfire);
    else
      NGUIWindowManager.Instance.Close(EnumNGUIWindow.CampfireEditor);
    Vector3i vector3i = this.tileEntity.ToWorldPos();
    // Unlocks on the server by the entity's world position and entity id.
    this.gameManager.TEUnlockServer(vector3i.x, vector3i.y, vector3i.z, this.tileEntity.entityId);
    this.windowManager.Close(EnumNGUIWindow.Bag.ToString());
  }
}
