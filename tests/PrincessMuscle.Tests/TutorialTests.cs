/*
 * Tests the tutorial by starting a fresh Play, opening the tutorial and pressing Next a set number
 * of times. The tests then check texts, gauges, which buttons are visible, the printed sound and
 * animation lines, and the beads in the scene. Part2 builds on Tutorial by passing each part-2
 * exercise with the same presses and waits, so each test can begin at the step it checks. Timing
 * is checked with "wait" commands, which count simulated seconds.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests
{
	/// <summary>
	/// Each call builds a new Play, which gives a fresh Player with seed 1. One Next shows "1. Game
	/// Screen", six reach the Exit button step, and nine start the first bead exercise.
	/// </summary>
	private static Play Tutorial(int iNext, SystemLanguage eLanguage = SystemLanguage.English)
	{
		Play P = new Play(eLanguage);
		P.Run("click Canvas_UI/Button_Tutorial");
		for(int i = 0; i < iNext; i++)
			P.Run("click Canvas_UI/Button_Next");
		return P;
	}

	private static string Text()
	{
		Text T = Play.Get<Text>("Canvas_UI/Text_Tutorial");
		// Returns "hidden" when the tutorial text object is not in the scene, as happens during an
		// exercise.
		return T == null ? "hidden" : T.text;
	}

	private static string Counter(Play P)
	{
		// Fails the test unless the attack-ready image has settled within 3 seconds; Shield is
		// pressed only after that.
		Assert.True(P.Until(() => Play.AttackReady(), 3.0f));
		return P.Run("click Canvas_UI/Button_Shield");
	}

	// the tutorial at a step of part 2 (1 the three beads, 2 the counter, 3 part 3), each step before it done at the first try
	private static Play Part2(int iStep)
	{
		// Its success text shows 2 seconds after the hit, and the Next that follows starts the
		// three-bead round.
		Play P = Tutorial(9);
		P.Hit("Button_Punch", "UI_43");
		P.Run("wait 2", "click Canvas_UI/Button_Next");
		if(iStep == 1)
			return P;

		P.Strike();
		P.Strike();
		P.Strike();
		// The success text comes 2 seconds after the last hit; this Next closes it and starts the
		// counter exercise.
		P.Run("wait 2", "click Canvas_UI/Button_Next");
		if(iStep == 2)
			return P;

		Counter(P);
		// Leaves the part-2 success text on screen, ready for the first Next of part 3.
		P.Run("wait 2");
		return P;
	}

	[Theory]
	[InlineData(SystemLanguage.English, "Welcome the Princess Muscle Tutorial.")]
	[InlineData(SystemLanguage.Korean, "근육공주 튜토리얼에 오신 걸 환영합니다.")]
	[InlineData(SystemLanguage.Japanese, "筋肉王女チュートリアルようこそ。")]
	public void TheTutorialOpensWithItsWelcomeInTheSystemLanguageAndTheButtonsHidden(SystemLanguage eLanguage, string sWelcome)
	{
		Tutorial(0, eLanguage);

		Assert.StartsWith(sWelcome, Text());
		Assert.Equal(new[] { 100.0f, 100.0f, 100.0f }, new[] { "Slider_Health", "Slider_Rage", "Slider_EHealth" }.Select(Play.Value));
		// Only Next is shown on the welcome step.
		Assert.All(new[] { "Button_Punch", "Button_Kick", "Button_Shield", "Button_Exit" }, s => Assert.False(Play.Active("Canvas_UI/" + s)));
		Assert.True(Play.Active("Canvas_UI/Button_Next"));
	}

	[Fact]
	public void NextWalksThroughTheGameScreenPointingAtTheGaugesThenShowingTheButtons()
	{
		Play P = Tutorial(1);
		Assert.Equal("1. Game Screen", Text());

		P.Run("click Canvas_UI/Button_Next");
		Assert.StartsWith("The green gauge is health point.", Text());
		Assert.False(Play.Active("Canvas_UI/Image_Tutorial"));
		// The arrow sits at x -230 for the green gauge and at 245 for the red one.
		Assert.Equal(-230.0f, Play.Get<Image>("Canvas_UI/Image_TutorialArrow").transform.localPosition.x);

		P.Run("click Canvas_UI/Button_Next");
		Assert.Equal("The red gauge is enemy's health point.", Text());
		Assert.Equal(245.0f, Play.Get<Image>("Canvas_UI/Image_TutorialArrow").transform.localPosition.x);

		P.Run("click Canvas_UI/Button_Next");
		Assert.Equal("These are Attack buttons.", Text());
		Assert.True(Play.Active("Canvas_UI/Button_Punch") && Play.Active("Canvas_UI/Button_Kick") && Play.Active("Canvas_UI/Image_TutorialArrow2"));
		Assert.False(Play.Active("Canvas_UI/Button_Shield"));

		P.Run("click Canvas_UI/Button_Next");
		Assert.Equal("This is the Counterattack button.", Text());
		Assert.True(Play.Active("Canvas_UI/Button_Shield"));
		Assert.False(Play.Active("Canvas_UI/Button_Exit"));

		P.Run("click Canvas_UI/Button_Next");
		Assert.StartsWith("This is the Exit button.", Text());
		Assert.True(Play.Active("Canvas_UI/Button_Exit"));

		P.Run("click Canvas_UI/Button_Next");
		Assert.Equal("2. Rules of the game", Text());
		Assert.False(Play.Active("Canvas_UI/Image_TutorialArrow"));
	}

	[Fact]
	public void OneBeadPunchedInReachSucceedsLetPastFailsAndTriesAgainAndAWrongPressIsAMiss()
	{
		Play P = Tutorial(9);
		Assert.Equal("hidden", Text());
		Assert.True(Play.Active("Pmo(Clone)") && Play.Active("Enemy(Clone)"));
		Assert.Single(Play.Beads());

		// A wrong button on a punch bead prints the miss sound and animations and switches
		// Image_Info2 to UI_38.
		Assert.Contains("sound miss\nanimation Pmo(Clone) play p_attackmiss\nanimation Enemy(Clone) play e1_taunt\n", P.Run("click Canvas_UI/Button_Kick"));
		Assert.Equal("UI_38", Play.Info("Image_Info2"));

		for(int i = 0; i < 2; i++)
		{
			// Letting the bead pass with no press clears the beads and shows the failure text;
			// Next hides it, and the loop shows the exercise repeats more than once.
			Assert.True(P.Until(() => Play.Beads().Length == 0, 5.0f));
			Assert.StartsWith("Failed.\n\nWhen bead of the hand-shaped comes", Text());
			P.Run("click Canvas_UI/Button_Next");
			Assert.Equal("hidden", Text());
		}

		P.Hit("Button_Punch", "UI_43");
		Assert.Empty(Play.Beads());
		// Success appears exactly 2 seconds after the hit, not at 1.9.
		P.Run("wait 1.9");
		Assert.Equal("hidden", Text());
		P.Run("wait 0.1");
		Assert.StartsWith("Success.\n\nIf you remove beads", Text());

		P.Run("click Canvas_UI/Button_Next");
		Assert.Equal("hidden", Text());
		// The Next after success spawns the first bead of the three-bead round.
		Assert.Single(Play.Beads());
	}

	[Fact]
	public void ThreeBeadsAllHitStrikeTheEnemyAndOneLetPastFailsAndTriesAgain()
	{
		Play P = Part2(1);
		// Hitting one bead and letting the rest pass fails within 8 seconds and clears all beads.
		P.Strike();
		Assert.True(P.Until(() => Text() != "hidden", 8.0f));
		Assert.StartsWith("Failed.\n\nWhen the bead comes", Text());
		Assert.Empty(Play.Beads());
		P.Run("click Canvas_UI/Button_Next");

		// The retry starts with one bead showing UI_42; Strike waits for UI_43 or UI_25 before it
		// presses.
		Assert.Equal("UI_42", Play.Beads().Single().sprite.name);
		P.Strike();
		Assert.Contains("sound attack", P.Strike());
		// The third hit's output, joined with the next half second, must show the princess punch
		// followed by the enemy's damaged animation.
		string sLog = P.Strike() + P.Run("wait 0.5");
		Assert.Matches("animation Pmo\\(Clone\\) play p_punch1\n(.*\n)*animation Enemy\\(Clone\\) play e1_damaged1", sLog);
		Assert.Equal("UI_40", Play.Info("Image_Info2"));
		Assert.Equal(100.0f, Play.Value("Slider_EHealth"));

		// Together with the earlier 0.5 seconds, success shows 2 seconds after the third hit.
		P.Run("wait 1.5");
		Assert.StartsWith("Success.\n\nNext, Let's learn the counterattack.", Text());
	}

	[Fact]
	public void TheCounterStrikesTheEnemyWhenShieldIsInTimeAndTooLateHurtsHerAndTriesAgain()
	{
		Play P = Part2(2);
		P.Run("wait 1.9");
		Assert.False(Play.Active("Canvas_UI/Image_AttackReady"));
		// With no Shield press, the enemy attack lands within these 3 seconds.
		string sLog = P.Run("wait 3");
		Assert.Contains("sound enemy attack\n", sLog);
		Assert.Matches("animation Enemy\\(Clone\\) play e1_attack[12]\nanimation Pmo\\(Clone\\) play p_damaged", sLog);
		// The attack animation sets the damage: e1_attack2 leaves 70 health, e1_attack1 leaves 80.
		Assert.Equal(sLog.Contains("e1_attack2") ? 70.0f : 80.0f, Play.Value("Slider_Health"));
		Assert.StartsWith("Failed\n\nIf the lightning image shows", Text());

		P.Run("click Canvas_UI/Button_Next");
		// The Next before the retry refills the health gauge.
		Assert.Equal(100.0f, Play.Value("Slider_Health"));
		Assert.Contains("animation Pmo(Clone) play p_punch2\nanimation Enemy(Clone) play e1_damaged1\n", Counter(P));
		Assert.False(Play.Active("Canvas_UI/Image_AttackReady"));
		P.Run("wait 2");
		Assert.StartsWith("Success.\n\nNext, Let's learn useful tips.", Text());
		Assert.Equal(100.0f, Play.Value("Slider_Health"));
	}

	[Fact]
	public void PartThreeGoesThroughItsTextsAndItsLastNextGoesBackToTheMainMenu()
	{
		Play P = Part2(3);
		string[] sTexts = { "You can attack the enemy", "If you remove beads continuously", "If you press the wrong attack button", "After a muscular princess", "Was cheers for good work." };

		foreach(string sText in sTexts)
		{
			P.Run("click Canvas_UI/Button_Next");
			Assert.StartsWith(sText, Text());
		}
		// The Next after the last text loads MainMenu, which shows in the log.
		Assert.Contains("scene MainMenu", P.Run("click Canvas_UI/Button_Next"));
	}

	[Fact]
	public void ExitAndTheEscapeKeyGoBackToTheMainMenu()
	{
		// Six Nexts is the first step where Exit is shown; Escape is tried at the start and in
		// part 3.
		Assert.Contains("scene MainMenu", Tutorial(6).Run("click Canvas_UI/Button_Exit"));
		Assert.Contains("scene MainMenu", Tutorial(0).Run("key Escape"));
		Assert.Contains("scene MainMenu", Part2(3).Run("key Escape"));
	}
}
