/*
 * In-game debug console windows for three jobs: placing entities, level start points and entity
 * spawners where the screen center points into the voxel world; choosing or toggling selection-box
 * categories; and editing a spawn point's heading. Every placement in SpawnDebugWindow raycasts
 * through getLookAt and turns the hit point into an entity or a block position. The spawn point
 * and spawner placements also register selection boxes with SelectionBoxManager.
 * SelectionCategoryWindow lists each category whose callback reports a given availability, and its
 * subclasses pick that flag and the action on each row. SpawnPointPropsWindow finds its spawn
 * point by parsing the selected box name, which placeSpawnPoint sets to the block position text.
 * Each window computes its height in ResizeWindow from the same counts that DrawWindow lays out.
 */
using System;
using UnityEngine;

public class SpawnDebugWindow : ConsoleWindow
{
    /// <summary>
    /// Supplies the World for raycasts and spawning, and the ChunkProvider whose decorator receives
    /// new entity spawners.
    /// </summary>
    private GameManager m_GameManager;
    /// <summary>
    /// Spawner source given to spawned entities: 0 is dynamic, 1 is static spawner and 2 is biome,
    /// as mapped in spawnEntity.
    /// </summary>
    private int m_SpawnType;
    /// <summary>
    /// When set, spawnEntity places 25 entities per click instead of one.
    /// </summary>
    private bool m_Spawn25;
    /// <summary>
    /// When true, spawned entities are turned to face the camera instead of facing the same way as
    /// the camera.
    /// </summary>
    private bool m_LookAtMe = true;

    public SpawnDebugWindow(GameManager _gm) : base(WindowId, 0, 0, true)
    {
        this.m_GameManager = _gm;
    }

    public static string WindowId = typeof(SpawnDebugWindow).Name;

    public override void DrawWindow(bool _inputActive)
    {
        base.DrawWindow(_inputActive);
        int posX = 10, posY = 20, buttonWidth = 135, buttonHeight = 22;
        // Controls are drawn only on the server, so on a client the window shows just its base
        // frame.
        if (Network.isServer)
        {
            m_LookAtMe = addButtonToggleAt(new Rect(posX, posY, buttonWidth, buttonHeight), m_LookAtMe, " Look at you");

            posX = 130;
            // Each source toggle shows as checked only for its own m_SpawnType value, and a click
            // sets that value, so the three act as a radio group.
            if (addButtonToggleAt(new Rect(posX, posY, 160, buttonHeight), m_SpawnType == 0, " From Dynamic Spawner"))
            {
                m_SpawnType = 0;
            }
            posY += 20;

            if (addButtonToggleAt(new Rect(posX, posY, 160, buttonHeight), m_SpawnType == 1, " From Static Spawner"))
            {
                m_SpawnType = 1;
            }
            posY += 20;

            if (addButtonToggleAt(new Rect(posX, posY, 160, buttonHeight), m_SpawnType == 2, " From Biome Spawner"))
            {
                m_SpawnType = 2;
            }

            posX = 10;
            // posY was not advanced after the Biome toggle, so this toggle sits on that same row,
            // in the left column at x=10.
            m_Spawn25 = addButtonToggleAt(new Rect(posX, posY, 160, buttonHeight), this.m_Spawn25, " Spawn 25");
            posY += 30;

            int count = 0, colCount = 0;
            foreach (int key in EntityClass.list.Keys)
            {
                // Only classes flagged for user instantiation get a button, and ResizeWindow
                // counts by the same flag to size the grid.
                if (EntityClass.list[key].bAllowUserInstantiate)
                {
                    if (addButtonAt(new Rect(posX, posY, buttonWidth, buttonHeight), string.Empty + EntityClass.list[key].entityClassName))
                    {
                        spawnEntity(key);
                    }

                    // Buttons fill two columns: an even colCount moves the next button right by
                    // 145, and an odd one moves it back left and down 30. Example: buttons 0 and 1
                    // share a row, and button 2 starts the next row on the left.
                    if (colCount++ % 2 == 0)
                    {
                        posX += 145;
                    }
                    else
                    {
                        posX -= 145;
                        posY += 30;
                    }
                    count++;
                }
            }

            // After an odd number of buttons the last row has only its left slot filled and posY
            // has not moved, so one row is added before the fixed buttons.
            if (count % 2 != 0)
            {
                posY += 30;
            }

            // The three fixed buttons are placed one per row at x=82, below the entity grid.
            posX = 82;
            if (addButtonAt(new Rect(posX, posY, buttonWidth, buttonHeight), "Level Start Point"))
            {
                placeSpawnPoint();
            }

            posY += 30;
            if (addButtonAt(new Rect(posX, posY, buttonWidth, buttonHeight), "Entity Spawner"))
            {
                placeDynamicEntitySpawner();
            }

            posY += 30;
            if (addButtonAt(new Rect(posX, posY, buttonWidth, buttonHeight), "POI"))
            {
            }
            posY += 30;
        }
        // Restores GUI.enabled so whatever is drawn after this window is drawn as enabled.
        GUI.enabled = true;
    }

