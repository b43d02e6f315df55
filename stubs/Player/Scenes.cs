// Stand-in for the game's Unity scenes and prefabs, built in code as shared/SCENES.md lists them.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
	private const string sPmoClips = "p_f1:Finish1_Hit1,Finish1_Hit2 p_f2:Finish2_Hit2 p_f3:Finish3_Hit1 p_f4:Finish4_Gi,Finish4_Hit2 " +
		"p_f5:Finish5_Hit1,Finish5_Hit2 p_f6:Finish6_Hit1,Finish6_Hit2,Finish6_Hit3,Land " +
		"p_f7:ZoomOut,Finish7_EnemyAttack,Finish7_Effect1,Finish7_Effect2,Finish7_Effect3,Finish7_Hit1,ZoomBase " +
		"p_f8: p_f9:Finish9_Hit1,Finish9_Hit2,Finish9_Hit3,Land p_f10:Finish10_Hit1,Finish10_Hit2";
	private const string sPmClips = "run:PMRun attack01:PMAttack attack02:PMAttack attack03:PMAttack attack04:PMAttack attack05:PMAttack attack06:PMAttack";

	public static void Build(string sScene)
	{
		switch(sScene)
		{
		case "MainMenu":
			MainMenu();
			break;
		case "Loading":
			Node<LoadingController>("LoadingController");
			break;
		case "Game":
			Game();
			break;
		case "Tutorial":
			Tutorial();
			break;
		default:
			Debug.Log("the Player has no scene " + sScene);
			break;
		}
	}

	private static void MainMenu()
	{
		Node<MainController>("MainController");
		GameObject GO_Canvas = Node("Canvas_UI");
		Nodes<Button>(GO_Canvas, "Button_Play", "Button_Tutorial", "Button_Ranking", "Button_Exit", "Button_Setting");
		Node<Image>("Image_Background", GO_Canvas);

		GameObject GO_Tutorial = Node<TutorialSetting>("Popup_Tutorial").gameObject;
		Node<Camera>("Camera_Tutorial", GO_Tutorial).depth = -1.0f;
		GameObject GO_CanvasTutorial = Node("Canvas_Tutorial", GO_Tutorial);
		Node<Text>("Text_Tutorial", GO_CanvasTutorial);
		Node<Text>("Text", Node<Button>("Button_Accept", GO_CanvasTutorial).gameObject);
		Node<Text>("Text", Node<Button>("Button_Skip", GO_CanvasTutorial).gameObject);

		GameObject GO_Setting = Node<PopupSetting>("Popup_Setting").gameObject;
		Sounds(GO_Setting, "menu music");
		Node<Camera>("Camera_Setting", GO_Setting).depth = -1.0f;
		GameObject GO_CanvasSetting = Node("Canvas_Setting", GO_Setting);
		Node<Button>("Button", Node("Image_Sound", GO_CanvasSetting)).gameObject.AddComponent<Image>();
		Node<Button>("Button", Node("Image_Music", GO_CanvasSetting)).gameObject.AddComponent<Image>();
		Node<Slider>("Slider", Node("Image_Volume", GO_CanvasSetting));
		Node<Text>("Text", Node<Button>("Button_Accept", GO_CanvasSetting).gameObject);
	}

	private static void Game()
	{
		GameController GC = Node<GameController>("GameController");
		GameObject GO_Canvas = Battle(GC, false, "Image_Sky1", "Image_Sky2", "Image_Middle1", "Image_Middle2", "Image_Bottom1", "Image_Bottom2");
		Sounds(GC.gameObject, "music", "music PM", "game over", "game clear");

		Node<Image>("Image_Background", GO_Canvas).color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
		Node<Button>("Button_Reply", GO_Canvas);
		Nodes<Image>(Node("CombosKO", GO_Canvas), "Image_Combo", "Image_C100", "Image_C10", "Image_C1");
		Node<Text>("Text_Score", GO_Canvas);
		GameObject.Find("Camera_Background").GetComponent<Camera>().fieldOfView = 36.0f;
		Node<Camera>("Main Camera").fieldOfView = 36.0f;
	}

	private static void Tutorial()
	{
		TutorialController TC = Node<TutorialController>("TutorialController");
		GameObject GO_Canvas = Battle(TC, true, "Image_Sky1", "Image_Sky2");

		Nodes<Image>(GO_Canvas, "Image_Tutorial", "Image_TutorialUI", "Image_TutorialArrow", "Image_TutorialArrow2");
		Node<Text>("Text_Tutorial", GO_Canvas);
		Node<Button>("Button_Next", GO_Canvas);
	}

	private static GameObject Battle(MonoBehaviour MB_Controller, bool bTutorial, params string[] sBackgrounds)
	{
		Sounds(MB_Controller.gameObject, "punch", "kick", "miss", "action", "swing", "change", "lightning", "bomb", "fire", "attack", "enemy attack");
		Prefabs(MB_Controller, bTutorial);

		GameObject GO_Background = Node("Background");
		Nodes<SpriteRenderer>(GO_Background, sBackgrounds);
		Nodes<SpriteRenderer>(Node<SpriteRenderer>("Image_Panel", GO_Background).gameObject, "Image_Panel1", "Image_Panel2");

		GameObject GO_Canvas = Node("Canvas_UI");
		foreach(string sSlider in new[] { "Slider_Health", "Slider_Rage", "Slider_EHealth" })
			Node<Slider>(sSlider, GO_Canvas).maxValue = 100.0f;
		Nodes<Button>(GO_Canvas, "Button_Punch", "Button_Kick", "Button_Exit");
		Node<Shield>("Shield", Node<Button>("Button_Shield", GO_Canvas).gameObject);
		Nodes<Image>(GO_Canvas, "Image_AttackReady", "Image_Info", "Image_Info2");
		Nodes<Image>(Node("Combos", GO_Canvas), "Image_Combo", "Image_C1000", "Image_Comma", "Image_C100", "Image_C10", "Image_C1");
		Node<Camera>("Camera_Background").transform.position = new Vector3(1000.0f, 0.0f, -2.8f);
		return GO_Canvas;
	}

	private static void Prefabs(MonoBehaviour MB, bool bTutorial)
	{
		// Each public field of the controller gets a new prefab named after the field without its
		// first three characters, so a field GO_Pmo would get Pmo; in Unity these references come
		// from what was saved with the scene or prefab, not from field names.
		foreach(FieldInfo fi in MB.GetType().GetFields())
		{
			string sName = fi.Name.Substring(3);

			if(fi.FieldType == typeof(ParticleSystem))
				fi.SetValue(MB, Prefab(sName, typeof(ParticleSystem)).GetComponent<ParticleSystem>());
			else
				fi.SetValue(MB, Prefab(sName, bTutorial));
		}
	}

	private static GameObject Prefab(string sName, bool bTutorial)
	{
		switch(sName)
		{
		case "Pmo":
			if(bTutorial)
				return Character(sName, "punch kick", "", typeof(TutorialPmo));
			return Character(sName, "punch kick bomb lightning swing land", sPmoClips, typeof(Pmo), typeof(Finish));
		case "Pm":
			return Character(sName, "change bomb run", sPmClips, typeof(Pm), typeof(FinishPM));
		case "OriginAttack":
			return Prefab(sName, typeof(SpriteRenderer), bTutorial ? typeof(TutorialAttack) : typeof(EnemyAttack));
		case "Snow":
		case "Rain":
			return Prefab(sName);
		case "Shadow":
		case "ShadowE":
		case "EnemyAttack":
			return Prefab(sName, typeof(SpriteRenderer));
		}

		if(bTutorial)
			return Prefab(sName, typeof(TutorialEnemy), typeof(Animation));

		GameObject GO_Enemy = Prefab(sName, typeof(Enemy), typeof(Animation));
		GO_Enemy.GetComponent<Animation>().clip = "e" + sName.Substring(5) + "_walk";
		Node(sName == "Enemy3" || sName == "Enemy4" ? "Bip01" : "Bip001", GO_Enemy);
		return GO_Enemy;
	}

	private static GameObject Character(string sName, string sSounds, string sClips, params Type[] tScripts)
	{
		GameObject GO_Character = Prefab(sName, tScripts);
		Animation A_Character = GO_Character.AddComponent<Animation>();
		Sounds(GO_Character, sSounds.Split(' '));
		Node("Bip001", GO_Character);

		foreach(string sClip in sClips.Split(' ', StringSplitOptions.RemoveEmptyEntries))
		{
			string[] sParts = sClip.Split(':');
			A_Character.AddClip(sParts[0], sParts[0].StartsWith("p_f") ? 2.0f : 0.5f, sParts[1].Split(',', StringSplitOptions.RemoveEmptyEntries));
		}

		if(GO_Character.GetComponent<Finish>() != null)
			Node<ParticleSystem>("Gi", GO_Character);
		foreach(MonoBehaviour MB in GO_Character.GetComponents<MonoBehaviour>())
			Prefabs(MB, false);
		return GO_Character;
	}

	private static GameObject Prefab(string sName, params Type[] tComponents)
	{
		GameObject GO_Prefab = SceneManager.Prefab(new GameObject(sName));
		foreach(Type tComponent in tComponents)
			GO_Prefab.AddComponent(tComponent);
		return GO_Prefab;
	}

	private static void Sounds(GameObject GO, params string[] sClips)
	{
		foreach(string sClip in sClips)
			GO.AddComponent<AudioSource>().clip = new AudioClip { name = sClip };
	}

	private static GameObject Node(string sName, GameObject GO_Parent = null)
	{
		GameObject GO = new GameObject(sName);
		if(GO_Parent != null)
			GO.transform.parent = GO_Parent.transform;
		return GO;
	}

	private static T Node<T>(string sName, GameObject GO_Parent = null) where T : Component
	{
		return Node(sName, GO_Parent).AddComponent<T>();
	}

	private static void Nodes<T>(GameObject GO_Parent, params string[] sNames) where T : Component
	{
		foreach(string sName in sNames)
			Node<T>(sName, GO_Parent);
	}
}
