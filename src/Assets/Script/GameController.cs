using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Scene controller that owns every timer, score and health value of the fight; other components
/// reach it only through its public methods.
/// </summary>
public class GameController : MonoBehaviour {

	// Script Reference
	private Pmo Pmo_Script;
	private Pm Pm_Script;
	/// <summary>
	/// Reassigned by SpawnEnemy to the enemy that was just activated; it is null until the first
	/// spawn, so the miss, bomb and damage paths run only after an enemy exists.
	/// </summary>
	private Enemy Enemy_Script;
	
	// Background Reference
	private SpriteRenderer SR_BackgroundSky1;
	private SpriteRenderer SR_BackgroundSky2;
	private SpriteRenderer SR_BackgroundMiddle1;
	private SpriteRenderer SR_BackgroundMiddle2;
	private SpriteRenderer SR_BackgroundBottom1;
	private SpriteRenderer SR_BackgroundBottom2;
	private Image Img_Background;
	/// <summary>
	/// Working copies of the tile positions. The scroll coroutines change these and write them to
	/// the transforms. Because they are fields, a restarted BackgroundAnimation continues from
	/// where the last scroll stopped; it resets them only when iPlayerState is -1.
	/// </summary>
	private Vector3 V_BackgroundSky1;
	private Vector3 V_BackgroundSky2;
	private Vector3 V_BackgroundMiddle1;
	private Vector3 V_BackgroundMiddle2;
	private Vector3 V_BackgroundBottom1;
	private Vector3 V_BackgroundBottom2;
	
	// UI Reference
	private Slider Sli_Health;
	private Slider Sli_Rage;
	private Slider Sli_EHealth;
	private Button Btn_Punch;
	private Button Btn_Kick;
	private Button Btn_Shield;
	private Button Btn_Exit;
	private Button Btn_Replay;
	private Image Img_AttackReady;
	private Image Img_Info;
	private Image Img_Info2;
	private SpriteRenderer SR_Panel;
	private SpriteRenderer SR_Panel1;
	private SpriteRenderer SR_Panel2;
	private Image Img_Combo;
	private Image Img_C1000;
	private Image Img_Comma;
	private Image Img_C100;
	private Image Img_C10;
	private Image Img_C1;
	/// <summary>
	/// Running hit count shown with the digit images. Combo raises it, and CalcScore(4) turns it
	/// into 100 points per hit, sets it to zero and hides the digits.
	/// </summary>
	private int iCombo;
	private Image Img_ComboKo;
	private Image Img_K100;
	private Image Img_K10;
	private Image Img_K1;
	/// <summary>
	/// Counts enemies finished in the GO_Pm form. CalcKO(1) pays 100 points for each, and
	/// AnimationHP(0) heals 4 HP for each before setting it to zero.
	/// </summary>
	private int iComboKO;
	
	// Score Reference
	private Text Txt_Score;
	
	// Battle Reference
	private BattleIcon[] B_Icons;
	/// <summary>
	/// Next slot to activate. It wraps to 0 at iMaxIndex, so if an icon is still active when its
	/// slot comes round again, that icon is overwritten.
	/// </summary>
	private int iAttackIndex;
	/// <summary>
	/// Input lock. It is true for fMissTime seconds during AttackMiss, Bomb and DamagedEffect, and
	/// the punch, kick and shield handlers ignore presses while it is set.
	/// </summary>
	private bool bAttackMiss;
	/// <summary>
	/// Set when rage reaches 100 on the blow that finishes an enemy, so the form change waits for
	/// ChangeAfterFinish; ChangeMuscle(1) clears it.
	/// </summary>
	private bool bMuscleReady;
	/// <summary>
	/// Blocks further punch or kick presses in the GO_Pm form until SetPMAttack(false) or ChangePMO
	/// clears it.
	/// </summary>
	private bool bPMAttack;
	/// <summary>
	/// After the first Action in the GO_Pm form, later Action calls skip the info banner and go
	/// straight to state 2; ChangeMuscle clears it for each new change.
	/// </summary>
	private bool bPMActionFirst;
	
	// Background Reference
	private Camera C_Background;
	
	// Image Reference
	private Sprite[] Spr_Images;
	
	// Sound Reference
	private AudioSource AS_Punch;
	private AudioSource AS_Kick;
	private AudioSource AS_Miss;
	private AudioSource AS_Action;
	private AudioSource AS_Swing;
	private AudioSource AS_Change;
	private AudioSource AS_Lightning;
	private AudioSource AS_Bomb;
	private AudioSource AS_Fire;
	private AudioSource AS_Attack;
	private AudioSource AS_EnemyAttack;
	private AudioSource AS_Music;
	private AudioSource AS_MusicPM;
	private AudioSource AS_GameOver;
	private AudioSource AS_GameClear;
	
	// Prefab Reference
	public GameObject GO_Pmo;
	public GameObject GO_Pm;
	private GameObject GO_Enemy;
	public GameObject GO_Enemy1;
	public GameObject GO_Enemy2;
	public GameObject GO_Enemy3;
	public GameObject GO_Enemy4;
	public GameObject GO_Enemy5;
	public GameObject GO_Enemy6;
	public GameObject GO_Enemy7;
	public GameObject GO_Enemy8;
	public GameObject GO_Enemy9;
	public GameObject GO_Enemy10;
	public GameObject GO_OriginAttack;
	private Transform TF_Shadow;
	private Transform TF_ShadowPM;
	private Transform TF_ShadowE;
	public GameObject GO_Shadow;
	public GameObject GO_ShadowE;
	public GameObject GO_EnemyAttack;
	private Vector3 V_Shadow;
	private Vector3 V_ShadowE;
	
	// Particle Reference
	public ParticleSystem PS_Hit;
	public ParticleSystem PS_Punch;
	public ParticleSystem PS_Kick;
	public ParticleSystem PS_Critical;
	public ParticleSystem PS_Change;
	public ParticleSystem PS_KO;
	public ParticleSystem PS_Lightning;
	public ParticleSystem PS_Bomb;
	public ParticleSystem PS_Fire;
	public GameObject GO_Snow;
	public GameObject GO_Rain;
	
	/// <summary>
	/// Size of the icon pool; every pool loop uses this bound.
	/// </summary>
	private int iMaxIndex = 20;
	/// <summary>
	/// Player health from 0 to 100. Sli_Health steps toward it in AnimationHP.
	/// </summary>
	private int iHP;
	/// <summary>
	/// Enemy health. SpawnEnemy sets it to the tier's maximum, damage never lets it fall below 0,
	/// and Sli_EHealth steps toward it in AnimationEHP.
	/// </summary>
	private int iEHP;
	/// <summary>
	/// Enemy tier, 0 to 9, chosen in SpawnEnemy. Health, spawn timing, attack timing, damage, rage
	/// and score all scale with it, and tier 9 has its own rules in several places.
	/// </summary>
	private int iEnemy;
	private long lScore;
	/// <summary>
	/// Length in seconds of the input lock after a miss, bomb or hit taken.
	/// </summary>
	private float fMissTime = 0.5f;
	/// <summary>
	/// Hits in the current three-hit chain, 0 to 3. AttackCount shows a panel for 1 and 2 and hides
	/// both for any other value.
	/// </summary>
	private int iAttackCount;
	private int iPlayerState;
	private bool bMuscle;
	/// <summary>
	/// When false, Update parks the enemy shadow at x 4.0 instead of following the enemy bone.
	/// </summary>
	private bool bShadowE;
	/// <summary>
	/// Chooses which form's bone Update uses for the player shadow; the form changes set it when
	/// they swap GameObjects.
	/// </summary>
	private bool bShadowPMO = true;
	/// <summary>
	/// True only from the start of AfterDiedEffect until its own interstitial call. Pressing Exit
	/// inside that window shows an interstitial instead of loading MainMenu.
	/// </summary>
	private bool bShowAD;
	private int iEnemyCount;
	/// <summary>
	/// Highest tier spawned so far in this run; it is the upper bound for spawns while in the GO_Pm
	/// form.
	/// </summary>
	private int iEnemyMAX;
	/// <summary>
	/// Becomes false when a death or clear effect ends. A later Init then resets the Pmo_Script
	/// animation and hides the previous GO_Enemy, which exists only after a first spawn.
	/// </summary>
	private bool bFirstGame = true;
	/// <summary>
	/// Tier ceiling. It rises by one for every three spawns outside the GO_Pm form.
	/// </summary>
	private int iEnemyLimit;
	/// <summary>
	/// Scale step per frame for the pop-in effects. Starting from 3, the loops run seven frames (3
	/// to 0.9 past the 1.1 limit), and then the scale is set to exactly 1.
	/// </summary>
	private float fAnimationSpeed = 0.3f;
	/// <summary>
	/// Copied from the Singleton in Init. When true, icon spawn delays use their floor values and
	/// the KO bonus in CalcScore(3) and CalcKO(0) doubles.
	/// </summary>
	private bool bStageClear;
	/// <summary>
	/// True while an enemy attack is announced and not yet blocked, cancelled or landed; a shield
	/// press only blocks when this is set.
	/// </summary>
	private bool bEnemyAttack;
	/// <summary>
	/// Countdown to the next enemy attack. It drops by 1 per second in EnemyAttackReady and by 1
	/// per EnemyAttack call, and resets to 10 - 0.5 * iEnemy, for example 8 at tier 4.
	/// </summary>
	private float fEnemyAttackReady;
	/// <summary>
	/// Remaining block window of the current enemy attack, reduced by 0.2 every 0.1 s in
	/// EnemyAttackAction.
	/// </summary>
	private float fEnemyAttack;
	
	/// <summary>
	/// Per-slot icon data. iAttackState is 0 (punch only), 1 (kick only) or 2 (either button, and
	/// triggers Bomb). iAttackCheck is written through SetEnemyAttack; Attack accepts only values
	/// above 0 and uses them as the hit quality.
	/// </summary>
	private struct BattleIcon
	{
		public GameObject GO_AttackSprite;
		public int iAttackState;
		public int iAttackCheck;
	}
		