    /// <summary>
    /// Casts a ray from the screen center, started 0.1 units ahead of the camera, up to 100 units
    /// into the voxel world. It returns the hit position, or Vector3.zero when nothing is hit,
    /// which every caller treats as no target.
    /// </summary>
    private Vector3 getLookAt()
    {
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(UnityEngine.Screen.width / 2f,
            UnityEngine.Screen.height / 2f, 0f));
        ray.origin += Camera.main.transform.forward * 0.1f;

        if (Voxel.Raycast(this.m_GameManager.World, ray, 100f, 255, 0f))
        {
            return Voxel.voxelRayHitInfo.hit.pos;
        }

        return Vector3.zero;
    }

    private void spawnEntity(int _entityClassId)
    {
        Vector3 lookAt = getLookAt();
        if (lookAt.Equals(Vector3.zero))
        {
            return;
        }

        // The loop always runs at least once and breaks after the first spawn unless m_Spawn25 is
        // set. Every copy goes to the same point, one unit above the hit.
        for (int i = 0; i < 25; i++)
        {
            Entity entity = EntityFactory.CreateEntity(_entityClassId, lookAt + Vector3.up);
            // Adding 180 degrees to the camera yaw turns the entity back toward the camera.
            // Example: camera yaw 30 gives entity yaw 210.
            float playerDir = m_LookAtMe ? Camera.main.transform.eulerAngles.y + 180f : Camera.main.transform.eulerAngles.y;
            entity.SetRotation(new Vector3(0, playerDir, 0));
            // Only values 0 to 2 are matched here; any other m_SpawnType leaves the spawner source
            // unset.
            switch (this.m_SpawnType)
            {
                case 0:
                    entity.SetSpawnerSource(EnumSpawnerSource.Dynamic);
                    break;
                case 1:
                    entity.SetSpawnerSource(EnumSpawnerSource.StaticSpawner);
                    break;
                case 2:
                    entity.SetSpawnerSource(EnumSpawnerSource.Biome);
                    break;
            }

            this.m_GameManager.World.SpawnEntityInWorld(entity, false);
            if (!this.m_Spawn25)
            {
                break;
            }
        }
    }

    private void placeSpawnPoint()
    {
        Vector3 lookAt = getLookAt();
        if (lookAt.Equals(Vector3.zero))
        {
            return;
        }
        // The block position becomes the selection box name as text, and
        // SpawnPointPropsWindow.ResizeWindow parses that name back with Vector3i.Parse.
        Vector3i blockPos = World.worldToBlockPos(lookAt);

        this.m_GameManager.World.spawnPointList.Add(new SpawnPoint(blockPos));
        SelectionBoxManager.Instance.AddSelectionBox("StartPoint", blockPos.ToString(), blockPos, Vector3i.one);
        SelectionBoxManager.Instance.SetActive("StartPoint", blockPos.ToString(), true);
    }

    private void placeDynamicEntitySpawner()
    {
        Vector3 lookAt = getLookAt();
        if (lookAt.Equals(Vector3.zero))
        {
            return;
        }
        Vector3i blockPos = World.worldToBlockPos(lookAt);
        IChunk chunk = this.m_GameManager.World.GetChunkFromWorldPos(blockPos);
        // The spawner is created only when GetChunkFromWorldPos returns a chunk for this position.
        if (chunk != null)
        {
            EntitySpawner _spawner = new EntitySpawner(EntitySpawnerClass.DefaultClassName.name, blockPos, new Vector3i(11, 7, 11), 11);
            string key = this.m_GameManager.ChunkProvider.GetDynamicEntitySpawnerDecorator().Add(_spawner, true);
            // A null key from the decorator means there is no box to activate, so nothing is
            // selected.
            if (key != null)
            {
                SelectionBoxManager.Instance.SetActive("EntitySpawner", key, true);
            }
        }
    }

    public override void ResizeWindow()
    {
        base.ResizeWindow();
        // The height is 80 plus 30 for each row of two buttons plus 120, with the count rounded up
        // to even. Example: 5 instantiable classes round up to 6, giving 80 + 90 + 120 = 290.
        int count = 0;
        foreach (EntityClass entityClass in EntityClass.list.Values)
        {
            count += entityClass.bAllowUserInstantiate ? 1 : 0;
        }

        if (count % 2 != 0)
        {
            count++;
        }

        SetSize(300f, 80 + count / 2 * 30 + 120);
    }
}

