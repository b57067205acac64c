/*
 * Checks the screens before a level: Splash and its timed switch, MainMenu with its music, sound
 * buttons, help, exit and rate dialogs and store links, the hidden way into SelectLanguage, and
 * the language buttons. Actions go through the host as presses and keys, and results are read from
 * shown objects, playing sounds, PlayerPrefs and the URLs logged in Engine.Events.
 */
using UnityEngine;
using Xunit;

// J1-J10: Splash, main menu and language.
public class MenuTests {
	[Fact]
	public void J01_SplashShowsTheLogoOfTheLanguageThenOpensTheMenuAfterTwoSeconds() {
		using (Player p = new Player().Start("Splash")) {
			Assert.True(Player.Shown("LogoEN"));
			Assert.False(Player.Shown("LogoRU"));
			// After 1.9 s Splash is still up; 0.1 s more makes two seconds, when the menu opens.
			p.Do("wait 1.9");
			Assert.Equal("Splash", Player.Scene);
			p.Do("wait 0.1");
			Assert.Equal("MainMenu", Player.Scene);
			// The menu as drawn: after its scripts' Start, one logo and one sound button.
			Assert.False(Player.Shown("LogoRU"));
			Assert.False(Player.Shown("SoundButtonDisabled"));
			// The pref is changed without a Restart; reloading Splash is enough for it to show the
			// Russian logo.
			PlayerPrefs.SetString("TestLanguage", "Russian");
			p.Start("Splash");
			Assert.True(Player.Shown("LogoRU"));
			Assert.False(Player.Shown("LogoEN"));
		}
	}

	[Fact]
	public void J02_MainMenuShowsTheLogoPlaysMusicUnlessSoundIsOffAndNeverSleeps() {
		using (Player p = new Player().Start("MainMenu")) {
			Assert.True(Player.Shown("LogoEN"));
			Assert.False(Player.Shown("LogoRU"));
			Assert.True(Player.Playing("MainMenuThemeSound"));
			// Restart set sleepTimeout to 0, so NeverSleep here comes from loading MainMenu.
			Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
			PlayerPrefs.SetInt("Sound", 0);
			p.Start("MainMenu");
			Assert.False(Player.Playing("MainMenuThemeSound"));
			Assert.True(Player.Shown("SoundButtonDisabled"));
		}
	}

	[Fact]
	public void J03_SoundButtonsSwapTheMusicAndEveryClickFollowsTheSavedChoice() {
		using (Player p = new Player().Start("MainMenu")) {
			// Turning sound off saves 0, and the clicks and themes on the next screens stay
			// silent.
			p.Do("press MainMenu.PushSoundButton");
			Assert.True(Player.Shown("SoundButtonDisabled"));
			Assert.False(Player.Shown("SoundButton"));
			Assert.False(Player.Playing("MainMenuThemeSound"));
			Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
			p.Do("press MainMenu.PushFreePlayButton", "press LevelSelect.PushRightButton");
			Assert.False(Player.Playing("ButtonClickSound"));
			Assert.False(Player.Playing("SelectLevelTheme"));
			// The disabled button turns sound back on, saves 1 and restarts the music.
			p.Do("press CreateNewGame.PushBackButton", "press MainMenu.PushSoundButtonDisabled");
			Assert.True(Player.Shown("SoundButton"));
			Assert.True(Player.Playing("MainMenuThemeSound"));
			Assert.True(Player.Playing("ButtonClickSound"));
			Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
		}
	}

	[Fact]
	public void J04_HelpScreenOpensAndClosesWithItsButtonsAndEscape() {
		using (Player p = new Player().Start("MainMenu")) {
			p.Do("press MainMenu.PushHelpButton");
			Assert.True(Player.Shown("HelpScreen"));
			p.Do("press MainMenu.PushCloseHelpButton");
			Assert.False(Player.Shown("HelpScreen"));
			// Escape closes help without also opening the exit message.
			p.Do("press MainMenu.PushHelpButton", "key Escape");
			Assert.False(Player.Shown("HelpScreen"));
			Assert.False(Player.Shown("ExitMessage"));
		}
	}