	// Use this for initialization
	void Start () {
		// Many animations step once per frame through WaitForEndOfFrame, so their speed in seconds
		// depends on this frame rate.
		Application.targetFrameRate = 60;
	
		SR_BackgroundSky1 = GameObject.Find("Background/Image_Sky1").GetComponent<SpriteRenderer>();
		SR_BackgroundSky2 = GameObject.Find("Background/Image_Sky2").GetComponent<SpriteRenderer>();
		SR_BackgroundMiddle1 = GameObject.Find("Background/Image_Middle1").GetComponent<SpriteRenderer>();
		SR_BackgroundMiddle2 = GameObject.Find("Background/Image_Middle2").GetComponent<SpriteRenderer>();
		SR_BackgroundBottom1 = GameObject.Find("Background/Image_Bottom1").GetComponent<SpriteRenderer>();
		SR_BackgroundBottom2 = GameObject.Find("Background/Image_Bottom2").GetComponent<SpriteRenderer>();
		Img_Background = GameObject.Find("Canvas_UI/Image_Background").GetComponent<Image>();
		
		Sli_Health = GameObject.Find("Canvas_UI/Slider_Health").GetComponent<Slider>();
		Sli_Rage = GameObject.Find("Canvas_UI/Slider_Rage").GetComponent<Slider>();
		Sli_EHealth = GameObject.Find("Canvas_UI/Slider_EHealth").GetComponent<Slider>();
		Btn_Punch = GameObject.Find("Canvas_UI/Button_Punch").GetComponent<Button>();
		Btn_Kick = GameObject.Find("Canvas_UI/Button_Kick").GetComponent<Button>();
		Btn_Shield = GameObject.Find("Canvas_UI/Button_Shield").GetComponent<Button>();
		Btn_Exit = GameObject.Find("Canvas_UI/Button_Exit").GetComponent<Button>();
		Btn_Replay = GameObject.Find("Canvas_UI/Button_Reply").GetComponent<Button>();
		Img_AttackReady = GameObject.Find("Canvas_UI/Image_AttackReady").GetComponent<Image>();
		Img_Info = GameObject.Find("Canvas_UI/Image_Info").GetComponent<Image>();
		Img_Info2 = GameObject.Find("Canvas_UI/Image_Info2").GetComponent<Image>();
		SR_Panel = GameObject.Find("Background/Image_Panel").GetComponent<SpriteRenderer>();
		SR_Panel1 = GameObject.Find("Background/Image_Panel/Image_Panel1").GetComponent<SpriteRenderer>();
		SR_Panel2 = GameObject.Find("Background/Image_Panel/Image_Panel2").GetComponent<SpriteRenderer>();
		Img_Combo = GameObject.Find("Canvas_UI/Combos/Image_Combo").GetComponent<Image>();
		Img_C1000 = GameObject.Find("Canvas_UI/Combos/Image_C1000").GetComponent<Image>();
		Img_Comma = GameObject.Find("Canvas_UI/Combos/Image_Comma").GetComponent<Image>();
		Img_C100 = GameObject.Find("Canvas_UI/Combos/Image_C100").GetComponent<Image>();
		Img_C10 = GameObject.Find("Canvas_UI/Combos/Image_C10").GetComponent<Image>();
		Img_C1 = GameObject.Find("Canvas_UI/Combos/Image_C1").GetComponent<Image>();
		Img_ComboKo = GameObject.Find("Canvas_UI/CombosKO/Image_Combo").GetComponent<Image>();
		Img_K100 = GameObject.Find("Canvas_UI/CombosKO/Image_C100").GetComponent<Image>();
		Img_K10 = GameObject.Find("Canvas_UI/CombosKO/Image_C10").GetComponent<Image>();
		Img_K1 = GameObject.Find("Canvas_UI/CombosKO/Image_C1").GetComponent<Image>();
		Txt_Score = GameObject.Find("Canvas_UI/Text_Score").GetComponent<Text>();
		
		C_Background = GameObject.Find("Camera_Background").GetComponent<Camera>();
		
		// Each slot gets its own clone of GO_OriginAttack, hidden until RunGamePMO activates it.
		B_Icons = new BattleIcon[iMaxIndex];

		for(int i = 0; i < iMaxIndex; i++)
		{
			B_Icons[i].GO_AttackSprite = Instantiate(GO_OriginAttack, GO_OriginAttack.transform.position, GO_OriginAttack.transform.rotation);
			B_Icons[i].GO_AttackSprite.gameObject.SetActive(false);
		}
		
		// The numeric indexes used later in ShowInfo, ComboImage, ComboKOImage and the after
		// effects depend on the order in which LoadAll returns this sheet's sprites.
		Spr_Images = Resources.LoadAll<Sprite>("Images/UI/UI");
		
		// The particle prefabs are cloned into the scene and the fields point at the clones, which
		// later code moves and plays.
		PS_Hit = Instantiate(PS_Hit, PS_Hit.transform.position, PS_Hit.transform.rotation);
		PS_Punch = Instantiate(PS_Punch, PS_Punch.transform.position, PS_Punch.transform.rotation);
		PS_Kick = Instantiate(PS_Kick, PS_Kick.transform.position, PS_Kick.transform.rotation);
		PS_Critical = Instantiate(PS_Critical, PS_Critical.transform.position, PS_Critical.transform.rotation);
		PS_Change = Instantiate(PS_Change, PS_Change.transform.position, PS_Change.transform.rotation);
		PS_KO = Instantiate(PS_KO, PS_KO.transform.position, PS_KO.transform.rotation);
		PS_Lightning = Instantiate(PS_Lightning, PS_Lightning.transform.position, PS_Lightning.transform.rotation);
		PS_Bomb = Instantiate(PS_Bomb, PS_Bomb.transform.position, PS_Bomb.transform.rotation);
		PS_Fire = Instantiate(PS_Fire, PS_Fire.transform.position, PS_Fire.transform.rotation);
		
		// The sounds are chosen by their component order on this GameObject, so fifteen
		// AudioSources must be attached in exactly this order.
		AS_Punch = GetComponents<AudioSource>()[0];
		AS_Kick = GetComponents<AudioSource>()[1];
		AS_Miss = GetComponents<AudioSource>()[2];
		AS_Action = GetComponents<AudioSource>()[3];
		AS_Swing = GetComponents<AudioSource>()[4];
		AS_Change = GetComponents<AudioSource>()[5];
		AS_Lightning = GetComponents<AudioSource>()[6];
		AS_Bomb = GetComponents<AudioSource>()[7];
		AS_Fire = GetComponents<AudioSource>()[8];
		AS_Attack = GetComponents<AudioSource>()[9];
		AS_EnemyAttack = GetComponents<AudioSource>()[10];
		AS_Music = GetComponents<AudioSource>()[11];
		AS_MusicPM = GetComponents<AudioSource>()[12];
		AS_GameOver = GetComponents<AudioSource>()[13];
		AS_GameClear = GetComponents<AudioSource>()[14];
		
		// Punch works only in state 2 without the input lock. In the GO_Pm form it also waits
		// until bPMAttack is cleared, so each strike must be released before the next one.
		Btn_Punch.onClick.AddListener( () => {
		
			if(iPlayerState != 2 || bAttackMiss)
				return;

			if(!bMuscle)
			{
				Attack(0);
			}
			else
			{
				if(!bPMAttack)
				{
					AttackMuscle(0);
				}
			}
		});
		
		Btn_Kick.onClick.AddListener( () => {
		
			if(iPlayerState != 2 || bAttackMiss)
				return;
				
			if(!bMuscle)
			{
				Attack(1);
			}
			else
			{
				if(!bPMAttack)
				{
					AttackMuscle(1);
				}
			}
		});

		// A shield press while an attack is announced stops EnemyAttackAction before it can damage
		// the player, counts as a quality-1 hit through EnemyDamaged and restarts the countdown. A
		// shield press with nothing to block counts as a miss and resets the chain. The GO_Pm form
		// ignores the shield.
		Btn_Shield.onClick.AddListener( () => {

			if(!bMuscle && bEnemyAttack && iPlayerState == 2 && !bAttackMiss)
			{
				Singleton.instance.PlayClick();
				
				StopCoroutine("EnemyAttackAction");
				
				Pmo_Script.Animation(3);
			
				EnemyDamaged(1, 0);
				
				Img_AttackReady.gameObject.SetActive(false);
				
				bEnemyAttack = false;
				// Restarting the countdown here keeps EnemyAttackReady from announcing a new
				// attack at once.
				fEnemyAttackReady = 10 - iEnemy * 0.5f;
				
				Pmo_Script.Animation(1);
			}
			else if(!bMuscle && iPlayerState == 2 && !bAttackMiss)
			{
				Singleton.instance.PlayClick();
				
				StartCoroutine("AttackMiss");
				iAttackCount = 0;
				StartCoroutine("AttackCount");
			}
		});
		
		// The final score is passed to the Singleton and submitted, then the stored score and
		// stage-clear flag are reset so the next run starts from zero.
		Btn_Exit.onClick.AddListener( () => {
			
			Singleton.instance.PlayClick();
			Singleton.instance.SetScore(lScore);
			Singleton.instance.SendBoardScore();
			Singleton.instance.SetScore(0);
			Singleton.instance.SetStageClear(false);
			if(bShowAD)
				Singleton.instance.ShowInterstitial();
			else
				Application.LoadLevel("MainMenu");
		});
		
		Btn_Replay.onClick.AddListener( () => {
			
			Singleton.instance.PlayClick();
			Application.LoadLevel("Loading");
		});

		// The GO_Pm clone is hidden by Init; the two forms are swapped only by ChangeMuscle and
		// ChangePMO.
		GO_Pmo = Instantiate(GO_Pmo, GO_Pmo.transform.position, GO_Pmo.transform.rotation);
		GO_Pm = Instantiate(GO_Pm, GO_Pm.transform.position, GO_Pm.transform.rotation);
		
		GO_Snow = Instantiate(GO_Snow, GO_Snow.transform.position, GO_Snow.transform.rotation);
		GO_Rain = Instantiate(GO_Rain, GO_Rain.transform.position, GO_Rain.transform.rotation);
		GO_Snow.gameObject.SetActive(false);
		GO_Rain.gameObject.SetActive(false);

		// Both player shadows follow a child named Bip001, so the player prefabs must contain it.
		TF_Shadow = GO_Pmo.transform.Find("Bip001");
		TF_ShadowPM = GO_Pm.transform.Find("Bip001");

		GO_Shadow = Instantiate(GO_Shadow, GO_Shadow.transform.position, GO_Shadow.transform.rotation);
		GO_ShadowE = Instantiate(GO_ShadowE, GO_ShadowE.transform.position, GO_ShadowE.transform.rotation);
		GO_EnemyAttack = Instantiate(GO_EnemyAttack, GO_EnemyAttack.transform.position, GO_EnemyAttack.transform.rotation);
		GO_EnemyAttack.gameObject.SetActive(false);

		Pmo_Script = GO_Pmo.GetComponent<Pmo>();
		Pm_Script = GO_Pm.GetComponent<Pm>();
		
		// Init runs last because it uses every reference gathered above.
		Init();
	}
	
	/// <summary>
	/// The shadows follow the bones only in x and keep their own y and z. The x offsets of 0.05 in
	/// opposite directions move each shadow slightly toward the fighters' contact point.
	/// </summary>
	void Update () {

		V_ShadowE.y = GO_ShadowE.transform.position.y;
		V_ShadowE.z = GO_ShadowE.transform.position.z;
		V_Shadow.y = GO_Shadow.transform.position.y;
		V_Shadow.z = GO_Shadow.transform.position.z;

		// With no enemy shown, the enemy shadow is parked at x 4.0.
		if(!bShadowE)
			V_ShadowE.x = 4.0f;
		else
			V_ShadowE.x = TF_ShadowE.position.x - 0.05f;
			
		if(bShadowPMO)
			V_Shadow.x = TF_Shadow.position.x + 0.05f;
		else
			V_Shadow.x = TF_ShadowPM.position.x + 0.05f;

		GO_ShadowE.transform.position = V_ShadowE;
		GO_Shadow.transform.position = V_Shadow;
	}
	
