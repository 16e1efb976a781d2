/*
 * Checks MenuManager's screen switching. ShowScreen hides the current screen and stores it as
 * prevScreen for Back, and TitleBar too is stored. Settings and Store keep a preset prevScreen of
 * ScoreMenu or PauseMenu, Store over ScoreMenu leaves it shown, and an unknown name throws
 * KeyNotFoundException.
 */
using UnityEngine;
using Xunit;

public class MenuTests : Playing
{
	[Fact]
	public void ShowScreenHidesTheCurrentOneAndKeepsItForBack()
	{
		Boot();
		MenuManager menus = MenuManager.instance;
		menus.ShowScreen("AboutUS");
		Assert.Equal("Home", menus.prevScreen);
		Assert.False(Shown("Home"));
		menus.Back();
		Assert.True(Shown("Home"));
		Assert.False(Shown("AboutUS"));
		Assert.Equal("AboutUS", menus.prevScreen);

		menus.ShowScreen("TitleBar");
		menus.ShowScreen("Store");
		Assert.Equal("TitleBar", menus.prevScreen);

		menus.prevScreen = "ScoreMenu";
		menus.ShowScreen("Settings");
		Assert.Equal("ScoreMenu", menus.prevScreen);
		Assert.False(Shown("Store"));

		menus.ShowScreen("ScoreMenu");
		menus.prevScreen = "PauseMenu";
		menus.ShowScreen("Store");
		Assert.Equal("PauseMenu", menus.prevScreen);
		Assert.True(Shown("ScoreMenu"));
		Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => menus.ShowScreen("Nowhere"));
	}
}
