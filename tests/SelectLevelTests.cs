/*
 * Drives the level-selection scene through Player and checks the level list on screen. This covers
 * the previews, counter, solved mark, browsing with wrap-around, switching the game kind and scene
 * skin, persistence across restarts, and leaving the scene. Each test starts the scene inside a
 * using block, and Restart().Start stands in for relaunching the game.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J11-J15: free play's level list.
public class SelectLevelTests {
	static int Previewed(string container) {
		// Counts the preview children under the container's first child.
		return Player.Find(container).transform.GetChild(0).childCount;
	}

	static double Alpha(string image) {
		// Alpha on the 0–255 scale, rounded.
		return Math.Round(Player.Find(image).GetComponent<Image>().color.a * 255);
	}

	[Fact]
	public void J11_LevelListShowsPreviewsTheNumberAndTheSolvedMark() {
		using (Player p = new Player().Start("SelectLevel")) {
			Assert.Equal("1 / 2", Player.Text("CurrentLevelNumber"));
			Assert.Equal("1", Player.Text("CurrentLevelTitle"));
			Assert.Equal(10, Previewed("LeftContainer"));
			Assert.Equal(8, Previewed("CentralContainer"));
			Assert.Equal(10, Previewed("RightContainer"));
			// The first level has a completed icon at alpha 100, and its first star is hidden.
			Assert.Equal(100, Alpha("LevelCompletedIcon"));
			Assert.False(Player.Shown("Star1"));
			Assert.Equal("d1", GameSettings.CurrentState.SelectedDualLevelFile);
			Assert.Equal("UI", Player.Find("Particles").renderer.sortingLayerName);
		}
	}

	[Fact]
	public void J12_ButtonsArrowsKeysAndSwipesOnTheTouchZoneBrowseAndWrapAround() {
		using (Player p = new Player().Start("SelectLevel")) {
			float angle = Player.Find("CentralContainer").transform.eulerAngles.y;
			// Half a second with no input must turn the central preview around its y axis.
			p.Do("wait 0.5");
			Assert.True(Player.Find("CentralContainer").transform.eulerAngles.y > angle);
			// Steps come in pairs: an action, then the counter it must show. With two levels every
			// move wraps, and a swipe on "content" rather than TouchZone leaves the counter at "2
			// / 2".
			string[] steps = {
				"press LevelSelect.PushRightButton", "2 / 2", "press LevelSelect.PushRightButton", "1 / 2",
				"press LevelSelect.PushLeftButton", "2 / 2", "click gui_arrow_right", "1 / 2", "click gui_arrow_left", "2 / 2",
				"key RightArrow", "1 / 2", "key LeftArrow", "2 / 2", "swipe left TouchZone", "1 / 2", "swipe right TouchZone", "2 / 2",
				"swipe left content", "2 / 2",
			};
			for (int i = 0; i < steps.Length; i += 2) {
				p.Do(steps[i]);
				Assert.Equal(steps[i + 1], Player.Text("CurrentLevelNumber"));
			}
			// The counter shows "2 / 2" while the stored number is 1, so the stored number is one
			// lower than the shown one.
			Assert.Equal(1, GameSettings.CurrentState.SelectedDualLevelNumber);
		}
	}

	[Fact]
	public void J13_GameKindSwitchesIsSavedAndReloadsTheOtherList() {
		using (Player p = new Player().Start("SelectLevel")) {
			p.Do("press CreateNewGame.PushGameTypeSwitcher");
			Assert.Equal("SelectLevel", Player.Scene);
			Assert.Equal("One-sided", Player.Text("GameTypeName"));
			// The one-sided list previews 4 children in the central container, against 8 for the
			// two-sided list.
			Assert.Equal(4, Previewed("CentralContainer"));
			Assert.Equal("s1", GameSettings.CurrentState.SelectedSingleLevelFile);
			p.Restart().Start("SelectLevel");
			Assert.Equal(GameTypeSwitcherPositions.SingleSide, GameSettings.CurrentState.GameTypeSwitcher);
			p.Do("press CreateNewGame.PushGameTypeSwitcher");
			Assert.Equal("Two-sided", Player.Text("GameTypeName"));
			Assert.Equal(8, Previewed("CentralContainer"));
		}
	}

	[Fact]
	public void J14_SceneSkinCyclesIsSavedAndTheSwitchersShowItAfterARestart() {
		using (Player p = new Player().Start("SelectLevel")) {
			p.Do("press CreateNewGame.PushGameSceneSwitcher");
			Assert.Equal("Colosseum", Player.Text("GameSceneName"));
			p.Do("press CreateNewGame.PushGameSceneSwitcher");
			Assert.Equal("Palatine", Player.Text("GameSceneName"));
			p.Do("press CreateNewGame.PushGameTypeSwitcher");
			p.Restart().Start("SelectLevel");
			Assert.Equal("Palatine", Player.Text("GameSceneName"));
			Assert.Equal("One-sided", Player.Text("GameTypeName"));
			// After the restart the switcher must stand where the third skin puts it, not at its
			// start.
			Assert.Equal(new Vector3(39.9f, 0.7f, 0), Player.Find("GameSceneSwitcher").transform.localPosition);
			p.Do("press CreateNewGame.PushGameSceneSwitcher");
			Assert.Equal("Forum", Player.Text("GameSceneName"));
			// A third press wraps from Palatine back to Forum, which is stored as Scene1.
			Assert.Equal(GameSceneSwitcherPositions.Scene1, GameSettings.CurrentState.GameSceneSwitcher);
		}
	}

	[Fact]
	public void J15_PlayOpensTheSelectedLevelAndBackOrEscapeReturnToTheMenu() {
		using (Player p = new Player().Play(false, 2)) {
			Assert.Equal("Game", Player.Scene);
			// Starting the game straight from level 2 must show a block value of "10". The next
			// restart then opens the list on "2 / 2".
			Assert.Equal("10", Player.Text("BlockButtonValue"));
			p.Restart().Start("SelectLevel");
			Assert.Equal("2 / 2", Player.Text("CurrentLevelNumber"));
			p.Do("press CreateNewGame.PushBackButton");
			Assert.Equal("MainMenu", Player.Scene);
			p.Start("SelectLevel").Do("key Escape");
			Assert.Equal("MainMenu", Player.Scene);
		}
	}
}
