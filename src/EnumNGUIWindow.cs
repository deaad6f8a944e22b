/// <summary>The NGUI windows of the scene; each is the child of NGUIWindowManager's object named like its value.</summary>
public enum EnumNGUIWindow
{
	Bag,
	Campfire,
	CampfireEditor,
	Character,
	Crafting,
	CraftingEditor,
	CreativeMenu,
	EditEntity,
	Forge,
	Friends,
	Keypad,
	LootContainer,
	RadialMenu,
	Respawn,
	Timer,
	TitleMenu
}
