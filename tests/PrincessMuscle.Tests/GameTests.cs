/*
 * Plays whole battles through the Play helper and checks what the game shows and logs: the score
 * text, the health, rage and enemy-health sliders, the info images, the bead sprites, and the
 * ordered lines of sounds, animations and particles. Battle starts a seeded game and waits for the
 * first beads, and MuscleKO and Bombs are longer routines that several tests share. P.Run with no
 * command collects the log gathered since the last read, so it includes what happened inside Until
 * and Fight. Many asserts depend on exact log order and on the Player's fixed frame step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
	/// <summary>
	/// Asserting on Until fails the test at once if no bead comes within 15 seconds of game time.
	/// </summary>
	private static Play Battle(int iSeed = 1)
	{
		Play P = new Play(iSeed: iSeed);
		P.StartGame();
		Assert.True(P.Until(() => Play.Beads().Length > 0, 15.0f));
		return P;
	}

	private static float Health()
	{
		return Play.Value("Slider_Health");
	}

	private static float EnemyHealth()
	{
		return Play.Value("Slider_EHealth");
	}

	// punches as the muscle princess until she beats the enemy, and gives the points that the KO added
	private static long MuscleKO(Play P)
	{
		// At a rage of 99.9, the striking third hit fills it, and p_change must then start within
		// half a second.
		P.Run("slide Canvas_UI/Slider_Rage 99.9");
		P.Strike();
		P.Strike();
		P.Strike();
		Assert.True(P.Until(() => Play.Get<Animation>("Pmo(Clone)").IsPlaying("p_change"), 0.5f));
		// Waiting for the info image to appear and go away again means the score is read only
		// after the change has played out.
		Assert.True(P.Until(() => Play.Active("Canvas_UI/Image_Info"), 5.0f));
		Assert.True(P.Until(() => !Play.Active("Canvas_UI/Image_Info"), 5.0f));

		long lScore = Play.Score();
		Assert.True(P.Until(() =>
		{
			// Punch is clicked on each check until the KO combo image shows; the returned gain is
			// 500 in a first game and 1000 after a stage clear, as the tests below expect.
			P.P_Player.Run("click Canvas_UI/Button_Punch");
			return Play.Active("Canvas_UI/CombosKO/Image_Combo");
		}, 10.0f));
		return Play.Score() - lScore;
	}

	// lets the beads pass but the bombs, kicked once the enemy is down to fBombAt, and counters each attack while the enemy is above fCounterTo
	private static bool Bombs(Play P, float fBombAt, float fCounterTo, Func<bool> fnDone)
	{
		// Countering comes first: while the enemy is above fCounterTo and its attack is ready, the
		// shield is clicked and no bomb is kicked on that check. With 20 and 20, every attack is
		// countered until the enemy is down to 20, and bombs are kicked only from then on.
		return P.Until(() =>
		{
			if(EnemyHealth() > fCounterTo && Play.AttackReady())
				P.P_Player.Run("click Canvas_UI/Button_Shield");
			else if(EnemyHealth() <= fBombAt && Play.Bead("UI_2", 0.0f, -3.0f))
				P.P_Player.Run("click Canvas_UI/Button_Kick");
			return fnDone();
		}, 120.0f);
	}

	[Fact]
	public void GameStartsWithFullHealthAndMusicThenTheEnemyWalksInAndBeadsCome()
	{
		Play P = new Play();
		string sLog = P.StartGame();
		Assert.Equal("0", Play.Get<Text>("Canvas_UI/Text_Score").text);
		Assert.Equal(100.0f, Health());
		Assert.Equal(0.0f, Play.Value("Slider_Rage"));
		Assert.Contains("sound Sounds/Music/DST-", sLog);

		float fBottom = Play.Get<SpriteRenderer>("Background/Image_Bottom1").transform.position.x;
		Assert.True(P.Until(() => Play.Active("Canvas_UI/Image_Info"), 6.0f));
		// Bottom1 having moved left shows that the background scrolls while the enemy walks in.
		Assert.True(Play.Get<SpriteRenderer>("Background/Image_Bottom1").transform.position.x < fBottom);
		sLog = P.Run();
		// The order is fixed: the princess crossfades to p_walk, the enemy plays its walk and then
		// crossfades to idle, and the last line is the action sound.
		Assert.Contains("animation Pmo(Clone) crossfade p_walk\nanimation Enemy1(Clone) play e1_walk\nanimation Enemy1(Clone) crossfade e1_idle\n", sLog);
		Assert.EndsWith("sound action\n", sLog);

		Assert.True(P.Until(() => Play.Beads().Length > 0, 5.0f));
		float fX = Play.Beads()[0].transform.position.x;
		P.Run("wait 0.5");
		// Half a second is taken as 30 frames, so the bead must have moved 30 × 0.8 = 24 units
		// left, to two decimals.
		Assert.Equal(fX - 30 * 0.8f, Play.Beads()[0].transform.position.x, 2);

		HashSet<string> hsKinds = new HashSet<string>();
		// This Until is not asserted; the Superset check below names any kind that never came.
		P.Until(() =>
		{
			hsKinds.UnionWith(Play.Beads().Select(SR => SR.sprite.name));
			return hsKinds.IsSupersetOf(new[] { "UI_42", "UI_24", "UI_2" });
		}, 30.0f);
		Assert.Superset(new HashSet<string> { "UI_42", "UI_24", "UI_2" }, hsKinds);
	}

	[Fact]
	public void BackgroundsArePickedAtRandomWithSnowOnlyOverTheThirdMiddleAndRainOnlyUnderTheThirdSky()
	{
		HashSet<string> hsSeen = new HashSet<string>();

		for(int iSeed = 1; iSeed <= 30; iSeed++)
		{
			new Play(iSeed: iSeed).StartGame();
			string sSky = Play.Get<SpriteRenderer>("Background/Image_Sky1").sprite.name;
			string sMiddle = Play.Get<SpriteRenderer>("Background/Image_Middle1").sprite.name;
			hsSeen.Add(sSky);
			hsSeen.Add(sMiddle);

			// hsSeen.Add is false after the first time, so each weather is checked once, on the
			// first seed that shows it.
			if(Play.Active("Snow(Clone)") && hsSeen.Add("snow"))
				Assert.Equal("Images/Background/middle3", sMiddle);
			if(Play.Active("Rain(Clone)") && hsSeen.Add("rain"))
				Assert.Equal("Images/Background/sky3", sSky);
			// Sky4 comes exactly when middle3 does, on every seed.
			Assert.Equal(sSky == "Images/Background/sky4", sMiddle == "Images/Background/middle3");
		}

		// Thirty seeds must between them show both weathers and these backgrounds; no single seed
		// has to.
		Assert.Superset(new HashSet<string> { "snow", "rain", "Images/Background/sky1", "Images/Background/sky2", "Images/Background/middle2" }, hsSeen);
	}

	[Fact]
	public void EveryThirdHitInARowStrikesTheEnemyAndPointsGoByTiming()
	{
		Play P = Battle(6);
		P.Strike();
		P.Strike();
		// The first two hits give 80 each, and the enemy stays untouched until the third hit in
		// the row.
		Assert.Equal(160, Play.Score());
		Assert.Equal("UI_10", Play.Info("Combos/Image_C1"));
		Assert.Equal(100.0f, EnemyHealth());

		string sLog = P.Strike(true);
		// The third hit is the one that strikes; at this timing it adds 50 and raises rage to 0.6.
		Assert.Equal(210, Play.Score());
		Assert.Equal("UI_23", Play.Info("Image_Info2"));
		Assert.Matches("animation Pmo\\(Clone\\) play p_(punch2|kick2)", sLog);
		Assert.Matches("animation Enemy1\\(Clone\\) play e1_damaged", sLog);
		Assert.Equal(0.6f, Play.Value("Slider_Rage"), 3);

		P.Strike();
		P.Strike();
		sLog = P.Strike();
		// Hits four to six add 240, 80 each.
		Assert.Equal(450, Play.Score());
		Assert.Equal("UI_40", Play.Info("Image_Info2"));
		Assert.Matches("animation Pmo\\(Clone\\) play p_(punch1|kick1)", sLog);

		P.Strike();
		P.Strike();
		sLog = P.Strike();
		// Hits seven to nine add 260 and end in a critical, lifting rage to 4.2.
		Assert.Equal(710, Play.Score());
		Assert.Equal("UI_20", Play.Info("Image_Info2"));
		Assert.Equal("UI_17", Play.Info("Combos/Image_C1"));
		Assert.Contains("sound swing\nparticle Critical(Clone)", sLog);
		Assert.Equal(4.2f, Play.Value("Slider_Rage"), 3);

		P.Run("wait 1");
		// The three striking hits together take the enemy from 100 to 30 by the end of the wait.
		Assert.Equal(30.0f, EnemyHealth());
	}

	[Fact]
	public void APressWithNothingOfThatKindInReachIsAMissThatEndsTheCombo()
	{
		Play P = Battle();
		P.Strike();
		string sLog = P.Run("click Canvas_UI/Button_Kick");

		Assert.Contains("sound miss\nanimation Pmo(Clone) play p_attackmiss\nanimation Enemy1(Clone) play e1_taunt\n", sLog);
		Assert.Equal("UI_38", Play.Info("Image_Info2"));
		// With seed 1 a single strike is reported as 80 on exit (see the exit test), so this 180
		// holds 100 more from the miss that ended the one-hit combo.
		Assert.Equal(180, Play.Score());
		Assert.False(Play.Active("Canvas_UI/Combos/Image_Combo"));
	}

	[Fact]
	public void HittingABombHurtsBothAndClearsTheBeads()
	{
		Play P = Battle(2);
		string sLog = P.Hit("Button_Kick", "UI_2", 0.0f, -3.0f);

		Assert.Contains("sound bomb\nparticle Bomb(Clone)\n", sLog);
		Assert.Empty(Play.Beads());
		P.Run("wait 0.5");
		// The bomb costs the princess and the enemy 20 each.
		Assert.Equal(80.0f, Health());
		Assert.Equal(80.0f, EnemyHealth());

		// A bomb kicked while an attack is ready still costs her 20, but it also ends that attack,
		// so a shield press right after is a miss.
		Assert.True(P.Until(() => Play.AttackReady() && Play.Bead("UI_2", 0.0f, -3.0f), 60.0f));
		float fHealth = Health();
		P.Run("click Canvas_UI/Button_Kick", "wait 1");
		Assert.False(Play.Active("Canvas_UI/Image_AttackReady"));
		Assert.Equal(fHealth - 20, Health());
		Assert.Contains("sound miss", P.Run("click Canvas_UI/Button_Shield"));
		Assert.True(P.Until(() => Play.AttackReady(), 15.0f));
	}

	[Fact]
	public void ABombThatBeatsTheEnemyEndsItsAttackCountDown()
	{
		Play P = Battle();
		Assert.True(Bombs(P, 20.0f, 20.0f, () => Play.Get<Animation>("Pmo(Clone)").IsPlaying("p_f1")));

		// bWarned records any check on which the attack warning showed between the finish move and
		// the next enemy's info image; it must stay false.
		bool bWarned = false;
		Assert.True(P.Until(() =>
		{
			bWarned = bWarned || Play.Active("Canvas_UI/Image_AttackReady");
			return Play.Active("Canvas_UI/Image_Info");
		}, 15.0f));
		Assert.False(bWarned);
	}

	[Fact]
	public void TheEnemyAttacksAfterItsCountDownUnlessTheShieldCountersInTime()
	{
		Play P = Battle();
		int iFrames = 0;
		// iFrames++ > 0 skips the first check so that an early warning does not count; 8 × 60
		// frames is 8 seconds, under the 10-second count-down.
		Assert.True(P.Until(() => iFrames++ > 0 && Play.Active("Canvas_UI/Image_AttackReady"), 10.0f));
		Assert.True(iFrames < 8 * 60, "the beads let past shorten the count-down of 10 seconds");

		string sLog = P.Run("wait 2.5");
		Assert.Matches("sound enemy attack\n(.*\n)*animation Enemy1\\(Clone\\) play e1_attack[12]\nanimation Pmo\\(Clone\\) play p_damaged", sLog);
		// Attack1 costs 20 health and attack2 costs 30.
		Assert.Equal(sLog.Contains("e1_attack2") ? 70.0f : 80.0f, Health());
		Assert.False(Play.Active("Canvas_UI/Image_AttackReady"));

		Assert.True(P.Until(() => Play.AttackReady(), 10.0f));
		float fHealth = Health();
		// A shield click while the attack is ready counters it: the princess punches, the enemy
		// loses 10 and she loses nothing.
		sLog = P.Run("click Canvas_UI/Button_Shield", "wait 2");
		Assert.Contains("sound Sounds/click\nanimation Pmo(Clone) play p_punch2\nanimation Enemy1(Clone) play e1_damaged1\n", sLog);
		Assert.Equal(90.0f, EnemyHealth());
		Assert.Equal(fHealth, Health());
		Assert.False(Play.Active("Canvas_UI/Image_AttackReady"));

		Assert.Contains("sound miss", P.Run("click Canvas_UI/Button_Shield"));
		Assert.Equal("UI_38", Play.Info("Image_Info2"));
	}

	[Fact]
	public void AnEnemyBeatenToZeroGetsHerFinishingMoveAndTheNextEnemyWalksIn()
	{
		Play P = Battle();
		long lScore = 0;
		int iCombo = 0;
		// The callback keeps the score and combo from the last check before p_f1, so the KO adds
		// the final hit's 80, then 500, then 100 per combo hit counting that one: from combo 4,
		// that is 80 + 500 + 500 = 1080.
		Assert.True(P.Fight(() =>
		{
			if(Play.Get<Animation>("Pmo(Clone)").IsPlaying("p_f1"))
				return true;
			lScore = Play.Score();
			iCombo = Play.Combo();
			return false;
		}, 60.0f));
		Assert.Equal(lScore + 80 + 500 + (iCombo + 1) * 100, Play.Score());

		// The background camera leaves its position of 1000 during the finish and is back at 1000
		// once the next enemy walks in.
		Assert.True(P.Until(() => Play.Get<Camera>("Camera_Background").transform.position.x != 1000.0f, 2.0f));
		string sLog = P.Run("wait 5");
		Assert.Matches("animation Pmo\\(Clone\\) crossfade p_f1\nanimation Enemy1\\(Clone\\) play e1_f1\n(.*\n)*sound punch\nparticle Hit\\(Clone\\)\n(.*\n)*sound kick\nparticle F1\\(Clone\\)\n(.*\n)*animation Enemy1\\(Clone\\) play e1_walk", sLog);
		Assert.Equal(1000.0f, Play.Get<Camera>("Camera_Background").transform.position.x);
	}

	[Fact]
	public void AFullRageTurnsHerIntoTheMusclePrincessWhoseKOsScoreAndHealHerAsSheTurnsBack()
	{
		Play P = Battle();
		// Two enemy attacks get through, 20 or 30 each, so her health is at most 60 before the
		// change.
		for(int i = 0; i < 2; i++)
		{
			Assert.True(P.Until(() => Play.Active("Canvas_UI/Image_AttackReady"), 10.0f));
			P.Run("wait 2.5");
		}
		float fHealth = Health();
		Assert.True(fHealth <= 60.0f);

		Assert.Equal(500, MuscleKO(P));
		Assert.Equal("UI_28", Play.Info("CombosKO/Image_C1"));
		// Pmo stays hidden while the muscle princess fights.
		Assert.False(Play.Active("Pmo(Clone)"));

		Assert.True(P.Fight(() => Play.Active("Pmo(Clone)"), 60.0f));
		string sLog = P.Run("wait 1");
		Assert.Contains("sound change\n", sLog);
		Assert.Contains("particle Change(Clone)", sLog);
		Assert.Contains("sound music PM", sLog);
		Assert.Matches("animation Pm\\(Clone\\) crossfade attack0[1-6]\n(.*\n)*sound bomb\nparticle Explosion\\(Clone\\)", sLog);
		Assert.Contains("sound run\nparticle Foot(Clone)", sLog);

		// Each e*_f2 in the log is one KO by the muscle princess, and each heals 4, up to 100; for
		// example, 60 with 3 KOs gives 72.
		int iKO = Regex.Matches(sLog, "play e[0-9]+_f2").Count;
		Assert.Equal(Math.Min(100.0f, fHealth + 4 * iKO), Health());
	}

	[Fact]
	public void AtZeroHealthSheDiesTheScoreIsSentAndReplayStartsANewGameFromZero()
	{
		Play P = Battle();
		// After one strike nothing is pressed, so the enemy's attacks alone must bring her down
		// within 90 seconds.
		P.Strike();
		Assert.True(P.Until(() => Play.Active("Canvas_UI/Button_Reply"), 90.0f));
		string sLog = P.Run();

		// The score is reported before the death animation, and the DST music stops before the
		// game-over sound.
		Assert.Matches("leaderboard score [1-9][0-9]* reported\n(.*\n)*animation Pmo\\(Clone\\) crossfade p_died\nsound Sounds/Music/DST-[A-Za-z()]+ stopped\nsound game over\n", sLog);
		Assert.EndsWith("ad interstitial shown\n", sLog);
		Assert.True(Play.Get<Image>("Canvas_UI/Image_Background").color.a >= 0.7f);
		Assert.Equal("UI_21", Play.Info("Image_Info"));

		// Replay passes through Loading back into Game and starts again from score 0.
		Assert.Contains("scene Loading\nad banner hidden\nscene Game\n", P.Run("click Canvas_UI/Button_Reply"));
		Assert.Equal(0, Play.Score());
	}

	[Fact]
	public void ExitSendsTheScoreResetsItAndGoesBackToTheMenu()
	{
		Play P = Battle();
		P.Strike();

		// Exit reports the 80 from the one hit before the menu loads, and the board then lists it
		// as rank 1.
		Assert.Contains("leaderboard score 80 reported\nscene MainMenu\n", P.Run("click Canvas_UI/Button_Exit"));
		Assert.Equal(0, Singleton.instance.GetScore());
		Assert.Contains("  1. 80\n", P.Run("click Canvas_UI/Button_Ranking"));
	}

	[Fact]
	public void BeatingTheBossAsTheMusclePrincessClearsTheStageAndTheNextGameKeepsTheScoreAtTopSpeed()
	{
		Play P = Battle();
		float fZoom = 0.0f;
		// fZoom keeps the widest Main Camera field of view seen; the scene builds it at 36, and it
		// must reach 56 on the way to the boss.
		Assert.True(P.Fight(() => (fZoom = Math.Max(fZoom, Play.Get<Camera>("Main Camera").fieldOfView)) > 0 && Play.Active("Enemy8(Clone)"), 1200.0f));
		List<string> lEnemies = Regex.Matches(P.Run(), "play (e[0-9]+)_walk").Select(m => m.Groups[1].Value).ToList();
		// The first three walk-ins are e1, and more than 27 enemies walk in before Enemy8.
		Assert.Equal(new[] { "e1", "e1", "e1" }, lEnemies.Take(3));
		Assert.True(lEnemies.Count > 27);
		Assert.Equal(56.0f, fZoom);

		Assert.True(P.Until(() => EnemyHealth() == 400.0f, 10.0f));
		// Strikes leave the boss at 400, while a punched bomb takes 40 from it and 20 from her.
		P.Strike();
		P.Strike();
		P.Strike();
		Assert.Equal(400.0f, EnemyHealth());
		Assert.True(P.Fight(() => Play.Bead("UI_2", 0.0f, -3.0f), 30.0f));
		float fHealth = Health();
		P.Run("click Canvas_UI/Button_Punch");
		P.Run("wait 1");
		Assert.Equal(360.0f, EnemyHealth());
		Assert.Equal(fHealth - 20, Health());

		Assert.True(P.Until(() => Play.Active("Canvas_UI/Image_AttackReady"), 10.0f));
		fHealth = Health();
		string sLog = P.Run("wait 2");
		Assert.Contains("sound fire\nparticle Fire(Clone)\n", sLog);
		// The boss's attack logs fire and costs 39 with e8_attack2, 29 otherwise.
		Assert.Equal(fHealth - (sLog.Contains("e8_attack2") ? 39 : 29), Health());

		Assert.True(P.Fight(() => Play.Active("Canvas_UI/Button_Reply"), 600.0f));
		long lScore = Play.Score();
		sLog = P.Run();
		Assert.True(lScore > 200000);
		Assert.Contains("leaderboard score " + lScore + " reported\nsound music PM stopped\nsound game clear\n", sLog);
		Assert.Equal("UI_62", Play.Info("Image_Info"));
		Assert.True(Singleton.instance.GetStageClear());

		P.Run("click Canvas_UI/Button_Reply");
		// Replay after a clear keeps the score; beads then move 1.7 per frame, 51 units in half a
		// second instead of 24, and a muscle KO gives 1000.
		Assert.Equal(lScore, Play.Score());
		Assert.True(P.Until(() => Play.Beads().Length > 0, 15.0f));
		float fX = Play.Beads()[0].transform.position.x;
		P.Run("wait 0.5");
		Assert.Equal(fX - 30 * 1.7f, Play.Beads()[0].transform.position.x, 2);
		Assert.Equal(1000, MuscleKO(P));

		P.Run("click Canvas_UI/Button_Exit");
		// Exit clears both the stage-clear flag and the score.
		Assert.False(Singleton.instance.GetStageClear());
		Assert.Equal(0, Singleton.instance.GetScore());
	}

	[Fact]
	public void ABombThatBeatsTheBossClearsTheStage()
	{
		Play P = Battle();
		Assert.True(P.Fight(() => Play.Active("Enemy8(Clone)"), 1200.0f));
		Assert.True(P.Until(() => EnemyHealth() == 400.0f, 10.0f));
		P.Run("slide Canvas_UI/Slider_Rage 99.9");
		P.Strike();
		P.Strike();
		P.Strike();

		int iAttacks = 0;
		// The log of each punch click is searched for Pm attack crossfades, and the loop ends once
		// four have been counted in all.
		Assert.True(P.Until(() => (iAttacks += Regex.Matches(P.Run("click Canvas_UI/Button_Punch"), "Pm\\(Clone\\) crossfade attack").Count) == 4, 10.0f));
		Assert.True(P.Until(() => Play.Active("Pmo(Clone)"), 40.0f));
		long lScore = Play.Score();
		// fBombAt 400 kicks every bomb seen, and fCounterTo 0 counters every attack while the boss
		// lives.
		Assert.True(Bombs(P, 400.0f, 0.0f, () => Play.Active("Canvas_UI/Button_Reply")));

		string sLog = P.Run();
		Assert.True(Play.Score() > lScore + 200000);
		Assert.Contains("leaderboard score " + Play.Score() + " reported\n", sLog);
		Assert.Matches("sound Sounds/Music/DST-[A-Za-z()]+ stopped\n(.*\n)*sound game clear\n", sLog);
		Assert.Equal("UI_62", Play.Info("Image_Info"));
		Assert.True(Singleton.instance.GetStageClear());
	}

	[Fact]
	public void TheShieldTurnsEveryFrame()
	{
		Play P = new Play();
		P.StartGame();
		Transform TF_Shield = GameObject.Find("Canvas_UI/Button_Shield/Shield").transform;
		float fAngle = TF_Shield.eulerAngles.y;

		P.Run("wait 0.5");
		// Thirty frames at 4 degrees each turn the shield 120 degrees down in y.
		Assert.Equal(fAngle - 30 * 4.0f, TF_Shield.eulerAngles.y);
	}
}
