// Settings, language, quit and links from the start screen.
using UnityEngine;
using Xunit;

public class SettingsTests {
	const string GRID = "Panel_Settings/optionsObjRoot/Settings_grid/";
	const string HUD_KEYS = "Panel_Settings/optionsObjRoot/Heading_shortcutCatHud/Settings_shortcutCatHud/";

	/// <summary>
	/// Reads the exposed BGMVolume parameter of the audio controller's mixer, the value the music
	/// slider drives.
	/// </summary>
	static float musicMixer() {
		float value;
		GameObject.Find("AudioController").GetComponent<AudioController>().soundMixer.GetFloat("BGMVolume", out value);
		return value;
	}

	[Fact]
	public void settingsTakeEffectAndMusicVolumeOutlivesARestart() {
		// The data directory is kept so that the second GameRun starts from what the first one
		// saved, as a restart would.
		string dataDir;
		float changed;
		using (GameRun run = GameRun.toStartScreen()) {
			dataDir = run.dataDir;
			float start = musicMixer();
			run.run("send Panel_StartScreen optionButtonAction", "wait 1", "type " + GRID + "Setting_musicVol/Setting_slider 0.3");
			changed = musicMixer();
			// The slider moved down to 0.3 lowers the mixer value below where it started.
			Assert.True(changed < start);
			run.run("click Panel_Settings/tabRoot/Tab_3 SettingsClickScript", "type " + GRID + "Setting_windowed/Setting_dropDown On", "type " + GRID + "Setting_quality/Setting_dropDown Ultra");
			Assert.False(Screen.fullScreen);
			// The windowed dropdown set to On leaves full screen, and Ultra maps to quality level
			// 3.
			Assert.Equal(3, QualitySettings.GetQualityLevel());
			string reset = run.run("click Panel_Settings/optionsRoot/Options_bg/Reset_button SettingsClickScript", "wait 1", "show Panel_GeneralWarningPopup", "key Return", "wait 1");
			Assert.Contains("Reset this tab to its default values?", reset);
			Assert.True(Screen.fullScreen);
			// Reset on this tab brings back full screen and saves quality 0.
			Assert.Equal(0, PlayerPrefs.GetInt("quality", -1));
			run.run("key Escape", "wait 1");
			Assert.Null(GameObject.Find("Panel_Settings"));
		}
		using (GameRun run = GameRun.toStartScreen(dataDir)) {
			// After the restart the mixer starts at the changed value and the slider shows 0.3
			// again.
			Assert.Equal(changed, musicMixer());
			run.run("send Panel_StartScreen optionButtonAction", "wait 1");
			Assert.Equal(0.3f, GameObject.Find("Setting_musicVol").GetComponentInChildren<UISlider>().value);
		}
	}

	[Fact]
	public void germanReloadsTheStartScreenInGerman() {
		using (GameRun run = GameRun.toStartScreen()) {
			run.run("send Panel_StartScreen languageButtonAction", "wait 1",
				"send Panel_Language processClick Panel_Language/German",
				"send Panel_Language processClick Panel_Language/ChangeButton", "wait 5");
			// The chosen language is saved in PlayerPrefs, and the reloaded start screen shows
			// German labels.
			Assert.Equal("kLanguageTypeGermany", PlayerPrefs.GetString("language"));
			Assert.Contains("GameStart_button/Menu_label: Neues Spiel", run.run("show Panel_StartScreen"));
		}
	}

	[Fact]
	public void quitAsksFirstEscapeKeepsTheGameEnterQuits() {
		using (GameRun run = GameRun.toStartScreen()) {
			string popup = run.run("send Panel_StartScreen exitButton", "wait 1", "show Panel_GeneralWarningPopup");
			Assert.Contains("Quit the game?", popup);
			// Escape closes the quit popup with no QUIT in the output; Return on the same popup
			// quits.
			Assert.DoesNotContain("QUIT", run.run("key Escape", "wait 1"));
			Assert.Null(GameObject.Find("Panel_GeneralWarningPopup"));
			Assert.Contains("QUIT", run.run("send Panel_StartScreen exitButton", "wait 1", "key Return"));
		}
	}

	[Fact]
	public void backToMenuFromAGameAsksThenReloadsTheStartScreen() {
		using (GameRun run = GameRun.toFirstDay()) {
			run.run("wait 5");
			run.talkUntil(null);
			string popup = run.run("click Info_root/Settings_button ProtoV3ClickScript", "wait 1",
				"click Panel_Settings/settingsRoot/Settings_bg/BackToStart_button SettingsClickScript", "wait 1", "show Panel_GeneralWarningPopup");
			Assert.Contains("Return to the start menu?", popup);
			run.run("key Escape", "wait 1");
			Assert.Null(GameObject.Find("Panel_GeneralWarningPopup"));
			Assert.Null(GameObject.Find("Panel_StartScreen"));
			// Escape answered the popup only: the settings stay open.
			Assert.NotNull(GameObject.Find("Panel_Settings"));
			// Confirming with Return reloads the start screen, which the ten-second wait gives
			// time to show.
			string start = run.run("click Panel_Settings/settingsRoot/Settings_bg/BackToStart_button SettingsClickScript", "wait 1", "key Return", "wait 10", "show Panel_StartScreen");
			Assert.Contains("GameStart_button/Menu_label: New Game", start);
			Assert.Empty(EngineLoop.errors);
		}
	}