	/// <summary>
	/// Resets all per-run state and starts the scrolling.
	/// </summary>
	void Init () {
	
		Singleton.instance.LoadAD();

		Img_Background.gameObject.SetActive(false);
		Img_Combo.gameObject.SetActive(false);
		Img_C1000.gameObject.SetActive(false);
		Img_Comma.gameObject.SetActive(false);
		Img_C100.gameObject.SetActive(false);
		Img_C10.gameObject.SetActive(false);
		Img_C1.gameObject.SetActive(false);
		Img_ComboKo.gameObject.SetActive(false);
		Img_K100.gameObject.SetActive(false);
		Img_K10.gameObject.SetActive(false);
		Img_K1.gameObject.SetActive(false);

		InitBackground();
		
		// This chained assignment sets the slider's value and maximum and iHP to 100 together.
		Sli_Health.value = Sli_Health.maxValue = iHP = 100;
		Sli_Rage.value = 0;
		// The enemy bar starts empty so that AnimationEHP(0) fills it up when the next enemy
		// spawns.
		Sli_EHealth.value = iEHP = 0;
		bMuscle = false;
		Img_AttackReady.gameObject.SetActive(false);
		Img_Info.gameObject.SetActive(false);
		Img_Info2.gameObject.SetActive(false);
		SR_Panel1.gameObject.SetActive(false);
		SR_Panel2.gameObject.SetActive(false);
		SR_Panel.gameObject.SetActive(false);
		Btn_Replay.gameObject.SetActive(false);

		GO_Pm.gameObject.SetActive(false);
		GO_Pmo.gameObject.SetActive(true);
		bShadowPMO = true;
		bShadowE = false;
		
		if(Singleton.instance.GetMusic() == SOUND.ON)
			SelectMusic();
		
		// The score is read from the Singleton, so a run after GameClear continues from the stored
		// total, while DiedPMO and Exit reset it to zero first.
		lScore = Singleton.instance.GetScore();
		bStageClear = Singleton.instance.GetStageClear();
		// State -1 makes the first BackgroundAnimation place the layers at their start positions.
		iPlayerState = -1;
		iEnemyCount = 0;
		iEnemyLimit = 0;

		// The "{0:#,###}" format prints nothing for zero, so zero is written as text directly; for
		// example 12345 becomes "12,345".
		if(lScore == 0)
			Txt_Score.text = "0";
		else
			Txt_Score.text = string.Format("{0:#,###}", lScore);
		
		// On a replay, the previous enemy and player animation are reset; on the first run
		// GO_Enemy is still null.
		if(!bFirstGame)
		{
			Pmo_Script.Animation(0);
			GO_Enemy.gameObject.SetActive(false);
		}
				
		// All ten enemy prefabs are cloned and hidden; SpawnEnemy shows exactly one by tier.
		GO_Enemy1 = Instantiate(GO_Enemy1, GO_Enemy1.transform.position, GO_Enemy1.transform.rotation);
		GO_Enemy1.gameObject.SetActive(false);
		GO_Enemy2 = Instantiate(GO_Enemy2, GO_Enemy2.transform.position, GO_Enemy2.transform.rotation);
		GO_Enemy2.gameObject.SetActive(false);
		GO_Enemy3 = Instantiate(GO_Enemy3, GO_Enemy3.transform.position, GO_Enemy3.transform.rotation);
		GO_Enemy3.gameObject.SetActive(false);
		GO_Enemy4 = Instantiate(GO_Enemy4, GO_Enemy4.transform.position, GO_Enemy4.transform.rotation);
		GO_Enemy4.gameObject.SetActive(false);
		GO_Enemy5 = Instantiate(GO_Enemy5, GO_Enemy5.transform.position, GO_Enemy5.transform.rotation);
		GO_Enemy5.gameObject.SetActive(false);
		GO_Enemy6 = Instantiate(GO_Enemy6, GO_Enemy6.transform.position, GO_Enemy6.transform.rotation);
		GO_Enemy6.gameObject.SetActive(false);
		GO_Enemy7 = Instantiate(GO_Enemy7, GO_Enemy7.transform.position, GO_Enemy7.transform.rotation);
		GO_Enemy7.gameObject.SetActive(false);
		GO_Enemy8 = Instantiate(GO_Enemy8, GO_Enemy8.transform.position, GO_Enemy8.transform.rotation);
		GO_Enemy8.gameObject.SetActive(false);
		GO_Enemy9 = Instantiate(GO_Enemy9, GO_Enemy9.transform.position, GO_Enemy9.transform.rotation);
		GO_Enemy9.gameObject.SetActive(false);
		GO_Enemy10 = Instantiate(GO_Enemy10, GO_Enemy10.transform.position, GO_Enemy10.transform.rotation);
		GO_Enemy10.gameObject.SetActive(false);
		
		// The sky scrolls forever; the middle and bottom layers scroll only while iPlayerState is
		// 0.
		StartCoroutine("BackgroundSkyAnimation");
		StartCoroutine("BackgroundAnimation");
	}

	/// <summary>
	/// Random.Range(0, 8) with integers gives 0 to 7. Value 0 falls to the default clip, so each of
	/// the eight tracks has a chance of 1 in 8.
	/// </summary>
	void SelectMusic()
	{
		AS_GameOver.Stop();
		AS_GameClear.Stop();
		
		int iMusic = Random.Range(0, 8);
		
		switch(iMusic)
		{
			case 1 :
				AS_Music.clip = Resources.Load<AudioClip>("Sounds/Music/DST-Darko(Boss)");
				break;
			case 2 :
				AS_Music.clip = Resources.Load<AudioClip>("Sounds/Music/DST-InnerCity");
				break;
			case 3 :
				AS_Music.clip = Resources.Load<AudioClip>("Sounds/Music/DST-StreetFightLoop");
				break;
			case 4 :
				AS_Music.clip = Resources.Load<AudioClip>("Sounds/Music/DST-AngryMod");
				break;
			case 5 :
				AS_Music.clip = Resources.Load<AudioClip>("Sounds/Music/DST-BaySide");
				break;
			case 6 :
				AS_Music.clip = Resources.Load<AudioClip>("Sounds/Music/DST-Blam");
				break;
			case 7 :
				AS_Music.clip = Resources.Load<AudioClip>("Sounds/Music/DST-ThePark");
				break;
			default :
				AS_Music.clip = Resources.Load<AudioClip>("Sounds/Music/DST-BetaTron");
				break;
		}
		
		// The volume is set before Play, so ChangeMusic sets it to 0 again right after calling
		// this when it wants a fade-in.
		AS_Music.volume = Singleton.instance.GetVolume();
		AS_Music.Play();
	}

	/// <summary>
	/// Chooses the backdrop at random. Middle set 2 also replaces the sky and brings snow half the
	/// time (1 in 6 overall). Rain needs sky 2 with another middle set and then half the time,
	/// which is 1/3 × 2/3 × 1/2 = 1 in 9.
	/// </summary>
	void InitBackground()
	{
		int iRandomSky = Random.Range(0, 3);
		int iRandomMiddle = Random.Range(0, 3);

		if(iRandomSky == 0)
		{
			SR_BackgroundSky1.sprite = Resources.Load<Sprite>("Images/Background/sky1");
			SR_BackgroundSky2.sprite = Resources.Load<Sprite>("Images/Background/sky1");
		}
		else if(iRandomSky == 1)
		{
			SR_BackgroundSky1.sprite = Resources.Load<Sprite>("Images/Background/sky2");
			SR_BackgroundSky2.sprite = Resources.Load<Sprite>("Images/Background/sky2");
		}
		else
		{
			SR_BackgroundSky1.sprite = Resources.Load<Sprite>("Images/Background/sky3");
			SR_BackgroundSky2.sprite = Resources.Load<Sprite>("Images/Background/sky3");
		}
		
		if(iRandomMiddle == 0)
		{
			SR_BackgroundMiddle1.sprite = Resources.Load<Sprite>("Images/Background/middle1");
			SR_BackgroundMiddle2.sprite = Resources.Load<Sprite>("Images/Background/middle1");
			SR_BackgroundBottom1.sprite = Resources.Load<Sprite>("Images/Background/bottom1");
			SR_BackgroundBottom2.sprite = Resources.Load<Sprite>("Images/Background/bottom1");
		}
		else if(iRandomMiddle == 1)
		{
			SR_BackgroundMiddle1.sprite = Resources.Load<Sprite>("Images/Background/middle2");
			SR_BackgroundMiddle2.sprite = Resources.Load<Sprite>("Images/Background/middle2");
			SR_BackgroundBottom1.sprite = Resources.Load<Sprite>("Images/Background/bottom2");
			SR_BackgroundBottom2.sprite = Resources.Load<Sprite>("Images/Background/bottom2");
		}
		else if(iRandomMiddle == 2)
		{
			SR_BackgroundSky1.sprite = Resources.Load<Sprite>("Images/Background/sky4");
			SR_BackgroundSky2.sprite = Resources.Load<Sprite>("Images/Background/sky4");
			SR_BackgroundMiddle1.sprite = Resources.Load<Sprite>("Images/Background/middle3");
			SR_BackgroundMiddle2.sprite = Resources.Load<Sprite>("Images/Background/middle3");
			SR_BackgroundBottom1.sprite = Resources.Load<Sprite>("Images/Background/bottom3");
			SR_BackgroundBottom2.sprite = Resources.Load<Sprite>("Images/Background/bottom3");
			
			int iRandomSnow = Random.Range(0, 2);
			
			if(iRandomSnow == 0)
				GO_Snow.gameObject.SetActive(true);
		}
		
		if(iRandomSky == 2 && iRandomMiddle != 2)
		{
			int iRandomRain = Random.Range(0, 2);
			
			if(iRandomRain == 0)
				GO_Rain.gameObject.SetActive(true);
		}
	}	

	/// <summary>
	/// Two copies of the sky, each 19.15 units wide, move left 0.002 units per frame. When one
	/// reaches -width it is placed right behind the other, so the strip never shows a gap.
	/// </summary>
	IEnumerator BackgroundSkyAnimation()
	{
		float fWidth = 19.15f;
		float fSpeedSky = 0.002f;
		
		V_BackgroundSky1 = new Vector3(0, 1.8f, 8);
		V_BackgroundSky2 = new Vector3(fWidth, 1.8f, 8);
		
		while(true)
		{
			SR_BackgroundSky1.transform.localPosition = V_BackgroundSky1;
			SR_BackgroundSky2.transform.localPosition = V_BackgroundSky2;
			
			V_BackgroundSky1.x = V_BackgroundSky1.x - fSpeedSky;
			V_BackgroundSky2.x = V_BackgroundSky2.x - fSpeedSky;
			
			// A tile is moved relative to the other tile's current x rather than to a fixed value,
			// so the seam stays aligned even after a small overshoot.
			if(V_BackgroundSky1.x <= -fWidth)
				V_BackgroundSky1.x = V_BackgroundSky2.x + fWidth;
			if(V_BackgroundSky2.x <= -fWidth)
				V_BackgroundSky2.x = V_BackgroundSky1.x + fWidth;
			
			yield return new WaitForEndOfFrame();
		}
	}
	
	/// <summary>
	/// Scrolls the middle and bottom layers while iPlayerState is 0 and spawns an enemy part way
	/// through. When the state leaves 0, it starts Action only if the new state is 1.
	/// </summary>
	IEnumerator BackgroundAnimation()
	{
		float fWidth = 19.15f;
		int iEnemySpawn = 0;
		int iSpawnTime = 80;
		float fSpeedBottom = 0.01f;
		float fSpeedMiddle = 0.005f;
		
		// The speed is chosen once at the start, so the GO_Pm form scrolls twenty times faster, at
		// 0.1 and 0.2 units per frame.
		if(bMuscle)
		{
			fSpeedBottom *= 20;
			fSpeedMiddle *= 20;
		}
		
		if(!bMuscle && iPlayerState == 0)
			Pmo_Script.Animation(0);
		else if(bMuscle)
			Pm_Script.Animation(0);

		// Only the first scroll of a run resets the positions and moves the state from -1 to 0;
		// restarts continue from the stored positions.
		if(iPlayerState == -1)
		{		
			V_BackgroundMiddle1 = new Vector3(0, 0, 8);
			V_BackgroundMiddle2 = new Vector3(fWidth, 0, 8);
			V_BackgroundBottom1 = new Vector3(0, -1.8f, 8);
			V_BackgroundBottom2 = new Vector3(fWidth, -1.8f, 8);
			
			iPlayerState++;
		}
		while(iPlayerState == 0)
		{
			SR_BackgroundMiddle1.transform.localPosition = V_BackgroundMiddle1;
			SR_BackgroundMiddle2.transform.localPosition = V_BackgroundMiddle2;
			SR_BackgroundBottom1.transform.localPosition = V_BackgroundBottom1;
			SR_BackgroundBottom2.transform.localPosition = V_BackgroundBottom2;

			V_BackgroundMiddle1.x = V_BackgroundMiddle1.x - fSpeedMiddle;
			V_BackgroundMiddle2.x = V_BackgroundMiddle2.x - fSpeedMiddle;
			V_BackgroundBottom1.x = V_BackgroundBottom1.x - fSpeedBottom;
			V_BackgroundBottom2.x = V_BackgroundBottom2.x - fSpeedBottom;
			
			if(V_BackgroundMiddle1.x <= -fWidth)
				V_BackgroundMiddle1.x = V_BackgroundMiddle2.x + fWidth;
			if(V_BackgroundMiddle2.x <= -fWidth)
				V_BackgroundMiddle2.x = V_BackgroundMiddle1.x + fWidth;
			if(V_BackgroundBottom1.x <= -fWidth)
				V_BackgroundBottom1.x = V_BackgroundBottom2.x + fWidth;
			if(V_BackgroundBottom2.x <= -fWidth)
				V_BackgroundBottom2.x = V_BackgroundBottom1.x + fWidth;
			
			// iEnemySpawn counts frames since this coroutine started, and the check uses equality.
			// Exactly one spawn happens per scroll, at frame 80 in the normal form or frame 40 in
			// the GO_Pm form.
			if(bMuscle)
				iSpawnTime = 40;
			else
				iSpawnTime = 80;
			
			if(iEnemySpawn == iSpawnTime)
			{
				SpawnEnemy();
			}
			
			yield return new WaitForEndOfFrame();
			iEnemySpawn++;
		}
		
		// Only state 1 leads to Action. Leaving the loop in any other state just ends the scroll.
		if(iPlayerState == 1)
		{
			StartCoroutine("Action");
		}
	}
	
