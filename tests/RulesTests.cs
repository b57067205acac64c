/*
 * Checks the game's rules directly on level objects built from text, without loading a scene:
 * which tiles can be removed from each side, how free tiles are counted and coloured, how a swipe
 * maps to a direction, how time becomes stars, how level files are found and sized, how settings
 * round-trip through disk, and how the language loads. Level builds every grid that the removal
 * and pair tests use. The tests that touch the player, settings or localisation run inside a
 * Player using block.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The rules the jobs rest on.
public class RulesTests {
	// "4:11/11|1:1": each layer's shift and rows (a row is z, a column x).
	static currentLevel Level(string layers) {
		// Each '|'-separated part is one layer, and its index is y, so later parts lie above
		// earlier ones. A layer's first character is a single-digit shift and its second is
		// skipped, so "4:11/11" gives shift 4 and two rows of "11".
		string[] parts = layers.Split('|');
		currentLevel level = new currentLevel {
			LayerCount = parts.Length,
			LayerShift = new int[parts.Length],
			LayerZ = new int[parts.Length],
			LayerX = new int[parts.Length],
			LevelMatrix = new int[parts.Length][,],
		};
		for (int y = 0; y < parts.Length; y++) {
			string[] rows = parts[y].Substring(2).Split('/');
			level.LayerShift[y] = parts[y][0] - '0';
			level.LayerZ[y] = rows.Length;
			// Width is taken from the first row, so every row of a layer must be at least that
			// long or the fill loop indexes past the string.
			level.LayerX[y] = rows[0].Length;
			level.LevelMatrix[y] = new int[rows.Length, rows[0].Length];
			// Each character minus '0' is the cell value, so '1' is a tile and '0' is an empty
			// cell.
			for (int z = 0; z < rows.Length; z++)
				for (int x = 0; x < rows[0].Length; x++)
					level.LevelMatrix[y][z, x] = rows[z][x] - '0';
		}
		return level;
	}

	/// <summary>
	/// The arguments are x, then layer y, then row z. For example, in "4:1101" the tile at x 1 is
	/// free from the front because its right neighbour at x 2 is 0.
	/// </summary>
	[Theory]
	// one layer: the ends of a row are free, a tile inside only when a neighbour is gone
	[InlineData("4:111", 0, 0, 0, "front", true)]
	[InlineData("4:111", 1, 0, 0, "front", false)]
	[InlineData("4:1101", 1, 0, 0, "front", true)]
	[InlineData("4:111|4:000", 1, 0, 0, "back", false)]
	// the same shift: the tile above blocks from the front, the tile below from the back
	[InlineData("4:11|4:11", 0, 0, 0, "front", false)]
	[InlineData("4:11|4:01", 0, 0, 0, "front", true)]
	[InlineData("4:11|4:11", 0, 0, 0, "back", true)]
	[InlineData("4:11|4:11", 0, 1, 0, "back", false)]
	[InlineData("4:01|4:11", 0, 1, 0, "back", true)]
	// half shifts: a tile shifted both ways rests on four tiles and covers parts of four
	[InlineData("4:111/111|1:11", 2, 0, 1, "front", false)]
	[InlineData("4:111/111|1:10", 2, 0, 1, "front", true)]
	[InlineData("1:11|4:111/111", 0, 0, 0, "front", false)]
	[InlineData("4:111/111|1:11", 1, 1, 0, "back", false)]
	[InlineData("4:100/100|1:11", 1, 1, 0, "back", true)]
	// a tile shifted one way rests on two
	[InlineData("4:111|3:11", 2, 0, 0, "front", false)]
	[InlineData("4:100|3:11", 1, 1, 0, "back", true)]
	public void TileIsFreeWhenNothingLiesOnItsSideInFrontAndARowEndIsOpen(string layers, int x, int y, int z, string side, bool free) {
		currentLevel level = Level(layers);
		// The side must be set before the check because the answer depends on it: at layer 0 of
		// "4:11|4:11" the tile is blocked from the front but free from the back.
		level.currentSide = side;
		Assert.Equal(free, level.checkRemovePossibility(x, y, z));
	}

	[Fact]
	public void FreePairsCountTilesFreeFromEitherSideOnlyOnTwoSidedLevels() {
		using (new Player()) {
			currentLevel level = Level("4:11|4:11");
			level.LightMaterial = new Material("LightMaterial");
			level.DarkMaterial = new Material("DarkMaterial");
			// Each name carries the y, z and x of a tile in the two-layer grid, followed by two
			// more numbers. The four objects cover all four cells.
			level.blocksOnLevel = new[] { "y_0_z_0_x_0_5_0", "y_0_z_0_x_1_5_1", "y_1_z_0_x_0_7_2", "y_1_z_0_x_1_8_3" }.Select(name => new GameObject(name)).ToArray();
			GameSettings.CurrentState.GameTypeSwitcher = GameTypeSwitcherPositions.SingleSide;
			// When one-sided, the two upper tiles count as available, no pair is found, and the
			// lower tile gets the dark material while the upper one gets the light material.
			Assert.Equal(0, level.countFreePair());
			Assert.Equal(2, level.availableBlocksCount);
			Assert.Equal("DarkMaterial", level.blocksOnLevel[0].renderer.material.name);
			Assert.Equal("LightMaterial", level.blocksOnLevel[2].renderer.material.name);
			GameSettings.CurrentState.GameTypeSwitcher = GameTypeSwitcherPositions.DualSide;
			// When two-sided, the lower tiles 0 and 1 are flagged free, the upper ones are not,
			// and one pair is counted.
			Assert.Equal(1, level.countFreePair());
			Assert.Equal(new[] { true, true, false, false }, level.blocksOnLevel.Select(block => level.FreeBlocks.Single(free => free.block == block).free));
			// The object slot is cleared before removeBlock clears the grid cell, so the next
			// count sees the tile gone from both. The two tiles above it, together with the
			// remaining lower tile, then make three available tiles with no pair.
			level.blocksOnLevel[1] = null;
			level.removeBlock(1, 0, 0);
			Assert.Equal(0, level.countFreePair());
			Assert.Equal(3, level.availableBlocksCount);
		}
	}

	[Theory]
	[InlineData(300, 8, "right")]
	[InlineData(-300, 8, "left")]
	[InlineData(10, 300, "up")]
	[InlineData(10, -300, "down")]
	[InlineData(100, 100, "right")]
	[InlineData(-100, -100, "left")]
	[InlineData(-100, 100, "left")]
	[InlineData(300, 0, "notDetect")]
	public void SwipeGoesTheWayItMovesMostATieGoesSidewaysAStraightLineNowhere(float x, float y, string direction) {
		// The larger axis wins. A tie such as (100, 100) goes sideways in the direction of x's
		// sign, and a y of exactly 0, as in (300, 0), gives "notDetect".
		Assert.Equal(direction, new TouchControl().calcDirection(new Vector2(x, y)));
	}

	[Theory]
	[InlineData(7, 4, 3)]
	[InlineData(8, 4, 2)]
	[InlineData(15, 4, 2)]
	[InlineData(16, 4, 1)]
	[InlineData(23, 4, 1)]
	[InlineData(24, 4, 0)]
	public void StarsFollowTheWholeSecondsPerTile(int seconds, int tiles, int stars) {
		// Whole seconds per tile decide the stars. For example, 7 seconds over 4 tiles is 1 per
		// tile and gives 3 stars, 8/4=2 and 15/4=3 give 2, 16/4=4 and 23/4=5 give 1, and 24/4=6
		// gives none.
		StarsCount.SecondPassed = seconds;
		StarsCount.BlocksInCurrentLevel = tiles;
		Assert.Equal(stars, StarsCount.GetResult());
	}

	[Fact]
	public void LevelsAreFoundInOrderUntilAFileIsMissingAndSizedByLayersAndTheirFirstLayer() {
		levels.MahjongLevels found = new levels.MahjongLevels();
		// Files d1, d2, s1 and s2 exist and d3 does not, so each list stops at its second entry
		// and reading d3 returns false. The sizes are compared to 4 decimal places.
		found.initializeLevels();
		Assert.Equal(new[] { "d1", "d2" }, found.DualLevels.Select(level => level.fileName));
		Assert.Equal(new[] { "s1", "s2" }, found.SingleLevels.Select(level => level.fileName));
		Assert.Equal("Twins", found.DualLevels[0].levelName);
		Assert.Equal(2.9 - 0.117, found.DualLevels[0].size, 4);
		Assert.Equal(1.49 - 0.035, found.DualLevels[1].size, 4);
		Assert.Equal(2.9, found.SingleLevels[0].size, 4);
		Assert.False(found.readCurrentLevel("Levels/d3"));
	}

	[Fact]
	public void SettingsComeBackFromDiskOnceUnlessForcedAndNoFileLeavesThemAsTheyAre() {
		using (new Player()) {
			GameSettings state = GameSettings.CurrentState;
			GameSettings.SettingsEditor editor = state.editor = new GameSettings.SettingsEditor();
			// With no file saved yet, a forced load must keep the very same CurrentState object.
			editor.ForceLoadSettingsFromDisk();
			Assert.Same(state, GameSettings.CurrentState);
			state.GameTypeSwitcher = GameTypeSwitcherPositions.SingleSide;
			state.GameSceneSwitcher = GameSceneSwitcherPositions.Scene3;
			state.SelectedSingleLevelNumber = 1;
			state.SelectedSingleLevelFile = "s2";
			state.levels = new levels.MahjongLevels();
			state.levels.initializeLevels();
			state.levels.SingleLevels[1].solved = true;
			editor.SaveSettingsToDisk();
			// A fresh state that shares the editor stands in for a restart. The load must then
			// restore the kind, scene, selection, solved flag and level sizes into the new object.
			GameSettings.CurrentState = new GameSettings { editor = editor };
			editor.LoadSettingsFromDisk();
			GameSettings loaded = GameSettings.CurrentState;
			Assert.Equal(GameTypeSwitcherPositions.SingleSide, loaded.GameTypeSwitcher);
			Assert.Equal(GameSceneSwitcherPositions.Scene3, loaded.GameSceneSwitcher);
			Assert.Equal(1, loaded.SelectedSingleLevelNumber);
			Assert.Equal("s2", loaded.SelectedSingleLevelFile);
			Assert.True(loaded.levels.SingleLevels[1].solved);
			Assert.Equal(state.levels.DualLevels[1].size, loaded.levels.DualLevels[1].size);
			Assert.Same(editor, loaded.editor);
			// A second plain load leaves this in-memory change alone, while the forced load below
			// brings back the saved SingleSide.
			loaded.GameTypeSwitcher = GameTypeSwitcherPositions.DualSide;
			editor.LoadSettingsFromDisk();
			Assert.Equal(GameTypeSwitcherPositions.DualSide, GameSettings.CurrentState.GameTypeSwitcher);
			editor.ForceLoadSettingsFromDisk();
			Assert.Equal(GameTypeSwitcherPositions.SingleSide, GameSettings.CurrentState.GameTypeSwitcher);
		}
	}

	[Fact]
	public void LanguageIsTheSavedChoiceOrEnglishAndItsStringsLoadWhenNotLoaded() {
		using (new Player()) {
			Assert.Equal(Languages.English, Localisation.GetCurrentLanguage());
			Assert.Equal("Two-sided", Localisation.GetString("doubleSide"));
			// Saving a choice under "TestLanguage" changes the reported language at once. The
			// strings stay English until LanguageLoaded is cleared, and only then does GetString
			// load German and set CurrentLanguage.
			PlayerPrefs.SetString("TestLanguage", "German");
			Assert.Equal(Languages.German, Localisation.GetCurrentLanguage());
			Assert.Equal("Two-sided", Localisation.GetString("doubleSide"));
			Localisation.LanguageLoaded = false;
			Assert.Equal("Zweiseitig", Localisation.GetString("doubleSide"));
			Assert.Equal(Languages.German, Localisation.CurrentLanguage);
		}
	}
}
