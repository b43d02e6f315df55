/*
 * Runs a scripted, click-through tutorial scene. Start looks up UI objects by path, clones prefabs
 * and effects and registers button listeners, then Init hides everything before StartTutorial
 * shows the welcome text. The Next button's listener is a state machine on iPhase that calls one
 * TutorialX_Y method per step. During the practice steps, control passes to coroutines and to
 * Attack, Shield and Tutorial_Attack, which set iPhase themselves on success or failure so the
 * next Next click either retries or moves on. Attack and Shield share iPlayerState, bAttackMiss,
 * bEnemyAttack, iAttackCount and iCombo with the animation coroutines. Most coroutines are started
 * and stopped by name string, so renaming one breaks its StartCoroutine and StopCoroutine calls
 * without any compile error.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TutorialController : MonoBehaviour {

	/// <summary>
	/// Per-slot record of a pooled attack bead: the cloned sprite object, which buttons may hit it,
	/// and how strong a hit on it currently counts. Because this is a struct, it is written in
	/// place through B_Icons[i].field; copying an element to a local and editing that would not
	/// change the array.
	/// </summary>
	struct BattleIcon{

		public GameObject GO_AttackSprite;
		public int iAttackState;	//0: 펀치, 1: 킥, 2: 펀치, 킥
		/// <summary>
		/// Attack only accepts a bead whose check is above 0, and sets it back to 0 once the bead
		/// is hit.
		/// </summary>
		public int iAttackCheck;	//0: 공격 불가, 1: 약공격, 2: 보통 공격, 3: 강한 공격
	};

	private SpriteRenderer SR_BackgroundSky1;
	private SpriteRenderer SR_BackgroundSky2;
	private Image Img_Tutorial;
	private Image Img_TutorialUI;
	private Text Txt_Tutorial;
	private Image Img_TutorialArrow;
	private Image Img_TutorialArrow2;

	private Slider Sli_Health;
	private Slider Sli_Rage;
	private Slider Sli_EHealth;
	private Button Btn_Punch;
	private Button Btn_Kick;
	private Button Btn_Shield;
	private Button Btn_Exit;
	private Button Btn_Next;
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
	/// Running combo count; Combo increments it and splits it into the four digit images, and the
	/// tutorial steps reset it to 0.
	/// </summary>
	private int iCombo;

	// Images
	private Sprite[] Spr_Images;

	// Sounds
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

	// 3D Objects
	public GameObject GO_Pmo;
	/// <summary>
	/// Replaced in Init by its own clone, which also supplies Enemy_Script; Update reads its x
	/// every frame for the enemy shadow, so the clone must exist before the first Update.
	/// </summary>
	public GameObject GO_Enemy;
	/// <summary>
	/// Template for the bead pool; Start clones it iMaxIndex times, and this script never activates
	/// the template itself.
	/// </summary>
	public GameObject GO_OriginAttack;

	public GameObject GO_Shadow;
	public GameObject GO_ShadowE;
	public GameObject GO_EnemyAttack;

	private Transform TF_Shadow;
	private Transform TF_ShadowPM;
	private Transform TF_ShadowE;

	// Effects
	public ParticleSystem PS_Hit;
	public ParticleSystem PS_Punch;
	public ParticleSystem PS_Kick;
	public ParticleSystem PS_Critical;
	public ParticleSystem PS_KO;
	public ParticleSystem PS_Bomb;
	
	//타이머
	private int iMaxIndex = 20;
	/// <summary>
	/// Pool of iMaxIndex (20) beads built in Start; the tutorial only activates slots 0 to 2, but
	/// Attack scans the whole array for the first match.
	/// </summary>
	private BattleIcon[] B_Icons;
	private int iAttackIndex;

	// Scripts
	private TutorialPmo Pmo_Script;
	private TutorialEnemy Enemy_Script;

	// 주인공, 보스 에너지
	private int iHP = 0;
	private int iEHP = 0;

	// 애니메이션
	private Camera C_Background;
	/// <summary>
	/// Scale lost per frame by every shrink-in animation: starting at 3 and stopping once at or
	/// below 1.1, a loop runs 7 frames (3.0, 2.7, … 1.2, 0.9).
	/// </summary>
	private float fAnimationSpeed = 0.3f;
	/// <summary>
	/// Beads hit in the current three-hit cycle; the third hit damages the enemy and resets it to
	/// 0, and PmoDamaged and Tutorial2_4 also reset it.
	/// </summary>
	private int iAttackCount = 0;

	/// <summary>
	/// Lockout flag set for fMissTime seconds by AttackMiss and DamagedEffect; while it is true,
	/// the punch and kick listeners and Shield ignore input.
	/// </summary>
	private bool bAttackMiss;
	private bool bMuscleReady = false;
	private float fMissTime = 0.5f;
	private bool bPMAttack = false;
	private bool bPMActionFirst = false;

	// Shadow
	private Vector3 V_Shadow;
	private Vector3 V_ShadowE;

	// 적 공격 체크
	private bool bEnemyAttack = false;
	/// <summary>
	/// Countdown used by EnemyAttackAction; it starts at 1.0 and loses 0.2 every 0.1 s, giving the
	/// player roughly half a second after the warning icon settles.
	/// </summary>
	private float fEnemyAttack = 0.0f;

	/// <summary>
	/// Stays -1 until Tutorial2_3 sets it to 2. The punch, kick and shield handlers act only when
	/// it is 2, Attack skips the finishing-hit animations when it is 3, and StartGame returns early
	/// when it is 5.
	/// </summary>
	private int iPlayerState = -1;

	// for tutorial
	private int iPhase = 0;
	/// <summary>
	/// Name of the Application.systemLanguage enum value, compared with "Korean" and "Japanese";
	/// any other language gets the English text.
	/// </summary>
	private string sLanguage;
	private string sTutorialContents;

	/// <summary>
	/// Setup order matters: the lookups and clones must exist before any listener can fire, GO_Pmo
	/// must be cloned before Init deactivates it, and Init must run before StartTutorial because
	/// Init fills sLanguage.
	/// </summary>
	void Start () {

		Application.targetFrameRate = 60;
		Singleton.instance.HideBanner ();

		// Every lookup uses a hierarchy path; if an object is renamed or moved, Find returns null
		// and the chained GetComponent throws, which stops the rest of Start.
		SR_BackgroundSky1 = GameObject.Find ("Background/Image_Sky1").GetComponent<SpriteRenderer> ();
		SR_BackgroundSky2 = GameObject.Find ("Background/Image_Sky2").GetComponent<SpriteRenderer> ();		
		Img_Tutorial = GameObject.Find ("Canvas_UI/Image_Tutorial").GetComponent<Image> ();
		Img_TutorialUI = GameObject.Find ("Canvas_UI/Image_TutorialUI").GetComponent<Image> ();
		Txt_Tutorial = GameObject.Find ("Canvas_UI/Text_Tutorial").GetComponent<Text>();
		Img_TutorialArrow = GameObject.Find ("Canvas_UI/Image_TutorialArrow").GetComponent<Image> ();
		Img_TutorialArrow2 = GameObject.Find ("Canvas_UI/Image_TutorialArrow2").GetComponent<Image> ();

		Sli_Health = GameObject.Find ("Canvas_UI/Slider_Health").GetComponent<Slider> ();
		Sli_Rage = GameObject.Find ("Canvas_UI/Slider_Rage").GetComponent<Slider> ();
		Sli_EHealth = GameObject.Find ("Canvas_UI/Slider_EHealth").GetComponent<Slider> ();
		Btn_Punch = GameObject.Find ("Canvas_UI/Button_Punch").GetComponent<Button> ();
		Btn_Kick = GameObject.Find ("Canvas_UI/Button_Kick").GetComponent<Button> ();
		Btn_Shield = GameObject.Find ("Canvas_UI/Button_Shield").GetComponent<Button> ();
		Btn_Exit = GameObject.Find ("Canvas_UI/Button_Exit").GetComponent<Button> ();
		Btn_Next = GameObject.Find ("Canvas_UI/Button_Next").GetComponent<Button> ();

		Img_AttackReady = GameObject.Find ("Canvas_UI/Image_AttackReady").GetComponent<Image> ();
		Img_Info = GameObject.Find ("Canvas_UI/Image_Info").GetComponent<Image> ();
		Img_Info2 = GameObject.Find ("Canvas_UI/Image_Info2").GetComponent<Image> ();
		SR_Panel = GameObject.Find ("Background/Image_Panel").GetComponent<SpriteRenderer> ();
		SR_Panel1 = GameObject.Find ("Background/Image_Panel/Image_Panel1").GetComponent<SpriteRenderer> ();
		SR_Panel2 = GameObject.Find ("Background/Image_Panel/Image_Panel2").GetComponent<SpriteRenderer> ();
		Img_Combo = GameObject.Find ("Canvas_UI/Combos/Image_Combo").GetComponent<Image> ();
		Img_C1000 = GameObject.Find ("Canvas_UI/Combos/Image_C1000").GetComponent<Image> ();
		Img_Comma = GameObject.Find ("Canvas_UI/Combos/Image_Comma").GetComponent<Image> ();
		Img_C100 = GameObject.Find ("Canvas_UI/Combos/Image_C100").GetComponent<Image> ();
		Img_C10 = GameObject.Find ("Canvas_UI/Combos/Image_C10").GetComponent<Image> ();
		Img_C1 = GameObject.Find ("Canvas_UI/Combos/Image_C1").GetComponent<Image> ();

		B_Icons = new BattleIcon [iMaxIndex];

		// Builds the bead pool once; every clone starts at the template's position and rotation
		// and stays inactive until a tutorial step enables it.
		for(int i = 0; i < iMaxIndex; i++){

			B_Icons[i].GO_AttackSprite = Instantiate (GO_OriginAttack, GO_OriginAttack.transform.position, GO_OriginAttack.transform.rotation);
			B_Icons[i].GO_AttackSprite.gameObject.SetActive (false);
		}

		//Image 폴더에 있는 스프라이트 전부 가져옴
		Spr_Images = Resources.LoadAll<Sprite>("Images/UI/UI");

		// Effects
		PS_Hit = Instantiate (PS_Hit, PS_Hit.transform.position, PS_Hit.transform.rotation);
		// Each effect field is overwritten with a clone of its assigned prefab, so the later Play
		// calls and position changes act on scene instances.
		PS_Punch = Instantiate (PS_Punch, PS_Punch.transform.position, PS_Punch.transform.rotation);
		PS_Kick = Instantiate (PS_Kick, PS_Kick.transform.position, PS_Kick.transform.rotation);
		PS_Critical = Instantiate (PS_Critical, PS_Critical.transform.position, PS_Critical.transform.rotation);
		PS_KO = Instantiate (PS_KO, PS_KO.transform.position, PS_KO.transform.rotation);
		PS_Bomb = Instantiate (PS_Bomb, PS_Bomb.transform.position, PS_Bomb.transform.rotation);

		C_Background = GameObject.Find ("Camera_Background").GetComponent<Camera> ();

		// Sounds are taken by component order on this object: eleven AudioSources are needed, and
		// reordering them in the Inspector swaps which clip each field plays.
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
		
		//공격 버튼 클릭 이벤트 등록
		Btn_Punch.onClick.AddListener(() => //delegate
		                             {if(iPlayerState != 2 || bAttackMiss) return; Attack(0);});

		// Both attack listeners drop clicks unless iPlayerState is 2 and no miss lockout is
		// running, so the buttons are inert while only text is shown.
		Btn_Kick.onClick.AddListener(() => //delegate 
		                             {if(iPlayerState != 2 || bAttackMiss) return; Attack(1);});

		// Shield and Exit are wired without a guard here; Shield does its own state check inside.
		Btn_Shield.onClick.AddListener (() => Shield());
		Btn_Exit.onClick.AddListener (() => ExitGame());
		// Each Next click advances one step by iPhase. Phases 9 and 12 have no case because the
		// button is hidden while the player practices; the code that ends a practice sets iPhase
		// to 10, 11, 13 or 14 to choose what the next click does.
		Btn_Next.onClick.AddListener (() => {
			
			Singleton.instance.PlayClick();
			switch(iPhase){
			case 0:
				
				iPhase = 1;
				Tutorial1_1();			// 튜토리얼 1.1, 아무 버튼 누르면 넘어가기
				break;
			case 1:
				
				iPhase = 2;				// 튜토리얼 1.2, 버튼 클릭하면 넘어가기, UI, 화살표 Print
				Tutorial1_2();
				break;
			case 2:
				
				iPhase = 3;				// 튜토리얼 1.3, 버튼 클릭하면 넘어가기, UI, 화살표 Print
				Tutorial1_3();
				break;
			case 3:
				
				iPhase = 4;				// 튜토리얼 1.4, 버튼 클릭하면 넘어가기, Punch Btn, Kick Btn UI 보임
				Tutorial1_4();
				break;
			case 4:
				
				iPhase = 5;				// 튜토리얼 1.5, 버튼 클릭하면 넘어가기, Shield UI 보임
				Tutorial1_5();
				break;
			case 5:
				
				iPhase = 6;				// 튜토리얼 1.6, 버튼 클릭하면 넘어가기, 
				Tutorial1_6();
				break;
			case 6:
				
				iPhase = 7;				// 튜토리얼 2.1, 버튼 클릭하면 넘어가기,
				Tutorial2_1();
				break;
			case 7:
				
				iPhase = 8;				// 튜토리얼 2.2, 버튼 클릭하면 넘어가기,
				Tutorial2_2();
				break;
			case 8:
				
				iPhase = 9;				// 튜토리얼 2.3, 게임 시작
				Tutorial2_3();
				break;
			// Phase 10 is set both by Tutorial2_3Success and by Tutorial2_4Fail, so the same click
			// starts the three-bead practice and also retries it.
			case 10:
				
				iPhase = 12;			// 튜토리얼 2.4, 게임 시작
				Tutorial2_4();
				break;
			// iPhase stays 11 here, so Attack and Tutorial_Attack still treat the retry as the
			// one-bead practice.
			case 11:					// Tutorial2_3 실패시 다시 시도
				
				Tutorial2_3_Replay();
				break;
			// Reached after Tutorial2_4SuccessCo or Tutorial2_5Fail; iPhase stays 13 until
			// Tutorial2_5Success moves it to 14.
			case 13:					// 튜토리얼 2.5, 반격 시도
				
				Tutorial2_5();
				break;
			case 14:
				
				iPhase = 15;			// 튜토리얼 3.1, 버튼 클릭하면 넘어가기,
				Tutorial3_1();
				break;
			case 15:
				
				iPhase = 16;			// 튜토리얼 3.2, 버튼 클릭하면 넘어가기,
				Tutorial3_2();
				break;
			case 16:
				
				iPhase = 17;			// 튜토리얼 3.3, 버튼 클릭하면 넘어가기,
				Tutorial3_3();
				break;
			case 17:
				
				iPhase = 18;			// 튜토리얼 3.4, 버튼 클릭하면 넘어가기,
				Tutorial3_4();
				break;
			case 18:
				
				iPhase = 19;			// 튜토리얼 3.5, 버튼 클릭하면 넘어가기,
				Tutorial3_5();
				break;
			// Final step: leaves the scene for the main menu.
			case 19:
				
				Application.LoadLevel ("MainMenu");
				break;
			}
		});

		// GO_Pmo is cloned here rather than in Init, and the player shadow follows the clone's
		// Bip001 child; if that child is missing, TF_Shadow is null and Update throws on every
		// frame.
		GO_Pmo = Instantiate (GO_Pmo, GO_Pmo.transform.position, GO_Pmo.transform.rotation);
		TF_Shadow = GO_Pmo.transform.Find ("Bip001");

		GO_Shadow = Instantiate (GO_Shadow, GO_Shadow.transform.position, GO_Shadow.transform.rotation);
		GO_ShadowE = Instantiate (GO_ShadowE, GO_ShadowE.transform.position, GO_ShadowE.transform.rotation);
		GO_EnemyAttack = Instantiate (GO_EnemyAttack, GO_EnemyAttack.transform.position, GO_EnemyAttack.transform.rotation);
		GO_EnemyAttack.gameObject.SetActive(false);

		Pmo_Script = GO_Pmo.GetComponent<TutorialPmo>();

		// Init needs the lookups and clones above, and it clones GO_Enemy itself.
		Init ();

		//배경 시작
		StartCoroutine ("BackgroundSkyAnimation");
		StartTutorial ();
	}
	
	/// <summary>
	/// Scrolls two sky sprites left as an endless strip. Each sprite is fWidth wide, and once one
	/// has moved a full width off to the left it is placed one width to the right of the other.
	/// Example: Sky1 starts at 0 and Sky2 at 19.15; after about 9575 frames of 0.002, Sky1 reaches
	/// -19.15 and Sky2 reaches 0, so Sky1 jumps to 19.15.
	/// </summary>
	IEnumerator BackgroundSkyAnimation(){

		float fWidth = 19.15f;
		float fSpeedSky = 0.002f;

		Vector3 V_BackgroundSky1 = new Vector3(0.0f, 1.8f, 8.0f);
		Vector3 V_BackgroundSky2 = new Vector3(fWidth, 1.8f, 8.0f);

		while(true){
			
			// 하늘
			SR_BackgroundSky1.transform.localPosition = V_BackgroundSky1;
			SR_BackgroundSky2.transform.localPosition = V_BackgroundSky2;
			V_BackgroundSky1.x -= fSpeedSky;
			V_BackgroundSky2.x -= fSpeedSky;
			
			if(V_BackgroundSky1.x <= -fWidth)
				V_BackgroundSky1.x = V_BackgroundSky2.x + fWidth;
			
			if(V_BackgroundSky2.x <= -fWidth)
				V_BackgroundSky2.x = V_BackgroundSky1.x + fWidth;
			
			// Waiting for the end of the frame makes this loop step once per rendered frame, so
			// scroll speed follows the frame rate Start targets at 60; one width takes about 160
			// seconds.
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// Keeps the two shadow sprites under their characters. Only x is copied, from the enemy and
	/// from the player's Bip001 bone plus 0.05, while each shadow keeps its own y and z, so the
	/// shadows slide along the floor.
	/// </summary>
	void Update(){

		V_ShadowE.y = GO_ShadowE.transform.position.y;
		V_ShadowE.z = GO_ShadowE.transform.position.z;
		
		V_Shadow.y = GO_Shadow.transform.position.y;
		V_Shadow.z = GO_Shadow.transform.position.z;

		V_ShadowE.x = GO_Enemy.transform.position.x;
		V_Shadow.x = TF_Shadow.position.x + 0.05f;

		GO_ShadowE.transform.position = V_ShadowE;
		GO_Shadow.transform.position = V_Shadow;

		// Escape returns to the main menu from any phase, without the click sound that ExitGame
		// plays.
		if(Input.GetKeyDown(KeyCode.Escape)){
			Application.LoadLevel("MainMenu");
		}

	}

	/// <summary>
	/// Puts the scene in its pre-tutorial state: health and rage full, and combo digits, panels,
	/// info images, arrows, all four game buttons, the player and the enemy hidden. Later steps
	/// switch these on one by one, so anything hidden here has to be re-enabled by the step that
	/// introduces it.
	/// </summary>
	void Init(){
		
		// Image, Text
		Img_Combo.gameObject.SetActive (false);
		Img_C1000.gameObject.SetActive (false);
		Img_Comma.gameObject.SetActive (false);
		Img_C100.gameObject.SetActive (false);
		Img_C10.gameObject.SetActive (false);
		Img_C1.gameObject.SetActive (false);

		// Chained assignment: iHP, Sli_Health.maxValue and Sli_Health.value all become 100;
		// Sli_EHealth keeps the maxValue set in the scene.
		Sli_Health.value = Sli_Health.maxValue = iHP = 100;
		Sli_Rage.value = 100;
		Sli_EHealth.value = iEHP = 100;

		Img_AttackReady.gameObject.SetActive (false);
		Img_Info.gameObject.SetActive (false);
		Img_Info2.gameObject.SetActive (false);
		SR_Panel1.gameObject.SetActive (false);
		SR_Panel2.gameObject.SetActive (false);
		SR_Panel.gameObject.SetActive (false);
		Img_TutorialUI.gameObject.SetActive (false);
		Img_TutorialArrow.gameObject.SetActive (false);
		Img_TutorialArrow2.gameObject.SetActive (false);

		Btn_Punch.gameObject.SetActive (false);
		Btn_Kick.gameObject.SetActive (false);
		Btn_Shield.gameObject.SetActive (false);
		Btn_Exit.gameObject.SetActive (false);

		GO_Pmo.gameObject.SetActive (false);

		// The enemy is cloned here rather than in Start, and Enemy_Script comes from the clone;
		// AttackMiss, PmoDamaged and the damage coroutines call into it, so Init must run before
		// any of them.
		GO_Enemy = Instantiate (GO_Enemy, GO_Enemy.transform.position, GO_Enemy.transform.rotation);
		Enemy_Script = GO_Enemy.GetComponent<TutorialEnemy>();
		GO_Enemy.gameObject.SetActive (false);

		// The punch and kick effects are parked at this position; Attack plays them without moving
		// them.
		PS_Punch.gameObject.transform.position = new Vector3 (0.0f, 1000.0f, 70.0f);
		PS_Kick.gameObject.transform.position = new Vector3 (0.0f, 1000.0f, 70.0f);

		sLanguage = Application.systemLanguage.ToString();
	}

	/// <summary>
	/// Phase 0 text: the welcome message and the three-part outline. Every step method follows the
	/// same pattern of picking a string by sLanguage and writing it to Txt_Tutorial.
	/// </summary>
	void StartTutorial(){

		if(sLanguage.Equals("Korean")){
			
			sTutorialContents = "근육공주 튜토리얼에 오신 걸 환영합니다.\n\n";
			sTutorialContents += "다음 순서대로 튜토리얼을 진행합니다.\n\n";
			sTutorialContents += "1. 게임 화면\n";
			sTutorialContents += "2. 게임 규칙\n";
			sTutorialContents += "3. 기타";

		}else if(sLanguage.Equals("Japanese")){

			sTutorialContents = "筋肉王女チュートリアルようこそ。\n\n";
			sTutorialContents += "次の順序でチュートリアルを進めています。\n\n";
			sTutorialContents += "1。ゲーム画面\n";
			sTutorialContents += "2。ゲームのルール\n";
			sTutorialContents += "3。その他";
		
		}else{

			sTutorialContents = "Welcome the Princess Muscle Tutorial.\n\nIt is done in the following order.\n\n1. Game Screen.\n2. Rules of the game.\n3. Etc.";
		}

		Txt_Tutorial.text = sTutorialContents;
	}

	#region Tutorial Stage 1
	/// <summary>
	/// Phase 1: changes only the text; the welcome image stays visible.
	/// </summary>
	void Tutorial1_1(){
		if(sLanguage.Equals("Korean")){
			
			sTutorialContents = "1.게임 화면";
			
		}else if(sLanguage.Equals("Japanese")){
			
			sTutorialContents = "1。ゲーム画面";
			
		}else{
			
			sTutorialContents = "1. Game Screen";
		}
		
		Txt_Tutorial.text = sTutorialContents;
	}

	/// <summary>
	/// Phase 2: swaps the full tutorial image for the UI overlay and points the first arrow at the
	/// health and rage gauges. Arrow positions are local to the canvas, and the z rotation of 90 or
	/// -90 sets the arrow's facing.
	/// </summary>
	void Tutorial1_2(){

		Img_Tutorial.gameObject.SetActive (false);
		Img_TutorialUI.gameObject.SetActive (true);
		Img_TutorialArrow.gameObject.SetActive (true);
		Img_TutorialArrow.transform.localPosition = new Vector3(-230f, 270f, 0f);
		Img_TutorialArrow.transform.localRotation = Quaternion.Euler(new Vector3(0,0,90));

		if(sLanguage.Equals("Korean")){
			
			sTutorialContents = "녹색 게이지는 주인공 체력입니다. 0 이 되면 게임 오버가 됩니다.\n\n";
			sTutorialContents += "아래 주황색은 분노 게이지입니다. 가득 차면 근육공주로 변신하게 됩니다.";
			
		}else if(sLanguage.Equals("Japanese")){
			
			sTutorialContents = "緑のゲージは、主人公の体力です。 0 になるとゲームオーバーになります。\n\n";
			sTutorialContents += "オレンジは怒りゲージです。いっぱいになると、筋肉王女に変身することになります。";
			
		}else{
			
			sTutorialContents = "The green gauge is health point. If the gauge drop to 0, Game will be over.\n\n";
			sTutorialContents += "Orange is the rage gauge. ";
			sTutorialContents += "When it comes to the full, The princess will be transformed into a muscular woman.";
		}
		
		Txt_Tutorial.text = sTutorialContents;
	}

	/// <summary>
	/// Phase 3: moves the same arrow to the enemy gauge and turns it to -90.
	/// </summary>
	void Tutorial1_3(){
		
		Img_TutorialArrow.transform.localPosition = new Vector3(245f, 278f, 0f);
		Img_TutorialArrow.transform.localRotation = Quaternion.Euler(new Vector3(0,0,-90));
		
		if(sLanguage.Equals("Korean")){
			
			sTutorialContents = "붉은 게이지는 적 체력입니다.";
			
		}else if(sLanguage.Equals("Japanese")){
			
			sTutorialContents = "赤いゲージは敵の体力です。";
			
		}else{
			
			sTutorialContents = "The red gauge is enemy's health point.";
		}
		
		Txt_Tutorial.text = sTutorialContents;
	}

	/// <summary>
	/// Phase 4: shows the punch and kick buttons with one arrow on each side. The buttons are
	/// visible from here on, but their listeners ignore clicks until iPlayerState becomes 2.
	/// </summary>
	void Tutorial1_4(){
		
		Img_TutorialArrow.transform.localPosition = new Vector3(-300f, -200f, 0f);
		Img_TutorialArrow.transform.localRotation = Quaternion.Euler(new Vector3(0,0,90));
		
		Img_TutorialArrow2.transform.localPosition = new Vector3(300f, -200f, 0f);
		Img_TutorialArrow2.transform.localRotation = Quaternion.Euler(new Vector3(0,0,-90));
		Img_TutorialArrow2.gameObject.SetActive (true);
		
		Btn_Punch.gameObject.SetActive (true);
		Btn_Kick.gameObject.SetActive (true);
		
		if(sLanguage.Equals("Korean")){
			
			sTutorialContents = "공격 버튼입니다.";
			
		}else if(sLanguage.Equals("Japanese")){
			
			sTutorialContents = "攻撃ボタンです。";
			
		}else{
			
			sTutorialContents = "These are Attack buttons.";
		}
		
		Txt_Tutorial.text = sTutorialContents;
	}

	/// <summary>
	/// Phase 5: reveals Shield and hides the second arrow; Shield also does nothing until
	/// iPlayerState is 2.
	/// </summary>
	void Tutorial1_5(){
		
		Img_TutorialArrow.transform.localPosition = new Vector3(-140f, -195f, 0f);
		Img_TutorialArrow.transform.localRotation = Quaternion.Euler(new Vector3(0,0,90));
		
		Img_TutorialArrow2.gameObject.SetActive (false);
		
		Btn_Shield.gameObject.SetActive (true);
		
		if(sLanguage.Equals("Korean")){
			
			sTutorialContents = "반격 버튼입니다.";
			
		}else if(sLanguage.Equals("Japanese")){
			
			sTutorialContents = "反撃ボタンです。";
			
		}else{
			
			sTutorialContents = "This is the Counterattack button.";
		}
		
		Txt_Tutorial.text = sTutorialContents;
	}

	/// <summary>
	/// Phase 6: reveals Exit, which, unlike the other game buttons, works at once and leaves the
	/// scene.
	/// </summary>
	void Tutorial1_6(){
		
		Img_TutorialArrow.transform.localPosition = new Vector3(140f, -195f, 0f);
		Img_TutorialArrow.transform.localRotation = Quaternion.Euler(new Vector3(0,0,-90));
		
		Img_TutorialArrow2.gameObject.SetActive (false);
		Btn_Exit.gameObject.SetActive (true);
		
		if(sLanguage.Equals("Korean")){
			
			sTutorialContents = "게임 종료 버튼입니다.\n\n게임 중 클릭하면 메인메뉴로 나가게 됩니다.";
			
		}else if(sLanguage.Equals("Japanese")){
			
			sTutorialContents = "ゲーム終了ボタンです。\n\nゲームの中でクリックすると、メインメニューに移動します。";
			
		}else{
			
			sTutorialContents = "This is the Exit button.\n\nWhen you touch it during the game, It will go to the main menu.";
		}
		
		Txt_Tutorial.text = sTutorialContents;
	}
	#endregion

	#region Tutorial Stage 2
	/// <summary>
	/// Phase 7: hides the last arrow; the UI overlay stays until Tutorial2_2.
	/// </summary>
	void Tutorial2_1(){
		
		Img_TutorialArrow.gameObject.SetActive (false);

		if(sLanguage.Equals("Korean")){
			
			sTutorialContents = "2. 게임 규칙";
			
		}else if(sLanguage.Equals("Japanese")){
			
			sTutorialContents = "2。ゲームのルール";
			
		}else{
			
			sTutorialContents = "2. Rules of the game";
		}
		
		Txt_Tutorial.text = sTutorialContents;
	}

	/// <summary>
	/// Phase 8: brings back the full tutorial image for the bead explanation.
	/// </summary>
	void Tutorial2_2(){
		
		Img_Tutorial.gameObject.SetActive (true);
		Img_TutorialUI.gameObject.SetActive (false);
		
		if(sLanguage.Equals("Korean")){
			
			sTutorialContents = "적과 싸울 때 손, 발 모양의 구슬이 오른쪽에서 왼쪽으로 움직입니다.\n\n";
			sTutorialContents += "구슬이 가운데 있는 회색 표적 이미지에 도착할 때 해당 구슬과 일치하는 공격 버튼을 눌러 없앨 수 있습니다.\n\n";
			sTutorialContents += "구슬 1 개를 없애 보세요.";
			
		}else if(sLanguage.Equals("Japanese")){
			
			sTutorialContents = "敵と戦うときに手、足の形のビーズが右から左に移動します。\n\n";
			sTutorialContents += "ビーズが中央にある灰色の標的イメージに着いたときに、そのビーズと一致する攻撃ボタンを押して排除することができます。\n\n";
			sTutorialContents += "ビーズ1個を除去してください。";

			
		}else{
			
			sTutorialContents = "When the princess fight the enemy, Beads of the hand-shaped or the foot-shaped will move from right to left.\n\n" +
								"When the bead comes to the gray target image in the center of the screen, " +
								"You can remove it by pressing the attack button that matches the bead.\n\n" +
								"Remove the one bead.";
		}
		
		Txt_Tutorial.text = sTutorialContents;
	}

	/// <summary>
	/// Phase 9, first practice: hides the text and Next so that only the game buttons remain, shows
	/// the player and the enemy, starts the rotating target panel and releases bead slot 0. That
	/// slot's iAttackState is still the struct default of 0, so only punch matches it. Setting
	/// iPlayerState to 2 is what unlocks the punch, kick and shield handlers.
	/// </summary>
	void Tutorial2_3(){
		
		Img_Tutorial.gameObject.SetActive (false);
		Txt_Tutorial.gameObject.SetActive (false);
		Btn_Next.gameObject.SetActive (false);

		//적 생성
		GO_Pmo.gameObject.SetActive (true);
		GO_Enemy.gameObject.SetActive (true);

		// RotatePanel loops forever and is started only here, and this step is reached once from
		// phase 8, so a single copy keeps spinning through all later steps.
		StartCoroutine ("RotatePanel");
		B_Icons [0].GO_AttackSprite.gameObject.SetActive (true);

		iPlayerState = 2;
		
	}

	/// <summary>
	/// Started by Attack on a successful hit in phase 9 or 11; the two-second wait lets the hit and
	/// combo animations play before the text returns. iPhase changes to 10 only at the end, so
	/// phase 9 or 11 still holds during the wait.
	/// </summary>
	IEnumerator Tutorial2_3Success(){
		
		yield return new WaitForSeconds (2);
		
		Img_Tutorial.gameObject.SetActive(true);
		Btn_Next.gameObject.SetActive (true);

		if(sLanguage.Equals("Korean")){
			
			sTutorialContents = "성공입니다.\n\n";
			sTutorialContents += "구슬을 없앨 때마다 가운데 회색 표적 이미지는 칼라 이미지로 바뀝니다.\n\n";
			sTutorialContents += "완전한 칼라 이미지가 된 상태에서 1 번 더 공격하면 적을 공격합니다.\n\n";
			sTutorialContents += "구슬 3 개를 터트려 적을 공격하세요.";
			
		}else if(sLanguage.Equals("Japanese")){
			
			sTutorialContents = "成功です。\n\n";
			sTutorialContents += "ビーズを削除すると、中に灰色の標的イメージはカラーイメージに変わります。\n\n";
			sTutorialContents += "完全なカラーイメージがされた状態で、ビーズを削除すると、敵を攻撃します。\n\n";
			sTutorialContents += "ビーズ3個を除去して敵を攻撃してください。";
			
		}else{
			
			sTutorialContents = "Success.\n\n";
			sTutorialContents += "If you remove beads, The gray target image will be changed to color image.\n\n";
			sTutorialContents += "If you remove the bead in the state which the target image is full color, the princess will attack the enemy.\n\n";
			sTutorialContents += "Attack the enemy by removing three beads.";
		}
		
		Txt_Tutorial.gameObject.SetActive (true);		
		Txt_Tutorial.text = sTutorialContents;

		iPhase = 10;
	}
	
	// 일을 잘못 했을 때
	void Tutorial2_3Fail(){
		
		// Called through Tutorial_Attack in phase 9 or 11; shows the retry text at once and sets
		// phase 11, so the next Next click runs Tutorial2_3_Replay.
		Img_Tutorial.gameObject.SetActive(true);
		Btn_Next.gameObject.SetActive (true);

		if(sLanguage.Equals("Korean")){
			
			sTutorialContents = "실패하였습니다.\n\n";
			sTutorialContents += "손 모양 구슬이 가운데 회색의 표적 이미지에 도착할 때 파란색 펀치 버튼을 클릭하세요.\n\n";
			sTutorialContents += "구슬 1 개를 터트려 보세요.";
			
		}else if(sLanguage.Equals("Japanese")){
			
			sTutorialContents = "失敗しました。\n\n";
			sTutorialContents += "手の形のビーズが中央にある灰色の標的イメージに着いたときに青色パンチボタンをクリックしてください。\n\n";
			sTutorialContents += "ビーズ1個を除去してください。";
			
		}else{
			
			sTutorialContents = "Failed.\n\n";
			sTutorialContents += "When bead of the hand-shaped comes to the gray target image in the center of the screen, Press the blue attack button.\n\n";
			sTutorialContents += "Remove the one bead.";
			
		}
		
		Txt_Tutorial.gameObject.SetActive (true);
		Txt_Tutorial.text = sTutorialContents;

		iPhase = 11;
	}

	/// <summary>
	/// Retry of the first practice: hides the text and moves bead slot 0 back to its start position
	/// before re-enabling it. The spinning panel and iPlayerState from Tutorial2_3 are still in
	/// effect, so they are not set again.
	/// </summary>
	void Tutorial2_3_Replay(){

		Img_Tutorial.gameObject.SetActive (false);
		Txt_Tutorial.gameObject.SetActive (false);
		Btn_Next.gameObject.SetActive (false);

		B_Icons [0].GO_AttackSprite.gameObject.transform.position = new Vector3 (120.0f, 1000.0f, 90.0f);
		B_Icons [0].GO_AttackSprite.gameObject.SetActive (true);
	}

	/// <summary>
	/// Phase 12, the three-bead practice, also run for each retry from phase 10: clears the hit
	/// count and the combo display left by earlier tries, then lets TutorialAttackEnemy release the
	/// beads.
	/// </summary>
	void Tutorial2_4(){
		
		Img_Tutorial.gameObject.SetActive (false);
		Txt_Tutorial.gameObject.SetActive (false);
		Btn_Next.gameObject.SetActive (false);

		iAttackCount = 0;
		iCombo = 0;
		
		SR_Panel1.gameObject.SetActive (false);
		SR_Panel2.gameObject.SetActive (false);
		Img_Combo.gameObject.SetActive (false);
		Img_C1.gameObject.SetActive (false);
		
		StartCoroutine ("TutorialAttackEnemy");
	}

	/// <summary>
	/// Releases a punch, a kick and a punch bead in slots 0, 1 and 2, two seconds apart. Each slot
	/// is moved to the start position and given its state both on the TutorialAttack component and
	/// in B_Icons, because Attack matches buttons against the B_Icons value.
	/// </summary>
	IEnumerator TutorialAttackEnemy(){
		
		//공격 구슬 3개 생성
		B_Icons [0].GO_AttackSprite.gameObject.transform.position = new Vector3 (120.0f, 1000.0f, 90.0f);
		B_Icons [1].GO_AttackSprite.gameObject.transform.position = new Vector3 (120.0f, 1000.0f, 90.0f);
		B_Icons [2].GO_AttackSprite.gameObject.transform.position = new Vector3 (120.0f, 1000.0f, 90.0f);
		
		//공격 펀치 강도 설정
		B_Icons [0].GO_AttackSprite.gameObject.GetComponent<TutorialAttack>().SetAttackState(0, 0);
		B_Icons [0].iAttackState = 0;
		B_Icons [1].GO_AttackSprite.gameObject.GetComponent<TutorialAttack>().SetAttackState(1, 1);
		B_Icons [1].iAttackState = 1;
		B_Icons [2].GO_AttackSprite.gameObject.GetComponent<TutorialAttack>().SetAttackState(0, 2);
		B_Icons [2].iAttackState = 0;
		
		//공격 펀치 생성됨
		B_Icons [0].GO_AttackSprite.gameObject.SetActive (true);
		
		yield return new WaitForSeconds (2);
		B_Icons [1].GO_AttackSprite.gameObject.SetActive (true);
		
		yield return new WaitForSeconds (2);
		B_Icons [2].GO_AttackSprite.gameObject.SetActive (true);

		iAttackIndex = 2;
	}

	/// <summary>
	/// Called by Attack on the third hit of a cycle, in whatever phase that happens.
	/// </summary>
	void Tutorial2_4Success(){
		
		StartCoroutine ("Tutorial2_4SuccessCo");
	}
	
	/// <summary>
	/// Clears the combo display at once, then after two seconds shows the counterattack explanation
	/// and sets phase 13, whose Next click starts Tutorial2_5.
	/// </summary>
	IEnumerator Tutorial2_4SuccessCo(){
		
		iCombo = 0;
		Img_Combo.gameObject.SetActive (false);
		Img_C1.gameObject.SetActive (false);
		
		yield return new WaitForSeconds (2);
		
		Img_Tutorial.gameObject.SetActive(true);
		Btn_Next.gameObject.SetActive (true);
		
		if(sLanguage.Equals("Korean")){
			
			sTutorialContents = "성공입니다.\n\n";
			sTutorialContents += "다음은 반격에 대해 알아보겠습니다.\n\n";
			sTutorialContents += "게임 중 가운데 번개 모양의 이미지가 보이면 적이 공격할 것을 의미합니다.\n\n";
			sTutorialContents += "해당 이미지가 뜨면 반격 버튼을 눌러 적을 공격하세요.";
			
		}else if(sLanguage.Equals("Japanese")){
			
			sTutorialContents = "成功です。\n\n";
			sTutorialContents += "次は反撃について調べてみましょう。\n\n";
			sTutorialContents += "ゲーム中に雷のイメージが表示されたら敵はすぐに攻撃することを意味します。\n\n";
			sTutorialContents += "そのイメージが表示されたら反撃ボタンを押して敵を攻撃してください。";
			
		}else{
			
			sTutorialContents = "Success.\n\n";
			sTutorialContents += "Next, Let's learn the counterattack.\n\n";
			sTutorialContents += "You can see the lightning image during the game, it means the enemy will attack the princess soon.\n\n";
			sTutorialContents += "If the lightning image shows, Attack the enemy by pressing the counterattack button.";
		}
		
		Txt_Tutorial.gameObject.SetActive (true);		
		Txt_Tutorial.text = sTutorialContents;

		iPhase = 13;
	}
	
	/// <summary>
	/// Reached through Tutorial_Attack in phase 12. Stopping TutorialAttackEnemy keeps it from
	/// enabling beads still waiting their turn, and hiding all three slots clears any beads already
	/// released, so the retry from phase 10 starts with no beads on screen.
	/// </summary>
	void Tutorial2_4Fail(){
		
		iCombo = 0;
		Img_Combo.gameObject.SetActive (false);
		Img_C1.gameObject.SetActive (false);
		
		Img_Tutorial.gameObject.SetActive(true);
		Btn_Next.gameObject.SetActive (true);
		
		StopCoroutine ("TutorialAttackEnemy");
		B_Icons [0].GO_AttackSprite.gameObject.SetActive (false);
		B_Icons [1].GO_AttackSprite.gameObject.SetActive (false);
		B_Icons [2].GO_AttackSprite.gameObject.SetActive (false);
		
		if(sLanguage.Equals("Korean")){
			
			sTutorialContents = "실패하였습니다.\n\n";
			sTutorialContents += "구슬이 가운데 회색의 표적 이미지에 도착할 때 일치하는 공격 버튼을 클릭하세요.\n\n";
			sTutorialContents += "펀치 구슬은 파란색 공격 버튼을 누르고 킥 구슬은 붉은색 공격 버튼을 누르세요.\n\n";
			sTutorialContents += "구슬 3 개를 터트려 적을 공격하세요.";
			
		}else if(sLanguage.Equals("Japanese")){
			
			sTutorialContents = "失敗しました。\n\n";
			sTutorialContents += "ビーズが中央にある灰色のターゲットイメージに着いたときに一致する攻撃ボタンをクリックしてください。\n\n";
			sTutorialContents += "パンチビーズは青色攻撃ボタンを押してください。キックビーズは赤の攻撃ボタンを押してください。\n\n";
			sTutorialContents += "ビーズ3個を除去して敵を攻撃してください。";
			
		}else{
			
			sTutorialContents = "Failed.\n\n";
			sTutorialContents += "When the bead comes to the gray target image in the center of the screen, Press the attack button that matches the bead.\n\n";
			sTutorialContents += "If shape of the bead is hand, press the blue attack button and If shape of the bead is foot, press the red attack button.\n\n";
			sTutorialContents += "Attack the enemy by removing three beads.";
			
		}
		
		Txt_Tutorial.gameObject.SetActive (true);
		Txt_Tutorial.text = sTutorialContents;

		iPhase = 10;
	}
	
	/// <summary>
	/// Counterattack practice: restores full health on every try so that repeated failures cannot
	/// wear iHP down, hides the text and starts the warning sequence.
	/// </summary>
	void Tutorial2_5(){
		
		Sli_Health.value = iHP = 100;
		Img_Tutorial.gameObject.SetActive (false);
		Txt_Tutorial.gameObject.SetActive (false);
		Btn_Next.gameObject.SetActive (false);

		StartCoroutine ("Tutorial2_5Co");
	}
	
	/// <summary>
	/// After a two-second pause, raises bEnemyAttack, plays the warning sound and shrinks the
	/// warning icon from 3 to about 0.9 before snapping it to 1. The enemy strike starts only if
	/// bEnemyAttack is still true, so a Shield press during the shrink prevents EnemyAttackAction
	/// from ever running.
	/// </summary>
	IEnumerator Tutorial2_5Co(){
		
		yield return new WaitForSeconds (2);
		
		bEnemyAttack = true;
		Img_AttackReady.transform.localScale = new Vector3 (3, 3, 0);
		Img_AttackReady.gameObject.SetActive (true);
		
		// Sound is gated on the Singleton sound setting here and at every other Play call that
		// checks it.
		if(Singleton.instance.GetSound() == SOUND.ON){
			AS_EnemyAttack.Play ();
		}
		
		while(Img_AttackReady.transform.localScale.x > 1.1){
			
			Img_AttackReady.transform.localScale = new Vector3(Img_AttackReady.transform.localScale.x - fAnimationSpeed, 
			                                                  Img_AttackReady.transform.localScale.y - fAnimationSpeed, 0.0f);
			yield return new WaitForEndOfFrame();
		}
		
		Img_AttackReady.transform.localScale = new Vector3 (1.0f, 1.0f, 0.0f);
		if(bEnemyAttack)
			StartCoroutine ("EnemyAttackAction");
	}

	//적의 공격을 성공적으로 막음
	IEnumerator Tutorial2_5Success(){
		
		// Started by Shield after a successful counterattack; after two seconds it clears the
		// combo display, shows the stage 3 intro and sets phase 14.
		yield return new WaitForSeconds (2);

		iCombo = 0;
		Img_Combo.gameObject.SetActive (false);
		Img_C1.gameObject.SetActive (false);

		Img_Tutorial.gameObject.SetActive(true);
		Btn_Next.gameObject.SetActive (true);
		
		if(sLanguage.Equals("Korean")){
			
			sTutorialContents = "성공입니다.\n\n";
			sTutorialContents += "다음은 알아두면 유용한 팁을 설명하겠습니다.\n\n";
			sTutorialContents += "3. 기타";
			
		}else if(sLanguage.Equals("Japanese")){
			
			sTutorialContents = "成功です。\n\n";
			sTutorialContents += "次は、知っておくと便利なヒントを説明します。\n\n";
			sTutorialContents += "3。その他";

			
		}else{
			
			sTutorialContents = "Success.\n\n";
			sTutorialContents += "Next, Let's learn useful tips.\n\n";
			sTutorialContents += "3. Etc";
			
		}
		
		Txt_Tutorial.gameObject.SetActive (true);		
		Txt_Tutorial.text = sTutorialContents;
		
		iPhase = 14;
	}
	
	//적의 공격을 막지 못함
	IEnumerator Tutorial2_5Fail(){
		
		// Started by PmoDamaged when the strike lands; sets phase 13 again so that Next reruns
		// Tutorial2_5.
		yield return new WaitForSeconds (2);
		
		Img_Tutorial.gameObject.SetActive(true);
		Btn_Next.gameObject.SetActive (true);
		
		if(sLanguage.Equals("Korean")){
			
			sTutorialContents = "실패하였습니다.\n\n";
			sTutorialContents += "번개 이미지가 보이면 반격 버튼을 누르세요.";
			
		}else if(sLanguage.Equals("Japanese")){
			
			sTutorialContents = "失敗しました。\n\n";
			sTutorialContents += "雷のイメージが表示されたら反撃ボタンを押してください。";
			
		}else{
			
			sTutorialContents = "Failed\n\n";
			sTutorialContents += "If the lightning image shows, Press the counterattack button.";
		}
		
		Txt_Tutorial.gameObject.SetActive (true);
		Txt_Tutorial.text = sTutorialContents;
		
		iPhase = 13;
	}
	#endregion

	#region Tutorial Stage 3
	/// <summary>
	/// Phases 15 to 19 only swap text; the game objects stay as stage 2 left them.
	/// </summary>
	void Tutorial3_1(){

		if(sLanguage.Equals("Korean")){
			
			sTutorialContents = "표적 이미지를 칼라로 바꾼 후 구슬을 터트리면 적을 공격합니다.\n\n";
			sTutorialContents += "이 때 표적의 한가운데서 구슬을 터트리면 퍼펙트 공격이라 하여 높은 대미지와 점수 보너스를 받을 수 있습니다.";
			
		}else if(sLanguage.Equals("Japanese")){
			
			sTutorialContents = "ターゲットイメージをカラーに変更し、ビーズを削除すると、敵を攻撃します。\n\n";
			sTutorialContents += "このときターゲットの中央からビーズを除去すると、パーフェクト攻撃がされます。高いダメージとスコアボーナスを受け取ることができます。";
			
		}else{
			
			sTutorialContents = "You can attack the enemy by removing the bead when the target image is full color.\n\n";
			sTutorialContents += "At this time, if you remove the bead which came to the center of the target image, " +
				"Attack will be perfect and it gives more damage.";
		}
		
		Txt_Tutorial.gameObject.SetActive (true);
		Txt_Tutorial.text = sTutorialContents;
	}

	void Tutorial3_2(){

		if(sLanguage.Equals("Korean")){
			
			sTutorialContents = "공격 구슬을 연속해서 터트리면 콤보가 발생합니다. 콤보는 다음과 같은 장점이 있습니다.\n\n";
			sTutorialContents += "1. 점수 보너스\n";
			sTutorialContents += "2. 9, 18, 27 처럼 9 의 배수마다 퍼펙트 공격을 하면 크리티컬이 발동됩니다.";
			
		}else if(sLanguage.Equals("Japanese")){
			
			sTutorialContents = "攻撃ビーズを連続して削除すると、コンボが発生します。コンボは、次のような利点があります。\n\n";
			sTutorialContents += "1。スコアボーナス\n";
			sTutorialContents += "2。9、18、27のように9の倍数ごとにパーフェクト攻撃をするとクリティカルが発動されます。";
			
		}else{
			
			sTutorialContents = "If you remove beads continuously, Combos will occur. Combos have the following advantages.\n\n";
			sTutorialContents += "1. Score bonus\n";
			sTutorialContents += "2. Critical attack can be occured when combos are multiple of 9.";
		}
		
		Txt_Tutorial.gameObject.SetActive (true);
		Txt_Tutorial.text = sTutorialContents;
	}

	void Tutorial3_3(){

		if(sLanguage.Equals("Korean")){
			
			sTutorialContents = "게임 중 반격 버튼, 공격 버튼을 잘못 누르거나 적의 공격을 허용하면 콤보가 사라집니다.\n\n";
			sTutorialContents += "또한 표적 이미지도 회색으로 바뀝니다.";
			
		}else if(sLanguage.Equals("Japanese")){
			
			sTutorialContents = "ゲーム中反撃ボタン、攻撃ボタンを誤って押したり、敵の攻撃を許可すると、コンボが消えます。\n\n";
			sTutorialContents += "また、ターゲットイメージもグレーに変わります。";
			
		}else{
			
			sTutorialContents = "If you press the wrong attack button or counterattack button, combos will be disappeared.\n\n";
			sTutorialContents += "Also the target image will be changed to gray.";
		}
		
		Txt_Tutorial.gameObject.SetActive (true);
		Txt_Tutorial.text = sTutorialContents;
	}
	
	void Tutorial3_4(){

		if(sLanguage.Equals("Korean")){
			
			sTutorialContents = "근육공주로 변신하면 공격 버튼을 연타하여 적을 공격하세요.\n\n";
			sTutorialContents += "쓰러진 적 수 만큼 체력을 회복해 줍니다.";
			
		}else if(sLanguage.Equals("Japanese")){
			
			sTutorialContents = "筋肉プリンセスに変身すると、攻撃ボタンを連打して敵を攻撃してください。\n\n";
			sTutorialContents += "倒れた敵の数だけ体力を回復してくれます。";
			
		}else{
			
			sTutorialContents = "After a muscular princess is transformed into the slim princess, she will be gained some health point.";
		}

		Txt_Tutorial.gameObject.SetActive (true);
		Txt_Tutorial.text = sTutorialContents;
	}

	void Tutorial3_5(){

		if(sLanguage.Equals("Korean")){
			
			sTutorialContents = "수고 많으셨습니다.\n\n";
			sTutorialContents += "모든 튜토리얼을 수료하였습니다.";
			
		}else if(sLanguage.Equals("Japanese")){
			
			sTutorialContents = "お疲れ様でした。\n\n";
			sTutorialContents += "すべてのチュートリアルを修了しました。";
			
		}else{
			
			sTutorialContents = "Was cheers for good work.\n\n";
			sTutorialContents += "The tutorial has been completed.";
		}
		
		Txt_Tutorial.gameObject.SetActive (true);
		Txt_Tutorial.text = sTutorialContents;
	}

	#endregion

	/// <summary>
	/// Failure hook for the practices: phase 9 or 11 goes to Tutorial2_3Fail and phase 12 to
	/// Tutorial2_4Fail; in any other phase a call has no effect.
	/// </summary>
	public void Tutorial_Attack(){

		if(iPhase == 9 || iPhase == 11){		// 공격 대상이 생성되지 않은 곳에서 공격 버튼을 눌렀을 때
			
			Tutorial2_3Fail();
			
		} else if(iPhase == 12){		// 존재하지 않는 펀치 구슬에 킥 구슬로 공격했을 때

			Tutorial2_4Fail();
		}
	}
	
	/// <summary>
	/// Counts fEnemyAttack down from 1.0 by 0.2 every 0.1 s, about half a second, then lands the
	/// hit through PmoDamaged. Shield stops this coroutine by name to cancel the hit.
	/// </summary>
	IEnumerator EnemyAttackAction(){
		
		fEnemyAttack = 1.0f;
		
		while(fEnemyAttack > 0){
			fEnemyAttack -= 0.2f;
			yield return new WaitForSeconds(0.1f);
		}
		
		PmoDamaged ();
		Img_AttackReady.gameObject.SetActive (false);
		bEnemyAttack = false;
	}
	
	void CancelEnemyAttackReady(){
		
		StopCoroutine ("EnemyAttackAction");
		bEnemyAttack = false;
		fEnemyAttack = 0;
		Img_AttackReady.gameObject.SetActive (false);
	}
	
	/// <summary>
	/// Shows the target panel and turns it by -3 degrees about z on each frame, about 180 degrees a
	/// second at 60 fps; it never ends on its own.
	/// </summary>
	IEnumerator RotatePanel(){
		
		SR_Panel.gameObject.SetActive (true);
		
		while(true){
			SR_Panel.transform.Rotate(0.0f, 0.0f, -3.0f);
			yield return new WaitForEndOfFrame();
		}
		
	}
	
	/// <summary>
	/// Sets iPlayerState directly; that value decides which inputs the handlers accept.
	/// </summary>
	public void PlayerState(int iFlag){
		iPlayerState = iFlag;
	}
	
	/// <summary>
	/// Sets how strong a hit on bead slot iIndex counts. Attack removes only beads whose value is
	/// above 0, so a bead can be hit only while this has given it a positive value. iIndex must be
	/// in the range 0 to 19.
	/// </summary>
	public void SetEnemyAttack(int iIndex, int iCheck){
		
		B_Icons [iIndex].iAttackCheck = iCheck;
	}
	
	/// <summary>
	/// Returns at once when iPlayerState is 5; otherwise sets it to 0, a state the punch, kick and
	/// shield handlers reject because they require 2.
	/// </summary>
	public void StartGame(){

		if(iPlayerState == 5) return;

		iPlayerState = 0;
		StartCoroutine ("BackgroundAnimation");
	}
	
	//공격
	private void Attack(int iFlag){
		
		// Handles one punch (iFlag 0) or kick (iFlag 1): removes the first active matching bead
		// whose iAttackCheck is above 0 and keeps that check as the hit strength. A hit advances
		// the three-hit cycle and the combo and may finish a practice; a press with no such bead
		// starts AttackMiss.
		bool bAttack = false;
		int iAttackStatus = 0;
		
		//펀치 공격
		if(iFlag == 0){
			// Slots are scanned from 0, so when two matching beads are both hittable, the lower
			// slot wins; iAttackState 2 accepts either button.
			for(int i = 0; i < iMaxIndex; i++){
				if(B_Icons[i].GO_AttackSprite.activeSelf){
					if(B_Icons[i].iAttackState == 0 || B_Icons[i].iAttackState == 2){
						if(B_Icons[i].iAttackCheck > 0){
							
							B_Icons[i].GO_AttackSprite.SetActive(false);
							iAttackStatus = B_Icons[i].iAttackCheck;
							// Zeroing the check means a reused slot counts again only after
							// SetEnemyAttack gives it a new positive value.
							B_Icons[i].iAttackCheck = 0;
							
							// 펀치 공격 성공
							bAttack = true;
							break;
						}
					}
				}
			}
		//킥 공격
		}else if(iFlag == 1){
			for(int i = 0; i < iMaxIndex; i++){
				if(B_Icons[i].GO_AttackSprite.activeSelf){
					if(B_Icons[i].iAttackState == 1 || B_Icons[i].iAttackState == 2){
						if(B_Icons[i].iAttackCheck > 0){
							
							B_Icons[i].GO_AttackSprite.SetActive(false);
							iAttackStatus = B_Icons[i].iAttackCheck;
							B_Icons[i].iAttackCheck = 0;
							
							// 킥 공격 성공
							bAttack = true;
							break;
						}
					}
				}
			}
		}
		
		//공격 성공
		if(bAttack){
			
			// StartCoroutine runs AttackCount up to its first yield straight away, so the panel
			// for hit 1 or 2 appears during this call.
			iAttackCount++;
			StartCoroutine("AttackCount");
			
			//콤보
			if(iFlag == 0){
				PS_Punch.Play ();
			}else{
				PS_Kick.Play ();
			}
			// Combo has not yet incremented iCombo, so the new count is iCombo + 1. When that
			// count is a multiple of 9, this is the third hit and its strength is 2, the strength
			// is raised to 3. Example: iCombo 8 with a strength-2 third hit gives 9 % 9 = 0 and a
			// critical.
			int iComboCheck = (iCombo + 1) % 9;
			
			if(iComboCheck == 0 && iAttackCount == 3 && iAttackStatus == 2){
				iAttackStatus = 3;
			}
			StartCoroutine("Combo");

			// Any hit during the one-bead practice counts as success; the phase changes only two
			// seconds later, in Tutorial2_3Success.
			if(iPhase == 9 || iPhase == 11){

				StartCoroutine("Tutorial2_3Success");
			}
			
			//공격
			if(iAttackCount == 3){

				//튜토리얼의 경우 적은 깍이지 않음
				EnemyDamaged(iAttackStatus, iFlag);
				Tutorial2_4Success();
				
			}else if(Singleton.instance.GetSound() == SOUND.ON){
				AS_Attack.Play();
			}
			
			//세컨드우먼이 아닐 경우 공격
			if(iPlayerState != 3){
				
				// Player animation for the finishing hit: punches use 2 for strength 2 or 3 and 3
				// for strength 1, and kicks use 4 and 5 the same way; strength 3 adds the swing
				// sound and the critical effect. A second call then picks 9 for strength above 1,
				// or 10 otherwise.
				if(iAttackCount == 3){
					
					//펀치공격
					if(iFlag == 0){
						
						if(iAttackStatus == 3){
							
							if(Singleton.instance.GetSound() == SOUND.ON){
								AS_Swing.Play();
							}
							
							PS_Critical.Play();
							Pmo_Script.Animation(2);		//매우 강력한 펀치 공격
							
						}else if(iAttackStatus == 2){
							
							Pmo_Script.Animation(2);		//보통 펀치 공격
							
						}else{
							
							Pmo_Script.Animation(3);		//약한 펀치 공격
						}
						
					//킥공격
					}else{
						
						if(iAttackStatus == 3){
							
							if(Singleton.instance.GetSound() == SOUND.ON){
								AS_Swing.Play();
							}
							
							PS_Critical.Play();
							Pmo_Script.Animation(4);		//매우 강력한 킥 공격
							
						}else if(iAttackStatus == 2){
							
							Pmo_Script.Animation(4);		//보통 킥 공격
							
						}else{
							
							Pmo_Script.Animation(5);		//약한 킥 공격
							iFlag = 2;
						}
					}
					
					if(iAttackStatus > 1){
						Pmo_Script.Animation(9);		//강한 공격
					}else{
						Pmo_Script.Animation(10);		//약한 공격
					}
				}
			}
			
			//리셋
			if(iAttackCount == 3){
				
				// Reset after the finishing hit; with the count at 0, AttackCount takes its
				// default branch and hides both panels.
				iAttackCount = 0;
				StartCoroutine("AttackCount");
			}
			
		//공격 실패
		} else {
			// A press that matched no hittable bead.
			StartCoroutine("AttackMiss");
		}
	}

	/// <summary>
	/// Shows progress through the three-hit cycle: count 1 pops in the first panel and count 2 the
	/// second, each shrinking from 3 to about 0.9 and then snapping to 1; any other count, such as
	/// 0 or 3, hides both panels.
	/// </summary>
	IEnumerator AttackCount(){
		
		switch(iAttackCount){
		case 1:
			
			SR_Panel1.transform.localScale = new Vector3 (3, 3, 0);
			SR_Panel1.gameObject.SetActive(true);
			
			while(SR_Panel1.transform.localScale.x > 1.1){
				SR_Panel1.transform.localScale = new Vector3(SR_Panel1.transform.localScale.x - fAnimationSpeed, 
				                                                 SR_Panel1.transform.localScale.y - fAnimationSpeed, 0.0f);
				
				yield return new WaitForEndOfFrame();
			}
			
			SR_Panel1.transform.localScale = new Vector3(1f, 1f, 0.0f);
			break;
			
		case 2:
			SR_Panel2.transform.localScale = new Vector3 (3, 3, 0);
			SR_Panel2.gameObject.SetActive(true);
			
			while(SR_Panel2.transform.localScale.x > 1.1){
				SR_Panel2.transform.localScale = new Vector3(SR_Panel2.transform.localScale.x - fAnimationSpeed, 
				                                                 SR_Panel2.transform.localScale.y - fAnimationSpeed, 0.0f);
				
				yield return new WaitForEndOfFrame();
			}
			
			SR_Panel2.transform.localScale = new Vector3(1f, 1f, 0.0f);
			break;
			
		default:
			
			SR_Panel1.gameObject.SetActive(false);
			SR_Panel2.gameObject.SetActive(false);
			break;
		}
	}

	/// <summary>
	/// Miss penalty: shows the miss info image, plays both characters' miss animations and blocks
	/// input through bAttackMiss for fMissTime (0.5 s) before returning both to animation 1.
	/// </summary>
	IEnumerator AttackMiss(){
		
		bAttackMiss = true;
		
		// The previous ShowInfo is stopped first so that its pending one-second hide cannot cut
		// the new image short.
		StopCoroutine ("ShowInfo");
		StartCoroutine ("ShowInfo", 0);
		
		if(Singleton.instance.GetSound() == SOUND.ON){
			AS_Miss.Play();
		}
		
		Pmo_Script.Animation (6);
		Enemy_Script.Animation (2);
		
		yield return new WaitForSeconds (fMissTime);
		
		Pmo_Script.Animation (1);
		Enemy_Script.Animation (1);
		
		bAttackMiss = false;
	}

	// 0: 공격 실패, 1: 약한 공격, 2: 보통 공격, 3: 강한 공격
	IEnumerator ShowInfo(int iFlag){
		
		// Shows one result sprite for one second; the flag picks the Spr_Images index (0 → 38, 1 →
		// 23, 2 → 40, 3 → 20), which depends on the load order of the sprite sheet. Any other flag
		// keeps the previous sprite.
		Img_Info2.gameObject.SetActive (true);
		
		switch(iFlag){
		case 0:
			Img_Info2.sprite = Spr_Images[38];
			break;
			
		case 1:
			Img_Info2.sprite = Spr_Images[23];
			break;
			
		case 2:
			Img_Info2.sprite = Spr_Images[40];
			break;
			
		case 3:
			Img_Info2.sprite = Spr_Images[20];
			break;
		}
		
		yield return new WaitForSeconds (1);
		Img_Info2.gameObject.SetActive (false);
	}

	//히트 이펙트
	void HitEffect(int iFlag){
		
		// Flag 0 places the hit particles high and plays the punch sound; any other flag places
		// them low and plays the kick sound. Both cases then shake the background camera.
		if(iFlag == 0){
			PS_Hit.transform.position = new Vector3(0.25f, 0.45f, 0);
			
			if(Singleton.instance.GetSound() == SOUND.ON){
				AS_Punch.Play ();
			}			
		}else{
			PS_Hit.transform.position = new Vector3(0.25f, -0.3f, 0);
		
			if(Singleton.instance.GetSound() == SOUND.ON){
				AS_Kick.Play ();
			}
		}

		PS_Hit.Play ();
		StartCoroutine ("Shake");				
	}
	
	//콤보
	IEnumerator Combo(){
		
		// Increments iCombo before the first yield, so the caller sees the new value at once. The
		// count is split into decimal digits, and only as many digit images as the number needs
		// are enabled and scaled to 3. Example: 123 gives ones 3, tens 2, hundreds 1 and thousands
		// 0, so the third branch shows C100, C10 and C1. The comma appears only from 1000, and
		// digits above the thousands are dropped, so 12345 shows as 2,345.
		Img_Combo.gameObject.SetActive (true);
		iCombo++;
		
		int iComboTemp = iCombo;
		int iAnimation = 0;
		
		int iCombo1 = iComboTemp % 10;
		iComboTemp /= 10;
		int iCombo10 = iComboTemp  % 10;
		iComboTemp /= 10;
		int iCombo100 = iComboTemp  % 10;
		iComboTemp /= 10;
		int iCombo1000 = iComboTemp  % 10;
		
		Img_C1.sprite = ComboImage(iCombo1);
		Img_C10.sprite = ComboImage(iCombo10);
		Img_C100.sprite = ComboImage(iCombo100);
		Img_C1000.sprite = ComboImage(iCombo1000);
		
		if(iCombo1000 == 0 && iCombo100 == 0 && iCombo10 == 0){
			
			Img_C1.gameObject.SetActive(true);
			iAnimation = 1;
			Img_C1.transform.localScale = new Vector3(3, 3, 0);
			
		}else if(iCombo1000 == 0 && iCombo100 == 0){
			
			Img_C10.gameObject.SetActive(true);
			Img_C1.gameObject.SetActive(true);
			iAnimation = 2;
			Img_C10.transform.localScale = new Vector3(3, 3, 0);
			Img_C1.transform.localScale = new Vector3(3, 3, 0);
			
		}else if(iCombo1000 == 0){
			
			Img_C100.gameObject.SetActive(true);
			Img_C10.gameObject.SetActive(true);
			Img_C1.gameObject.SetActive(true);
			iAnimation = 3;
			Img_C100.transform.localScale = new Vector3(3, 3, 0);
			Img_C10.transform.localScale = new Vector3(3, 3, 0);
			Img_C1.transform.localScale = new Vector3(3, 3, 0);
			
		} else {
			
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
		
		// Animation
		while(Img_C1.transform.localScale.x > 1.1){
			
			// All enabled digits shrink together; the loop tests only Img_C1 because every branch
			// starts it at 3, so the loop ends after seven frames.
			if(iAnimation == 1){
				Img_C1.transform.localScale = new Vector3(Img_C1.transform.localScale.x - fAnimationSpeed, 
				                                          Img_C1.transform.localScale.y - fAnimationSpeed, 0.0f);
			
			}else if(iAnimation == 2){
				Img_C10.transform.localScale = new Vector3(Img_C10.transform.localScale.x - fAnimationSpeed, 
				                                           Img_C10.transform.localScale.y - fAnimationSpeed, 0.0f);
				Img_C1.transform.localScale = new Vector3(Img_C1.transform.localScale.x - fAnimationSpeed, 
				                                          Img_C1.transform.localScale.y - fAnimationSpeed, 0.0f);				
				
			}else if(iAnimation == 3){
				Img_C100.transform.localScale = new Vector3(Img_C100.transform.localScale.x - fAnimationSpeed, 
				                                            Img_C100.transform.localScale.y - fAnimationSpeed, 0.0f);
				Img_C10.transform.localScale = new Vector3(Img_C10.transform.localScale.x - fAnimationSpeed, 
				                                           Img_C10.transform.localScale.y - fAnimationSpeed, 0.0f);
				Img_C1.transform.localScale = new Vector3(Img_C1.transform.localScale.x - fAnimationSpeed, 
				                                          Img_C1.transform.localScale.y - fAnimationSpeed, 0.0f);
				
			}else if(iAnimation == 4){
				Img_C1000.transform.localScale = new Vector3(Img_C1000.transform.localScale.x - fAnimationSpeed, 
				                                             Img_C1000.transform.localScale.y - fAnimationSpeed, 0.0f);
				Img_Comma.transform.localScale = new Vector3(Img_Comma.transform.localScale.x - fAnimationSpeed, 
				                                             Img_Comma.transform.localScale.y - fAnimationSpeed, 0.0f); 
				Img_C100.transform.localScale = new Vector3(Img_C100.transform.localScale.x - fAnimationSpeed, 
				                                            Img_C100.transform.localScale.y - fAnimationSpeed, 0.0f);
				Img_C10.transform.localScale = new Vector3(Img_C10.transform.localScale.x - fAnimationSpeed, 
				                                           Img_C10.transform.localScale.y - fAnimationSpeed, 0.0f);
				Img_C1.transform.localScale = new Vector3(Img_C1.transform.localScale.x - fAnimationSpeed, 
				                                          Img_C1.transform.localScale.y - fAnimationSpeed, 0.0f);
			}
			yield return new WaitForEndOfFrame();
		}
	}
	
	//Combo 이미지
	private Sprite ComboImage(int iFlag){
		
		// Maps a digit to a sprite: digits 1 to 9 use indices 9 to 17 in order, and 0 or any other
		// value falls through to index 8.
		switch(iFlag){
		case 1:
			return Spr_Images[9];
			
		case 2:
			return Spr_Images[10];
			
		case 3:
			return Spr_Images[11];
		
		case 4:
			return Spr_Images[12];
			
		case 5:
			return Spr_Images[13];
			
		case 6:
			return Spr_Images[14];
			
		case 7:
			return Spr_Images[15];
			
		case 8:
			return Spr_Images[16];
			
		case 9:
			return Spr_Images[17];
			
		default:
			return Spr_Images[8];
		}
	}
	
	//흔들기
	IEnumerator Shake() {
		// Jitters the background camera for fDuration (0.3 s) with a random x offset between 0 and
		// fStrength, then puts it back at (1000, 0, -2.8). The rest position is hard-coded, so the
		// camera must start there in the scene or it will jump after the first shake.
		float fElapsed = 0.0f;
		float fDuration = 0.3f;
		float fStrength = 1f;	
		
		Vector3 V_Background = new Vector3(1000.0f, 0.0f, -2.8f);
		
		while(fElapsed < fDuration){
			
			fElapsed += Time.deltaTime;
			
			float x = Random.value * fStrength;
			
			C_Background.transform.position = new Vector3(1000.0f + x, V_Background.y, V_Background.z);				
			yield return new WaitForEndOfFrame();
		}
		
		C_Background.transform.position = V_Background;
	}

	
	//주인공 체력 감소
	private void PmoDamaged(){
		
		// Lands the enemy's strike. Random.Range(0, 5) on ints gives 0 to 4, so values 1 to 4
		// (four in five) deal 20 damage with enemy animation 3, and 0 deals 30 with animation 4.
		// It also breaks the three-hit cycle, starts the health drain and the hit effect, and ends
		// the counterattack try as a failure.
		int iDamage = 0;
		int iAttack = Random.Range (0, 5);
		
		iAttackCount = 0;
		StartCoroutine("AttackCount");
		
		if(iAttack > 0){
			
			iDamage = 20; 
			Enemy_Script.Animation(3);
			
		}else{
			
			iDamage = 30;
			Enemy_Script.Animation(4);
		}
	
		
		//체력 감소
		iHP -= iDamage;
		StartCoroutine ("AnimationHP");
		// iAttack is passed on so that DamagedEffect plays the punch sound for the 20-damage hit
		// and the kick sound for the 30-damage hit.
		StartCoroutine ("DamagedEffect", iAttack);

		StartCoroutine ("Tutorial2_5Fail");
	}
	
	IEnumerator DamagedEffect(int iFlag){
		
		// Locks input for fMissTime while the player plays animation 7, with the hit particles
		// placed on the player's side.
		bAttackMiss = true;
		Pmo_Script.Animation(7);
		
		PS_Hit.transform.position = new Vector3(-0.35f, 0.45f, 0);
		
		if(iFlag > 0 && Singleton.instance.GetSound() == SOUND.ON){
			AS_Punch.Play ();			
			
		} else if(iFlag == 0 && Singleton.instance.GetSound() == SOUND.ON){
			AS_Kick.Play();
		}

		PS_Hit.Play();
		StartCoroutine("Shake");				
		yield return new WaitForSeconds(fMissTime);
		
		bAttackMiss = false;
		
		Pmo_Script.Animation(1);
		Enemy_Script.Animation(1);
				
	}

	//게이지 감소 애니메이션
	IEnumerator AnimationHP(){
		
		// Drains the health slider by one unit per frame until it reaches iHP, then sets it
		// exactly, so a drop from 100 to 80 takes 20 frames.
		while(Sli_Health.value > iHP){
			Sli_Health.value--;
			yield return new WaitForEndOfFrame();
		}
		
		Sli_Health.value = iHP;
	}

	//적 체력 감소
	private void EnemyDamaged(int iAttackStatus, int iFlag){
		
		//10 데미지
		if(iAttackStatus == 1){
			
			// Strength 1 costs 10, strength 2 costs 20, and any other value (3 in practice) costs
			// 40; each branch restarts ShowInfo with the matching flag.
			iEHP -= 10;
			StopCoroutine ("ShowInfo");
			StartCoroutine ("ShowInfo", 1);

			// 20 데미지
		}else if(iAttackStatus == 2){
			
			iEHP -= 20;
			StopCoroutine ("ShowInfo");
			StartCoroutine ("ShowInfo", 2);
			
			// 40 데미지
		}else{
			
			iEHP -= 40;
			StopCoroutine ("ShowInfo");
			StartCoroutine ("ShowInfo", 3);
		}
		
		//애니메이션
		if(iAttackStatus == 1 && iFlag == 1){
			
			// A strength-1 kick uses DamagedAnimation 1, any other strength-1 hit uses 0, and
			// stronger hits use 2, which waits 0.2 s before the hit effect. Shield's counter
			// passes strength 1 and flag 0, so it deals 10 damage with the punch reaction.
			StartCoroutine ("DamagedAnimation", 1);
			
		}else if(iAttackStatus == 1){
			
			StartCoroutine ("DamagedAnimation", 0);

		} else if(iAttackStatus > 1){
			
			StartCoroutine ("DamagedAnimation", 2);
		}
	}
	
	//게이지 감소 애니메이션
	IEnumerator AnimationEHP(int iFlag){
		
		if(iFlag == 0){ 	// 근육공주
			
			yield return new WaitForSeconds(1);
			
			int iSpeed = (int) Sli_EHealth.maxValue / 100;
			
			while(Sli_EHealth.value < iEHP){
				Sli_EHealth.value += 1 + iSpeed;
				yield return new WaitForEndOfFrame();
			}
			
			
		}else{		// 세컨드 우먼
			
			while(Sli_EHealth.value > iEHP){
				Sli_EHealth.value--;
				yield return new WaitForEndOfFrame();
			}
		}
		
		Sli_EHealth.value = iEHP;
	}
	
	IEnumerator DamagedAnimation(int iFlag){

		//펀치
		if(iFlag == 0){
			// Flags 0 and 1 play the enemy's punch or kick reaction with the hit effect at once.
			// Flag 2 waits 0.2 s and then plays the punch reaction with the hit effect, and flag 3
			// waits and plays only the kick reaction. Every case returns the enemy to animation 1
			// after another 0.2 s.
			Enemy_Script.Animation(5);

			HitEffect(0);
			//킥
		}else if(iFlag == 1){
			Enemy_Script.Animation(6);
			HitEffect(1);

			//강한 공격 쌓은 후
		}else if(iFlag == 2){
			yield return new WaitForSeconds(0.2f);
			HitEffect(0);
			Enemy_Script.Animation(5);
			//강한 공격
		}else if(iFlag == 3){
			yield return new WaitForSeconds(0.2f);
			Enemy_Script.Animation(6);
		}

		yield return new WaitForSeconds(0.2f);
		Enemy_Script.Animation(1);
	}

	/// <summary>
	/// Counterattack button. With a warning pending, state 2 and no lockout, it cancels the strike,
	/// hits the enemy and starts Tutorial2_5Success. In state 2 with no pending warning, it counts
	/// as a miss. In any other state it does nothing, not even the click sound.
	/// </summary>
	void Shield(){
		
		// 번개 공격에 반격
		if(bEnemyAttack && iPlayerState == 2 && !bAttackMiss){
			
			Singleton.instance.PlayClick();
			// Stops the countdown by name; if the warning icon is still shrinking, clearing
			// bEnemyAttack below is what keeps Tutorial2_5Co from starting the countdown at all.
			StopCoroutine ("EnemyAttackAction");
			Pmo_Script.Animation(3);	//반격
			
			// 몬스터 체력 감소
			EnemyDamaged(1, 0);
			Img_AttackReady.gameObject.SetActive(false);
			bEnemyAttack = false;

			Pmo_Script.Animation(1);
			
			StartCoroutine("Tutorial2_5Success");
			//공격 준비, 공격 상태가 아닐 경우
		}else if(iPlayerState == 2 && !bAttackMiss){
			
			Singleton.instance.PlayClick();
			StartCoroutine("AttackMiss");

		}
		
	}

	/// <summary>
	/// Plays the click sound and loads MainMenu from any phase, with no state checks.
	/// </summary>
	void ExitGame(){
		Singleton.instance.PlayClick();
		Application.LoadLevel ("MainMenu");
	}
}