	/// <summary>
	/// Moves into the fight. The first time in each form it shows the Img_Info banner for 1 s and
	/// plays a sound first.
	/// </summary>
	IEnumerator Action()
	{
		if(!bMuscle)
			Pmo_Script.Animation(1);
		else
			Pm_Script.Animation(1);
		
		// The punch and kick particles are moved far off to y 1000, out of view.
		PS_Punch.gameObject.transform.position = new Vector3(0.0f, 1000.0f, 70.0f);
		PS_Kick.gameObject.transform.position = new Vector3(0.0f, 1000.0f, 70.0f);
		
		// Later Actions in the GO_Pm form skip the banner and go straight to state 2.
		if(bMuscle && bPMActionFirst)
		{
			iPlayerState = 2;
		}
		else
		{
			yield return new WaitForSeconds(0.5f);
			Img_Info.gameObject.SetActive(true);
			if(Singleton.instance.GetSound() == SOUND.ON)
				AS_Action.Play();
			
			yield return new WaitForSeconds(1);
			Img_Info.gameObject.SetActive(false);
			
			// The normal form starts icon spawning and the enemy attack timer. The GO_Pm form
			// starts neither and fights only through AttackMuscle.
			if(!bMuscle)
			{
				StartCoroutine("RunGamePMO");
				StartCoroutine("EnemyAttackReady");
			}
			else
			{
				bPMActionFirst = true;
				iPlayerState = 2;
			}
		}
	}
	
	/// <summary>
	/// Spawns icons into the ring while the fight lasts. The delay between icons is random between
	/// 0.3 - 0.02 * iEnemy and 0.9 - 0.05 * iEnemy, with floors of 0.2 and 0.5; after a stage clear
	/// both are forced to the floors. Tier 3 gives 0.24 to 0.75 s, and tier 9 gives 0.2 to 0.5 s.
	/// </summary>
	IEnumerator RunGamePMO()
	{
		iPlayerState = 2;
		iAttackIndex = 0;
		StartCoroutine("RotatePanel");
		
		yield return new WaitForSeconds(1);
		
		int iAttack = 0;
		
		float fSpawnFirstTime = 0.3f - iEnemy * 0.02f;
		float fSpawnLastTime = 0.9f - iEnemy * 0.05f;
		
		if(bStageClear || fSpawnFirstTime < 0.2f)
			fSpawnFirstTime = 0.2f;
		
		if(bStageClear || fSpawnLastTime < 0.5f)
			fSpawnLastTime = 0.5f;

		int iBomb = 0;

		// The loop ends by itself once Finish, DiedPMO, GameClear or ChangeMuscle changes the
		// state or form; none of them stops this coroutine by name.
		while(iPlayerState == 2 && !bMuscle)
		{
			// One icon in ten is type 2; the rest are split evenly between punch and kick, 45%
			// each.
			iBomb = Random.Range(0, 10);
			
			if(iBomb == 0)
				iAttack = 2;
			else
				iAttack = Random.Range(0, 2);
				
			B_Icons[iAttackIndex].GO_AttackSprite.gameObject.SetActive(true);
			
			if(iAttack == 0)
			{
				// The slot index passed here is the index that SetEnemyAttack later takes to mark
				// this slot as hittable.
				B_Icons[iAttackIndex].GO_AttackSprite.gameObject.GetComponent<EnemyAttack>().SetAttackState(0, iAttackIndex);
				B_Icons[iAttackIndex].iAttackState = 0;
			}
			else if(iAttack == 1)
			{
				B_Icons[iAttackIndex].GO_AttackSprite.gameObject.GetComponent<EnemyAttack>().SetAttackState(1, iAttackIndex);
				B_Icons[iAttackIndex].iAttackState = 1;
			}
			else
			{
				B_Icons[iAttackIndex].GO_AttackSprite.gameObject.GetComponent<EnemyAttack>().SetAttackState(2, iAttackIndex);
				B_Icons[iAttackIndex].iAttackState = 2;
			}

			iAttackIndex++;
			
			// Wraps the ring so the pool never grows.
			if(iAttackIndex == iMaxIndex)
				iAttackIndex = 0;
			
			float fAttackSpawn = Random.Range(fSpawnFirstTime, fSpawnLastTime);

			yield return new WaitForSeconds(fAttackSpawn);
		}
	}
	
	/// <summary>
	/// Checks once per second. When the countdown reaches 0 with no attack pending, it shows and
	/// pops in Img_AttackReady, then hands over to EnemyAttackAction. It runs until
	/// CancelEnemyAttackReady stops it; at tier 4, without EnemyAttack calls, the first
	/// announcement comes after about 8 s.
	/// </summary>
	IEnumerator EnemyAttackReady()
	{
		bEnemyAttack = false;
		fEnemyAttackReady = 10 - iEnemy * 0.5f;
		
		while(true)
		{
			if(fEnemyAttackReady <= 0 && !bEnemyAttack)
			{
				bEnemyAttack = true;
				
				Img_AttackReady.transform.localScale = new Vector3(3, 3, 0);
				Img_AttackReady.gameObject.SetActive(true);
				
				if(Singleton.instance.GetSound() == SOUND.ON)
					AS_EnemyAttack.Play();
				
				while(Img_AttackReady.transform.localScale.x > 1.1)
				{
					Img_AttackReady.transform.localScale = new Vector3(Img_AttackReady.transform.localScale.x - fAnimationSpeed, Img_AttackReady.transform.localScale.y - fAnimationSpeed, 0);
					yield return new WaitForEndOfFrame();
				}
				
				Img_AttackReady.transform.localScale = new Vector3(1, 1, 0);
				
				// A shield press during the pop-in frames can already clear bEnemyAttack, so the
				// attack starts only if it is still pending.
				if(bEnemyAttack)
					StartCoroutine("EnemyAttackAction");
			}
			else
			{
				if(!bEnemyAttack)
					fEnemyAttackReady = fEnemyAttackReady - 1;
			}
			
			yield return new WaitForSeconds(1);
		}
	}
	
	/// <summary>
	/// Gives the player a window to block. The window value is 3 - 0.25 * iEnemy, minus 1 after a
	/// stage clear, with a minimum of 1, and it drains 0.2 every 0.1 s. Tier 2 without a clear
	/// gives 2.5, about 13 steps or 1.3 s.
	/// </summary>
	IEnumerator EnemyAttackAction()
	{
		int iStageClear = 0;
		
		if(Singleton.instance.GetStageClear())
			iStageClear = 1;
			
		fEnemyAttack = 3 - 0.25f * iEnemy - iStageClear;
		
		if(fEnemyAttack < 1)
			fEnemyAttack = 1;

		while(fEnemyAttack > 0 && iPlayerState == 2)
		{
			fEnemyAttack = fEnemyAttack - 0.2f;
			yield return new WaitForSeconds(0.1f);
		}
		
		// Damage lands only if the fight is still in state 2. Either way, the marker is hidden and
		// the countdown restarts.
		if(iPlayerState == 2)
			PmoDamaged();
		
		Img_AttackReady.gameObject.SetActive(false);
		bEnemyAttack = false;
		fEnemyAttackReady = 10 - iEnemy * 0.5f;
	}
	
	/// <summary>
	/// Called from outside this class. Each call brings the next attack one step closer, unless one
	/// is pending, and banks the current combo.
	/// </summary>
	public void EnemyAttack()
	{
		if(!bEnemyAttack)
			fEnemyAttackReady = fEnemyAttackReady - 1;
		
		CalcScore(4);
	}
	