	[Fact]
	public void J05_EscapeOpensTheExitDialogNotOverRateEscapeOrNoCloseItYesQuits() {
		using (Player p = new Player().Start("MainMenu")) {
			p.Do("key Escape");
			Assert.True(Player.Shown("ExitMessage"));
			p.Do("key Escape");
			Assert.False(Player.Shown("ExitMessage"));
			// "RateButton" has no dot, so the host shows its dialog from the scene's buttons;
			// Escape then closes that dialog and opens no exit message.
			p.Do("press RateButton", "key Escape");
			Assert.False(Player.Shown("ExitMessage"));
			Assert.False(Player.Shown("RateMessage"));
			p.Do("key Escape", "press ExitMessage.PushNoButton");
			Assert.False(Player.Shown("ExitMessage"));
			// "quit" appears in the events only once the game asks to quit.
			Assert.DoesNotContain("quit", Engine.Events);
			p.Do("key Escape", "press ExitMessage.PushOkButton");
			Assert.Contains("quit", Engine.Events);
		}
	}

	[Fact]
	public void J06_RateDialogYesRecordsTheRatingAndOpensTheStorePageNoCloses() {
		using (Player p = new Player().Start("MainMenu")) {
			p.Do("press RateButton", "press RateMessage.PushNoButton");
			Assert.False(Player.Shown("RateMessage"));
			// No leaves GameRated unset, which reads as 0.
			Assert.Equal(0, PlayerPrefs.GetInt("GameRated"));
			p.Do("press RateButton", "press RateMessage.PushOkButton");
			Assert.False(Player.Shown("RateMessage"));
			Assert.Equal(1, PlayerPrefs.GetInt("GameRated"));
			// Opened looks for the host's "open URL: " line in the events.
			Assert.True(Player.Opened("market://details?id=com.Selretor.DoublesideMahjongRome"));
		}
	}

	[Fact]
	public void J07_StoreLinksOpenThePublisherAndTheOtherMahjongs() {
		using (Player p = new Player().Start("MainMenu")) {
			p.Do("press MainMenu.PushMoreGamesButton", "press OtherJongs.MahjongKleopatra", "press OtherJongs.MahjongZen");
			Assert.True(Player.Opened("market://search?q=pub:SYLADEX"));
			Assert.True(Player.Opened("market://details?id=com.Selretor.DoublesideMahjongCleopatra"));
			Assert.True(Player.Opened("market://details?id=com.Selretor.DoublesideMahjongZen"));
		}
	}

	[Fact]
	public void J08_PlayMapAndFreePlayOpenTheirScreens() {
		using (Player p = new Player().Start("MainMenu")) {
			p.Do("press MainMenu.PushPlayMapButton");
			Assert.Equal("Map", Player.Scene);
			p.Start("MainMenu").Do("press MainMenu.PushFreePlayButton");
			Assert.Equal("SelectLevel", Player.Scene);
		}
	}

	[Fact]
	public void J09_TenTapsOnTheHiddenButtonOpenSelectLanguageFewerDoNothing() {
		using (Player p = new Player().Start("MainMenu")) {
			// Nine taps leave the menu in place; the tenth opens SelectLanguage.
			for (int i = 0; i < 9; i++) p.Do("press SelectLangugaeButton.TapHiddenButton");
			Assert.Equal("MainMenu", Player.Scene);
			p.Do("press SelectLangugaeButton.TapHiddenButton");
			Assert.Equal("SelectLanguage", Player.Scene);
		}
	}

	[Fact]
	public void J10_EachLanguageButtonSavesItsLanguageAndTheStringsFollowIt() {
		// The button order follows the Languages values, so button i is expected to save
		// (Languages)i.
		string[] buttons = { "RU", "UA", "EN", "IT", "SP", "FR", "DE", "CN", "JP", "KR", "PR" };
		using (Player p = new Player()) {
			for (int i = 0; i < buttons.Length; i++) {
				p.Start("SelectLanguage").Do("press ChangeLanguage.SetLanguage" + buttons[i]);
				Assert.Equal("MainMenu", Player.Scene);
				Assert.Equal((Languages)i, Localisation.GetCurrentLanguage());
				// Only Russian uses the Russian logo; every other language shows the English one.
				Assert.Equal(i == 0, Player.Shown("LogoRU"));
				Assert.Equal(i != 0, Player.Shown("LogoEN"));
			}
			// The loop ended on the last button, so this string is in that language; choosing
			// Russian then changes it.
			Assert.Equal("Coliseu", Localisation.GetString("Scene2Name"));
			p.Start("SelectLanguage").Do("press ChangeLanguage.SetLanguageRU");
			Assert.Equal("Колизей", Localisation.GetString("Scene2Name"));
		}
	}
}
