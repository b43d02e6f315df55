/*
 * Checks the main menu through the Player: the banner, music and language-picked background on
 * start; the tutorial prompt in three languages; where Play, Tutorial, Ranking and Exit lead; and
 * the settings popup, whose sound, music and volume choices must hold after leaving the menu and
 * coming back. Popups are judged open or closed by their camera depth, 3 when shown and -1 when
 * hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests
{
	private const string sSetting = "Popup_Setting/Canvas_Setting/";

	[Fact]
	public void MainMenuShowsTheBannerPlaysMusicAndPicksTheBackgroundByLanguage()
	{
		// Run with no command returns the log of building the menu.
		string sLog = new Play().Run();

		Assert.Contains("ad banner shown", sLog);
		Assert.Contains("sound menu music", sLog);
		Assert.Equal("Images/Background/mainmenu", Play.Get<Image>("Canvas_UI/Image_Background").sprite.name);

		// A new Play rebuilds the menu in Korean, which swaps the background sprite.
		new Play(SystemLanguage.Korean);
		Assert.Equal("Images/Background/mainmenu_kor", Play.Get<Image>("Canvas_UI/Image_Background").sprite.name);
	}

	[Theory]
	[InlineData(SystemLanguage.English, "Before playing the game", "Accept", "Skip")]
	[InlineData(SystemLanguage.Korean, "게임 시작 전", "확인", "건너뛰기")]
	[InlineData(SystemLanguage.Japanese, "ゲーム開始前", "確認", "スキップ")]
	public void FirstPlayBringsUpTheTutorialPromptInTheSystemLanguage(SystemLanguage eLanguage, string sText, string sAccept, string sSkip)
	{
		Play P = new Play(eLanguage);
		P.Run("click Canvas_UI/Button_Play");

		Assert.Equal(3.0f, Play.Get<Camera>("Popup_Tutorial/Camera_Tutorial").depth);
		Assert.StartsWith(sText, Play.Get<Text>("Popup_Tutorial/Canvas_Tutorial/Text_Tutorial").text);
		Assert.Equal(sAccept, Play.Get<Text>("Popup_Tutorial/Canvas_Tutorial/Button_Accept/Text").text);
		Assert.Equal(sSkip, Play.Get<Text>("Popup_Tutorial/Canvas_Tutorial/Button_Skip/Text").text);
	}

	[Fact]
	public void AcceptGoesToTheTutorialSkipToLoadingAndEitherWayThePromptDoesNotComeBack()
	{
		Play P = new Play();
		Assert.Contains("scene Tutorial", P.Run("click Canvas_UI/Button_Play", "click Popup_Tutorial/Canvas_Tutorial/Button_Accept"));
		// After Escape from the tutorial, Play goes straight to Loading, because the prompt is not
		// shown again.
		Assert.Contains("scene Loading", P.Run("key Escape", "click Canvas_UI/Button_Play"));

		P = new Play();
		// The same holds in a new game reached with StartGame, after exiting and pressing Play
		// again.
		Assert.Contains("scene Loading", P.StartGame());
		Assert.Contains("scene Loading", P.Run("click Canvas_UI/Button_Exit", "click Canvas_UI/Button_Play"));
	}

	[Fact]
	public void LoadingHidesTheBannerAndLoadsTheGame()
	{
		Assert.Contains("scene Loading\nad banner hidden\nscene Game\n", new Play().StartGame());
	}

	[Fact]
	public void TutorialButtonLoadsTheTutorial()
	{
		Assert.Contains("scene Tutorial", new Play().Run("click Canvas_UI/Button_Tutorial"));
	}

	[Fact]
	public void RankingListsTheScoresReportedInThisRunBestFirst()
	{
		Play P = new Play();
		P.StartGame();
		P.Run("click Canvas_UI/Button_Exit");
		P.StartGame();
		P.Hit("Button_Punch", "UI_43");
		P.Run("click Canvas_UI/Button_Exit");

		// The first game exits at 0 and the second at 80 after one punch hit; the board lists them
		// best first, and a new Play starts with an empty board.
		Assert.Contains("leaderboard: 2 scores\n  1. 80\n  2. 0\n", P.Run("click Canvas_UI/Button_Ranking"));
		Assert.Contains("leaderboard: 0 scores\n", new Play().Run("click Canvas_UI/Button_Ranking"));
	}

	[Fact]
	public void ExitQuits()
	{
		Play P = new Play();

		// Exit on the menu quits the application, and the Player's quit flag goes true.
		Assert.Contains("application quit", P.Run("click Canvas_UI/Button_Exit"));
		Assert.True(P.P_Player.quit);
	}

	[Fact]
	public void SettingsTurnSoundAndMusicOffAndOnSetTheVolumeAndHoldWhenTheMenuOpensAgain()
	{
		Play P = new Play(SystemLanguage.Japanese);
		P.Run("click Canvas_UI/Button_Setting");
		Assert.Equal(3.0f, Play.Get<Camera>("Popup_Setting/Camera_Setting").depth);
		Assert.Equal("確認", Play.Get<Text>(sSetting + "Button_Accept/Text").text);

		// With sound off, neither the toggle click nor reopening the popup plays the click sound;
		// the button alpha, 0 or 1, shows the state.
		Assert.DoesNotContain("sound Sounds/click", P.Run("click " + sSetting + "Image_Sound/Button", "click Canvas_UI/Button_Setting"));
		Assert.Equal(0.0f, Play.Get<Image>(sSetting + "Image_Sound/Button").color.a);
		Assert.Contains("sound Sounds/click", P.Run("click " + sSetting + "Image_Sound/Button"));
		Assert.Equal(1.0f, Play.Get<Image>(sSetting + "Image_Sound/Button").color.a);

		// Music off stops the menu music, and turning it on again restarts it.
		Assert.Contains("sound menu music stopped", P.Run("click " + sSetting + "Image_Music/Button"));
		Assert.Equal(0.0f, Play.Get<Image>(sSetting + "Image_Music/Button").color.a);
		Assert.Contains("sound menu music\n", P.Run("click " + sSetting + "Image_Music/Button"));

		P.Run("slide " + sSetting + "Image_Volume/Slider 0.25");
		// The slider sets both the popup's AudioSource volume and the Singleton volume.
		Assert.Equal(0.25f, Play.Get<AudioSource>("Popup_Setting").volume);
		Assert.Equal(0.25f, Singleton.instance.GetVolume());

		P.Run("click " + sSetting + "Image_Sound/Button", "click " + sSetting + "Button_Accept");
		// Accept hides the popup by dropping its camera back to -1.
		Assert.Equal(-1.0f, Play.Get<Camera>("Popup_Setting/Camera_Setting").depth);

		// Going to the tutorial and back rebuilds the menu, and the popup must again show sound
		// off and a volume of 0.25.
		P.Run("click Canvas_UI/Button_Tutorial", "key Escape");
		Assert.Equal("MainMenu", UnityEngine.SceneManagement.SceneManager.sceneName);
		Assert.Equal(0.0f, Play.Get<Image>(sSetting + "Image_Sound/Button").color.a);
		Assert.Equal(0.25f, Play.Get<Slider>(sSetting + "Image_Volume/Slider").value);
		Assert.Equal(0.25f, Play.Get<AudioSource>("Popup_Setting").volume);
	}
}
