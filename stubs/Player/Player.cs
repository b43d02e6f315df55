// Stand-in for the Unity player: starts the game at MainMenu, runs its frames on the game clock and takes typed commands.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Player
{
	public Player(SystemLanguage eLanguage, int iSeed)
	{
		SceneManager.Reset();
		Application.systemLanguage = eLanguage;
		UnityEngine.Random.InitState(iSeed);
		SceneManager.builder = Scenes.Build;
		SceneManager.LoadScene("MainMenu");
		Frame();
	}

	public bool quit
	{
		get { return SceneManager.quitting; }
	}

	public void Run(string sLine)
	{
		string[] sWords = sLine.Trim().Split(' ', 2);
		string sArgument = sWords.Length > 1 ? sWords[1].Trim() : "";
		int iSpace = sArgument.LastIndexOf(' ');
		float fValue;
		KeyCode eKey;

		switch(sWords[0])
		{
		case "click":
			if(EventSystem.Click(sArgument))
				Frame();
			else
				Debug.Log("no active button at " + sArgument);
			break;
		case "slide":
			if(iSpace > 0 && Number(sArgument.Substring(iSpace + 1), out fValue) && EventSystem.Slide(sArgument.Substring(0, iSpace), fValue))
				Frame();
			else
				Debug.Log("no active slider and value in " + sArgument);
			break;
		case "key":
			if(Enum.TryParse(sArgument, out eKey))
			{
				SceneManager.PressKey(eKey);
				Frame();
			}
			else
				Debug.Log("no key " + sArgument);
			break;
		case "wait":
			if(Number(sArgument, out fValue))
				Wait(fValue);
			else
				Debug.Log("wait takes seconds");
			break;
		case "show":
			Show();
			break;
		case "quit":
			Application.Quit();
			break;
		case "":
			break;
		default:
			Debug.Log("commands: click PATH, slide PATH VALUE, key NAME, wait SECONDS, show, quit");
			break;
		}
	}

	public void Wait(float fSeconds)
	{
		bool bLoaded = false;

		// Time moves in whole fixed frames, the seconds divided by Time.deltaTime and rounded, not
		// in real time as in the Unity player; at a delta of 1/60, wait 0.5 runs 30 frames.
		for(int i = (int)Math.Round(fSeconds / Time.deltaTime); i > 0 && !quit; i--)
			bLoaded = SceneManager.Step();

		if(bLoaded)
			Frame();
	}

	private void Frame()
	{
		while(SceneManager.Step() && !quit)
		{
		}
	}

	private void Show()
	{
		Debug.Log("scene " + SceneManager.sceneName);

		foreach(GameObject GO in SceneManager.objects)
		{
			foreach(string sShown in GO.GetComponents<Component>().Select(Shown).Where(s => s != null))
				Debug.Log(Path(GO.transform) + " " + sShown);
		}
	}

	private static string Shown(Component C)
	{
		switch(C)
		{
		case Text T:
			return "text \"" + T.text.Replace("\n", "\\n") + "\"";
		case Slider S:
			return "slider " + Number(S.value) + "/" + Number(S.maxValue);
		case Image I:
			return "image " + (I.sprite == null ? "none" : I.sprite.name) + " alpha " + Number(I.color.a);
		case SpriteRenderer SR:
			return "sprite " + (SR.sprite == null ? "none" : SR.sprite.name) + " x " + Number(SR.transform.position.x);
		case Button B:
			return "button";
		case Camera Cam:
			return "camera depth " + Number(Cam.depth);
		case Animation A:
			return "animation " + (A.sClip ?? "none");
		}
		return null;
	}

	private static string Path(Transform TF)
	{
		return TF.parent == null ? TF.name : Path(TF.parent) + "/" + TF.name;
	}

	private static string Number(float fValue)
	{
		return fValue.ToString("0.##", CultureInfo.InvariantCulture);
	}

	private static bool Number(string sValue, out float fValue)
	{
		return float.TryParse(sValue, NumberStyles.Float, CultureInfo.InvariantCulture, out fValue);
	}
}