	[Fact]
	public void linksOpenPagesAndMoreGamesSlidesInAndOut() {
		using (GameRun run = GameRun.toStartScreen()) {
			// Each link button shows the page it opens in the run output, one as a plain URL open
			// and one through the overlay.
			Assert.Contains("OPEN URL: https://www.studio.example/", run.run("send Panel_StartScreen webButtonAction"));
			Assert.Contains("STEAM OVERLAY: https://discord.me/examplegame", run.run("send Panel_StartScreen discordButtonAction"));
			StartScreenScript start = GameObject.Find("Panel_StartScreen").GetComponent<StartScreenScript>();
			run.run("send Panel_StartScreen moreGameButtonAction", "wait 0.2");
			float halfway = start.moreGamesTween.transform.localPosition.y;
			// Two tenths of a second in, the panel is between 1500, where it starts, and 0, where
			// it stops.
			Assert.InRange(halfway, 1f, 1499f);
			run.run("wait 0.5");
			Assert.Equal(Vector3.zero, start.moreGamesTween.transform.localPosition);
			Assert.True(start.HPWIS_Button.isEnabled);
			run.run("send Panel_StartScreen moreGameCloseButtonAction", "wait 0.5");
			// Closing slides the panel back up to 1500 and disables the button on it.
			Assert.Equal(1500f, start.moreGamesTween.transform.localPosition.y);
			Assert.False(start.HPWIS_Button.isEnabled);
		}
	}

	[Fact]
	public void resolutionRevertsWhenTheTimedConfirmRunsOutAndStaysOnYes() {
		using (GameRun run = GameRun.toStartScreen()) {
			run.run("send Panel_StartScreen optionButtonAction", "wait 1", "click Panel_Settings/tabRoot/Tab_3 SettingsClickScript",
				"type " + GRID + "Setting_resolution/Setting_dropDown 1280x720", "wait 1");
			Assert.Equal(1280, Screen.width);
			Assert.Contains("Keep these display settings?", run.run("show Panel_GeneralWarningPopup"));
			// Fifteen seconds without an answer close the popup and return to 1920 wide, with the
			// resolution saved as 3.
			run.run("wait 15");
			Assert.Null(GameObject.Find("Panel_GeneralWarningPopup"));
			Assert.Equal(1920, Screen.width);
			Assert.Equal(3, PlayerPrefs.GetInt("resolution", -1));
			run.run("type " + GRID + "Setting_resolution/Setting_dropDown 1280x720", "wait 1", "key Return", "wait 15");
			Assert.Equal(1280, Screen.width);
			// Confirming with Return keeps 1280 wide and saves the resolution as 0.
			Assert.Equal(0, PlayerPrefs.GetInt("resolution", -1));
		}
	}

	[Fact]
	public void reboundKeyInUseMovesLockedKeyIsRefusedAndLeavingAsks() {
		using (GameRun run = GameRun.toStartScreen()) {
			run.run("send Panel_StartScreen optionButtonAction", "wait 1", "click Panel_Settings/tabRoot/Tab_4 SettingsClickScript",
				"click " + HUD_KEYS + "Setting_shortcutPit/Setting_button SettingsClickScript", "key B");
			string keys = run.run("show " + HUD_KEYS);
			Assert.Contains("Setting_shortcutPit/Setting_button/Setting_label: B", keys);
			// B was the shop shortcut, so binding it to the pit leaves the shop with no key and an
			// empty-key sprite.
			Assert.DoesNotContain("Setting_shortcutShop/Setting_button/Setting_label", keys);
			Assert.Equal("options-keyboardshortcutsempty", GameObject.Find("Setting_shortcutShop").transform.Find("Setting_button").GetComponent<UIButton>().normalSprite);
			Assert.Contains("Some shortcuts have no key assigned.", run.run("show Panel_Settings/warningLabel"));
			SettingsController settings = GameObject.Find("Panel_Settings").GetComponent<SettingsController>();
			// Escape cannot be bound as a shortcut, so the change is refused.
			Assert.False(settings.changeKeyCodeSetting("shortcutStove", KeyCode.Escape));
			Assert.Contains("unsaved shortcut changes", run.run("click Panel_Settings/tabRoot/Tab_1 SettingsClickScript", "wait 1", "show Panel_GeneralWarningPopup"));
			// Shortcut changes are not saved while the popup asks; Return saves them, with the
			// shop's empty key stored as "None", and then moves on to the Audio tab.
			Assert.Equal("", PlayerPrefs.GetString("shortcutPit"));
			run.run("key Return", "wait 1");
			Assert.Equal("B", PlayerPrefs.GetString("shortcutPit"));
			Assert.Equal("None", PlayerPrefs.GetString("shortcutShop"));
			Assert.Contains("optionsTabTitle: Audio", run.run("show Panel_Settings/optionsTabTitle"));
		}
	}
}
