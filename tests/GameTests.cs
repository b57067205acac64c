/*
 * Plays a level through Player: Play opens SelectLevel, optionally presses the switcher, steps
 * right to the level and presses Play, and each test then taps, swipes and presses buttons as host
 * commands and reads the result back by object names, texts, materials and the "block" tag. A
 * tile's name splits on '_' into at least seven parts: the first six are compared as its place and
 * the seventh is its kind, which DealWithoutPairs rewrites. Each Player runs on its own fresh data
 * folder, and its Dispose fails the test if an "error:" event was logged.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J20-J30: a level being played.
public class GameTests {
	/// <summary>
	/// The tests take a tile with "LightMaterial" as free and one with "DarkMaterial" as blocked.
	/// </summary>
	static string Material(GameObject tile) {
		return tile.renderer.material.name;
	}

	static string[] Places() {
		// Cutting each name to its first six parts drops the kind, and sorting drops the order of
		// the tag search, so two lists compare equal when the same places are still filled,
		// whatever kinds they now hold.
		return Player.Tiles.Select(tile => string.Join("_", tile.name.Split('_').Take(6))).OrderBy(place => place).ToArray();
	}

	// A deal in which no two tiles are of one kind.
	static void DealWithoutPairs() {
		// Each tile gets the next number, so no two share a kind: four tiles become kinds 30, 31,
		// 32 and 33.
		int kind = 30;
		foreach (GameObject tile in Player.Tiles) {
			string[] parts = tile.name.Split('_');
			parts[6] = (kind++).ToString();
			tile.name = string.Join("_", parts);
		}
		// Callers run a few frames ("wait 0.1") after setting this flag, so the game acts on the
		// renamed tiles before anything is checked.
		Player.Script<levelBuild>().calcFreePair = true;
	}

	static void Lose(Player p) {
		// J20 shows a level starting with 5 shuffles, so five presses use them all, and the
		// pair-less deal that follows can no longer be shuffled away, which J30 reads as a loss.
		for (int i = 0; i < 5; i++) p.Do("press levelBuild.PushShuffleButton");
		DealWithoutPairs();
		p.Do("wait 0.1");
	}

	[Fact]
	public void J20_BoardIsDealtWithAFreePairLitFreeTilesCountersTimerAndSkin() {
		// Without the switcher press, Play deals the two-sided first level.
		using (Player p = new Player().Play(false, 1)) {
			Assert.Equal(8, Player.Tiles.Length);
			Assert.All(Player.Tiles, tile => Assert.Equal("LightMaterial", Material(tile)));
			Assert.NotEqual("0", Player.Text("PairButtonValue"));
			Assert.Equal("8", Player.Text("BlockButtonValue"));
			Assert.Equal(new[] { "5", "5", "5" }, new[] { Player.Text("ShuffleButtonValue"), Player.Text("HelpButtonValue"), Player.Text("UndoButtonValue") });
			Assert.True(Player.Shown("Gestures"));
			Assert.Equal("texture", Player.Find("skyBox").renderer.material.GetTexture("_MainTex").name);
			// "wait 2" runs about two seconds of frames (the seconds divided by the frame time,
			// rounded), so the timer reads 00:00:02.
			p.Do("wait 2");
			Assert.Equal("00:00:02", Player.Text("TimeText"));
		}
		// A new Player, so the first one's data folder and settings are gone.
		using (Player p = new Player().Start("SelectLevel").Do("press CreateNewGame.PushGameSceneSwitcher").Play(true, 2)) {
			Assert.Equal(12, Player.Tiles.Length);
			Assert.Equal(4, Player.Tiles.Count(tile => Material(tile) == "DarkMaterial"));
			Assert.False(Player.Shown("Gestures"));
			Assert.Equal("texture2", Player.Find("skyBox").renderer.material.GetTexture("_MainTex").name);
			// Compared as an exact float, so the light must be set to exactly 0.94f.
			Assert.Equal(0.94f, Player.Find("Point light").light.intensity);
		}
	}

	[Fact]
	public void J21_TapsSelectMoveTheSelectionAndRemoveAPairButNotABlockedTile() {
		using (Player p = new Player().Play(true, 2)) {
			GameObject[] lit = Player.Tiles.Where(tile => Material(tile) == "LightMaterial").ToArray();
			// The first kind with at least two lit tiles gives the pair; "other" is a lit tile of
			// another kind, so tapping it after pair[0] must move the selection rather than remove
			// anything.
			GameObject[] pair = lit.GroupBy(Player.Kind).First(kind => kind.Count() > 1).Take(2).ToArray();
			GameObject other = lit.First(tile => Player.Kind(tile) != Player.Kind(pair[0]));
			string blocked = Player.Tiles.First(tile => Material(tile) == "DarkMaterial").name;
			// A dark tile's tap must leave no "select" child on it.
			p.Do("tap " + blocked);
			Assert.False(Player.Selected(blocked));
			p.Do("tap " + pair[0].name, "tap " + other.name);
			Assert.False(Player.Selected(pair[0].name));
			Assert.True(Player.Selected(other.name));
			p.Do("tap " + pair[0].name, "tap " + pair[1].name);
			// Twelve tiles less the removed pair leaves 10, which the blocks counter also shows.
			Assert.Equal(10, Player.Tiles.Length);
			Assert.True(pair[0] == null);
			Assert.Equal("10", Player.Text("BlockButtonValue"));
			// Passes too when the Sound pref is not 1, since then no sound is expected.
			Assert.True(Player.Playing("RemoveSound") || PlayerPrefs.GetInt("Sound") != 1);
		}
	}

	[Fact]
	public void J22_SwipesTurnThePyramidAndFreeTheTilesOfTheSideInFront() {
		using (Player p = new Player().Play(false, 1)) {
			string bottom = Player.Tiles.First(tile => tile.name.StartsWith("y_0")).name;
			// On this deal the first tap does not select the chosen tile, while the same tap after
			// the left swipe does; the first tap also hides the gestures hint.
			p.Do("tap " + bottom);
			Assert.False(Player.Selected(bottom));
			Assert.False(Player.Shown("Gestures"));
			// The swipe ends 300 px left of where it began and 8 px lower.
			p.Do("swipe left " + bottom);
			Assert.Equal("rotateToBackLeft", Player.Find("LevelContainer").animation.lastPlayed);
			p.Do("tap " + bottom);
			Assert.True(Player.Selected(bottom));
			p.Do("swipe right " + bottom);
			Assert.Equal("rotateToFrontRight", Player.Find("LevelContainer").animation.lastPlayed);
		}
	}

	[Fact]
	public void J23_ShuffleDealsTheRemainingTilesAgainClearsUndoAndRunsOut() {
		using (Player p = new Player().Play(true, 2)) {
			// A pair is removed first, so undo would have a step; the undo after the shuffle
			// finding none shows that the shuffle dropped it.
			p.RemovePair();
			string[] places = Places();
			p.Do("press levelBuild.PushShuffleButton");
			Assert.Equal("4", Player.Text("ShuffleButtonValue"));
			// The same places are filled after the shuffle; only kinds may move.
			Assert.Equal(places, Places());
			Assert.NotEqual("0", Player.Text("PairButtonValue"));
			p.Do("press levelBuild.PushUndoButton");
			Assert.True(Player.Shown("NoUndoStepsMessage"));
			p.Do("press InformationMessage.PushOkButton");
			// The first shuffle took the count from 5 to 4; four more reach 0, and one more press
			// only shows NoMoreShufflesMessage.
			for (int i = 0; i < 4; i++) p.Do("press levelBuild.PushShuffleButton");
			Assert.Equal("0", Player.Text("ShuffleButtonValue"));
			p.Do("press levelBuild.PushShuffleButton");
			Assert.True(Player.Shown("NoMoreShufflesMessage"));
		}
	}

	[Fact]
	public void J24_HelpHighlightsAFreePairForAMomentAndRunsOut() {
		using (Player p = new Player().Play(true, 1)) {
			p.Do("press levelBuild.PushHelpButton");
			Assert.Equal("4", Player.Text("HelpButtonValue"));
			GameObject[] shown = Player.Tiles.Where(tile => tile.GetComponents(typeof(showPair)).Length > 0).ToArray();
			Assert.Equal(2, shown.Length);
			Assert.Equal(Player.Kind(shown[0]), Player.Kind(shown[1]));
			// showPair scales by 1.2 + 0.1·sin(4πt), which stays between 1.1 and 1.3, so any
			// pulsing tile is above 1.05.
			Assert.All(shown, tile => Assert.True(tile.transform.localScale.x > 1.05f));
			// Three seconds pass showPair's two, after which it restores the start scale and
			// removes itself.
			p.Do("wait 3");
			Assert.All(Player.Tiles, tile => Assert.Equal(Vector3.one, tile.transform.localScale));
			Assert.All(Player.Tiles, tile => Assert.Empty(tile.GetComponents(typeof(showPair))));
			// Each help is followed by a wait, so every pulse has ended before the next press.
			for (int i = 0; i < 4; i++) p.Do("press levelBuild.PushHelpButton", "wait 3");
			Assert.Equal("0", Player.Text("HelpButtonValue"));
			p.Do("press levelBuild.PushHelpButton");
			Assert.True(Player.Shown("NotEnoughHelpMessage"));
		}
	}

	[Fact]
	public void J25_UndoBringsTheLastPairBackAndRunsOut() {
		using (Player p = new Player().Play(true, 1)) {
			// Nothing has been removed yet, so undo has no step.
			p.Do("press levelBuild.PushUndoButton");
			Assert.True(Player.Shown("NoUndoStepsMessage"));
			p.Do("press InformationMessage.PushOkButton");
			string[] removed = p.RemovePair();
			p.Do("press levelBuild.PushUndoButton");
			Assert.All(removed, tile => Assert.True(Player.Shown(tile)));
			// This level has four tiles: undoing the only removed pair brings the count back to 4,
			// and the undo count drops from 5 to 4.
			Assert.Equal("4", Player.Text("BlockButtonValue"));
			Assert.Equal("4", Player.Text("UndoButtonValue"));
			// Four more remove-and-undo rounds use up the undos; the final removal then stays,
			// leaving 2 of the 4 tiles.
			for (int i = 0; i < 4; i++) {
				p.RemovePair();
				p.Do("press levelBuild.PushUndoButton");
			}
			Assert.Equal("0", Player.Text("UndoButtonValue"));
			p.RemovePair();
			p.Do("press levelBuild.PushUndoButton");
			Assert.True(Player.Shown("NoMoreUndoMessage"));
			Assert.Equal(2, Player.Tiles.Length);
		}
	}

	[Fact]
	public void J26_PairAndBlocksButtonsExplainAndOkClosesTheMessage() {
		using (Player p = new Player().Play(true, 1)) {
			p.Do("press levelBuild.PushPairButton");
			Assert.True(Player.Shown("HowPairMessage"));
			Assert.Equal(Player.Text("PairButtonValue"), Player.Text("PairButtonValueInMessage"));
			p.Do("press InformationMessage.PushOkButton");
			Assert.False(Player.Shown("HowPairMessage"));
			// OK must also remove TransparentLock, which otherwise makes the host refuse taps and
			// presses outside a message.
			Assert.False(Player.Shown("TransparentLock"));
			p.Do("press levelBuild.PushBlocksButton");
			Assert.Equal("4", Player.Text("BlockButtonValueInMessage"));
			p.Do("press InformationMessage.PushOkButton");
			Assert.False(Player.Shown("HowBlocksMessage"));
		}
	}

	[Fact]
	public void J27_MenuOrEscapeAskYesReturnsToTheScreenOfTheModeNoCloses() {
		using (Player p = new Player().Play(true, 1)) {
			p.Do("press levelBuild.PushMenuButton");
			Assert.True(Player.Shown("LevelExitMessage"));
			p.Do("press LevelExitMessage.PushNoButton");
			Assert.False(Player.Shown("LevelExitMessage"));
			// Escape opens the same exit message; its Ok leads back to the screen the level came
			// from, SelectLevel here and Map below.
			p.Do("key Escape", "press LevelExitMessage.PushOkButton");
			Assert.Equal("SelectLevel", Player.Scene);
			p.Start("Map").Do("press Level1.StartLevel", "key Escape", "press LevelExitMessage.PushOkButton");
			Assert.Equal("Map", Player.Scene);
		}
	}

	[Fact]
	public void J28_WinInFreePlayShowsTimeAndStarsAndSavesTheLevelSolved() {
		using (Player p = new Player().Play(true, 1)) {
			// The wait gives the win message frames to appear.
			p.Solve().Do("wait 1");
			Assert.True(Player.Shown("YouWinMessage"));
			Assert.Equal("Pyramid solved in " + Player.Text("TimeText"), Player.Text("TimeString"));
			// Three stars are saved under Single0 for this first free-play level.
			Assert.Equal(3, PlayerPrefs.GetInt("Single0"));
			Assert.True(Player.Shown("Star3"));
			// Thirty idle seconds make the second win slower: fewer stars are shown, yet the saved
			// value stays 3.
			p.Do("press WinMessage.PushOkButton", "wait 30").Solve().Do("wait 1");
			Assert.False(Player.Shown("Star1"));
			Assert.Equal(3, PlayerPrefs.GetInt("Single0"));
			p.Do("press WinMessage.PushNoButton");
			Assert.Equal("SelectLevel", Player.Scene);
			// Restart starts a new host on the same folder, as a new run of the program would, so
			// SelectLevel reads only what was saved.
			p.Restart().Start("SelectLevel");
			// The Color32 converts by dividing each byte by 255, so this expects the colour (0, 0,
			// 0, 1).
			Assert.Equal(new Color32(0, 0, 0, 255), (Color)Player.Find("LevelCompletedIcon").GetComponent<Image>().color);
			Assert.True(Player.Shown("Star3"));
		}
	}

	[Fact]
	public void J29_WinOnTheMapRaisesTheProgressAndNextOpensTheNextLevel() {
		using (Player p = new Player().Start("Map")) {
			// The character message is dismissed before the level button is pressed.
			p.Do("press CharacterMessage.PushButton", "press Level1.StartLevel").Solve();
			Assert.True(Player.Shown("YouWinOnMapMessage"));
			Assert.Equal("Pyramid solved in " + Player.Text("TimeText"), Player.Text("TimeString"));
			Assert.Equal(1, PlayerPrefs.GetInt("CompletedLevels"));
			p.Do("press WinOnMapMessage.PushNoButton");
			Assert.True(Player.Child("Level1", "LevelCompleted").activeInHierarchy);
			Assert.True(Player.Child("Level2", "LevelOpened").activeInHierarchy);
			// Next after level 1 opens level 2: twelve tiles and its own skybox texture.
			p.Do("press Level1.StartLevel").Solve().Do("press WinOnMapMessage.PushNextButton");
			Assert.Equal(12, Player.Tiles.Length);
			Assert.Equal("texture2", Player.Find("skyBox").renderer.material.GetTexture("_MainTex").name);
			p.Start("Map");
			// Level 4 is the map's last level, as J16's loop over four levels shows.
			p.Do("press Level4.StartLevel").Solve();
			// The last level's Next is disabled and takes no press.
			p.Do("press WinOnMapMessage.PushNextButton");
			// The host finds Next not interactable, prints that it is disabled and calls nothing,
			// so the message stays.
			Assert.True(Player.Shown("YouWinOnMapMessage"));
			Assert.DoesNotContain(Engine.Events, line => line.StartsWith("error"));
			Assert.Equal(4, PlayerPrefs.GetInt("CompletedLevels"));
		}
	}

	[Fact]
	public void J30_NoFreePairShowsTheNoPairsMessageAndWithoutShufflesTheLoseMessage() {
		using (Player p = new Player().Play(true, 1)) {
			DealWithoutPairs();
			// The wait lets the game see the pair-less deal.
			p.Do("wait 0.1");
			Assert.True(Player.Shown("FreePairEndedMessage"));
			Assert.False(Player.Shown("YouLooseMessage"));
			p.Do("press InformationMessage.PushOkButton");
			Lose(p);
			Assert.True(Player.Shown("YouLooseMessage"));
			p.Do("press LooseMessage.PushOkButton");
			// OK on the lose message gives back all five shuffles and all four tiles.
			Assert.Equal("5", Player.Text("ShuffleButtonValue"));
			Assert.Equal(4, Player.Tiles.Length);
			Lose(p);
			// No leaves the level for SelectLevel.
			p.Do("press LooseMessage.PushNoButton");
			Assert.Equal("SelectLevel", Player.Scene);
		}
	}
}
