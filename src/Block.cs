/*
 * Holds one block type's settings and default behaviour, plus a static registry of all block types
 * indexed by blockID. InitStatic fills the registry with placeholders, up to MaxBlocks of them.
 * Once a block's Properties hold its settings, Init reads them into fields and registers the block
 * at its id. LateInitAll then resolves names that point at other blocks and items. Movement, step
 * heights, bounds and mesh hooks go to the BlockShape. Damage, drops, pickup, texturing and map
 * colours use the material, the texture instance picked by a value's meta, and the shared
 * lightOpacity and lightValue arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Block {

	/// <summary>
	/// Single-bit values from 1 to 32; the IsCollide properties test the bit values 1 to 16 in
	/// BlockingType.
	/// </summary>
	public const int flag01 = 1;
	public const int flag02 = 2;
	public const int flag03 = 4;
	public const int flag04 = 8;
	public const int flag05 = 16;
	public const int flag06 = 32;

	public const int bitMask = 255;
	public const int facing6BitsMask = 255;
	public const int xMask = 0;
	public const int yMask = 1;
	public const int zMask = 2;
	public const int metadataMask = 4;
	public const int type24BitsMask = 8;
	public const int metadata32BitsMask = 16;

	public static byte StaticByteValue;
	public static int BlockIdRange = 4096;
	/// <summary>
	/// Sizes list, lightOpacity and lightValue when InitStatic runs and bounds the LateInitAll
	/// loop, so every blockID must stay below it.
	/// </summary>
	public static int MaxBlocks = 5000;
	public static bool GlobalFlag;
	/// <summary>
	/// Registry indexed by blockID; after InitStatic no slot is null, because ids without a real
	/// block hold a BlockPlaceholder.
	/// </summary>
	public static Block[] list;
	/// <summary>
	/// Per blockID, the larger of the material's and the shape's light opacity, written by Init.
	/// </summary>
	public static int[] lightOpacity;
	public static float ScaleFactor = 62.88f;
	public static int SmallCount = 5;
	public static float LargeDistance = 30f;
	public static float MediumDistance = 15f;
	/// <summary>
	/// Per blockID light level on a 0 to 15 scale, written by SetLightValue and read by
	/// GetLightValue.
	/// </summary>
	private static byte[] lightValue;
	/// <summary>
	/// Keys looked up in Properties.Values by Init and LateInit.
	/// </summary>
	protected static string PropCanPickup = "CanPickup";
	protected static string PropPickupAltBlockValue = "PickupAltBlockValue";
	protected static string PropPlaceAltBlockValue = "PlaceAltBlockValue";
	protected static string PropSiblingBlock = "SiblingBlock";
	protected static string PropFuelValue = "FuelValue";
	protected static string PropWeight = "Weight";
	protected static string PropCanEntitiesSpawnOn = "CanEntitiesSpawnOn";
	protected static string PropIndexName = "IndexName";
	protected static string PropCanDecorateOnSlopes = "CanDecorateOnSlopes";
	protected static string PropIsTerrainDecoration = "IsTerrainDecoration";
	protected static string PropBigDecorationRadius = "BigDecorationRadius";
	protected static string PropSmallDecorationRadius = "SmallDecorationRadius";
	protected static string PropDowngradeBlock = "DowngradeBlock";
	protected static string PropLPScale = "LPHardnessScale";
	protected static string PropMapColor = "Map.Color";
	protected static string PropMapColor2 = "Map.Color2";
	protected static string PropMapSpecular = "Map.Specular";
	protected static string PropMapElevMinMax = "Map.ElevMinMax";
	protected static string PropGroupName = "Group";
	protected static string PropCustomIcon = "CustomIcon";

	/// <summary>
	/// Index into list, lightOpacity and lightValue; it must be set before Init registers the
	/// block.
	/// </summary>
	public int blockID;
	/// <summary>
	/// Settings that Init reads as text; Params1 holds an extra value per key, used here only for
	/// CanPickup.
	/// </summary>
	public DynamicProperties Properties;
	public BlockShape shape;
	/// <summary>
	/// Texture setup per texture instance, indexed by a block value's meta, so meta must be below
	/// 16; a slot stays null until a texture is set for it.
	/// </summary>
	private TextureInstance[] textureInstances = new TextureInstance[16];
	/// <summary>
	/// Colour per instance that GetColorForSide falls back to when the atlas has no entry for the
	/// side.
	/// </summary>
	private Color[] instanceColors = new Color[16];
	/// <summary>
	/// Bit set read by the IsCollide properties: 1 sight, 2 movement, 4 bullets, 8 rockets, 16
	/// melee; for example 3 collides with sight and movement only.
	/// </summary>
	public int BlockingType;
	public bool IsSpecial;
	public BlockValue SiblingBlock;
	public BlockTags BlockTag;
	public BlockPlacement PlacementInfo;
	public float LPHardnessScale;
	public float MovementFactor;
	public bool CanPickup;

	/// <summary>How the mesher moves this block's vertices; allowJitter false keeps every vertex it touches in place.</summary>
	public BlockJitter jitter = new BlockJitter();

	public bool allowJitter = true;
	/// <summary>
	/// Item name handed out on pickup instead of the block's own item; set only when CanPickup is
	/// true and Params1 has the key.
	/// </summary>
	public string PickedUpItemValue;
	/// <summary>
	/// Block name whose item replaces the pickup result in OnBlockActivated.
	/// </summary>
	public string PickupAltBlockValue;
	/// <summary>
	/// Read by IsMovementBlocked for a face: 0 lets the shape decide, 1 blocks every face, any
	/// other value blocks none.
	/// </summary>
	public byte MovementBlockedMode;
	public int FuelValue;
	public int Weight;
	public bool CanEntitiesSpawnOn;
	public string IndexName;
	public bool CanDecorateOnSlopes;
	public bool IsTerrainDecoration;
	public int BigDecorationRadius;
	public int SmallDecorationRadius;
	public string DowngradeBlock;
	public string GroupName;
	public string CustomIcon;
	public bool bPlacementWireframe;
	/// <summary>
	/// Drop tables per event, filled by AddDroppedItem and read by DropItemsOnEvent.
	/// </summary>
	protected Dictionary<EnumDropEvent, List<DropEntry>> itemsToDrop = new Dictionary<EnumDropEvent, List<DropEntry>>();
	private bool customFlag;
	/// <summary>
	/// Comma-split names from the PlaceAltBlockValue property; one is picked at random each time
	/// the property is read.
	/// </summary>
	private string[] placeAltBlockNames;
	/// <summary>
	/// Names per texture instance; SetBlockName and GetBlockName index it with the low three bits
	/// of the metadata, and slot 0 holds the default name.
	/// </summary>
	private string[] blockNames = new string[8];
	public MaterialBlock blockMaterial;
	public float StabilityScale;
	/// <summary>
	/// A single shared pickup command; GetBlockActivationCommands returns this same array every
	/// time.
	/// </summary>
	private BlockActivationCommand[] activationCommands = new BlockActivationCommand[]
	{
		new BlockActivationCommand("take", "pickup", false)
	};
	/// <summary>
	/// Scratch list shared by every DropItemsOnEvent call and cleared at the start of each call.
	/// </summary>
	private List<ItemStack> dropItemStacks = new List<ItemStack>();
	/// <summary>
	/// Map colour settings read by Init; the bools record whether a colour was given, since a Color
	/// has no unset value.
	/// </summary>
	private Color MapColor;
	private bool bMapColorSet;
	private Color MapColor2;
	private bool bMapColor2Set;
	private float MapSpecular;
	private Vector2i MapElevMinMax;
	/// <summary>
	/// Starts with a cube shape, the default material and empty properties. Init reads
	/// blockMaterial and shape to set the light opacity, so any change to them must come before
	/// Init.
	/// </summary>
	public Block() {
		shape = new BlockShapeCube();
		shape.Init(this);
		Properties = new DynamicProperties();
		blockMaterial = MaterialBlock.DefaultMaterial;
	}

	/// <summary>
	/// Picks one of the alternative placement names at random, or returns an empty string when none
	/// were given. Each read builds a new Random seeded from the current time, so two reads may
	/// give different names.
	/// </summary>
	public string PlaceAltBlockValue {
		get {
			if (placeAltBlockNames != null && placeAltBlockNames.Length > 0) {
				return placeAltBlockNames[new System.Random(DateTime.UtcNow.GetHashCode()).Next(0, placeAltBlockNames.Length)];
			}
			return string.Empty;
		}
	}

	public bool IsCollideMovement {
		get {
			return (BlockingType & 2) != 0;
		}
	}

	public bool IsCollideSight {
		get {
			return (BlockingType & 1) != 0;
		}
	}

	public bool IsCollideBullets {
		get {
			return (BlockingType & 4) != 0;
		}
	}

	public bool IsCollideRockets {
		get {
			return (BlockingType & 8) != 0;
		}
	}

	public bool IsCollideMelee {
		get {
			return (BlockingType & 16) != 0;
		}
	}

	/// <summary>
	/// Registers this block at blockID, with a warning when a real block already holds that slot,
	/// and reads its Properties into fields. InitStatic must have run first. Missing keys keep
	/// these defaults: CanEntitiesSpawnOn and bPlacementWireframe true, LPHardnessScale 1,
	/// GroupName Miscellaneous and MapElevMinMax zero. bool.Parse, int.Parse and float.Parse throw
	/// on text they cannot read, which stops Init part way through.
	/// </summary>
	public virtual void Init() {
		if (list[blockID] != null && !(list[blockID] is BlockPlaceholder)) {
			Debug.LogWarning("Block " + list[blockID].blockNames[0] + " is overridden");
		}

		// Overwrites any StabilityScale value set before Init.
		StabilityScale = 0.6f;
		list[blockID] = this;
		// Stores the larger opacity; for example, a material opacity of 10 and a shape opacity of
		// 4 store 10.
		lightOpacity[blockID] = Math.Max(this.blockMaterial.LightOpacity, this.shape.LightOpacity);

		// TryParse leaves CanPickup false for text other than true or false.
		bool.TryParse(Properties.Values[PropCanPickup], out CanPickup);
		if (CanPickup && this.Properties.Params1.ContainsKey(PropCanPickup)) {
			this.PickedUpItemValue = this.Properties.Params1[PropCanPickup];
		}

		if (this.Properties.Values.ContainsKey(PropFuelValue)) {
			// TryParse sets FuelValue to 0 on bad text instead of throwing, unlike the Parse calls
			// further down.
			int.TryParse(this.Properties.Values[PropFuelValue], out this.FuelValue);
		}

		if (this.Properties.Values.ContainsKey(PropWeight)) {
			int.TryParse(this.Properties.Values[PropWeight], out this.Weight);
		}

		if (this.Properties.Values.ContainsKey(PropCanEntitiesSpawnOn)) {
			this.CanEntitiesSpawnOn = bool.Parse(this.Properties.Values[PropCanEntitiesSpawnOn]);
		}
		else {
			this.CanEntitiesSpawnOn = true;
		}

		if (this.Properties.Values.ContainsKey(PropPickupAltBlockValue)) {
			this.PickupAltBlockValue = this.Properties.Values[PropPickupAltBlockValue];
		}

		if (this.Properties.Values.ContainsKey(PropPlaceAltBlockValue)) {
			// Split does not trim, so "a, b" yields "a" and " b", and GetBlockValue later matches
			// names exactly.
			this.placeAltBlockNames = this.Properties.Values[PropPlaceAltBlockValue].Split(',');
		}

		if (this.Properties.Values.ContainsKey(PropIndexName)) {
			this.IndexName = this.Properties.Values[PropIndexName];
		}

		if (this.Properties.Values.ContainsKey(PropCanDecorateOnSlopes)) {
			this.CanDecorateOnSlopes = bool.Parse(this.Properties.Values[PropCanDecorateOnSlopes]);
		}

		if (this.Properties.Values.ContainsKey(PropIsTerrainDecoration)) {
			this.IsTerrainDecoration = bool.Parse(this.Properties.Values[PropIsTerrainDecoration]);
		}

		if (this.Properties.Values.ContainsKey(PropBigDecorationRadius)) {
			this.BigDecorationRadius = int.Parse(this.Properties.Values[PropBigDecorationRadius]);
		}

		if (this.Properties.Values.ContainsKey(PropSmallDecorationRadius)) {
			this.SmallDecorationRadius = int.Parse(this.Properties.Values[PropSmallDecorationRadius]);
		}

		if (this.Properties.Values.ContainsKey(PropDowngradeBlock)) {
			this.DowngradeBlock = this.Properties.Values[PropDowngradeBlock];
		}

		this.LPHardnessScale = 1f;
		if (Properties.Values.ContainsKey(PropLPScale)) {
			// float.Parse reads the number with the current culture's decimal separator.
			this.LPHardnessScale = float.Parse(this.Properties.Values[PropLPScale]);
		}

		if (this.Properties.Values.ContainsKey(PropMapColor)) {
			this.MapColor = CommonUtils.ParseColor(this.Properties.Values[PropMapColor]);
			this.bMapColorSet = true;
		}

		if (this.Properties.Values.ContainsKey(PropMapColor2)) {
			this.MapColor2 = CommonUtils.ParseColor(this.Properties.Values[PropMapColor2]);
			this.bMapColor2Set = true;
		}

		if (this.Properties.Values.ContainsKey(PropMapElevMinMax)) {
			this.MapElevMinMax = CommonUtils.ParseVector2i(this.Properties.Values[PropMapElevMinMax]);
		}
		else {
			this.MapElevMinMax = Vector2i.zero;
		}
		if (this.Properties.Values.ContainsKey(PropMapSpecular)) {
			this.MapSpecular = CommonUtils.ParseFloat(this.Properties.Values[PropMapSpecular]);
		}

		if (this.Properties.Values.ContainsKey(PropGroupName)) {
			this.GroupName = this.Properties.Values[PropGroupName];
		}
		else {
			this.GroupName = "Miscellaneous";
		}

		if (this.Properties.Values.ContainsKey(PropCustomIcon)) {
			this.CustomIcon = this.Properties.Values[PropCustomIcon];
		}

		// Unlike the other keys, this one is written as a literal rather than a Prop field.
		if (this.Properties.Values.ContainsKey("PlacementWireframe")) {
			this.bPlacementWireframe = bool.Parse(this.Properties.Values["PlacementWireframe"]);
		}
		else {
			this.bPlacementWireframe = true;
		}
	}

	/// <summary>
	/// Resolves SiblingBlock after every block and item has been registered, which is why this step
	/// is separate from Init. A sibling name that resolves to Air throws; when the key is missing,
	/// SiblingBlock is set to Air.
	/// </summary>
	public virtual void LateInit() {
		if (this.Properties.Values.ContainsKey(PropSiblingBlock)) {
			// The name is looked up through ItemClass.GetItem, so it must resolve there, not only
			// in the block registry.
			this.SiblingBlock = ItemClass.GetItem(this.Properties.Values[PropSiblingBlock]).ToBlockValue();
			if (this.SiblingBlock.Equals(BlockValue.Air)) {
				throw new Exception("Block with name '" + this.Properties.Values[PropSiblingBlock] + "' not found!");
			}

			return;
		}

		this.SiblingBlock = BlockValue.Air;
	}

	/// <summary>
	/// Allocates the registry and both light arrays at MaxBlocks and puts a BlockPlaceholder
	/// carrying its own index in each slot. The arrays are new, so the null test passes for every
	/// slot, and any block registered before this call is dropped.
	/// </summary>
	public static void InitStatic() {
		list = new Block[MaxBlocks];
		lightOpacity = new int[MaxBlocks];
		lightValue = new byte[MaxBlocks];
		for (int i = 0; i < MaxBlocks; i++) {
			if (list[i] == null) {
				list[i] = new BlockPlaceholder();
				list[i].blockID = i;
				lightOpacity[i] = 0;
				lightValue[i] = 0;
			}
		}
	}

	/// <summary>
	/// Calls LateInit on all MaxBlocks slots, placeholders included; it must run after every
	/// block's Init so that sibling names resolve.
	/// </summary>
	public static void LateInitAll() {
		for (int i = 0; i < MaxBlocks; i++) {
			list[i].LateInit();
		}
	}

	/// <summary>
	/// Releases the static arrays; lookups through list, such as GetBlockValue or CanFallBelow,
	/// need InitStatic to run again afterwards.
	/// </summary>
	public static void Cleanup() {
		list = null;
		lightOpacity = null;
		lightValue = null;
	}

	public virtual BlockFace GetInitialFace() {
		return BlockFace.North;
	}

	/// <summary>
	/// Reads by blockID, so the level belongs to the type; the value argument is ignored here and
	/// is there for overrides.
	/// </summary>
	public virtual byte GetLightValue(BlockValue _blockValue) {
		return lightValue[this.blockID];
	}

	/// <summary>
	/// Scales a 0 to 1 fraction to 0 to 15 and truncates: 0.5 gives 7.5, stored as 7, and 1 gives
	/// 15. Returns this so calls can be chained.
	/// </summary>
	public virtual Block SetLightValue(float _lightValueInPercent) {
		lightValue[this.blockID] = (byte)(15f * _lightValueInPercent);
		return this;
	}

	public virtual bool IsLadder() {
		return false;
	}

	/// <summary>
	/// A block without the movement bit never blocks. Otherwise MovementBlockedMode 0 asks the
	/// shape about this face, 1 blocks every face and any other value blocks none.
	/// </summary>
	public virtual bool IsMovementBlocked(BlockValue _blockDef, BlockFace _face) {
		if (!IsCollideMovement) {
			return false;
		}
		if (this.MovementBlockedMode == 0) {
			return this.shape.IsMovementBlocked(_blockDef, _face);
		}
		return this.MovementBlockedMode == 1;
	}

	/// <summary>
	/// Drops Top and Bottom first. If no side is left, it checks BlockFace.None; otherwise it
	/// returns true only when every requested side blocks, reading faces 2 to 5 with flag bit i
	/// standing for face i. One open side gives false.
	/// </summary>
	public bool IsMovementBlocked(BlockValue _blockDef, BlockFaceFlag _sides) {
		_sides = (_sides & ~(BlockFaceFlag.Top | BlockFaceFlag.Bottom));
		if (_sides == BlockFaceFlag.None) {
			return this.IsMovementBlocked(_blockDef, BlockFace.None);
		}
		for (int i = 2; i <= 5; i++) {
			BlockFaceFlag blockFaceFlag = (BlockFaceFlag)(1 << i);
			if ((blockFaceFlag & _sides) != BlockFaceFlag.None && !this.IsMovementBlocked(_blockDef, (BlockFace)i)) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Applies the same every-side rule to the sides that BlockFaceFlags.FrontSidesFromPosition
	/// gives for the entity's position relative to the block.
	/// </summary>
	public bool IsMovementBlocked(Vector3i _blockPos, BlockValue _blockDef, Vector3 _entityPos) {
		BlockFaceFlag blockFaceFlag = BlockFaceFlags.FrontSidesFromPosition(_blockPos, _entityPos);
		if (blockFaceFlag == BlockFaceFlag.None) {
			return this.IsMovementBlocked(_blockDef, BlockFace.None);
		}
		for (int i = 2; i <= 5; i++) {
			BlockFaceFlag blockFaceFlag2 = (BlockFaceFlag)(1 << i);
			if ((blockFaceFlag2 & blockFaceFlag) != BlockFaceFlag.None && !this.IsMovementBlocked(_blockDef, (BlockFace)i)) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Any-side version: returns true as soon as one facing side blocks. For two facing sides where
	/// only one blocks, this gives true while the every-side overload gives false.
	/// </summary>
	public bool IsMovementBlockedAny(Vector3i _blockPos, BlockValue _blockDef, Vector3 _entityPos) {
		BlockFaceFlag blockFaceFlag = BlockFaceFlags.FrontSidesFromPosition(_blockPos, _entityPos);
		if (blockFaceFlag == BlockFaceFlag.None) {
			return this.IsMovementBlocked(_blockDef, BlockFace.None);
		}
		for (int i = 2; i <= 5; i++) {
			BlockFaceFlag blockFaceFlag2 = (BlockFaceFlag)(1 << i);
			if ((blockFaceFlag2 & blockFaceFlag) != BlockFaceFlag.None && this.IsMovementBlocked(_blockDef, (BlockFace)i)) {
				return true;
			}
		}
		return false;
	}

	public virtual BlockFaceFlag JumpFaces(BlockValue blockDef, float stepHeight) {
		return this.shape.JumpFaces(blockDef, stepHeight);
	}

	public virtual Vector3 StepMoveOffsetFromCenter(BlockValue blockDef, BlockFace stepFace, BlockFace otherFace, float stepHeight) {
		return this.shape.StepMoveOffsetFromCenter(blockDef, stepFace, otherFace, stepHeight);
	}

	/// <summary>
	/// A block without the movement bit gives a step height of 0.
	/// </summary>
	public virtual float GetStepHeight(BlockValue blockDef, BlockFace stepFace) {
		if (!IsCollideMovement) {
			return 0f;
		}
		return this.shape.GetStepHeight(blockDef, stepFace);
	}

	/// <summary>
	/// -1 means no side has been read yet. The first selected side sets the height and later sides
	/// take the minimum, so selected sides of 0.5 and 1 give 0.5. If none of faces 2 to 5 is
	/// selected, the final Max returns 0.
	/// </summary>
	public float MinStepHeight(BlockValue blockDef, BlockFaceFlag stepSides) {
		float height = -1f;
		for (int i = 2; i <= 5; i++) {
			BlockFaceFlag blockFaceFlag = (BlockFaceFlag)(1 << i);
			if ((blockFaceFlag & stepSides) != BlockFaceFlag.None) {
				if (height < 0f) {
					height = this.GetStepHeight(blockDef, (BlockFace)i);
				}
				else {
					height = Math.Min(height, this.GetStepHeight(blockDef, (BlockFace)i));
				}
			}
		}
		return Math.Max(height, 0f);
	}

	/// <summary>
	/// Same walk but keeps the maximum: heights of 0.5 and 1 give 1, and no selected side gives 0.
	/// </summary>
	public float MaxStepHeight(BlockValue blockDef, BlockFaceFlag stepSides) {
		float height = -1f;
		for (int i = 2; i <= 5; i++) {
			BlockFaceFlag blockFaceFlag = (BlockFaceFlag)(1 << i);
			if ((blockFaceFlag & stepSides) != BlockFaceFlag.None) {
				if (height < 0f) {
					height = this.GetStepHeight(blockDef, (BlockFace)i);
				}
				else {
					height = Math.Max(height, this.GetStepHeight(blockDef, (BlockFace)i));
				}
			}
		}
		return Math.Max(height, 0f);
	}

	/// <summary>
	/// Uses the block sides that face the entity, as found by FrontSidesFromPosition.
	/// </summary>
	public float MinStepHeight(Vector3i blockPos, BlockValue blockDef, Vector3 entityPos) {
		BlockFaceFlag side = BlockFaceFlags.FrontSidesFromPosition(blockPos, entityPos);
		return this.MinStepHeight(blockDef, side);
	}

	public float MaxStepHeight(Vector3i blockPos, BlockValue blockDef, Vector3 entityPos) {
		BlockFaceFlag side = BlockFaceFlags.FrontSidesFromPosition(blockPos, entityPos);
		return this.MaxStepHeight(blockDef, side);
	}

	/// <summary>
	/// The material's MaxDamage times the BlockDurabilityModifier game stat; for example, 100 with
	/// a modifier of 2 gives 200.
	/// </summary>
	public virtual float GetHardness() {
		return this.blockMaterial.MaxDamage * GameStats.GetFloat(EnumGameStats.BlockDurabilityModifier);
	}

	/// <summary>
	/// Returns this so the call can be chained with the other setters.
	/// </summary>
	public Block SetCustomFlag(bool _b) {
		customFlag = _b;
		return this;
	}

	public bool GetCustomFlag() {
		return customFlag;
	}

	/// <summary>
	/// Places the tile by the first vertex only, or by the origin when the array is null.
	/// </summary>
	public virtual Rect getUVRectFromSideAndMetadata(int _meshIndex, BlockFace _side, Vector3[] _vertices, BlockValue _blockValue) {
		return this.getUVRectFromSideAndMetadata(_meshIndex, _side, (_vertices != null) ? _vertices[0] : Vector3.zero, _blockValue);
	}

	/// <summary>
	/// Finds the atlas entry for this side's texture. When that texture spans several blocks, it
	/// picks the sub-rectangle for the cell that holds the vertex. The offset on each axis is
	/// PositiveMod of a vertex coordinate by blockW or blockH, times the tile size. North, West and
	/// Bottom mirror the horizontal offset: with blockW 2, offset 0 starts at uv.x plus one width
	/// and offset 1 starts at uv.x.
	/// </summary>
	public virtual Rect getUVRectFromSideAndMetadata(int _meshIndex, BlockFace _side, Vector3 _vertex, BlockValue _blockValue) {
		int index = this.GetSideTextureId(_blockValue, _side);
		// A missing texture (-1) or an index past the atlas end gives the empty rect.
		if (index == -1 || index >= MeshDescription.meshes[_meshIndex].textureAtlas.uvMapping.Length) {
			return UVRectTiling.Empty.uv;
		}

		UVRectTiling uvrectTiling = MeshDescription.meshes[_meshIndex].textureAtlas.uvMapping[index];
		// A 1 by 1 tile needs no offset.
		if (uvrectTiling.blockW == 1 && uvrectTiling.blockH == 1) {
			return uvrectTiling.uv;
		}
		float x = _vertex.x;
		float y = _vertex.y;
		float z = _vertex.z;
		// North and South tile along x and West and East along z, with y as the vertical axis; Top
		// and Bottom use x and z.
		switch (_side) {
			case BlockFace.North:
				return new Rect(uvrectTiling.uv.x + uvrectTiling.uv.width * (uvrectTiling.blockW - 1) - CommonUtils.PositiveMod(x, uvrectTiling.blockW) * uvrectTiling.uv.width, uvrectTiling.uv.y + CommonUtils.PositiveMod(y, uvrectTiling.blockH) * uvrectTiling.uv.height, uvrectTiling.uv.width, uvrectTiling.uv.height);
			case BlockFace.South:
				return new Rect(uvrectTiling.uv.x + CommonUtils.PositiveMod(x, uvrectTiling.blockW) * uvrectTiling.uv.width, uvrectTiling.uv.y + CommonUtils.PositiveMod(y, uvrectTiling.blockH) * uvrectTiling.uv.height, uvrectTiling.uv.width, uvrectTiling.uv.height);
			case BlockFace.West:
				return new Rect(uvrectTiling.uv.x + uvrectTiling.uv.width * (uvrectTiling.blockW - 1) - CommonUtils.PositiveMod(z, uvrectTiling.blockW) * uvrectTiling.uv.width, uvrectTiling.uv.y + CommonUtils.PositiveMod(y, uvrectTiling.blockH) * uvrectTiling.uv.height, uvrectTiling.uv.width, uvrectTiling.uv.height);
			case BlockFace.East:
				return new Rect(uvrectTiling.uv.x + CommonUtils.PositiveMod(z, uvrectTiling.blockW) * uvrectTiling.uv.width, uvrectTiling.uv.y + CommonUtils.PositiveMod(y, uvrectTiling.blockH) * uvrectTiling.uv.height, uvrectTiling.uv.width, uvrectTiling.uv.height);
			case BlockFace.Top:
				return new Rect(uvrectTiling.uv.x + CommonUtils.PositiveMod(x, uvrectTiling.blockW) * uvrectTiling.uv.width, uvrectTiling.uv.y + CommonUtils.PositiveMod(z, uvrectTiling.blockH) * uvrectTiling.uv.height, uvrectTiling.uv.width, uvrectTiling.uv.height);
			case BlockFace.Bottom:
				return new Rect(uvrectTiling.uv.x + uvrectTiling.uv.width * (uvrectTiling.blockW - 1) - CommonUtils.PositiveMod(x, uvrectTiling.blockW) * uvrectTiling.uv.width, uvrectTiling.uv.y + CommonUtils.PositiveMod(z, uvrectTiling.blockH) * uvrectTiling.uv.height, uvrectTiling.uv.width, uvrectTiling.uv.height);
		}
		// Any face outside these six, such as None, gets a zero-sized rect.
		return new Rect(0f, 0f, 0f, 0f);
	}

	/// <summary>
	/// Same atlas lookup as above, but the tiling axis follows the rotation value instead of the
	/// face.
	/// </summary>
	public virtual Rect getUVRectFromRotation(int _meshIndex, BlockFace _side, int _rotation, Vector3 _vertex, BlockValue _blockValue) {
		int index = this.GetSideTextureId(_blockValue, _side);
		if (index == -1 || index >= MeshDescription.meshes[_meshIndex].textureAtlas.uvMapping.Length) {
			return UVRectTiling.Empty.uv;
		}

		UVRectTiling uvrectTiling = MeshDescription.meshes[_meshIndex].textureAtlas.uvMapping[index];
		if (uvrectTiling.blockW == 1 && uvrectTiling.blockH == 1) {
			return uvrectTiling.uv;
		}
		float x = _vertex.x;
		float y = _vertex.y;
		float z = _vertex.z;
		switch (_rotation) {
			// Rotations 1, 3, 7, 9 and 11 tile along x, mirrored.
			case 1:
			case 3:
			case 7:
			case 9:
			case 11:
				return new Rect(uvrectTiling.uv.x + uvrectTiling.uv.width * (uvrectTiling.blockW - 1) - CommonUtils.PositiveMod(x, uvrectTiling.blockW) * uvrectTiling.uv.width, uvrectTiling.uv.y + CommonUtils.PositiveMod(y, uvrectTiling.blockH) * uvrectTiling.uv.height, uvrectTiling.uv.width, uvrectTiling.uv.height);
			// Rotations 2, 6 and 10 tile along z, mirrored.
			case 2:
			case 6:
			case 10:
				return new Rect(uvrectTiling.uv.x + uvrectTiling.uv.width * (uvrectTiling.blockW - 1) - CommonUtils.PositiveMod(z, uvrectTiling.blockW) * uvrectTiling.uv.width, uvrectTiling.uv.y + CommonUtils.PositiveMod(y, uvrectTiling.blockH) * uvrectTiling.uv.height, uvrectTiling.uv.width, uvrectTiling.uv.height);
			// All other rotations, 0 included, tile along z without mirroring.
			default:
				return new Rect(uvrectTiling.uv.x + CommonUtils.PositiveMod(z, uvrectTiling.blockW) * uvrectTiling.uv.width, uvrectTiling.uv.y + CommonUtils.PositiveMod(y, uvrectTiling.blockH) * uvrectTiling.uv.height, uvrectTiling.uv.width, uvrectTiling.uv.height);
		}
	}

	/// <summary>
	/// Collects this block's collision boxes and appends to _aabbList, without clearing it, those
	/// that intersect _aabb. The boxes pass through a static list that is cleared on each call, so
	/// calls must not overlap.
	/// </summary>
	public virtual void GetCollidingAABB(BlockValue _blockValue, int _x, int _y, int _z, float _distortedAddY, Bounds _aabb, List<Bounds> _aabbList) {
		staticList_IntersectRayWithBlockList.Clear();
		this.GetCollisionAABB(_blockValue, _x, _y, _z, _distortedAddY, staticList_IntersectRayWithBlockList);
		for (int i = 0; i < staticList_IntersectRayWithBlockList.Count; i++) {
			Bounds bounds = staticList_IntersectRayWithBlockList[i];
			if (_aabb.Intersects(bounds)) {
				_aabbList.Add(bounds);
			}
		}
	}

	protected static List<Bounds> staticList_IntersectRayWithBlockList = new List<Bounds>();

	/// <summary>
	/// Bounds is a struct, so each copy is moved to the block's position without changing the
	/// shape's array. Only max is raised by _distortedAddY, so the bottom stays put and the top
	/// grows: a max.y of 1 plus 0.25 ends at 1.25.
	/// </summary>
	public virtual void GetCollisionAABB(BlockValue _blockValue, int _x, int _y, int _z, float _distortedAddY, List<Bounds> _result) {
		Vector3 raise = new Vector3(0f, _distortedAddY, 0f);
		Bounds[] bounds = this.shape.GetBounds(_blockValue);
		for (int i = 0; i < bounds.Length; i++) {
			Bounds item = bounds[i];
			item.center += new Vector3(_x, _y, _z);
			item.max += raise;
			_result.Add(item);
		}
	}

	/// <summary>
	/// Returns the shape's bounds as they are, without shifting them by _blockPos.
	/// </summary>
	public virtual IList<Bounds> GetClipBounds(BlockValue _blockValue, Vector3 _blockPos) {
		return this.shape.GetBounds(_blockValue);
	}

	public virtual void OnBlockLoaded(WorldBase _world, Vector3i _blockPos, BlockValue _blockValue) { }

	public virtual void UpdateTick(WorldBase _world, int _x, int _y, int _z, BlockValue _blockValue) { }

	public virtual void OnNeighborBlockChange(WorldBase world, Vector3i _myBlockPos, BlockValue _newNeighborBlockValue, BlockValue _oldNeighborBlockValue, Vector3i _blockPosThatChanged) { }

	/// <summary>
	/// A block can fall when the cell below has type 0 or holds a liquid material. This reads list,
	/// so the registry must exist.
	/// </summary>
	public static bool CanFallBelow(WorldBase _world, int _x, int _y, int _z) {
		int type = _world.GetBlock(_x, _y - 1, _z).type;
		if (type == 0) {
			return true;
		}

		MaterialBlock material = list[type].blockMaterial;
		if (material.IsLiquid) {
			return true;
		}

		return false;
	}

	public virtual int GetTickRate() {
		return 10;
	}

	/// <summary>
	/// The add, remove and value-change hooks pass straight to the shape; an override that skips
	/// the base call also skips the shape's handling.
	/// </summary>
	public virtual void OnBlockAdded(WorldBase _world, Chunk _chunk, int _x, int _y, int _z, BlockValue _blockValue) {
		shape.OnBlockAdded(_world, _chunk, _x, _y, _z, _blockValue);
	}

	public virtual void OnBlockRemoved(WorldBase _world, Chunk _chunk, int _x, int _y, int _z, BlockValue _blockValue) {
		shape.OnBlockRemoved(_world, _chunk, _x, _y, _z, _blockValue);
	}

	public virtual void OnBlockValueChanged(WorldBase _world, int _x, int _y, int _z, BlockValue _oldBlockValue, BlockValue _newBlockValue) {
		shape.OnBlockValueChanged(_world, _x, _y, _z, _oldBlockValue, _newBlockValue);
	}

	/// <summary>
	/// Adds damage, then either stores it or destroys the block. Damage of zero or less changes
	/// nothing and returns the current damage. Below Constants.MaxBlockDamage the sum is cast to a
	/// byte, so fractions are cut off and the world is written only when the byte changes: 100 plus
	/// 0.4 stays 100 and sends nothing.
	/// </summary>
	public virtual int DamageBlock(WorldBase _world, Vector3i _blockPos, BlockValue _blockValue, float _damagePoints, int _entityId) {
		if (_damagePoints <= 0f) {
			return _blockValue.damage;
		}

		float damage = _blockValue.damage;
		damage += _damagePoints;
		if (damage < Constants.MaxBlockDamage) {
			if (_blockValue.damage != (byte)damage) {
				_blockValue.damage = (byte)damage;
				_world.SetBlockRPC(_blockPos, _blockValue);
			}
			return _blockValue.damage;
		}

		// Destruction runs in this order: the destroy hook, replacement by DowngradeBlock or Air,
		// particles, then the Destroy drops outside the editor. Particles and drops use the old
		// _blockValue passed in.
		this.OnBlockDestroyedBy(_world, _blockPos, _blockValue, _entityId);
		if (DowngradeBlock != null) {
			// meta2 and rotation are carried over so the downgraded block keeps its orientation;
			// an unknown name makes GetBlockValue return Air.
			BlockValue blockValue = GetBlockValue(this.DowngradeBlock);
			blockValue.meta2 = _blockValue.meta2;
			blockValue.rotation = _blockValue.rotation;
			_world.SetBlockRPC(_blockPos, blockValue);
		}
		else {
			_world.SetBlockRPC(_blockPos, BlockValue.Air);
		}
		this.SpawnDestroyParticleEffect(_world, _blockValue, _blockPos, _world.GetLightBrightness(_blockPos), this.GetColorForSide(_blockValue, BlockFace.Top), _entityId);
		if (!_world.IsEditor()) {
			// Drops go through the registry entry for the value's type; passing true makes a block
			// with no Destroy table drop itself.
			list[_blockValue.type].DropItemsOnEvent(_world, _blockValue, EnumDropEvent.Destroy, 1f, World.blockToTransformPos(_blockPos), new Vector3(0.5f, 0f, 0.5f), 0f, _entityId, true);
		}

		// Returns 0 after a downgrade because the fresh BlockValue carries no damage; otherwise it
		// returns MaxBlockDamage.
		if (this.DowngradeBlock != null) {
			return 0;
		}
		return (int)Constants.MaxBlockDamage;
	}

	/// <summary>
	/// Appends to the event's list and creates the list on first use; each entry is rolled on its
	/// own when drops happen.
	/// </summary>
	public void AddDroppedItem(EnumDropEvent _eEvent, string _name, int _minCount, int _maxCount, float _prob) {
		List<DropEntry> list = this.itemsToDrop.ContainsKey(_eEvent) ? this.itemsToDrop[_eEvent] : null;
		if (list == null) {
			list = new List<DropEntry>();
			this.itemsToDrop[_eEvent] = list;
		}
		list.Add(new DropEntry(_name, _minCount, _maxCount, _prob));
	}

	public bool HasItemsToDropForEvent(EnumDropEvent _eEvent) {
		return this.itemsToDrop.ContainsKey(_eEvent);
	}

	/// <summary>
	/// Builds the drop stacks first, then rolls _overallProb once per stack and spawns each stack
	/// that passes through the game manager. If the event has no table, the block's own item drops
	/// once, but only when _bGetSameItemIfNoneFound is set.
	/// </summary>
	public void DropItemsOnEvent(WorldBase _world, BlockValue _blockValue, EnumDropEvent _eEvent, float _overallProb, Vector3 _dropPos, Vector3 _randomPosAdd, float _lifetime, int _entityId, bool _bGetSameItemIfNoneFound) {
		this.dropItemStacks.Clear();
		List<DropEntry> list;
		if (!this.itemsToDrop.TryGetValue(_eEvent, out list)) {
			if (_bGetSameItemIfNoneFound) {
				ItemValue itemValue = _blockValue.ToItemValue();
				this.dropItemStacks.Add(new ItemStack(itemValue, 1));
			}
		}
		else {
			foreach (DropEntry entry in list) {
				// Unity's integer Random.Range leaves out its upper bound, so the +1 makes
				// maxCount inclusive: min 1 and max 3 give 1, 2 or 3. A count of 0 or less drops
				// nothing for that entry.
				int i = UnityEngine.Random.Range(entry.minCount, entry.maxCount + 1);
				if (i > 0) {
					// "*" stands for the block's own item; other names go through
					// ItemClass.GetItem, and any result equal to ItemValue.None is skipped.
					ItemValue itemValue = entry.name.Equals("*") ? _blockValue.ToItemValue() : ItemClass.GetItem(entry.name);
					// prob is the chance to drop: 0.25 passes when the roll comes out below 0.25.
					if (!itemValue.Equals(ItemValue.None) && entry.prob > UnityEngine.Random.value) {
						this.dropItemStacks.Add(new ItemStack(itemValue, i));
					}
				}
			}
		}
		for (int j = 0; j < this.dropItemStacks.Count; j++) {
			// A value of 0.999 or more skips the roll, so a probability of 1 always drops.
			if (_overallProb >= 0.999f || UnityEngine.Random.value < _overallProb) {
				// A lifetime of 0.001 or less falls back to the item class's own drop lifetime.
				_world.GetGameManager().DropEntityItemServer((int)this.dropItemStacks[j].itemValue.rawData, this.dropItemStacks[j].count, _dropPos, Vector3.zero, _randomPosAdd, (_lifetime > 0.001f) ? _lifetime : ItemClass.list[this.dropItemStacks[j].itemValue.type].GetLifetimeOnDrop(), _entityId);
			}
		}
	}

	public float GetResistance() {
		return blockMaterial.Resistance;
	}

	public virtual void OnBlockDestroyedByExplosion(WorldBase _world, Vector3i _pos, BlockValue _blockValue, int _playerThatStartedExpl) { }

	public virtual void OnBlockStartsToFall(WorldBase _world, Vector3i _blockPos, BlockValue _blockValue) { }

	/// <summary>
	/// By default the side is ignored and only the target cell is checked.
	/// </summary>
	public virtual bool CanPlaceBlockOnSide(WorldBase _world, Vector3i _blockPos, BlockFace _side, BlockValue _blockValue) {
		return this.CanPlaceBlockAt(_world, _blockPos, _blockValue);
	}

	/// <summary>
	/// Placement is allowed into a cell of type 0 or one holding a plant or liquid material.
	/// </summary>
	public virtual bool CanPlaceBlockAt(WorldBase _world, Vector3i _blockPos, BlockValue _blockValue) {
		int type = _world.GetBlock(_blockPos).type;
		return type == 0 || list[type].blockMaterial.IsPlant || list[type].blockMaterial.IsLiquid;
	}

	/// <summary>
	/// Runs only on a non-remote world with physics on. If the cell's stability is below a tenth of
	/// the entity's weight and CanFallBelow allows it, the block starts to fall. For weight 80 the
	/// limit is 8, so stability 5 falls.
	/// </summary>
	public virtual void OnEntityWalking(WorldBase _world, int _x, int _y, int _z, BlockValue _blockValue, Entity entity) {
		if (!_world.IsRemote()) {
			if (GameManager.bPhysicsActive) {
				byte stability = _world.GetStability(_x, _y, _z);
				if (stability < entity.GetWeight() / 10f) {
					if (CanFallBelow(_world, _x, _y, _z)) {
						_world.AddFallingBlock(_x, _y, _z, true);
					}
				}
			}
		}
	}

	/// <summary>
	/// With no alternative names the given value is placed. Otherwise a random name is resolved,
	/// and a name that matches no block yields Air.
	/// </summary>
	public virtual BlockValue OnBlockPlaced(WorldBase _world, Vector3i _blockPos, BlockValue _blockValue, EntityAlive _ea) {
		string placeAltBlockValue = this.PlaceAltBlockValue;
		return placeAltBlockValue.IsEmpty<char>() ? _blockValue : GetBlockValue(placeAltBlockValue);
	}

	public virtual void PlaceBlock(WorldBase _world, Vector3i _blockPos, BlockValue _blockValue, EntityAlive _ea) { }

	public virtual void OnBlockDestroyedBy(WorldBase _world, Vector3i _blockPos, BlockValue _blockValue, int _entityId) { }

	/// <summary>
	/// Builds a one-item stack from PickedUpItemValue or from the block's own item;
	/// PickupAltBlockValue, when set, replaces it with that block's item. When the transfer into
	/// bag and belt returns true, both grids refresh, the block becomes Air, and whatever is still
	/// in the stack after the transfer drops at the player.
	/// </summary>
	public virtual bool OnBlockActivated(WorldBase _world, Vector3i _blockPos, int _cIdx, BlockValue _blockValue, EntityAlive _player) {
		if (!this.CanPickup) {
			return false;
		}

		ItemStack itemStack = new ItemStack((this.PickedUpItemValue == null) ? _blockValue.ToItemValue() : ItemClass.GetItem(this.PickedUpItemValue), 1);
		itemStack = ((this.PickupAltBlockValue == null) ? itemStack : new ItemStack(GetBlockValue(this.PickupAltBlockValue).ToItemValue(), 1));
		if (NGuiInvGrid.TransferItemStackToBagAndBeltNoUpdate(NGuiInvGridCrafting.Instance.uiBag, NGuiInvGridCrafting.Instance.uiQuickAccess, ref itemStack, null, null)) {
			NGuiInvGridCrafting.Instance.uiBag.UpdateContent();
			NGuiInvGridCrafting.Instance.uiQuickAccess.UpdateContent();
			_player.PlayOneShot("item_pickup");
			_world.SetBlockRPC(_blockPos, BlockValue.Air);
			if (!itemStack.IsEmpty()) {
				_world.GetGameManager().DropEntityItemServer((int)itemStack.itemValue.rawData, itemStack.count, _player.GetPosition(), Vector3.zero, new Vector3(0.5f, 0f, 0.5f), Constants.ItemDropLifetime, _player.entityId);
				_player.PlayOneShot("itemdropped");
			}
			return true;
		}
		return false;
	}

	public virtual bool OnEntityCollidedWithBlock(WorldBase _world, int _x, int _y, int _z, BlockValue _blockValue, Entity entity) {
		return false;
	}

	public virtual bool IsBlockValid(WorldBase _world, int _x, int _y, int _z, BlockValue _blockValue) {
		return true;
	}

	/// <summary>
	/// Writes slot 0, the default name.
	/// </summary>
	public Block SetBlockName(string _blockName) {
		this.SetBlockName(0, _blockName);
		return this;
	}

	/// <summary>
	/// Only the low three bits pick the slot, so metadata 9 writes slot 1.
	/// </summary>
	public Block SetBlockName(byte _metadata, string _blockName) {
		this.blockNames[_metadata & 7] = _blockName;
		return this;
	}

	public string GetBlockName() {
		return this.blockNames[0];
	}

	public virtual string GetBlockName(byte _textureInstance) {
		return this.blockNames[_textureInstance & 7];
	}

	/// <summary>
	/// _instance must be 0 to 15, the size of the colour array.
	/// </summary>
	public void SetColorForInstance(int _instance, Color _color) {
		this.instanceColors[_instance] = _color;
	}

	public Color GetColorForInstance(int _instance) {
		return this.instanceColors[_instance];
	}

	/// <summary>
	/// Creates the instance slot on first use; this overload and the per-side one share that slot.
	/// </summary>
	public void SetTextureForInstance(int _instance, int _textureId) {
		if (this.textureInstances[_instance] == null) {
			this.textureInstances[_instance] = new TextureInstance();
		}
		this.textureInstances[_instance].SetTextureId(_textureId);
	}

	public void SetSideTextureForInstance(int _instance, BlockFace _side, int _textureId) {
		if (this.textureInstances[_instance] == null) {
			this.textureInstances[_instance] = new TextureInstance();
		}
		this.textureInstances[_instance].SetTextureId(_side, _textureId);
	}

	/// <summary>
	/// Picks the texture instance by meta; -1 means nothing was set, and callers treat it as no
	/// texture.
	/// </summary>
	public int GetSideTextureId(BlockValue _blockValue, BlockFace _side) {
		TextureInstance textureInstance = this.textureInstances[_blockValue.meta];
		if (textureInstance != null) {
			return textureInstance.GetTextureId(_blockValue, _side);
		}
		return -1;
	}

	/// <summary>
	/// Uses the material of this side's atlas entry first and falls back to the material of the
	/// value's registered type.
	/// </summary>
	public MaterialBlock GetMaterialForSide(BlockValue _blockValue, BlockFace _side) {
		MaterialBlock result = null;
		int textureId = this.GetSideTextureId(_blockValue, _side);
		if (textureId != -1 && MeshDescription.meshes[this.shape.MeshIndex].textureAtlas.uvMapping.Length > textureId) {
			result = MeshDescription.meshes[this.shape.MeshIndex].textureAtlas.uvMapping[textureId].material;
		}
		if (result == null) {
			result = list[_blockValue.type].blockMaterial;
		}

		return result;
	}

	/// <summary>
	/// Returns the particle category first, then the surface category, otherwise null.
	/// </summary>
	public string GetParticleForSide(BlockValue _blockValue, BlockFace _side) {
		MaterialBlock material = GetMaterialForSide(_blockValue, _side);
		if (material != null && material.ParticleCategory != null) {
			return material.ParticleCategory;
		}
		if (material != null && material.SurfaceCategory != null) {
			return material.SurfaceCategory;
		}
		return null;
	}

	/// <summary>
	/// Checks the block's own material in turn: destroy category, then particle category, then
	/// surface category, otherwise null.
	/// </summary>
	public string GetDestroyParticle(BlockValue _blockValue) {
		if (this.blockMaterial.ParticleDestroyCategory != null) {
			return this.blockMaterial.ParticleDestroyCategory;
		}
		if (this.blockMaterial.ParticleCategory != null) {
			return this.blockMaterial.ParticleCategory;
		}
		if (this.blockMaterial.SurfaceCategory != null) {
			return this.blockMaterial.SurfaceCategory;
		}
		return null;
	}

	/// <summary>
	/// Uses the atlas colour of the registered type's side texture first. Otherwise it returns this
	/// block's colour for the meta unless that colour equals black, and gray in the end.
	/// </summary>
	public Color GetColorForSide(BlockValue _blockValue, BlockFace _side) {
		Block blockForBlockValue = list[_blockValue.type];
		TextureAtlas atlas = MeshDescription.meshes[blockForBlockValue.shape.MeshIndex].textureAtlas;
		int textureId = blockForBlockValue.GetSideTextureId(_blockValue, _side);
		if (textureId != -1 && atlas.uvMapping.Length > textureId) {
			return atlas.uvMapping[textureId].color;
		}
		if (this.instanceColors[_blockValue.meta] != Color.black) {
			return this.instanceColors[_blockValue.meta];
		}
		return Color.gray;
	}

	/// <summary>
	/// Without Map.Color, samples the Top face when the normal's z exceeds 0.9 and the South face
	/// otherwise. With Map.Color2 and a non-empty elevation range, the colour is blended by height:
	/// a range of 10 to 50 at y 30 gives t 0.5 and lowers the specular by 0.25. Color.Lerp clamps
	/// t, but the specular keeps falling until it reaches 0.
	/// </summary>
	public Color GetMapColor(BlockValue _blockValue, Vector3 _normal, int _yPos) {
		Color color;
		if (!this.bMapColorSet) {
			color = this.GetColorForSide(_blockValue, (_normal.z > 0.9f) ? BlockFace.Top : BlockFace.South);
		}
		else {
			color = this.MapColor;
		}
		float a = this.MapSpecular;
		if (this.bMapColor2Set && this.MapElevMinMax.y != this.MapElevMinMax.x) {
			float t = (float)CommonUtils.MaxInt(_yPos - this.MapElevMinMax.x, 0) / (float)(this.MapElevMinMax.y - this.MapElevMinMax.x);
			color = Color.Lerp(this.MapColor, this.MapColor2, t);
			a = CommonUtils.MaxFloat(a - t * 0.5f, 0f);
		}

		// Non-liquids are scaled by the normal's y: 1 scales by 1.4 and -1 by 0.6, then
		// CommonUtils.Saturate is applied.
		if (!this.blockMaterial.IsLiquid) {
			color = CommonUtils.Saturate(color * (1f + _normal.y * 0.5f * 0.8f));
		}

		// Alpha carries the specular value, not transparency.
		color.a = a;
		return color;
	}

	/// <summary>
	/// Makes two passes over blockNames, first counting and then filling, and returns the slots
	/// that have a name: names in slots 0 and 3 give {0, 3}.
	/// </summary>
	public virtual byte[] GetUsedInstanceIndices() {
		int count = 0;
		foreach (string name in this.blockNames) {
			if (name != null) {
				count++;
			}
		}
		byte[] indices = new byte[count];
		count = 0;
		for (byte instance = 0; instance < this.blockNames.Length; instance += 1) {
			if (this.blockNames[instance] != null) {
				indices[count++] = instance;
			}
		}

		return indices;
	}

	/// <summary>
	/// The range is checked first, so any int can be passed.
	/// </summary>
	public bool HasInstance(int _texInst) {
		return _texInst >= 0 && _texInst < this.blockNames.Length && this.blockNames[_texInst] != null;
	}

	public static bool IsNotAir(BlockValue _blockValue) {
		return !_blockValue.Equals(BlockValue.Air);
	}

	public virtual bool HasSpecialBehavior() {
		return false;
	}

	public bool HasTag(BlockTags _tag) {
		return this.BlockTag == _tag;
	}

	/// <summary>
	/// The {0} placeholder is left in the text for the caller to fill.
	/// </summary>
	public virtual string GetActivationText(WorldBase _world, BlockValue _blockValue, Vector3i _blockPos, EntityAlive _entityFocusing) {
		if (!CanPickup) {
			return null;
		}
		return "Press <{0}> to pick up";
	}

	/// <summary>
	/// Spawns only when a destroy particle exists and the top side's material has a surface
	/// category. The effect is named blockdestroy_ plus that particle, sits half a block above the
	/// block's transform position, and is passed the block's surface category with "destroy"
	/// appended.
	/// </summary>
	public virtual void SpawnDestroyParticleEffect(WorldBase _world, BlockValue _blockValue, Vector3i _blockPos, float _lightValue, Color _color, int _entityIdThatCaused) {
		MaterialBlock material = GetMaterialForSide(_blockValue, BlockFace.Top);
		string fx = GetDestroyParticle(_blockValue);
		if (fx != null && material.SurfaceCategory != null) {
			_world.GetGameManager().SpawnParticleEffect(new ParticleEffect("blockdestroy_" + fx, World.blockToTransformPos(_blockPos) + new Vector3(0f, 0.5f, 0f), _lightValue, _color, blockMaterial.SurfaceCategory + "destroy", null, true), false, _entityIdThatCaused);
		}
	}

	/// <summary>
	/// Searches every registered block and its eight name slots in order, skipping placeholders;
	/// the first match gives the type, and its slot becomes the meta. Air means no match, which
	/// callers such as LateInit and GetBlockValueFromProperty turn into an exception.
	/// </summary>
	public static BlockValue GetBlockValue(string _blockName) {
		for (int i = 0; i < Block.list.Length; i++) {
			if (Block.list[i] != null && !(Block.list[i] is BlockPlaceholder)) {
				for (int j = 0; j < Block.list[i].blockNames.Length; j++) {
					if (Block.list[i].blockNames[j] != null && Block.list[i].blockNames[j].Equals(_blockName)) {
						return new BlockValue {
							type = i,
							meta = ((byte)j)
						};
					}
				}
			}
		}

		return BlockValue.Air;
	}

	/// <summary>
	/// Resolves a block named by a property and throws if the property is missing or names no
	/// block.
	/// </summary>
	public BlockValue GetBlockValueFromProperty(string _propValue) {
		BlockValue blockValue = BlockValue.Air;
		if (!this.Properties.Values.ContainsKey(_propValue)) {
			throw new Exception("You need to specify a property with name '" + _propValue + "' for the block id " + this.blockID);
		}
		blockValue = GetBlockValue(this.Properties.Values[_propValue]);
		if (blockValue.Equals(BlockValue.Air)) {
			throw new Exception("Block with name '" + this.Properties.Values[_propValue] + "' not found!");
		}
		return blockValue;
	}

	public virtual bool IsSelectable() {
		return true;
	}

	/// <summary>
	/// Enables and returns the shared pickup command when CanPickup is set; otherwise returns a new
	/// empty array.
	/// </summary>
	public virtual BlockActivationCommand[] GetBlockActivationCommands(WorldBase _world, BlockValue _blockValue, Vector3i _blockPos, EntityAlive _entityFocusing) {
		if (this.CanPickup) {
			this.activationCommands[0].enabled = true;
			return this.activationCommands;
		}
		return new BlockActivationCommand[0];
	}

	/// <summary>
	/// Index 0 runs the pickup and reports true whatever the pickup returned; any other index
	/// returns false.
	/// </summary>
	public virtual bool OnBlockActivated(int _indexInBlockActivationCommands, WorldBase _world, Vector3i _blockPos, int _cIdx, BlockValue _blockValue, EntityAlive _player) {
		if (_indexInBlockActivationCommands == 0) {
			this.OnBlockActivated(_world, _blockPos, _cIdx, _blockValue, _player);
			return true;
		}
		return false;
	}

	/// <summary>
	/// The base version returns the value unchanged; overrides may vary it using _random.
	/// </summary>
	public virtual BlockValue RandomizeValue(BlockValue _blockValue, System.Random _random) {
		return _blockValue;
	}

	public virtual void renderDecorations(BlockValue _blockValue, Vector3 _drawPos, Vector3[] _vertices, LightingAround _lightingAround, VoxelMesh[] _meshes) {
		this.shape.renderDecorations(_blockValue, _drawPos, _vertices, _lightingAround, _meshes);
	}

	/// <summary>
	/// The block that this one belongs to: itself, or for a chain of stages the first of them.
	/// </summary>
	public BlockValue baseBlockValue;

	/// <summary>
	/// The block hears OnBlockLoaded when its chunk loads.
	/// </summary>
	public bool IsNotifyOnLoadUnload;

	/// <summary>
	/// Set through SetTickRandomly and read through IsRandomlyTick.
	/// </summary>
	private bool bTickRandomly;

	public Block SetTickRandomly(bool _b) {
		this.bTickRandomly = _b;
		return this;
	}

	public bool IsRandomlyTick() {
		return this.bTickRandomly;
	}

	public virtual void RandomDisplayTick(WorldBase _world, int _x, int _y, int _z, BlockValue _blockValue) { }

	public virtual bool IsSupported(WorldBase _world, int _x, int _y, int _z, BlockValue _blockValue) {
		return true;
	}

	/// <summary>
	/// Every face reports the shape's IsSolidCube.
	/// </summary>
	public virtual bool IsSideSolid(BlockValue _blockValue, BlockFace _face) {
		return this.shape.IsSolidCube;
	}

	public virtual void OnEntityDetected(WorldBase _world, Vector3i _blockPos, BlockValue _blockValue, int _entityId) { }

	public string GetLocalizationKey(int _meta2) {
		return this.GetBlockName();
	}

	/// <summary>
	/// One row of a drop table: name is an item name or "*" for the block itself, the counts are
	/// inclusive, and prob is compared with a 0 to 1 roll.
	/// </summary>
	protected struct DropEntry
	{
		public DropEntry(string _name, int _minCount, int _maxCount, float _prob) {
			this.name = _name;
			this.minCount = _minCount;
			this.maxCount = _maxCount;
			this.prob = _prob;
		}

		public string name;
		public int minCount;
		public int maxCount;
		public float prob;
	}
}
