/*
 * Runs the settings popup. Start looks up its UI controls by scene path, reads the sound, music
 * and volume settings from Singleton, applies the volume to the attached AudioSource and plays it
 * if music is on. The popup is shown and hidden by changing its camera's depth: 3 from the
 * settings button, -1 from accept. Each toggle and the volume slider write their change straight
 * back through Singleton, so the local fields mirror the stored settings. InitAcceptButton reads
 * those fields, so it must run after they are loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[ExecuteInEditMode]
public class PopupSetting : MonoBehaviour
{
	private Button			Btn_Setting;
	private Camera			Cam_Setting;
	
	private Button			Btn_Tog_Sound;
	private Button			Btn_Tog_Music;
	private Slider			Sli_Volume;
	private Button			Btn_Accept;
	private Text			Txt_Accept;
	
	/// <summary>
	/// Compared against SOUND.ON; the off state is stored as 0.
	/// </summary>
	private int				iSound;
	private int				iMusic;
	private float			fVolume;
	
	private AudioSource		AS_Music;
	
	void Start()
	{
		Btn_Setting		= GameObject.Find("Canvas_UI/Button_Setting").GetComponent<Button>();
		Cam_Setting		= GameObject.Find("Popup_Setting/Camera_Setting").GetComponent<Camera>();
		
		Btn_Tog_Sound	= GameObject.Find("Popup_Setting/Canvas_Setting/Image_Sound/Button").GetComponent<Button>();
		Btn_Tog_Music	= GameObject.Find("Popup_Setting/Canvas_Setting/Image_Music/Button").GetComponent<Button>();
		Sli_Volume		= GameObject.Find("Popup_Setting/Canvas_Setting/Image_Volume/Slider").GetComponent<Slider>();
		Btn_Accept		= GameObject.Find("Popup_Setting/Canvas_Setting/Button_Accept").GetComponent<Button>();
		Txt_Accept		= GameObject.Find("Popup_Setting/Canvas_Setting/Button_Accept/Text").GetComponent<Text>();
		
		AS_Music		= GetComponent<AudioSource>();
		
		iSound			= Singleton.instance.GetSound();
		iMusic			= Singleton.instance.GetMusic();
		fVolume			= Singleton.instance.GetVolume();
		// The volume is set before Play, so music starts at the saved level.
		AS_Music.volume = fVolume;
		
		if(iMusic==SOUND.ON)
			AS_Music.Play();
		
		
		Btn_Setting.onClick.AddListener(() => {
			Singleton.instance.PlayClick();
			// A higher depth renders later, bringing the popup camera in front of lower-depth
			// cameras.
			Cam_Setting.depth = 3;
		});
		
		InitAcceptButton();
	}
	
	void InitAcceptButton()
	{
		string sLang		= "English";
		string sText		= "Accept";
		
		// The enum name replaces the default, so any language other than Korean or Japanese keeps
		// "Accept".
		sLang = Application.systemLanguage.ToString();
		
		if(sLang.Equals ("Korean"))
		{
			sText = "확인";
		}
		else if(sLang.Equals ("Japanese"))
		{
			sText = "確認";
		}
		
		Txt_Accept.text = sText;
		
		if(iSound==SOUND.ON)
		{
			// Full alpha shows the toggle image for on; zero alpha hides it for off.
			Btn_Tog_Sound.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
		}
		else
		{
			Btn_Tog_Sound.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
		}
		
		if(iMusic==SOUND.ON)
		{
			Btn_Tog_Music.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
		}
		else
		{
			Btn_Tog_Music.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
		}
		
		// Set before the slider listener is added, so loading the value does not write it back
		// through SetVolume.
		Sli_Volume.value = fVolume;
		
		Btn_Tog_Sound.onClick.AddListener(() => {
			if(iSound==SOUND.ON)
			{
				iSound = 0;
				Singleton.instance.SetSound(iSound);
				Btn_Tog_Sound.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
			}
			else
			{
				// PlayClick is called only when switching sound on, after SetSound has stored the
				// new state.
				iSound = SOUND.ON;
				Singleton.instance.SetSound(iSound);
				Singleton.instance.PlayClick();
				Btn_Tog_Sound.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
			}
		});
		
		Btn_Tog_Music.onClick.AddListener(() => {
			if(iMusic==SOUND.ON)
			{
				iMusic = 0;
				Singleton.instance.SetMusic(iMusic);
				Btn_Tog_Music.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
				// Turning music off stops playback at once; turning it on restarts it with Play.
				AS_Music.Stop();
			}
			else
			{
				iMusic = SOUND.ON;
				Singleton.instance.SetMusic(iMusic);
				Btn_Tog_Music.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
				AS_Music.Play();
			}
		});
		
		// The argument is ignored; the slider's current value is read instead, and it carries the
		// same number.
		Sli_Volume.onValueChanged.AddListener((float a) => {
			fVolume = Sli_Volume.value;
			Singleton.instance.SetVolume(fVolume);
			AS_Music.volume = fVolume;
		});
		
		Btn_Accept.onClick.AddListener(() => {
			Singleton.instance.PlayClick();
			// A depth of -1 pushes the popup camera behind cameras with a higher depth, which
			// hides it.
			Cam_Setting.depth = -1;
		});
	}
}
