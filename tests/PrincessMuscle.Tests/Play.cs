/*
 * Drives a newly built Player through text commands and reads back what it prints and what the
 * scene shows. Each Play points the process-wide Console output at its own StringWriter, so Run
 * can return only the text printed since the previous Run. The waiting helpers advance the Player
 * in 1/60-second steps until a condition on the scene holds. The static helpers look objects up by
 * path with GameObject.Find, so they see whatever scene the latest Player has built.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A freshly started Player, driven as a user drives it, with what it prints.
public class Play
{
	private StringWriter SW_Log = new StringWriter();
	/// <summary>
	/// Length of log text that Run has already returned; anything after it is new.
	/// </summary>
	private int iRead;
	public Player P_Player;

	public Play(SystemLanguage eLanguage = SystemLanguage.English, int iSeed = 1)
	{
		// The redirect is process-wide, so only the most recently constructed Play receives
		// output; the assembly attribute makes its tests run one at a time.
		Console.SetOut(SW_Log);
		P_Player = new Player(eLanguage, iSeed);
	}

	public string Run(params string[] sCommands)
	{
		foreach(string sCommand in sCommands)
			P_Player.Run(sCommand);

		// Output from P_Player.Run calls made outside Run, such as the clicks inside Until or
		// Fight, also lands in SW_Log and comes back with the next Run.
		string sLog = SW_Log.ToString().Substring(iRead);
		iRead += sLog.Length;
		return sLog;
	}

	public static T Get<T>(string sPath) where T : Component
	{
		GameObject GO = GameObject.Find(sPath);
		return GO == null ? null : GO.GetComponent<T>();
	}

	public static bool Active(string sPath)
	{
		return GameObject.Find(sPath) != null;
	}

	public bool Until(Func<bool> fnDone, float fSeconds)
	{
		// The condition is checked before each 1/60 s step, so 20 seconds allows at most 1200
		// steps, and a condition that already holds costs no time.
		for(int i = 0; i < fSeconds * 60 && !fnDone(); i++)
			P_Player.Wait(1.0f / 60);
		// Evaluates the condition once more, so a predicate with side effects, as in Fight, runs
		// one extra time.
		return fnDone();
	}

	public static SpriteRenderer[] Beads()
	{
		return SceneManager.objects.Where(GO => GO.name == "OriginAttack(Clone)").Select(GO => GO.GetComponent<SpriteRenderer>()).ToArray();
	}

	public static bool Bead(string sSprite, float fFrom = 200.0f, float fTo = -200.0f)
	{
		// Both x bounds are inclusive, with fFrom as the upper one.
		return Beads().Any(SR => SR.sprite != null && SR.sprite.name == sSprite && SR.transform.position.x <= fFrom && SR.transform.position.x >= fTo);
	}

	public string Hit(string sButton, string sSprite, float fFrom = 200.0f, float fTo = -200.0f)
	{
		// Fails the test if no matching bead is in the window within 20 seconds of simulated time.
		Assert.True(Until(() => Bead(sSprite, fFrom, fTo), 20.0f), "no bead " + sSprite + " came in reach");
		return Run("click Canvas_UI/" + sButton);
	}

	// hits the next punch or kick bead in the middle of its reach, or at its weak start
	public string Strike(bool bWeak = false)
	{
		// With bWeak, only beads between x 4.5 and 1.5 count; otherwise the default window from
		// 200 to -200 applies.
		Func<string, bool> fnInReach = sSprite => bWeak ? Bead(sSprite, 4.5f, 1.5f) : Bead(sSprite);

		Assert.True(Until(() => fnInReach(bWeak ? "UI_42" : "UI_43") || fnInReach(bWeak ? "UI_24" : "UI_25"), 20.0f), "no bead came in reach");
		// Presses Punch when the punch sprite is in reach and Kick otherwise; no time passes
		// between the wait and this check.
		return Run(fnInReach(bWeak ? "UI_42" : "UI_43") ? "click Canvas_UI/Button_Punch" : "click Canvas_UI/Button_Kick");
	}

	// plays well until done: strikes each bead, counters each attack, punches as the muscle princess
	public bool Fight(Func<bool> fnDone, float fSeconds)
	{
		return Until(() =>
		{
			// The order sets the priority: punch bead, kick bead, counter, then punching while
			// Pm(Clone) is present, with at most one press per step.
			if(Bead("UI_43"))
				P_Player.Run("click Canvas_UI/Button_Punch");
			else if(Bead("UI_25"))
				P_Player.Run("click Canvas_UI/Button_Kick");
			else if(AttackReady())
				P_Player.Run("click Canvas_UI/Button_Shield");
			else if(Active("Pm(Clone)"))
				P_Player.Run("click Canvas_UI/Button_Punch");
			return fnDone();
		}, fSeconds);
	}

	// the attack-ready image is up and has settled, so that a Shield press counters
	public static bool AttackReady()
	{
		// The comparison is exact, so an image still scaling toward 1 does not count.
		return Active("Canvas_UI/Image_AttackReady") && Get<Image>("Canvas_UI/Image_AttackReady").transform.localScale.x == 1.0f;
	}

	public static float Value(string sSlider)
	{
		// Throws if the slider is not found, since Get then returns null.
		return Get<Slider>("Canvas_UI/" + sSlider).value;
	}

	public static long Score()
	{
		// Thousands separators are accepted: "12,345" gives 12345.
		return long.Parse(Get<Text>("Canvas_UI/Text_Score").text, NumberStyles.AllowThousands, CultureInfo.InvariantCulture);
	}

	public static int Combo()
	{
		int iCombo = 0;

		// Builds the number most significant digit first. A hidden digit counts as 0. A shown
		// digit is the number after the first three characters of its sprite name, minus 8. With
		// C10 showing "UI_10" and C1 showing "UI_13", the result is 25.
		foreach(string sDigit in new[] { "Image_C1000", "Image_C100", "Image_C10", "Image_C1" })
			iCombo = iCombo * 10 + (Active("Canvas_UI/Combos/" + sDigit) ? int.Parse(Info("Combos/" + sDigit).Substring(3)) - 8 : 0);
		return iCombo;
	}

	public static string Info(string sImage)
	{
		Image I = Get<Image>("Canvas_UI/" + sImage);
		// Returns "hidden" when the image object is not found; a found image with no sprite
		// throws.
		return I == null ? "hidden" : I.sprite.name;
	}

	public string StartGame()
	{
		// Both presses run in one Run, so the returned log holds the output of both.
		return Run("click Canvas_UI/Button_Play", "click Popup_Tutorial/Canvas_Tutorial/Button_Skip");
	}
}