/// <summary>
/// Template for windows that list selection categories: subclasses supply the title, the per-row
/// control and the availability flag passed to each category callback.
/// </summary>
public abstract class SelectionCategoryWindow : ConsoleWindow
{
    public SelectionCategoryWindow(string _id) : base(_id, 0, 0, true)
    {
    }

    public override void DrawWindow(bool _inputActive)
    {
        base.DrawWindow(_inputActive);
        GUILayout.BeginVertical();
        GUILayout.Space(10f);

        GUILayout.BeginHorizontal();
        GUILayout.Space(10f);
        GUILayout.Label(new GUIContent(getTitleLine()));
        GUILayout.EndHorizontal();

        GUILayout.Space(10f);

        foreach (SelectionCategory category in SelectionBoxManager.Instance.GetCategories().Values)
        {
            // Categories without a callback are skipped. The drawn list is filtered by the
            // window's own availability.
            if (category.callback != null && category.callback.OnSelectionBoxIsAvailable(category.name, getProp()))
            {
                GUILayout.BeginHorizontal();
                GUILayout.Space(20f);

                showActionLine(category);

                GUILayout.EndHorizontal();
            }
        }

        GUILayout.EndVertical();
    }

    public override void ResizeWindow()
    {
        // Must use the same filter as DrawWindow so the height matches the rows drawn: 50 plus 30
        // per row, e.g. 3 categories give 140.
        int count = 0;
        foreach (SelectionCategory category in SelectionBoxManager.Instance.GetCategories().Values)
        {
            if (category.callback != null && category.callback.OnSelectionBoxIsAvailable(category.name, getProp()))
            {
                count++;
            }
        }

        SetSize(240f, 50 + count * 30);
    }

    protected abstract string getTitleLine();
    protected abstract void showActionLine(SelectionCategory _cat);
    protected abstract EnumSelectionBoxAvailabilities getProp();
}

public class PropertiesSelectionWindow : SelectionCategoryWindow
{
    public PropertiesSelectionWindow() : base(WindowId)
    {
    }

    public static string WindowId = typeof(PropertiesSelectionWindow).Name;

    protected override string getTitleLine()
    {
        return "Choose properties:";
    }

    protected override void showActionLine(SelectionCategory _cat)
    {
        if (addButtonNoChecked(_cat.name, GUILayout.Width(200f)))
        {
            _cat.callback.OnSelectionBoxShowProperties(true, windowManager);
        }
    }

    protected override EnumSelectionBoxAvailabilities getProp()
    {
        return EnumSelectionBoxAvailabilities.CanShowProperties;
    }

    public override void ResizeWindow()
    {
        string category, selection;
        // If a box is already selected in a category that can show properties, this chooser closes
        // itself and opens that category's properties directly. The search stops at the first
        // category whose name matches, whether or not it qualifies, and base.ResizeWindow runs
        // afterwards in every case.
        if (SelectionBoxManager.Instance.GetSelected(out category, out selection))
        {
            foreach (SelectionCategory category2 in SelectionBoxManager.Instance.GetCategories().Values)
            {
                if (category2.name.Equals(category))
                {
                    if (category2.callback != null && category2.callback.OnSelectionBoxIsAvailable(category2.name,
                        EnumSelectionBoxAvailabilities.CanShowProperties))
                    {
                        windowManager.Close(this);
                        category2.callback.OnSelectionBoxShowProperties(true, windowManager);
                    }
                    break;
                }
            }
        }
        base.ResizeWindow();
    }
}

public class VisibilityWindow : SelectionCategoryWindow
{
    public VisibilityWindow() : base(WindowId)
    {
    }

    public static string WindowId = typeof(VisibilityWindow).Name;

    protected override string getTitleLine()
    {
        return "Choose to display:";
    }

    protected override void showActionLine(SelectionCategory cat)
    {
        bool visible = SelectionBoxManager.Instance.IsVisible(cat.name);
        bool onClicked = addButtonToggleAt(visible, " " + cat.name, GUILayout.Width(140f));
        // SetVisible is called only when the click changed the state, not on every repaint.
        if (onClicked != visible)
        {
            SelectionBoxManager.Instance.SetVisible(cat.name, onClicked);
        }
    }

