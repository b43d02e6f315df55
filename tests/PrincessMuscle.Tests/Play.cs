using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A freshly started Player, driven as a user drives it, with what it prints.
public class Play
{
	private StringWriter SW_Log = new StringWriter();
	private int iRead;
	public Player P_Player;

	public Play(SystemLanguage eLanguage = SystemLanguage.English, int iSeed = 1)
	{
		Console.SetOut(SW_Log);
		P_Player = new Player(eLanguage, iSeed);
	}

	public string Run(params string[] sCommands)
	{
		foreach(string sCommand in sCommands)
			P_Player.Run(sCommand);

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
		for(int i = 0; i < fSeconds * 60 && !fnDone(); i++)
			P_Player.Wait(1.0f / 60);
		return fnDone();
	}

	public static SpriteRenderer[] Beads()
	{
		return SceneManager.objects.Where(GO => GO.name == "OriginAttack(Clone)").Select(GO => GO.GetComponent<SpriteRenderer>()).ToArray();
	}

	public static bool Bead(string sSprite, float fFrom = 200.0f, float fTo = -200.0f)
	{
		return Beads().Any(SR => SR.sprite.name == sSprite && SR.transform.position.x <= fFrom && SR.transform.position.x >= fTo);
	}

	public bool Hit(string sButton, string sSprite, float fFrom = 200.0f, float fTo = -200.0f)
	{
		Assert.True(Until(() => Bead(sSprite, fFrom, fTo), 20.0f), "no bead " + sSprite + " came in reach");
		Run("click Canvas_UI/" + sButton);
		return true;
	}

	public string StartGame()
	{
		return Run("click Canvas_UI/Button_Play", "click Popup_Tutorial/Canvas_Tutorial/Button_Skip");
	}
}