	/// <summary>
	/// Stops both attack coroutines and hides the marker. The countdown value set here does not
	/// matter, because the next EnemyAttackReady resets it to the tier value.
	/// </summary>
	private void CancelEnemyAttackReady()
	{
		StopCoroutine("EnemyAttackAction");
		StopCoroutine("EnemyAttackReady");
		
		bEnemyAttack = false;
		fEnemyAttackReady = 0;
		fEnemyAttack = 0;
		
		Img_AttackReady.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Turns the panel 3 degrees per frame until Finish, DiedPMO, GameClear or ChangeMuscle stops
	/// it by name.
	/// </summary>
	IEnumerator RotatePanel()
	{
		SR_Panel.gameObject.SetActive(true);
		
		while(true)
		{
			SR_Panel.transform.Rotate(0, 0, -3);
			yield return new WaitForEndOfFrame();
		}
	}
	
	/// <summary>
	/// Cross-fades the music in steps of 0.01 per frame. iFlag 0 fades out AS_Music and fades in
	/// AS_MusicPM; iFlag 1 does the reverse and picks a new random track. From volume 1, each fade
	/// takes about 100 frames, with a 0.5 s pause between them.
	/// </summary>
	IEnumerator ChangeMusic(int iFlag)
	{
		if(iFlag == 1)
		{
			while(AS_MusicPM.volume > 0)
			{
				AS_MusicPM.volume = AS_MusicPM.volume - 0.01f;
				yield return new WaitForEndOfFrame();
			}
			
			AS_MusicPM.Stop();
		}
		else
		{
			while(AS_Music.volume > 0)
			{
				AS_Music.volume = AS_Music.volume - 0.01f;
				yield return new WaitForEndOfFrame();
			}
			
			AS_Music.Stop();
		}
		
		yield return new WaitForSeconds(0.5f);
		
		if(iFlag == 0)
		{
			AS_MusicPM.volume = 0;
			AS_MusicPM.Play();
			
			while(AS_MusicPM.volume < Singleton.instance.GetVolume())
			{
				AS_MusicPM.volume = AS_MusicPM.volume + 0.01f;
				yield return new WaitForEndOfFrame();
			}
			
			// The fade can overshoot by up to one step, so the volume is set to the exact target
			// at the end.
			AS_MusicPM.volume = Singleton.instance.GetVolume();
		}
		else
		{
			SelectMusic();
			
			AS_Music.volume = 0;
			
			while(AS_Music.volume < Singleton.instance.GetVolume())
			{
				AS_Music.volume = AS_Music.volume + 0.01f;
				yield return new WaitForEndOfFrame();
			}
			
			AS_Music.volume = Singleton.instance.GetVolume();
		}
	}
	
	/// <summary>
	/// Picks the tier. With a limit below 2, any tier from 0 to the limit can appear. Above that,
	/// the normal form picks limit-1 or limit (integer Range excludes the upper bound), and the
	/// GO_Pm form picks from limit-1 up to iEnemyMAX. A limit of 5 gives tier 4 or 5.
	/// </summary>
	void SpawnEnemy()
	{
		if(iEnemyLimit < 2)
			iEnemy = Random.Range(0, iEnemyLimit + 1);
		else
		{
			if(!bMuscle)
				iEnemy = Random.Range(iEnemyLimit - 1, iEnemyLimit + 1);
			else
				iEnemy = Random.Range(iEnemyLimit - 1, iEnemyMAX + 1);
			
		}
		
		if(iEnemy > iEnemyMAX)
			iEnemyMAX = iEnemy;
		
		// Spawning tier 9 empties the rage bar.
		if(iEnemy == 9)
			Sli_Rage.value = 0;

		// Pmo_Script is told before the new enemy's references are set up here.
		Pmo_Script.SetEnemy();

		// Sets each tier's health and its enemy clone; the clone numbers do not follow tier order.
		// AnimationEHP(0) waits 1 s and then fills the bar.
		switch(iEnemy)
		{
			case 0 :
				Sli_EHealth.maxValue = iEHP = 100;
				StartCoroutine("AnimationEHP", 0);
				GO_Enemy = GO_Enemy1;
				break;
			case 1 :
				Sli_EHealth.maxValue = iEHP = 120;
				StartCoroutine("AnimationEHP", 0);
				GO_Enemy = GO_Enemy3;
				break;
			case 2 :
				Sli_EHealth.maxValue = iEHP = 150;
				StartCoroutine("AnimationEHP", 0);
				GO_Enemy = GO_Enemy2;
				break;
			case 3 :
				Sli_EHealth.maxValue = iEHP = 170;
				StartCoroutine("AnimationEHP", 0);
				GO_Enemy = GO_Enemy4;
				break;
			case 4 :
				Sli_EHealth.maxValue = iEHP = 200;
				StartCoroutine("AnimationEHP", 0);
				GO_Enemy = GO_Enemy5;
				break;
			case 5 :
				Sli_EHealth.maxValue = iEHP = 220;
				StartCoroutine("AnimationEHP", 0);
				GO_Enemy = GO_Enemy7;
				break;
			case 6 :
				Sli_EHealth.maxValue = iEHP = 250;
				StartCoroutine("AnimationEHP", 0);
				GO_Enemy = GO_Enemy9;
				break;
			case 7 :
				Sli_EHealth.maxValue = iEHP = 270;
				StartCoroutine("AnimationEHP", 0);
				GO_Enemy = GO_Enemy6;
				break;
			case 8 :
				Sli_EHealth.maxValue = iEHP = 300;
				StartCoroutine("AnimationEHP", 0);
				GO_Enemy = GO_Enemy10;
				break;
			case 9 :
				Sli_EHealth.maxValue = iEHP = 400;
				StartCoroutine("AnimationEHP", 0);
				GO_Enemy = GO_Enemy8;
				break;
		}
		
		GO_Enemy.gameObject.SetActive(true);
		
		// Tiers 1 and 3 use a bone named Bip01; the others use Bip001.
		if(iEnemy == 1 || iEnemy == 3)
			TF_ShadowE = GO_Enemy.transform.Find("Bip01");
		else
			TF_ShadowE = GO_Enemy.transform.Find("Bip001");
		
		Enemy_Script = GO_Enemy.GetComponent<Enemy>();
		bShadowE = true;
		
		// Spawns in the GO_Pm form do not count toward raising the tier limit.
		if(!bMuscle)
			iEnemyCount++;
		
		// Every third counted spawn raises iEnemyLimit by one and restarts the count.
		if(iEnemyCount == 3)
		{
			iEnemyCount = 0;
			iEnemyLimit++;
		}
	}
	
	public int GetEnemy()
	{
		return iEnemy;
	}
	
	/// <summary>
	/// Lets other components set the state directly. Setting 1 while BackgroundAnimation is looping
	/// ends the scroll and starts Action.
	/// </summary>
	public void PlayerState(int iFlag)
	{
		iPlayerState = iFlag;
	}
	
	/// <summary>
	/// Marks a slot as hittable (check above 0) or not; Attack reads this value and resets it to 0
	/// when it uses the icon.
	/// </summary>
	public void SetEnemyAttack(int iIndex, int iCheck)
	{
		B_Icons[iIndex].iAttackCheck = iCheck;
	}
	
	/// <summary>
	/// Ignored during a form change (state 5). Otherwise it sets state 0 and starts a new scroll,
	/// which spawns the next enemy.
	/// </summary>
	public void StartGame()
	{
		if(iPlayerState != 5)
		{
			iPlayerState = 0;
			StartCoroutine("BackgroundAnimation");
		}
	}

	/// <summary>
	/// Handles a punch (iFlag 0) or kick (iFlag 1) in the normal form. It takes the lowest-index
	/// active matching icon whose check is positive; type 2 icons match both buttons and lead to
	/// Bomb. Without a match the press counts as a miss.
	/// </summary>
	void Attack(int iFlag)
	{
		bool bAttackDetect = false;
		bool bAttackBomb = false;
		int iAttackStatus = 0;
		
		if(iFlag == 0)
		{
			for(int i = 0; i < iMaxIndex; i++)
			{
				if(B_Icons[i].GO_AttackSprite.activeSelf)
				{
					if(B_Icons[i].iAttackState == 0 || B_Icons[i].iAttackState == 2)
					{
						if(B_Icons[i].iAttackCheck > 0)
						{
							B_Icons[i].GO_AttackSprite.SetActive(false);
							iAttackStatus = B_Icons[i].iAttackCheck;
							B_Icons[i].iAttackCheck = 0;
							
							if(B_Icons[i].iAttackState == 2)
								bAttackBomb = true;

							bAttackDetect = true;
							break;
						}
					}
				}
			}
		}
		else if(iFlag == 1)
		{
			for(int j = 0; j < iMaxIndex; j++)
			{
				if(B_Icons[j].GO_AttackSprite.activeSelf)
				{
					if(B_Icons[j].iAttackState == 1 || B_Icons[j].iAttackState == 2)
					{
						if(B_Icons[j].iAttackCheck > 0)
						{
							B_Icons[j].GO_AttackSprite.SetActive(false);
							iAttackStatus = B_Icons[j].iAttackCheck;
							B_Icons[j].iAttackCheck = 0;
							
							if(B_Icons[j].iAttackState == 2)
								bAttackBomb = true;
							
							bAttackDetect = true;
							break;
						}
					}
				}
			}
		}
		
		// A type 2 icon replaces the hit with Bomb and resets the chain.
		if(bAttackBomb)
		{
			StartCoroutine("Bomb");
			iAttackCount = 0;
			StartCoroutine("AttackCount");
		}
		else
		{
			if(bAttackDetect)
			{
				iAttackCount++;
				StartCoroutine("AttackCount");
				
				if(iFlag == 0)
					PS_Punch.Play();
				else
					PS_Kick.Play();
				
				// A critical needs all three of these: this hit makes the combo count a multiple
				// of 9, it is the third hit of the chain, and its quality is 2. For example,
				// iCombo at 17 gives (17 + 1) % 9 = 0. This is tested before Combo raises iCombo.
				int iComboCheck = (iCombo + 1) % 9;
				
				if(iComboCheck == 0 && iAttackCount == 3 && iAttackStatus == 2)
					iAttackStatus = 3;
		
				StartCoroutine("Combo");
				
				// Only the third hit of a chain damages the enemy; the first two only play a
				// sound.
				if(iAttackCount == 3)
				{
					EnemyDamaged(iAttackStatus, iFlag);
				}
				else
				{
					if(Singleton.instance.GetSound() == SOUND.ON)
						AS_Attack.Play();
				}
				
				// Points per hit: quality 1 gives 50, quality 2 gives 80, and a critical (3) gives
				// 100.
				if(iAttackStatus == 1)
					CalcScore(0);
				else if(iAttackStatus == 2)
					CalcScore(1);
				else
					CalcScore(2);

				// Skipped if EnemyDamaged has just finished the enemy (state 3). Punches use
				// animations 2 or 3 and kicks 4 or 5, with the critical effects added for status
				// 3.
				if(iPlayerState != 3 && iAttackCount == 3)
				{
					if(iFlag == 0)
					{
						if(iAttackStatus == 3)
						{
							if(Singleton.instance.GetSound() == SOUND.ON)
								AS_Swing.Play();
							
							PS_Critical.Play();
							
							Pmo_Script.Animation(2);
						}
						else if(iAttackStatus == 2)
						{
							Pmo_Script.Animation(2);
						}
						else
						{
							Pmo_Script.Animation(3);
						}
					}
					else
					{
						if(iAttackStatus == 3)
						{
							if(Singleton.instance.GetSound() == SOUND.ON)
								AS_Swing.Play();
							
							PS_Critical.Play();
							
							Pmo_Script.Animation(4);
						}
						else if(iAttackStatus == 2)
						{
							Pmo_Script.Animation(4);
						}
						else
						{
							Pmo_Script.Animation(5);
							iFlag = 2;
						}
					}
					
					// Status 2 or 3 plays follow-up animation 9, and status 1 plays 10.
					if(iAttackStatus > 1)
						Pmo_Script.Animation(9);
					else
						Pmo_Script.Animation(10);
				}
				
				// A completed chain starts over, and AttackCount hides both chain panels.
				if(iAttackCount == 3)
				{
					iAttackCount = 0;
					StartCoroutine("AttackCount");
				}
			}
			else
			{
				StartCoroutine("AttackMiss");
				iAttackCount = 0;
				StartCoroutine("AttackCount");
			}
		}
	}
	
	/// <summary>
	/// Reads iAttackCount once at its start. A count of 1 pops in the first panel, 2 the second,
	/// and any other value hides both, so callers must set the count before starting it.
	/// </summary>
	IEnumerator AttackCount()
	{
		switch(iAttackCount)
		{
			case 1 :
				SR_Panel1.transform.localScale = new Vector3(3, 3, 0);
				SR_Panel1.gameObject.SetActive(true);
				
				while(SR_Panel1.transform.localScale.x > 1.1)
				{
					SR_Panel1.transform.localScale = new Vector3(SR_Panel1.transform.localScale.x - fAnimationSpeed, SR_Panel1.transform.localScale.y - fAnimationSpeed, 0);
					yield return new WaitForEndOfFrame();
				}
				
				SR_Panel1.transform.localScale = new Vector3(1, 1, 0);
				break;
			case 2 :
				SR_Panel2.transform.localScale = new Vector3(3, 3, 0);
				SR_Panel2.gameObject.SetActive(true);

				while(SR_Panel2.transform.localScale.x > 1.1)
				{
					SR_Panel2.transform.localScale = new Vector3(SR_Panel2.transform.localScale.x - fAnimationSpeed, SR_Panel2.transform.localScale.y - fAnimationSpeed, 0);
					yield return new WaitForEndOfFrame();
				}
				
				SR_Panel2.transform.localScale = new Vector3(1, 1, 0);
				break;
			default :
				SR_Panel1.gameObject.SetActive(false);
				SR_Panel2.gameObject.SetActive(false);
				break;
		}
	}
	
	/// <summary>
	/// Stops any announced enemy attack, banks the combo and locks input. Both sides take damage:
	/// the player loses 20 HP, and the enemy loses a fifth of its maximum, or a tenth on tier 9, so
	/// tier 0 loses 20 of 100 and tier 9 loses 40 of 400. All icons are cleared.
	/// </summary>
	IEnumerator Bomb()
	{
		StopCoroutine("EnemyAttackAction");
		Img_AttackReady.gameObject.SetActive(false);
		bEnemyAttack = false;
		fEnemyAttackReady = 10 - iEnemy * 0.5f;
		
		CalcScore(4);
		bAttackMiss = true;
		
		if(Singleton.instance.GetSound() == SOUND.ON)
			AS_Bomb.Play();
		
		PS_Bomb.Play();
		
		Pmo_Script.Animation(7);
		Enemy_Script.Animation(5);
		
		iHP = iHP - 20;
		
		if(iHP < 0)
			iHP = 0;
		
		StartCoroutine("AnimationHP", 1);
		
		int iDamage = (int)Sli_EHealth.maxValue / 5;
		
		if(iEnemy == 9)
			iDamage = (int)Sli_EHealth.maxValue / 10;
		
		iEHP = iEHP - iDamage;

		for(int i = 0; i < iMaxIndex; i++)
			B_Icons[i].GO_AttackSprite.gameObject.SetActive(false);
		
		if(iEHP < 0)
			iEHP = 0;
		
		StartCoroutine("AnimationEHP", 1);

		yield return new WaitForSeconds(fMissTime);
		
		bAttackMiss = false;
		
		// Player death is checked before enemy defeat, so if both reach 0 the run ends in DiedPMO.
		if(iHP == 0)
		{
			DiedPMO();
			yield break;
		}
		else
		{
			Pmo_Script.Animation(1);
		}
		
		// A bomb that empties enemy health finishes the enemy without going through EnemyDamaged,
		// so it gives no rage; on tier 9 it also ends the game.
		if(iHP > 0 && iEHP == 0)
		{
			CancelEnemyAttackReady();
			CalcScore(3);
			Finish();
			
			if(iEnemy == 9)
				GameClear();
		}
		else
		{
			Enemy_Script.Animation(1);
		}
	}
	
	/// <summary>
	/// Banks the combo, shows the miss banner and locks input for fMissTime, then returns both
	/// sides to animation 1.
	/// </summary>
	IEnumerator AttackMiss()
	{
		CalcScore(4);
		bAttackMiss = true;
		
		// Stopping by name first means a banner shown earlier cannot hide this one before its full
		// second.
		StopCoroutine("ShowInfo");
		StartCoroutine("ShowInfo", 0);
		
		if(Singleton.instance.GetSound() == SOUND.ON)
			AS_Miss.Play();
		
		Pmo_Script.Animation(6);
		Enemy_Script.Animation(2);

		yield return new WaitForSeconds(fMissTime);
		
		Pmo_Script.Animation(1);
		Enemy_Script.Animation(1);
		
		bAttackMiss = false;
	}
	
	/// <summary>
	/// Shows one of four banner sprites for 1 s; callers stop the previous run first so the timings
	/// do not overlap.
	/// </summary>
	IEnumerator ShowInfo(int iFlag)
	{
		Img_Info2.gameObject.SetActive(true);
		
		switch(iFlag)
		{
			case 0 :
				Img_Info2.sprite = Spr_Images[38];
				break;
			case 1 :
				Img_Info2.sprite = Spr_Images[23];
				break;
			case 2 :
				Img_Info2.sprite = Spr_Images[40];
				break;
			case 3 :
				Img_Info2.sprite = Spr_Images[20];
				break;
		}
		
		yield return new WaitForSeconds(1);
		Img_Info2.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Ends the fight after an enemy is defeated: state 3, combo banked, chain panels reset, panel
	/// stopped and icons cleared. RunGamePMO ends by itself because the state is no longer 2.
	/// </summary>
	void Finish()
	{
		iPlayerState = 3;
		CalcScore(4);
		
		if(Img_Info2.gameObject.activeSelf)
			Img_Info2.gameObject.SetActive(false);

		if(SR_Panel.gameObject.activeSelf)
		{
			iAttackCount = 0;
			StartCoroutine("AttackCount");
			StopCoroutine("RotatePanel");
			SR_Panel.gameObject.SetActive(false);
		}
		
		for(int i = 0; i < iMaxIndex; i++)
			B_Icons[i].GO_AttackSprite.gameObject.SetActive(false);

		Pmo_Script.FinishPMO();
		Enemy_Script.FinishEnemy(0);
	}
	
	/// <summary>
	/// Places the hit particles at punch height (0.45) or kick height (-0.3), plays the matching
	/// sound and shakes the background camera.
	/// </summary>
	void HitEffect(int iFlag)
	{
		if(iFlag == 0)
		{
			PS_Hit.gameObject.transform.position = new Vector3(0.25f, 0.45f, 0f);
			
			if(Singleton.instance.GetSound() == SOUND.ON)
				AS_Punch.Play();
		}
		else
		{
			PS_Hit.gameObject.transform.position = new Vector3(0.25f, -0.3f, 0f);
			
			if(Singleton.instance.GetSound() == SOUND.ON)
				AS_Kick.Play();
		}
		
		PS_Hit.Play();
		
		StartCoroutine("Shake");
	}
	
	/// <summary>
	/// Raises iCombo and shows it as up to four digit images, hiding leading zeros. 45 shows tens
	/// and ones; 1234 shows all four plus the comma. Above 9999 only the last four digits appear.
	/// The visible digits pop in from scale 3.
	/// </summary>
	IEnumerator Combo()
	{
		Img_Combo.gameObject.SetActive(true);
		iCombo++;
		
		int iComboTemp = iCombo;
		int iAnimation = 0;
		
		int iCombo1 = iComboTemp % 10;
		iComboTemp = iComboTemp / 10;
		int iCombo10 = iComboTemp % 10;
		iComboTemp = iComboTemp / 10;
		int iCombo100 = iComboTemp % 10;
		iComboTemp = iComboTemp / 10;
		int iCombo1000 = iComboTemp % 10;
		
		Img_C1.sprite = ComboImage(iCombo1);
		Img_C10.sprite = ComboImage(iCombo10);
		Img_C100.sprite = ComboImage(iCombo100);
		Img_C1000.sprite = ComboImage(iCombo1000);
		
		if(iCombo1000 == 0 && iCombo100 == 0 && iCombo10 == 0)
		{
			Img_C1.gameObject.SetActive(true);
			iAnimation = 1;
			
			Img_C1.transform.localScale = new Vector3(3, 3, 0);
		}
		else if(iCombo1000 == 0 && iCombo100 == 0)
		{
			Img_C10.gameObject.SetActive(true);
			Img_C1.gameObject.SetActive(true);
			iAnimation = 2;
			
			Img_C10.transform.localScale = new Vector3(3, 3, 0);
			Img_C1.transform.localScale = new Vector3(3, 3, 0);
		}
		else if(iCombo1000 == 0)
		{
			Img_C100.gameObject.SetActive(true);
			Img_C10.gameObject.SetActive(true);
			Img_C1.gameObject.SetActive(true);
			iAnimation = 3;
			
			Img_C100.transform.localScale = new Vector3(3, 3, 0);
			Img_C10.transform.localScale = new Vector3(3, 3, 0);
			Img_C1.transform.localScale = new Vector3(3, 3, 0);
		}
		else
		{
			Img_C1000.gameObject.SetActive(true);
			Img_Comma.gameObject.SetActive(true);
			Img_C100.gameObject.SetActive(true);
			Img_C10.gameObject.SetActive(true);
			Img_C1.gameObject.SetActive(true);
			iAnimation = 4;
			
			Img_C1000.transform.localScale = new Vector3(3, 3, 0);
			Img_Comma.transform.localScale = new Vector3(3, 3, 0);
			Img_C100.transform.localScale = new Vector3(3, 3, 0);
			Img_C10.transform.localScale = new Vector3(3, 3, 0);
			Img_C1.transform.localScale = new Vector3(3, 3, 0);
		}
		
		// Every group includes Img_C1, so its scale alone decides when the pop-in ends.
		while(Img_C1.transform.localScale.x > 1.1)
		{
			if(iAnimation == 1)
			{
				Img_C1.transform.localScale = new Vector3(Img_C1.transform.localScale.x - fAnimationSpeed, Img_C1.transform.localScale.y - fAnimationSpeed, 0);
			}
			else if(iAnimation == 2)
			{
				Img_C10.transform.localScale = new Vector3(Img_C10.transform.localScale.x - fAnimationSpeed, Img_C10.transform.localScale.y - fAnimationSpeed, 0);
				Img_C1.transform.localScale = new Vector3(Img_C1.transform.localScale.x - fAnimationSpeed, Img_C1.transform.localScale.y - fAnimationSpeed, 0);
			}
			else if(iAnimation == 3)
			{
				Img_C100.transform.localScale = new Vector3(Img_C100.transform.localScale.x - fAnimationSpeed, Img_C100.transform.localScale.y - fAnimationSpeed, 0);
				Img_C10.transform.localScale = new Vector3(Img_C10.transform.localScale.x - fAnimationSpeed, Img_C10.transform.localScale.y - fAnimationSpeed, 0);
				Img_C1.transform.localScale = new Vector3(Img_C1.transform.localScale.x - fAnimationSpeed, Img_C1.transform.localScale.y - fAnimationSpeed, 0);
			}
			else if(iAnimation == 4)
			{
				Img_C1000.transform.localScale = new Vector3(Img_C1000.transform.localScale.x - fAnimationSpeed, Img_C1000.transform.localScale.y - fAnimationSpeed, 0);
				Img_Comma.transform.localScale = new Vector3(Img_Comma.transform.localScale.x - fAnimationSpeed, Img_Comma.transform.localScale.y - fAnimationSpeed, 0);
				Img_C100.transform.localScale = new Vector3(Img_C100.transform.localScale.x - fAnimationSpeed, Img_C100.transform.localScale.y - fAnimationSpeed, 0);
				Img_C10.transform.localScale = new Vector3(Img_C10.transform.localScale.x - fAnimationSpeed, Img_C10.transform.localScale.y - fAnimationSpeed, 0);
				Img_C1.transform.localScale = new Vector3(Img_C1.transform.localScale.x - fAnimationSpeed, Img_C1.transform.localScale.y - fAnimationSpeed, 0);
			}
			
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// Digits 1 to 9 map to sheet indexes 9 to 17 in order; 0 and any other value map to index 8.
	/// </summary>
	Sprite ComboImage(int iFlag)
	{
		switch(iFlag)
		{
			case 1 :
				return Spr_Images[9];
			case 2 :
				return Spr_Images[10];
			case 3 :
				return Spr_Images[11];
			case 4 :
				return Spr_Images[12];
			case 5 :
				return Spr_Images[13];
			case 6 :
				return Spr_Images[14];
			case 7 :
				return Spr_Images[15];
			case 8 :
				return Spr_Images[16];
			case 9 :
				return Spr_Images[17];
		}
		
		return Spr_Images[8];
	}
	
	/// <summary>
	/// Flags 0 to 2 add 50, 80 or 100 points. Flag 3 adds the KO bonus 500 × (iEnemy + 1), doubled
	/// after a stage clear, so tier 4 gives 2500 or 5000. Any other flag banks the combo at 100 per
	/// hit, for example 1200 for 12, and resets it.
	/// </summary>
	void CalcScore(int iFlag)
	{
		int iRevision = 0;
		
		if(bStageClear)
			iRevision = 1;
		
		if(iFlag == 0)
		{
			lScore = lScore + 50;
		}
		else if(iFlag == 1)
		{
			lScore = lScore + 80;
		}
		else if(iFlag == 2)
		{
			lScore = lScore + 100;
		}
		else if(iFlag == 3)
		{
			lScore = lScore + 500 * (iEnemy + 1) + iRevision * (500 * (iEnemy + 1));
		}
		else
		{
			lScore = lScore + iCombo * 100;
			iCombo = 0;
			Img_Combo.gameObject.SetActive(false);
			Img_C1000.gameObject.SetActive(false);
			Img_Comma.gameObject.SetActive(false);
			Img_C100.gameObject.SetActive(false);
			Img_C10.gameObject.SetActive(false);
			Img_C1.gameObject.SetActive(false);
		}
			
		if(lScore == 0)
			Txt_Score.text = "0";
		else
			Txt_Score.text = string.Format("{0:#,###}", lScore);
	}
	
	/// <summary>
	/// Jitters the background camera's x between 1000 and 1001 for 0.3 s, then puts it back at the
	/// fixed position (1000, 0, -2.8).
	/// </summary>
	IEnumerator Shake()
	{
		float fElapsed = 0.0f;
		float fDuration = 0.3f;
		float fStrength = 1.0f;
		Vector3 V_Background = new Vector3(1000, 0, -2.8f);

		while(fElapsed < fDuration)
		{
			fElapsed += Time.deltaTime;
			float x = Random.value * fStrength;
		
			C_Background.transform.position = new Vector3(1000 + x, V_Background.y, V_Background.z);
			yield return new WaitForEndOfFrame();
		}

		C_Background.transform.position = V_Background;
	}
	
	/// <summary>
	/// An enemy attack that was not blocked. Four times in five it deals iEnemy + 20 with enemy
	/// animation 3, otherwise iEnemy + 30 with animation 4; tier 7 deals 27 or 37. The chain is
	/// also reset.
	/// </summary>
	void PmoDamaged()
	{
		int iDamage = 0;
		int iAttack = Random.Range(0, 5);
		
		iAttackCount = 0;
		StartCoroutine("AttackCount");

		if(iAttack > 0)
		{
			iDamage = iEnemy + 20;
			Enemy_Script.Animation(3);
		}
		else
		{
			iDamage = iEnemy + 30;
			Enemy_Script.Animation(4);
		}
		
		iHP = iHP - iDamage;
		
		if(iHP < 0)
			iHP = 0;
		
		StartCoroutine("AnimationHP", 1);
		
		if(iHP == 0)
			DiedPMO();
		else
			StartCoroutine("DamagedEffect", iAttack);
	}
	
	/// <summary>
	/// Ends the run on death. It stops the attack timers, plays the tier 5 or tier 9 effect, banks
	/// the combo, submits the score and then resets the stored score and stage-clear flag, and
	/// clears the fight UI with state 4.
	/// </summary>
	private void DiedPMO()
	{
		CancelEnemyAttackReady();
		
		if(iEnemy == 5)
		{
			if(Singleton.instance.GetSound() == SOUND.ON)
				AS_Lightning.Play();
			
			PS_Lightning.Play();
		}
		
		if(iEnemy == 9)
		{
			if(Singleton.instance.GetSound() == SOUND.ON)
				AS_Fire.Play();
			
			PS_Fire.Play();
		}
		
		CalcScore(4);
		
		Singleton.instance.SetScore(lScore);
		Singleton.instance.SendBoardScore();
		Singleton.instance.SetScore(0);
		Singleton.instance.SetStageClear(false);
		
		iPlayerState = 4;
		
		if(Img_Info2.gameObject.activeSelf)
			Img_Info2.gameObject.SetActive(false);
		
		if(SR_Panel.gameObject.activeSelf)
		{
			StopCoroutine("RotatePanel");
			SR_Panel.gameObject.SetActive(false);
		}
		
		for(int i = 0; i < iMaxIndex; i++)
			B_Icons[i].GO_AttackSprite.gameObject.SetActive(false);
		
		Pmo_Script.Died();
		
		if(Singleton.instance.GetMusic() == SOUND.ON)
		{
			AS_Music.Stop();
			AS_GameOver.volume = Singleton.instance.GetVolume();
			AS_GameOver.Play();
		}
	}
	
	/// <summary>
	/// Public entry that starts the death fade.
	/// </summary>
	public void AfterDied()
	{
		StartCoroutine("AfterDiedEffect");
	}
	
	/// <summary>
	/// Fades a black overlay by 0.005 alpha every 0.01 s until it reaches 0.7, which takes about
	/// 140 steps. It then shows the result sprite, waits 1 s, requests an interstitial and offers
	/// Replay.
	/// </summary>
	IEnumerator AfterDiedEffect()
	{
		float fAlpha = 0;
		bShowAD = true;
		Img_Background.gameObject.SetActive(true);
		
		// The loop checks the alpha already applied, which is one step behind fAlpha.
		while(Img_Background.color.a < 0.7f)
		{
			Img_Background.color = new Color(0, 0, 0, fAlpha);
			yield return new WaitForSeconds(0.01f);
			fAlpha += 0.005f;
		}
		
		Img_Info.sprite = Spr_Images[21];
		Img_Info.gameObject.SetActive(true);
		
		yield return new WaitForSeconds(1);
		bShowAD = false;
		Singleton.instance.ShowInterstitial();
		bFirstGame = false;
		Btn_Replay.gameObject.SetActive(true);
	}

	/// <summary>
	/// Ends the run after tier 9 is defeated. It adds 200000 points, submits the total and sets the
	/// stage-clear flag; unlike DiedPMO it keeps the stored score, so the next Init continues from
	/// it.
	/// </summary>
	private void GameClear()
	{
		// Stopping ChangeMuscle also stops its rage drain, so ChangePMO never runs after a clear.
		StopCoroutine("ChangeMuscle");
		lScore = lScore + 200000;
		Txt_Score.text = string.Format("{0:#,###}", lScore);
	
		Singleton.instance.SetScore(lScore);
		Singleton.instance.SendBoardScore();
		
		iPlayerState = 4;
		
		Singleton.instance.SetStageClear(true);
		
		if(Img_Info2.gameObject.activeSelf)
			Img_Info2.gameObject.SetActive(false);
		
		if(SR_Panel.gameObject.activeSelf)
		{
			StopCoroutine("RotatePanel");
			SR_Panel.gameObject.SetActive(false);
		}
		
		for(int i = 0; i < iMaxIndex; i++)
			B_Icons[i].GO_AttackSprite.gameObject.SetActive(false);
		
		if(Singleton.instance.GetMusic() == SOUND.ON)
		{
			AS_Music.Stop();
			AS_MusicPM.Stop();
			
			AS_GameClear.volume = Singleton.instance.GetVolume();
			AS_GameClear.Play();
		}
	}
	
	public void AfterClear()
	{
		StartCoroutine("AfterClearEffect");
	}
	
	/// <summary>
	/// Same fade as AfterDiedEffect, but with another result sprite and no interstitial.
	/// </summary>
	IEnumerator AfterClearEffect()
	{
		float fAlpha = 0;
		Img_Background.gameObject.SetActive(true);
		
		while(Img_Background.color.a < 0.7f)
		{
			Img_Background.color = new Color(0, 0, 0, fAlpha);
			yield return new WaitForSeconds(0.01f);
			fAlpha += 0.005f;
		}
		
		Img_Info.sprite = Spr_Images[62];
		Img_Info.gameObject.SetActive(true);
		
		yield return new WaitForSeconds(1);
		bFirstGame = false;
		Btn_Replay.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Banks the combo and locks input for fMissTime. Tiers 5 and 9 wait 0.1 s and play their own
	/// effect; other tiers play the hit particles on the player's side.
	/// </summary>
	IEnumerator DamagedEffect(int iFlag)
	{
		CalcScore(4);
		bAttackMiss = true;
		
		if(iEnemy == 5)
		{
			yield return new WaitForSeconds(0.1f);
			Pmo_Script.Animation(7);
			
			if(Singleton.instance.GetSound() == SOUND.ON)
				AS_Lightning.Play();
			
			PS_Lightning.Play();
		}
		else if(iEnemy == 9)
		{
			yield return new WaitForSeconds(0.1f);
			Pmo_Script.Animation(7);
			
			if(Singleton.instance.GetSound() == SOUND.ON)
				AS_Fire.Play();
			
			PS_Fire.Play();
		}
		else
		{
			Pmo_Script.Animation(7);
			
			PS_Hit.gameObject.transform.position = new Vector3(-0.35f, 0.45f, 0f);
			
			if(iFlag > 0 && Singleton.instance.GetSound() == SOUND.ON)
				AS_Punch.Play();
			else if(iFlag == 0 && Singleton.instance.GetSound() == SOUND.ON)
				AS_Kick.Play();
			
			PS_Hit.Play();
		}
			
		StartCoroutine("Shake");
		
		yield return new WaitForSeconds(fMissTime);
		
		bAttackMiss = false;
		
		Pmo_Script.Animation(1);
		Enemy_Script.Animation(1);
	}
	
	public bool GetMuscleReady()
	{
		return bMuscleReady;
	}
	
	public bool GetMuscle()
	{
		return bMuscle;
	}
	
	/// <summary>
	/// Runs the delayed form change after an enemy is finished; ChangeMuscle(1) then moves on to
	/// scrolling instead of Action.
	/// </summary>
	public void ChangeAfterFinish()
	{
		StartCoroutine("ChangeMuscle", 1);
	}
	
	/// <summary>
	/// Swaps to GO_Pm. iFlag 0 comes from EnemyDamaged in the middle of a fight and waits an extra
	/// 0.2 s. After the swap it drains rage by 0.05 per frame, which takes 2000 frames from 100
	/// (about 33 s at 60 fps), and then starts ChangePMO.
	/// </summary>
	IEnumerator ChangeMuscle(int iFlag)
	{
		iPlayerState = 5;
		bMuscle = true;
		bPMActionFirst = false;
	
		if(Img_Info2.gameObject.activeSelf)
			Img_Info2.gameObject.SetActive(false);
		
		if(SR_Panel.gameObject.activeSelf)
		{
			StopCoroutine("RotatePanel");
			SR_Panel.gameObject.SetActive(false);
		}
		
		for(int i = 0; i < iMaxIndex; i++)
			B_Icons[i].GO_AttackSprite.gameObject.SetActive(false);

		if(iFlag == 0)
		{
			yield return new WaitForSeconds(0.2f);
		}
		
		CalcScore(4);
		
		Pmo_Script.Animation(8);
		
		yield return new WaitForSeconds(0.2f);
		
		if(Singleton.instance.GetSound() == SOUND.ON)
			AS_Change.Play();
		
		if(Singleton.instance.GetMusic() == SOUND.ON)
			StartCoroutine("ChangeMusic", 0);
		
		PS_Change.Play();
		
		yield return new WaitForSeconds(0.05f);

		GO_Pmo.gameObject.SetActive(false);
		GO_Pm.gameObject.SetActive(true);
		bShadowPMO = false;
		
		while(PS_Change.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}
		
		// The camera is reset in case a Shake was still running when the forms were swapped.
		C_Background.transform.position = new Vector3(1000, 0, -2.8f);
		
		// In the middle of a fight it goes back to Action; after a finish it clears bMuscleReady
		// and starts scrolling to the next enemy.
		if(iFlag == 0)
		{
			StartCoroutine("Action");
		}
		else
		{
			iPlayerState = 0;
			bMuscleReady = false;
			StartGame();
		}
		
		while(Sli_Rage.value > 0)
		{
			Sli_Rage.value -= 0.05f;
			yield return new WaitForEndOfFrame();
		}
		
		// ChangePMO(0) is used when the drain ends during a fight, and ChangePMO(1) otherwise.
		if(iPlayerState == 2)
		{
			StartCoroutine("ChangePMO", 0);
		}
		else
		{
			StartCoroutine("ChangePMO", 1);
		}
	}
	
	/// <summary>
	/// Swaps back to GO_Pmo. CalcKO(1) first pays for and heals with the KO combo. iFlag 0 returns
	/// to a normal-form Action with the banner. iFlag 1 goes to Action if state 1 was set during
	/// the swap, and starts scrolling otherwise.
	/// </summary>
	IEnumerator ChangePMO(int iFlag)
	{
		iPlayerState = 5;
		bMuscle = false;
		
		Pm_Script.Animation(2);
		CalcKO(1);

		yield return new WaitForSeconds(0.2f);
		
		if(Singleton.instance.GetSound() == SOUND.ON)
			AS_Change.Play();
		
		if(Singleton.instance.GetMusic() == SOUND.ON)
			StartCoroutine("ChangeMusic", 1);
		
		PS_Change.Play();
		
		yield return new WaitForSeconds(0.05f);
		
		GO_Pm.gameObject.SetActive(false);
		GO_Pmo.gameObject.SetActive(true);
		bShadowPMO = true;
		
		C_Background.transform.position = new Vector3(1000, 0, -2.8f);
	
		if(iFlag == 0)
		{
			Pmo_Script.Animation(1);
		}
		else
		{
			Pmo_Script.Animation(0);
		}
	
		while(PS_Change.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}
		
		// Clearing the strike lock here keeps a GO_Pm strike that was still held from blocking
		// normal-form input later.
		bPMAttack = false;
		
		if(iFlag == 0)
		{
			StartCoroutine("Action");
		}
		else
		{
			if(iPlayerState != 1)
			{
				iPlayerState = 0;
				StartGame();
			}
			else
			{
				StartCoroutine("Action");
			}
		}
	}
	
	/// <summary>
	/// Each strike removes max health / (iEnemy / 3 + 2) + 2, using integer division. Tier 0 takes
	/// 52 (two strikes), tier 4 takes 68 (three strikes), and tier 9 takes 82 (five strikes).
	/// </summary>
	void AttackMuscle(int iFlag)
	{
		bPMAttack = true;
		
		int iMaxOffsetEnemy = iEnemy / 3;
	
		int iDamage = (int)(Sli_EHealth.maxValue / (iMaxOffsetEnemy + 2)) + 2;
		
		iEHP = iEHP - iDamage;
		
		// A finishing strike ends the game on tier 9; otherwise it adds the KO bonus and raises
		// the KO combo.
		if(iEHP <= 0)
		{
			iPlayerState = 3;
			iEHP = 0;
			StartCoroutine("AnimationEHP", 1);
			Pm_Script.FinishPM(iFlag);
			Enemy_Script.FinishEnemy(1);
			
			if(iEnemy == 9)
				GameClear();
			else
			{
				CalcKO(0);
				StartCoroutine("ComboKO");
			}
		}
		else
		{
			StartCoroutine("AnimationEHP", 1);
			
			if(iFlag == 0)
			{
				Pm_Script.Animation(3);
				StartCoroutine("DamagedAnimation", 3);
			}
			else
			{
				Pm_Script.Animation(4);
				StartCoroutine("DamagedAnimation", 3);
			}
		}
	}
	
	/// <summary>
	/// Called from outside this class to release or set the strike lock; in the GO_Pm form it also
	/// returns that form to animation 1.
	/// </summary>
	public void SetPMAttack(bool bFlag)
	{
		bPMAttack = bFlag;
		
		if(bMuscle)
			Pm_Script.Animation(1);
	}
	
	public void ShowPMEffect()
	{
		if(Singleton.instance.GetSound() == SOUND.ON)
			AS_Swing.Play();
		PS_KO.Play();
	}
    
    /// <summary>
    /// Flag 0 adds the same KO bonus as CalcScore(3). Any other flag banks the KO combo at 100 each
    /// and heals through AnimationHP(0). The score must be taken first, because AnimationHP sets
    /// iComboKO to zero before its first yield; 5 KOs give 500 points and 20 HP.
    /// </summary>
    void CalcKO(int iFlag)
	{
		int iRevision = 0;
		
		if(bStageClear)
			iRevision = 1;
		
		if(iFlag == 0)
		{
			lScore = lScore + (iEnemy + 1) * 500 + iRevision * (500 * (iEnemy + 1));
		}
		else
		{
			lScore = lScore + iComboKO * 100;
			StartCoroutine("AnimationHP", 0);
			Img_ComboKo.gameObject.SetActive(false);
			Img_K100.gameObject.SetActive(false);
			Img_K10.gameObject.SetActive(false);
			Img_K1.gameObject.SetActive(false);
		}
			
		if(lScore == 0)
			Txt_Score.text = "0";
		else
			Txt_Score.text = string.Format("{0:#,###}", lScore);
	}

	/// <summary>
	/// Flag 0 heals 4 HP per KO combo, capped at 100, and raises the bar by 1 per frame. Any other
	/// flag lowers the bar by 1 per frame to iHP, so 27 damage takes 27 frames. The final line
	/// fixes any leftover fraction.
	/// </summary>
	IEnumerator AnimationHP(int iFlag)
	{
		if(iFlag == 0)
		{
			iHP = iHP + iComboKO * 4;
			
			if(iHP >= 100)
				iHP = 100;
			
			iComboKO = 0;
			
			while(Sli_Health.value < iHP)
			{
				Sli_Health.value = Sli_Health.value + 1;
				yield return new WaitForEndOfFrame();
			}
		}
		else
		{
			while(Sli_Health.value > iHP)
			{
				Sli_Health.value = Sli_Health.value - 1;
				yield return new WaitForEndOfFrame();
			}
		}
		
		Sli_Health.value = iHP;
	}
	
	/// <summary>
	/// Same pop-in as Combo, but with three digits, so above 999 only the last three appear.
	/// </summary>
	IEnumerator ComboKO()
	{
		Img_ComboKo.gameObject.SetActive(true);
		iComboKO++;
		
		int iComboKOTemp = iComboKO;
		int iAnimation = 0;
		
		int iComboKO1 = iComboKOTemp % 10;
		iComboKOTemp = iComboKOTemp / 10;
		int iComboKO10 = iComboKOTemp % 10;
		iComboKOTemp = iComboKOTemp / 10;
		int iComboKO100 = iComboKOTemp % 10;

		Img_K1.sprite = ComboKOImage(iComboKO1);
		Img_K10.sprite = ComboKOImage(iComboKO10);
		Img_K100.sprite = ComboKOImage(iComboKO100);
		
		if(iComboKO100 == 0 && iComboKO10 == 0)
		{
			Img_K1.gameObject.SetActive(true);
			iAnimation = 1;
			
			Img_K1.transform.localScale = new Vector3(3, 3, 0);
		}
		else if(iComboKO100 == 0)
		{
			Img_K10.gameObject.SetActive(true);
			Img_K1.gameObject.SetActive(true);
			iAnimation = 2;
			
			Img_K10.transform.localScale = new Vector3(3, 3, 0);
			Img_K1.transform.localScale = new Vector3(3, 3, 0);
		}
		else
		{
			Img_K100.gameObject.SetActive(true);
			Img_K10.gameObject.SetActive(true);
			Img_K1.gameObject.SetActive(true);
			iAnimation = 3;
			
			Img_K100.transform.localScale = new Vector3(3, 3, 0);
			Img_K10.transform.localScale = new Vector3(3, 3, 0);
			Img_K1.transform.localScale = new Vector3(3, 3, 0);
		}
		
		while(Img_K1.transform.localScale.x > 1.1)
		{
			if(iAnimation == 1)
			{
				Img_K1.transform.localScale = new Vector3(Img_K1.transform.localScale.x - fAnimationSpeed, Img_K1.transform.localScale.y - fAnimationSpeed, 0);
			}
			else if(iAnimation == 2)
			{
				Img_K10.transform.localScale = new Vector3(Img_K10.transform.localScale.x - fAnimationSpeed, Img_K10.transform.localScale.y - fAnimationSpeed, 0);
				Img_K1.transform.localScale = new Vector3(Img_K1.transform.localScale.x - fAnimationSpeed, Img_K1.transform.localScale.y - fAnimationSpeed, 0);
			}
			else if(iAnimation == 3)
			{
				Img_K100.transform.localScale = new Vector3(Img_K100.transform.localScale.x - fAnimationSpeed, Img_K100.transform.localScale.y - fAnimationSpeed, 0);
				Img_K10.transform.localScale = new Vector3(Img_K10.transform.localScale.x - fAnimationSpeed, Img_K10.transform.localScale.y - fAnimationSpeed, 0);
				Img_K1.transform.localScale = new Vector3(Img_K1.transform.localScale.x - fAnimationSpeed, Img_K1.transform.localScale.y - fAnimationSpeed, 0);
			}
			
			yield return new WaitForEndOfFrame();
		}
	}
	
	/// <summary>
	/// Digits 1 to 9 map to sheet indexes 28 to 36; 0 and any other value map to 27.
	/// </summary>
	Sprite ComboKOImage(int iFlag)
	{
		switch(iFlag)
		{
			case 1 :
				return Spr_Images[28];
			case 2 :
				return Spr_Images[29];
			case 3 :
				return Spr_Images[30];
			case 4 :
				return Spr_Images[31];
			case 5 :
				return Spr_Images[32];
			case 6 :
				return Spr_Images[33];
			case 7 :
				return Spr_Images[34];
			case 8 :
				return Spr_Images[35];
			case 9 :
				return Spr_Images[36];
		}
		
		return Spr_Images[27];
	}
	
	/// <summary>
	/// Applies a completed chain or a shield block. Quality 1, 2 and 3 deal 10, 20 and 40 damage,
	/// and tier 9 takes none. Rage gain is 0.3, 0.6 or 1.2, doubled for tiers 0 to 3 and divided by
	/// three for tiers 7 and 8; tier 9 gives a flat 0.6, 1.2 or 1.8.
	/// </summary>
	void EnemyDamaged(int iAttackStatus, int iFlag)
	{
		float fRage = 0;

		if(iAttackStatus == 1)
		{
			if(iEnemy != 9)
				iEHP = iEHP - 10;
			
			StopCoroutine("ShowInfo");
			StartCoroutine("ShowInfo", 1);
			fRage = 0.3f;
			
			if(iEnemy < 4)
				fRage *= 2;
			else if(iEnemy > 6)
				fRage /= 3;
			
			if(iEnemy == 9)
				fRage = 0.6f;
		}
		else if(iAttackStatus == 2)
		{
			if(iEnemy != 9)
				iEHP = iEHP - 20;
			
			StopCoroutine("ShowInfo");
			StartCoroutine("ShowInfo", 2);
			fRage = 0.6f;
			
			if(iEnemy < 4)
				fRage *= 2;
			else if(iEnemy > 6)
				fRage /= 3;
			
			if(iEnemy == 9)
				fRage = 1.2f;
		}
		else
		{
			if(iEnemy != 9)
				iEHP = iEHP - 40;
			
			StopCoroutine("ShowInfo");
			StartCoroutine("ShowInfo", 3);
			fRage = 1.2f;
			
			if(iEnemy < 4)
				fRage *= 2;
			else if(iEnemy > 6)
				fRage /= 3;
			
			if(iEnemy == 9)
				fRage = 1.8f;
		}
		
		Sli_Rage.value = Sli_Rage.value + fRage;
		
		// A defeat that fills the rage only sets bMuscleReady, so the change waits for
		// ChangeAfterFinish instead of starting during Finish.
		if(iEHP <= 0)
		{
			iEHP = 0;
			CancelEnemyAttackReady();
			StartCoroutine("AnimationEHP", 1);
			CalcScore(3);
			
			if(Sli_Rage.value >= 100)
			{
				Sli_Rage.value = 100;
				bMuscleReady = true;
			}
			
			Finish();
		}
		else
		{
			StartCoroutine("AnimationEHP", 1);
			
			// Quality 1 uses the kick reaction when iFlag is 1 and the punch reaction otherwise;
			// higher qualities use the delayed punch reaction.
			if(iAttackStatus == 1 && iFlag == 1)
				StartCoroutine("DamagedAnimation", 1);
			else if(iAttackStatus == 1)
				StartCoroutine("DamagedAnimation", 0);
			else if(iAttackStatus > 1)
				StartCoroutine("DamagedAnimation", 2);
			
			// Full rage while the enemy is still alive cancels the enemy attack and changes form
			// at once.
			if(Sli_Rage.value >= 100)
			{
				CancelEnemyAttackReady();
				Sli_Rage.value = 100;
				
				StartCoroutine("ChangeMuscle", 0);
			}
		}
	}

	/// <summary>
	/// Flag 0 waits 1 s and then fills the bar by 1 + max / 100 per frame, with the max / 100 part
	/// multiplied by 5 in the GO_Pm form. Tier 9 fills by 5 per frame, or 21 in that form. Flag 1
	/// drains the bar by 1 per frame. The value is then set to iEHP exactly.
	/// </summary>
	IEnumerator AnimationEHP(int iFlag)
	{
		if(iFlag == 0)
		{
			yield return new WaitForSeconds(1);
			int iSpeed = (int)Sli_EHealth.maxValue / 100;
			
			if(bMuscle)
				iSpeed *= 5;
			
			while(Sli_EHealth.value < iEHP)
			{
				Sli_EHealth.value = Sli_EHealth.value + 1 + iSpeed;
				yield return new WaitForEndOfFrame();
			}
		}
		else
		{
			while(Sli_EHealth.value > iEHP)
			{
				Sli_EHealth.value = Sli_EHealth.value - 1;
				yield return new WaitForEndOfFrame();
			}
		}
		
		Sli_EHealth.value = iEHP;
	}
	
	/// <summary>
	/// Flags 0 and 1 play the enemy reaction and hit effect right away. Flag 2 waits 0.2 s before
	/// the punch effect, and flag 3 waits and plays only the reaction, without particles or shake.
	/// After another 0.2 s the enemy returns to animation 1.
	/// </summary>
	IEnumerator DamagedAnimation(int iFlag)
	{
		if(iFlag == 0)
		{
			Enemy_Script.Animation(5);
			HitEffect(0);
		}
		else if(iFlag == 1)
		{
			Enemy_Script.Animation(6);
			HitEffect(1);
		}
		else if(iFlag == 2)
		{
			yield return new WaitForSeconds(0.2f);
			HitEffect(0);
			Enemy_Script.Animation(5);
		}
		else if(iFlag == 3)
		{
			yield return new WaitForSeconds(0.2f);
			Enemy_Script.Animation(6);
		}
		
		yield return new WaitForSeconds(0.2f);
		Enemy_Script.Animation(1);
	}
	
	/// <summary>
	/// Called from outside this class to park the enemy shadow; the next SpawnEnemy turns following
	/// back on.
	/// </summary>
	public void OffShadowE()
	{
		bShadowE = false;
	}
}
