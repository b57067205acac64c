/*
 * Checks the Map scene: level markers and scroll position read from PlayerPrefs set before it
 * loads, level buttons that save the scroll and open the game with that level's settings, the
 * character message, and the ways back to the menu.
 */
using UnityEngine;
using Xunit;

// J16-J19: the map.
public class MapTests {
	[Fact]
	public void J16_MapShowsCompletedOpenedAndClosedLevelsAndItsScrollPosition() {
		using (Player p = new Player()) {
			// The prefs are set before Start, so the map reads them as it loads.
			PlayerPrefs.SetInt("CompletedLevels", 2);
			PlayerPrefs.SetFloat("MapPosition", -120f);
			PlayerPrefs.SetInt("Sound", 1);
			p.Start("Map");
			for (int level = 1; level <= 4; level++) {
				Assert.Equal(level <= 2, Player.Child("Level" + level, "LevelCompleted").activeInHierarchy);
				Assert.Equal(level == 3, Player.Child("Level" + level, "LevelOpened").activeInHierarchy);
				Assert.Equal(level == 4, Player.Child("Level" + level, "LevelClosed").activeInHierarchy);
			}
			// The open level's marker is drawn at 1.5 times its size.
			Assert.Equal(1.5f, Player.Child("Level3", "LevelOpened").transform.localScale.x);
			Assert.Equal(-120f, Player.Find("Map").GetComponent<RectTransform>().anchoredPosition.y);
			Assert.True(Player.Playing("MapTheme"));
		}
	}

	[Fact]
	public void J17_MapLevelOpensTheGameWithItsKindFileSizeAndSkin() {
		using (Player p = new Player().Start("Map")) {
			// x is set as well, but only y is expected to be saved.
			Player.Find("Map").GetComponent<RectTransform>().anchoredPosition = new Vector2(-3, -50);
			p.Do("press Level3.StartLevel");
			Assert.Equal("Game", Player.Scene);
			Assert.Equal(-50f, PlayerPrefs.GetFloat("MapPosition"));
			Assert.True(StaticSettingsForMap.MapGame);
			Assert.Equal(GameTypeSwitcherPositions.DualSide, GameSettings.CurrentState.GameTypeSwitcher);
			Assert.Equal("10", Player.Text("BlockButtonValue"));
			// Level3 is expected to use DualLevels[1]: the pyramid takes that level's size as its
			// scale.
			Assert.Equal(GameSettings.CurrentState.levels.DualLevels[1].size, Player.Find("pyramid").transform.localScale.x);
			Assert.Equal("texture3", Player.Find("skyBox").renderer.material.GetTexture("_MainTex").name);
		}
	}

	[Fact]
	public void J18_CharacterMessageShowsOnceAtItsProgressWithItsCharacterAndLocalisedText() {
		using (Player p = new Player().Start("Map")) {
			Assert.True(Player.Shown("RomeSoilder"));
			Assert.False(Player.Shown("Ailyn"));
			Assert.Equal("Hail, traveller! Clear the pyramids to reach Rome.", Player.Text("MessageText"));
			p.Do("press CharacterMessage.PushButton");
			Assert.False(Player.Shown("MessageContainer"));
			// On the second visit the message is not shown again.
			p.Start("Map");
			Assert.False(Player.Shown("MessageContainer"));
			PlayerPrefs.SetInt("CompletedLevels", 2);
			// Russian is chosen and the map is reached through the menu, with progress at 2, so
			// the other character shows and the text is Russian.
			p.Start("SelectLanguage").Do("press ChangeLanguage.SetLanguageRU", "press MainMenu.PushPlayMapButton");
			Assert.True(Player.Shown("Ailyn"));
			Assert.False(Player.Shown("RomeSoilder"));
			Assert.Equal("Отлично! Дорога в Рим открыта.", Player.Text("MessageText"));
		}
	}

	[Fact]
	public void J19_BackButtonOrEscapeReturnToTheMenu() {
		using (Player p = new Player().Start("Map")) {
			p.Do("press MapBackButton.GoToMainMenu");
			Assert.Equal("MainMenu", Player.Scene);
			p.Start("Map").Do("key Escape");
			Assert.Equal("MainMenu", Player.Scene);
		}
	}
}
