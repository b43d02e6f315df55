/*
 * Sets up the main menu: it finds the buttons, background image and tutorial popup camera by scene
 * path, wires each button to play a click sound before changing scene, showing the leaderboard or
 * quitting, shows a banner, and picks a background sprite by system language.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainController : MonoBehaviour
{
	private Button			Btn_Play;
	private Button			Btn_Tutorial;
	private Camera			Cam_Tutorial;
	
	private Button			Btn_Ranking;
	private Button			Btn_Exit;
	
	private Image			Img_Background;
	
	void Start()
	{
		Btn_Play		= GameObject.Find("Canvas_UI/Button_Play").GetComponent<Button>();
		Btn_Tutorial	= GameObject.Find("Canvas_UI/Button_Tutorial").GetComponent<Button>();
		Cam_Tutorial	= GameObject.Find("Popup_Tutorial/Camera_Tutorial").GetComponent<Camera>();
		
		Btn_Ranking		= GameObject.Find("Canvas_UI/Button_Ranking").GetComponent<Button>();
		Btn_Exit		= GameObject.Find("Canvas_UI/Button_Exit").GetComponent<Button>();
		
		Img_Background	= GameObject.Find("Canvas_UI/Image_Background").GetComponent<Image>();
		
		
		// When GetFirst is true the popup camera's depth is raised to 3 so the tutorial popup
		// shows, and the Loading scene is not loaded; the popup's own buttons clear that flag.
		Btn_Play.onClick.AddListener(() => {
			Singleton.instance.PlayClick();
			if(Singleton.instance.GetFirst())
				Cam_Tutorial.depth = 3;
			else
				Application.LoadLevel("Loading");
		});
		
		
		Btn_Tutorial.onClick.AddListener(() => {
			Singleton.instance.PlayClick();
			Application.LoadLevel("Tutorial");
		});
		
		
		Btn_Ranking.onClick.AddListener(() => {
			Singleton.instance.PlayClick();
			Singleton.instance.ShowLeaderBoard();
		});

		
		Btn_Exit.onClick.AddListener(() => {
			Singleton.instance.PlayClick();
			Application.Quit();
		});
		
		
		Singleton.instance.ShowBanner();
		
		string sLang		= "English";
		
		sLang = Application.systemLanguage.ToString();
		
		// The default sprite is set first and replaced only for Korean, so every other language
		// keeps it.
		Img_Background.sprite = Resources.Load<Sprite>("Images/Background/mainmenu");
		
		if(sLang.Equals ("Korean"))
		{
			Img_Background.sprite = Resources.Load<Sprite>("Images/Background/mainmenu_kor");
		}
	}
}
