/*
 * Keeps settings and game state that last across scene loads: sound and music flags, volume, the
 * bFirst flag, the score and a stage-clear flag, each behind a plain getter and setter. The
 * instance getter builds the one object on first use, together with its click AudioSource. The
 * object also passes banner, interstitial and leaderboard calls on to the AdService and
 * Leaderboard it creates.
 */
using UnityEngine;

/// <summary>
/// ON is the only value named here; PlayClick treats any other sound value as off.
/// </summary>
public class SOUND
{
	public const int ON = 1;
}

public class Singleton : MonoBehaviour
{
	private static Singleton	S_Instance;
	
	private AudioSource			AS_Click;
	private AdService			AD_Service		= new AdService();
	private Leaderboard			LB_Board		= new Leaderboard();
	
	private int					iSound			= SOUND.ON;
	private int					iMusic			= SOUND.ON;
	private float				fVolume			= 1.0f;
	private bool				bFirst			= true;
	private long				lScore;
	private bool				bStageClear;
	
	public static Singleton instance
	{
		get
		{
			// S_Instance is set only here, so the object built below is the only one ever
			// returned.
			if(S_Instance == null)
			{
				GameObject GO_Singleton = new GameObject("Singleton");
				// Without DontDestroyOnLoad the settings and score would be lost on the next scene
				// load.
				DontDestroyOnLoad(GO_Singleton);
				
				S_Instance = GO_Singleton.AddComponent<Singleton>();
				S_Instance.AS_Click = GO_Singleton.AddComponent<AudioSource>();
				S_Instance.AS_Click.clip = Resources.Load<AudioClip>("Sounds/click");
			}
			return S_Instance;
		}
	}
	
	public int GetSound()
	{
		return iSound;
	}
	
	public void SetSound(int iFlag)
	{
		iSound = iFlag;
	}
	
	public int GetMusic()
	{
		return iMusic;
	}
	
	public void SetMusic(int iFlag)
	{
		iMusic = iFlag;
	}
	
	public float GetVolume()
	{
		return fVolume;
	}
	
	public void SetVolume(float fFlag)
	{
		fVolume = fFlag;
	}
	
	public bool GetFirst()
	{
		return bFirst;
	}
	
	public void SetFirst(bool bFlag)
	{
		bFirst = bFlag;
	}
	
	public long GetScore()
	{
		return lScore;
	}
	
	public void SetScore(long lFlag)
	{
		lScore = lFlag;
	}
	
	public bool GetStageClear()
	{
		return bStageClear;
	}
	
	public void SetStageClear(bool bFlag)
	{
		bStageClear = bFlag;
	}
	
	public void PlayClick()
	{
		if(iSound == SOUND.ON)
			AS_Click.Play();
	}
	
	public void ShowBanner()
	{
		AD_Service.ShowBanner();
	}
	
	public void HideBanner()
	{
		AD_Service.HideBanner();
	}
	
	public void LoadAD()
	{
		AD_Service.LoadInterstitial();
	}
	
	public void ShowInterstitial()
	{
		AD_Service.ShowInterstitial();
	}
	
	public void SendBoardScore()
	{
		LB_Board.ReportScore(lScore);
	}
	
	public void ShowLeaderBoard()
	{
		LB_Board.Show();
	}
}
