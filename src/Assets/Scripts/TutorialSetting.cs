/*
 * Fills the first-play tutorial popup with text for Korean or Japanese, falling back to English,
 * and wires its two buttons. Start must find the popup objects before InitAcceptButton writes
 * their texts and adds listeners. Both buttons clear the flag that makes the main menu's Play
 * button show this popup, and set the popup camera's depth back to -1, before loading the Tutorial
 * or Loading scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Start also runs in the editor, so the popup texts are filled without entering play mode.
/// </summary>
[ExecuteInEditMode]
public class TutorialSetting : MonoBehaviour
{
	private Camera			Cam_Tutorial;
	private Text			Txt_Contents;
	private Button			Btn_Accept;
	private Button			Btn_Skip;
	
	private Text			Txt_Accept;
	private Text			Txt_Skip;
	
	void Start()
	{
		Cam_Tutorial	= GameObject.Find("Popup_Tutorial/Camera_Tutorial").GetComponent<Camera>();
		Txt_Contents	= GameObject.Find("Popup_Tutorial/Canvas_Tutorial/Text_Tutorial").GetComponent<Text>();
		Btn_Accept		= GameObject.Find("Popup_Tutorial/Canvas_Tutorial/Button_Accept").GetComponent<Button>();
		Txt_Accept		= GameObject.Find("Popup_Tutorial/Canvas_Tutorial/Button_Accept/Text").GetComponent<Text>();
		Btn_Skip		= GameObject.Find("Popup_Tutorial/Canvas_Tutorial/Button_Skip").GetComponent<Button>();
		Txt_Skip		= GameObject.Find("Popup_Tutorial/Canvas_Tutorial/Button_Skip/Text").GetComponent<Text>();
		
		InitAcceptButton();
	}
	
	/// <summary>
	/// Any system language other than Korean or Japanese keeps the English defaults.
	/// </summary>
	void InitAcceptButton()
	{
		string sLang		= "English";
		string sText		= "Before playing the game, it is recommended that you play the tutorial first.\n\nAlso, you can play the tutorial anytime in the main menu.";
		string sAccept		= "Accept";
		string sSkip		= "Skip";
		
		sLang = Application.systemLanguage.ToString();
		
		if(sLang.Equals ("Korean"))
		{
			sText		= "게임 시작 전 튜토리얼을 먼저 하시는 걸 추천합니다.\n\n메인 메뉴에서 언제든지 실행할 수도 있습니다.";
			sAccept		= "확인";
			sSkip		= "건너뛰기";
		}
		else if(sLang.Equals ("Japanese"))
		{
			sText		= "ゲーム開始前のチュートリアルを最初にすることをお勧めします。\n\nメインメニューからいつでも実行することもできます。";
			sAccept		= "確認";
			sSkip		= "スキップ";
		}
		
		Txt_Contents.text	= sText;
		Txt_Accept.text		= sAccept;
		Txt_Skip.text		= sSkip;
		
		Btn_Accept.onClick.AddListener(() => {
			Singleton.instance.PlayClick();
			// With the flag cleared, a later Play press in the main menu goes straight to loading.
			Singleton.instance.SetFirst(false);
			Cam_Tutorial.depth = -1;
			Application.LoadLevel("Tutorial");
		});
		
		Btn_Skip.onClick.AddListener(() => {
			Singleton.instance.PlayClick();
			Singleton.instance.SetFirst(false);
			Cam_Tutorial.depth = -1;
			Application.LoadLevel("Loading");
		});
	}
}
