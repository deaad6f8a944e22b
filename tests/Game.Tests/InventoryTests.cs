using UnityEngine;
using Xunit;

public class InventoryTests
{
	[Fact]
	public void TheInventoryKeyOpensTheBagWithTheCharacterTabAndTheTabsSwitch()
	{
		GameManager gm = Scene.Start(false);
		InventoryUi ui = InventoryUi.Build();
		InventoryUi.Key(KeyCode.Tab);
		Assert.True(gm.windowManager.IsModalWindowOpen());
		Assert.True(NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Bag).gameObject.activeSelf);
		Assert.True(NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Character).gameObject.activeSelf);
		InventoryUi.Click(ui.btnCrafting);
		Scene.Frames(1);
		Assert.False(NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Character).gameObject.activeSelf);
		Assert.True(NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Crafting).gameObject.activeSelf);
		Assert.True(NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Bag).gameObject.activeSelf);
		Assert.NotEqual(Color.white, ui.btnCrafting.Find("Label").GetComponent<UILabel>().color);
		InventoryUi.Click(ui.btnFriends);
		Assert.True(NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Friends).gameObject.activeSelf);
		Assert.False(NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Crafting).gameObject.activeSelf);
		InventoryUi.Click(ui.btnCharacter);
		Assert.True(NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Character).gameObject.activeSelf);
		InventoryUi.Key(KeyCode.Tab);
		Assert.False(gm.windowManager.IsWindowOpen(cl00ca.fd0006));
		Assert.False(NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Bag).gameObject.activeSelf);
		Assert.False(NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Character).gameObject.activeSelf);
	}
}