    protected override EnumSelectionBoxAvailabilities getProp()
    {
        return EnumSelectionBoxAvailabilities.CanSetInvisible;
    }
}

public class SpawnPointPropsWindow : ConsoleWindow
{
    private GUICompList compListEntities, compListPreferedMap;
    private GameManager gameManager;
    /// <summary>
    /// Set by ResizeWindow from the current selection; while it is null, DrawWindow draws only the
    /// base window.
    /// </summary>
    private SpawnPoint m_curSpawnPoint;

    public SpawnPointPropsWindow(GameManager _gm) : base(WindowId, 580, 150, true)
    {
        this.gameManager = _gm;
    }

    public static string WindowId = typeof(SpawnPointPropsWindow).Name;

    /// <summary>
    /// Maps a heading in degrees to a compass word: [45,135) is east, [135,225) is south and
    /// [225,315) is west. Everything else is north, including [315,360), [0,45) and any value
    /// outside 0 to 360. Example: 90 gives east and 350 gives north.
    /// </summary>
    private string getDirFromFloatDir(float angle)
    {
        if (angle >= 45 && angle < 135)
        {
            return "east";
        }
        if (angle >= 135 && angle < 225)
        {
            return "south";
        }
        if (angle >= 225 && angle < 315)
        {
            return "west";
        }
        return "north";
    }

    public override void DrawWindow(bool _inputActive)
    {
        base.DrawWindow(_inputActive);

        if (m_curSpawnPoint == null)
            return;

        GUILayout.BeginVertical();
        GUILayout.Space(10f);

        GUILayout.BeginHorizontal();
        GUILayout.Space(10f);
        GUILayout.Label("Spawn Point props:");
        GUILayout.EndHorizontal();

        GUILayout.Space(10f);

        GUILayout.BeginHorizontal();
        GUILayout.Space(20f);
        GUILayout.Label("Position: " + m_curSpawnPoint.spawnPosition.position, GUILayout.Width(180));
        GUILayout.EndHorizontal();

        GUILayout.Space(5f);
        GUILayout.BeginHorizontal();
        GUILayout.Space(20f);
        GUILayout.Label("Heading (" + m_curSpawnPoint.spawnPosition.heading + "/" + getDirFromFloatDir(m_curSpawnPoint.spawnPosition.heading) + "):", GUILayout.Width(180));
        GUILayout.Space(5f);
        // The slider spans 0 to 359, and the cast truncates to whole degrees, e.g. 123.7 becomes
        // 123. The result is written straight back to the spawn point on every draw.
        m_curSpawnPoint.spawnPosition.heading = (int) GUILayout.HorizontalSlider(m_curSpawnPoint.spawnPosition.heading, 0.0f, 359f, GUILayout.Width(350));
        GUILayout.EndHorizontal();

        GUILayout.EndVertical();
    }

    public override void ResizeWindow()
    {
        string category, selection;
        // The selected box name is parsed as block coordinates, the naming placeSpawnPoint uses
        // for start points. With no selection, the previously found point is kept.
        if (SelectionBoxManager.Instance.GetSelected(out category, out selection))
        {
            m_curSpawnPoint = this.gameManager.World.spawnPointList.Find(Vector3i.Parse(selection));
        }
    }

    public override void OnHidden()
    {
    }
}

public class PlaceholderWindow : ConsoleWindow
{
    public PlaceholderWindow(GameManager _gameManager) : base(WindowId, 480, 70, true)
    {
    }

    public static string WindowId = typeof(PlaceholderWindow).Name;

    public override void DrawWindow(bool _inputActive)
    {
        base.DrawWindow(_inputActive);

        GUILayout.BeginVertical();
        GUILayout.Space(10f);

        GUILayout.BeginHorizontal();
        GUILayout.Space(10f);
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
    }

    public override void ResizeWindow()
    {
        base.ResizeWindow();
    }
}

public class GUIBlinker
{
    private float m_msTime;
    private float m_curTime;
    private bool m_isOn = true;

    public GUIBlinker(float _ms)
    {
        this.m_msTime = _ms;
    }

    /// <summary>
    /// Flips the state each time more than m_msTime has passed since the last flip, measured in
    /// whatever unit _curTime uses, and returns the state. It starts on, and the first interval
    /// counts from 0. Example with _ms 0.5: a call at 0.6 turns it off, 1.0 leaves it off and 1.2
    /// turns it on.
    /// </summary>
    public bool Draw(float _curTime)
    {
        if (_curTime - m_curTime > m_msTime)
        {
            m_curTime = _curTime;
            m_isOn = !m_isOn;
        }
        return m_isOn;
    }
}
