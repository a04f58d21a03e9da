/*
 * Runs one vertical-climb stage: the player bounces off branches spawned above the camera, steers
 * by touch buttons or the horizontal axis, and loses HP on bounces and monster hits while gifts
 * and jewels restore it. Awake reads saved progress from PlayerPrefs and sizes the screen-relative
 * layout, and Start spawns the first branch and lets StageMaker place the goal and start the
 * spawner coroutines. Update runs jump, move and camera each frame until isDead or stageClear is
 * set. OnGUI draws the gauge, scores and HP bar; once isDead is set it saves the high score and,
 * after EndMenuTime, shows the end menu with FB options. Flags such as warp, warpJump, hpPoint and
 * MonDead are how the coroutines and the per-frame code affect each other.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StageMan_5 : MonoBehaviour {
	
	
	/// <summary>
	/// turtleSlow writes 12, 16 and 25 back when its slowdown ends, and WarpTime writes speedSide
	/// back to 12, so changing these defaults also means changing those literals.
	/// </summary>
	private int speedSide = 12;
	private int speedJump = 16;
	private int gravity = 25;
	
	public GUISkin skin;
	
	public Transform branch;
	private Transform spPoint;
	private Transform newBranch;
	private Transform FbFriend;
	
	public Transform gift;
	public Transform jumpAir;
	public Transform bird;
	public Transform downMonster;
	
	public Transform FacebookManager;
	public Transform InteractiveConsole;
	public Transform Admob;
	public Transform FacebookFriend;
	
	public Transform  ManEye;
	public Transform  jewelry;
	public Transform  icon_jewelry;
	//girl_icon image timing
	public GameObject icon_girl;	
	
	public Transform paush_main;
	public Transform daccoHigh;
	
	public Transform title;
	public Transform pushStart;
	
	public Transform coconut;
	
	public Transform Mon_bbocka;
	public Transform Mon_Joss;
	public Transform Mon_turtle;
	public Transform crabPlus;
	public Transform turtlePlus;
	
	public CameraShake cameraShake;
	
	private Vector2 scrollPosition;
	
	//play position, chake for girl
	private GameObject girl;
	private Vector3 girlPosition ;
	
	
	//sound
	public AudioClip sndJump;
	public AudioClip sndGift;
	public AudioClip sndBird;
	public AudioClip sndStage;
	public AudioClip sndOver;
	public AudioClip sndOk;
	public AudioClip sndGood;
	
	
	/// <summary>
	/// Both statics are overwritten in Awake from PlayerPrefs; currentStage then indexes totalMeter
	/// and names the girl texture.
	/// </summary>
	public static  int HightStage = 1; //clear check
	public static  int currentStage  = 1;
	
	/// <summary>
	/// Full HP bar width in pixels, 30% of screen width; OnGUI shrinks it in proportion to pHp /
	/// MaxHp.
	/// </summary>
	private float barHp;
	
	private Vector3 moveDir = Vector3.zero;
	
	/// <summary>
	/// Pickups other than gifts can push pHp above MaxHp, but OnGUI clamps it back on its next
	/// pass.
	/// </summary>
	private int MaxHp = 20;
	private int pHp = 20;
	
	private int jewelryNum = 0;
	
	//最初から300m上る設定
	private float maxMeter = 300;
	
	//highscoreを表示
	private int saveMeter;
	/// <summary>
	/// Gap the spawn point must open above the last branch before MoveCamera spawns another;
	/// MoveCamera widens it at heights 150, 400 and 800.
	/// </summary>
	private float branchMeterUp = 6.4f;
	
	/// <summary>
	/// Keeps the HighScore write in OnGUI to at most once per scene load.
	/// </summary>
	private bool mSave = true;
	
	//fading 
	public Sys_FadeControl fader;
	
	//maximum rec on y axis
	private float maxY;
	
	
	//player hp dieter
	private  bool hpPoint = false;
	//stop write
	private bool isDead= false;
	/// <summary>
	/// Lets Update schedule EndMenuTime only once after death.
	/// </summary>
	private bool isSendScore = false;
	
	/// <summary>
	/// True only while WarpTime lays its trail; JumpPlayer ignores branches then, so a boost is not
	/// cut short by a normal bounce.
	/// </summary>
	private bool warp = false;
	/// <summary>
	/// Set by WarpTime and cleared by a crab hit; crabDmg stops ticking as soon as this is true, so
	/// any boost ends crab damage.
	/// </summary>
	private bool warpJump = false;
	
	/// <summary>
	/// Once set, Update sinks and spins the player every frame, even after death.
	/// </summary>
	private bool MonDead = false;
	
	//display gift
	private bool lineAir = false;
	//line position & gif color change jp number, So it needed
	private int lineMeter;
	private int crabTime;
	
	//stage goal chake?
	private bool PlayerGoalChake;
	/// <summary>
	/// Set by PlayerGoal 0.2 s after the goal is touched; it stops Update's movement and, with
	/// jewelryNum, picks the Stage or Replay button.
	/// </summary>
	private bool stageClear;
	private bool endMenuOn = false;
	//gif metor
	private int beyerNum;
	/// <summary>
	/// Heights at which CoroutineStart lays a row of six gifts 50 units higher. Example: with
	/// beyerNum 0 the row goes to 300 once the player is above 250, and beyerNum moves to 500 once
	/// the player is above 255.
	/// </summary>
	private int[] beyer = new int[11]{250, 500, 750, 1000, 1300, 1600, 2000, 2400, 2900, 3400, 3700};
	/// <summary>
	/// Goal height per stage; StageMaker reads totalMeter[currentStage], so currentStage must be 0
	/// to 13, and 0 puts the goal at height 0.
	/// </summary>
	private int[] totalMeter = new int[14]
                             {0, 500, 700, 800, 900, 1050, 1200, 1350, 1500, 1650, 1800, 1950, 2100, 2300};
	
	//GUI swith
	public GameObject sGoal;
	/// <summary>
	/// Shown and hit-tested only on mobile; keyboard play uses the horizontal axis instead.
	/// </summary>
	public GUITexture btnLeft1,btnRight2;
	private bool isMobile = false;
	
	/// <summary>
	/// Cached so MovePlayer can keep touch movement between 5% and 95% of the screen width.
	/// </summary>
	private int scWidth;
	
	//タッチ系の判定用の変数
	private float widthCnt;
	/// <summary>
	/// widthCnt and hightCnt are half the screen size; every GUI rect in OnGUI, GoalGage and
	/// DisplayFbFriend is scaled from them.
	/// </summary>
	private float hightCnt;
	
	// ==========================================================================================
	// image for facebook icon picture == use girl-icon
	
	public GUITexture Fbicon;
	public List<object> Fblist;
	
	//GoalGage
	private float lineY;
	private float lineX;
	/// <summary>
	/// Fraction of the goal height reached, recomputed on each GoalGage call.
	/// </summary>
	private float pY;
	//goalgageHead(y,x)
	private float headY;
	
	// ==========================================================================================
	void Awake () { 
		
		// Portrait lock and no screen sleep for the whole stage.
		Screen.orientation = ScreenOrientation.Portrait;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// The banner stays hidden during play; EndMenuTime turns it back on.
		Admob.gameObject.SetActive(false);
		Admob.SendMessage("BannerOff" ,SendMessageOptions.DontRequireReceiver);
		
		Screen.showCursor = false;
		
		barHp = Screen.width * 0.3f;
		
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer){
			isMobile = true;
		}
		
		//タッチ系の判定用の変数
		widthCnt = Screen.width *0.5f;
		hightCnt = Screen.height *0.5f;
		
		scWidth = Screen.width ;
		
		//goal gage 
		lineY = hightCnt * 0.8f;
		// Gauge line runs from hightCnt*0.5 down to hightCnt*1.3 (0.5 + 0.8), which is exactly
		// headY, so the head travels the full line as pY goes from 0 to 1.
		lineX = widthCnt * 0.1f;
		headY = hightCnt * 1.3f;
		
		
		
		//GUI switch
		btnLeft1.enabled =  isMobile;
		btnRight2.enabled = isMobile;
		// Both buttons get a square inset 60% of the screen width wide.
		float s = Screen.width * 0.6f;

		btnLeft1.guiTexture.pixelInset = new Rect( 0f, 0f, s, s);
		btnRight2.guiTexture.pixelInset = new Rect( 0f, 0f, s, s);

		// ==========================================================================================

		//fader make
		fader = gameObject.AddComponent<Sys_FadeControl>();
		//next stage active chake of clear
		HightStage = PlayerPrefs.GetInt("HightStage" , 0);
		
		// With no saved key this reads 0, which selects totalMeter[0].
		currentStage = PlayerPrefs.GetInt("currentStage");
		
		//Get Score
		saveMeter = PlayerPrefs.GetInt("HighScore", 0 );
		
		//console invisible
		InteractiveConsole.gameObject.SetActive(false);
		Mon_Joss.gameObject.SetActive(false);
		
		crabPlus.gameObject.SetActive(false);
		turtlePlus.gameObject.SetActive(false);
		
		Debug.Log("HightStage = " + HightStage);
		Debug.Log("currentStage =" + currentStage);
		
		// PlayerGoal writes 5 to the "St2_Mamed" key of each cleared stage; a value of 1 or more
		// under this key starts the girl icon.
		int iNum = PlayerPrefs.GetInt("St2_Mamed7", 0);
		if(iNum >= 1  ){
			StartCoroutine("GirlIconMaker");
		}
	}
	
	void Start () {
		
		// The first branch is spawned here so that MoveCamera always has a newBranch to measure
		// the next gap from.
		spPoint = GameObject.Find("spPoint").transform;
		newBranch = (Transform)Instantiate(branch, spPoint.position, spPoint.rotation);	
		// Replaces any inspector value with the shaker found on the "Sky" object.
		cameraShake = GameObject.Find("Sky").GetComponent<CameraShake>();
                                                                      
		StageMaker();
		
	}	
	
	//goal position
	private void StageMaker(){
			// maxMeter starts at 300 and gets its real value here, before the spawners that read
			// it are started.
			maxMeter = totalMeter[currentStage];
			Debug.Log ("maxMeter =" +maxMeter);
		
		Vector3 goalPosition =  new Vector3 (0, maxMeter, 1);
		sGoal.transform.position = goalPosition;
		
		
		//monster --------------------------
		if(currentStage > 2){
			// Turtle from stage 3, Joss (deactivated in Awake) from stage 6, falling monsters from
			// stage 9.
			Mon_turtle.gameObject.SetActive(true);
		}
		
		if(currentStage > 5){
			Mon_Joss.gameObject.SetActive(true);
		}
		
		if(currentStage > 8){
			StartCoroutine( "DownMonMaker");
		}
		
		//display girl's Vomewhere
		girl = GameObject.Find("Girl");	
		// The girl texture is loaded by stage number, e.g. "girl3" for stage 3.
		girl.transform.renderer.material.mainTexture = Resources.Load	("girl" + currentStage) as Texture2D;
		
		//jouse position
		girlPosition = girl.transform.position;
		
		
		// Fades from opaque black to clear over 2 s as the stage opens.
		FadeBlack (0, 0, 0, 1);
		
		StartCoroutine("CoroutineStart");
	}
	
	private void FadeBlack (float red, float blue, float green, float alpa){
		
		// Fades from the given colour to fully transparent over 2 s.
		fader.fade(2.0f, 			   //フェードにかかる時間
			new Color(red, blue, green,	alpa), //呪文は結局RGBで
			new Color(0f, 0f, 0f, 0f)); //暗転部分はトランスペアレントさせてる。
		
	}
	
	/// <summary>
	/// Fades to opaque black over 1 s, holds for 1.2 s, then reuses FadeBlack to fade back out from
	/// black.
	/// </summary>
	private IEnumerator FadeDacco (float red, float blue, float green, float alpa){
		fader.fade(1.0f, 			   //フェードにかかる時間
			new Color(red, blue, green,	alpa), //呪文は結局RGBで
			new Color(0f, 0f, 0f, 1f));
		yield return new WaitForSeconds(1.2f);
		
		FadeBlack (0f, 0f, 0f, 1f);
		
	}		
	
	private IEnumerator GirlIconMaker(){
		// The 1 s wait runs past Start, so maxMeter already holds the stage's goal height when the
		// icon is placed.
		yield return new WaitForSeconds(1F);
		icon_girl.gameObject.SetActive(true);
		// Integer Range excludes its upper bound, so x is one of -5 to 4, and y is 30% of the goal
		// height.
		Vector3 iconPos = new Vector3 (UnityEngine.Random.Range(-5, 5) , maxMeter  * 0.3f, 0.45f);
		icon_girl.transform.position = iconPos;
		icon_girl.gameObject.GetComponent<Icon_Girl>().GirliconChick(13, 1 );
			
	}
	
	/****************/
	/*### Function ###*/
	
	private IEnumerator CoroutineStart(){
		// Spawns until death or until the camera height is within 30 of the goal, waiting 0.9 to
		// 2.5 s between spawns.
		while(!isDead && maxY < maxMeter - 30){
			float sTime = UnityEngine.Random.Range(0.9f , 2.5f);
			yield return new WaitForSeconds(sTime);
			
			Vector3 pos = Vector3.zero;
			pos.y = maxY + UnityEngine.Random.Range(6f , 7f);
			
			// 40% chance of a bird 6 to 7 units above the camera height, otherwise a gift 15 to 19
			// units above it at a random x.
			if( UnityEngine.Random.Range(0, 100) < 40){
				Instantiate(bird, pos , Quaternion.identity);
			} else {
				Vector3 posAir = Vector3.zero;
				posAir.y = maxY + UnityEngine.Random.Range(15, 20);
				posAir.x = UnityEngine.Random.Range(-5f , 5f);
				Transform giftObj = (Transform)Instantiate(gift, posAir , Quaternion.identity);
				int airNum = UnityEngine.Random.Range(1, 4);
				// The tag becomes "Air_1" to "Air_3"; OnTriggerEnter matches only its first four
				// characters "Air_".
				giftObj.tag = "Air_"+ airNum;
				//textures are too many, i make random texture gift.
				giftObj.gameObject.GetComponent<Renderer>().material.mainTexture = Resources.Load("air_" + airNum) as Texture2D;
				
				int linePos = beyer[beyerNum] + 50;
				
				// Uses the player's current height, not maxY, so a falling player can pass back
				// below a threshold.
				lineMeter = (int)this.transform.position.y;
				
				//now meter  > meter * beyerNum
				if(lineMeter > beyer[beyerNum] && (lineAir == false)){
					//beyer
					lineAir = true;
					// One row of six gifts at x = ±1, ±3 and ±5; lineAir blocks a second row until
					// beyerNum advances.
					Instantiate(gift, new Vector3 ( 1, linePos, 0), Quaternion.identity);
					Instantiate(gift, new Vector3 ( 3, linePos, 0), Quaternion.identity);
					Instantiate(gift, new Vector3 ( 5, linePos, 0), Quaternion.identity);
					
					Instantiate(gift, new Vector3 ( -1, linePos, 0), Quaternion.identity);
					Instantiate(gift, new Vector3 ( -3, linePos, 0), Quaternion.identity);
					Instantiate(gift, new Vector3 ( -5, linePos, 0), Quaternion.identity);
				}
				
				//line speedClear
				if (lineMeter > linePos - 45){
					// Past row height minus 45, i.e. 5 above the threshold, the next threshold in
					// beyer becomes active.
					lineAir = false;
					beyerNum++;
				}
			}
		}//while の終わり
		yield return null;
	}	
	
	//スーパーマンモード
	private IEnumerator WarpTime (){
		// Leaves four jumpAir effects 0.1 s apart. Branch bounces are ignored for about 0.3 s,
		// then speedSide goes back to 12, undoing the -18 knockback. warpJump stays true until the
		// next crab hit.
		warp = true;
		warpJump = true;
		//jump
		Instantiate(jumpAir, this.transform.position, Quaternion.identity);
		
		yield return new WaitForSeconds(0.1f);
		Instantiate(jumpAir, this.transform.position, Quaternion.identity);
		
		yield return new WaitForSeconds(0.1f);
		Instantiate(jumpAir, this.transform.position, Quaternion.identity);
		
		yield return new WaitForSeconds(0.1f);
		Instantiate(jumpAir, this.transform.position, Quaternion.identity);

		warp = false;
		speedSide= 12;
		//通常移動へ戻す
		yield return null;
	}
	
	//moster
	private IEnumerator DownMonMaker(){
		while(!isDead ){
			// Every 50 s a falling monster appears at x -9, 9 units below the player.
			yield return new WaitForSeconds(50f);
			float Ppos = this.transform.position.y - 9;
			
			Instantiate(downMonster , new Vector3 (-9, Ppos, 0) , Quaternion.identity );
		}
	}
	
	
	//結果画面呼び出し
	private void EndMenuTime (){
		// Called by Update 2 s after death; it hides the touch buttons, shows the banner and lets
		// OnGUI draw the end menu.
		btnLeft1.enabled = false;
		btnRight2.enabled = false;
		
		endMenuOn = true;
		Admob.gameObject.SetActive(true);
		Admob.SendMessage("BannerOn" , SendMessageOptions.DontRequireReceiver);
	}
	
	private void Update () {
		
		// This runs before the isDead return, so a dead player keeps sinking and spinning.
		if (this.MonDead){
			transform.Translate(Vector3.down * Time.smoothDeltaTime * 0.5f, Space.World);
			transform.Rotate (0, 0, 1);
		}
		//dead chake
		if(isDead){
			if(isSendScore == false ){
				isSendScore = true;
				//Admob
				Invoke ("EndMenuTime", 2);
				
			}
			return;
		}
		
		//goal chake
		if(stageClear){
			// After the goal, PlayerGoal moves the player itself, so per-frame movement stops
			// here.
			return;
		}
		
		//move Play jump
		JumpPlayer();
		//Play right and left move
		MovePlayer();
		//camera
		MoveCamera();
	}
	
	private void JumpPlayer () {
		RaycastHit hit;
		
		// Only a bar tagged FootingBar within 0.9 units below bounces the player, at speedJump*1.9
		// (30.4 with defaults).
		if( !warp && Physics.Raycast(this.transform.position , Vector3.down , out hit , 0.9f) && hit.transform.tag == "FootingBar"){
			
			moveDir.y = speedJump * 1.9f;
			
			//Audio
			AudioSource.PlayClipAtPoint (sndJump, this.transform.position);
			
			// StartCoroutine runs HpProg up to its first yield at once, so pHp is already reduced
			// when the check below reads it; 1 HP becomes 0 and the player dies on this bounce.
			StartCoroutine("HpProg");
			
			if(pHp <= 0 ){
				isDead = true;
			}
			
			// Tells the bar it was bounced on; a receiver is optional.
			hit.transform.SendMessage("JumppingDead" , SendMessageOptions.DontRequireReceiver);
		}
	}
	
	private IEnumerator PlayerGoal (){
		
		// Monsters are hidden first so nothing can hit the player during the goal sequence.
		Mon_bbocka.gameObject.SetActive(false);
		Mon_Joss.gameObject.SetActive(false);
		Mon_turtle.gameObject.SetActive(false);
		
		AudioSource.PlayClipAtPoint (sndOk, this.transform.position);
		
		yield return new WaitForSeconds(0.2f);
		stageClear = true;
		
		//change daccoHugeAned
		daccoHigh.gameObject.SetActive(false);
		ManEye.gameObject.SetActive(false);
		
		// Enlarges the player and puts it 4 units right of the girl for the kiss animation.
		transform.localScale = new Vector3(3.2f, 3.2f, 1);
		Vector3 goalPosition =  new Vector3 (girlPosition.x + 4 , girlPosition.y, girlPosition.z);
		transform.position = goalPosition;
		
		// Waits for KissAni's six 1 s cycles, i.e. about 6 s.
		yield return StartCoroutine("KissAni");
		
		//res sound
		AudioSource.PlayClipAtPoint(sndGood, this.transform.position);
		
		// Stage progress is raised to 5 only if the saved value is lower.
		int stNum = PlayerPrefs.GetInt("St2_Mamed" + currentStage,0);
		if(stNum < 5 ){
			PlayerPrefs.SetInt("St2_Mamed" + currentStage , 5);
		}	
		// Setting isDead hands control to the end-menu path in Update and OnGUI.
		isDead = true;
			
		yield return null;
	}
	
	private IEnumerator KissAni(){
		int cntNum = 0;
		while(cntNum < 6){
			// Swaps between two textures every 0.5 s, six times.
			transform.renderer.material.mainTexture = Resources.Load("st5_mangui_1") as Texture2D;
			yield return new WaitForSeconds(0.5f);
			transform.renderer.material.mainTexture = Resources.Load("st5_mangui_2") as Texture2D;
			yield return new WaitForSeconds(0.5f);
			cntNum++;
		}
		yield return null;
	}
	
	//rung life 
	private IEnumerator HpProg () {
		
		// Raycast hits on consecutive frames would each cost HP; the 0.3 s hpPoint lock limits
		// this to one HP per bounce.
		if(hpPoint == false ){
			//life cont
			hpPoint = true;
			pHp = pHp -1;
			yield return new WaitForSeconds(0.3f);
			hpPoint = false;
		}
		yield return null;
	}
	
	private void MovePlayer (){
		//positionをgetするメソッド
		Vector3 appScreen = Camera.main.WorldToScreenPoint(this.transform.position);
		
		//player移動(画面外に落ちた場合)
		if(appScreen.y < -500){
			// The player dies after falling more than 500 pixels below the bottom of the screen.
			isDead = true;
			return;
		}
		
		// Cleared every frame, so there is no sideways drift without input.
		this.moveDir.x = 0;
		
		if(Input.GetKeyDown(KeyCode.Escape)){
			//pouse on
			paush_main.gameObject.SetActive(true);
			//useOff
			this.audio.Stop();
			// timeScale 0 freezes the deltaTime-based motion here and every WaitForSeconds
			// coroutine.
			Time.timeScale = 0;
		}
		
		if(isMobile){
			foreach(Touch t in Input.touches) {
				// Each touch is tested in turn, so the right button wins when both are held at the
				// same time.
				if( btnLeft1.HitTest ( t.position ) && appScreen.x > scWidth*0.05f){
					this.moveDir.x = - speedSide ;
				}
				if (btnRight2.HitTest(t.position) && appScreen.x < scWidth * 0.95f){
					this.moveDir.x = speedSide ;
				}
			}
		}else{
			
			float right_left = Input.GetAxis("Horizontal") ;
			// Keyboard movement keeps the player 35 pixels inside either screen edge.
			if( (right_left < 0 && appScreen.x > 35) || (right_left > 0 && appScreen.x < Screen.width - 35)){
				bool bacc = true;
				if(bacc == true){
					this.moveDir.x = right_left * speedSide;
					bacc = false;
				}else{
					this.moveDir.y = right_left * speedSide;
					bacc = true;
				}
			}
	
		}
		// Vertical speed falls by gravity per second; e.g. a 30.4 bounce at gravity 25 rises for
		// about 1.2 s.
		this.moveDir.y -= (gravity) * Time.deltaTime ;
		this.transform.Translate(moveDir * Time.smoothDeltaTime );
		
		int pNum = 2;
		// Frame 2 while rising, frame 1 while falling.
		if(moveDir.y < 0){
			pNum = 1;
		}
		
		// Normal textures above 4 HP, the "manAnd" set from 1 to 4 HP, and at 0 HP the end texture
		// is set once and MonDead starts the sinking.
		if(pHp > 4 ) {
			this.transform.renderer.material.mainTexture = Resources.Load("manJump_" + pNum) as Texture2D;
		}else if (pHp > 0){
			this.transform.renderer.material.mainTexture = Resources.Load("manAnd_" + pNum) as Texture2D;
		} else if (MonDead == false){
			this.transform.renderer.material.mainTexture = Resources.Load("manEnd") as Texture2D;
			MonDead = true;
		}
	}
		
	private void MoveCamera() {
		// The camera only moves up, so maxY is the highest point reached.
		if(this.transform.position.y > maxY){
			maxY = this.transform.position.y;
			//camera look up
			Camera.main.transform.position =  new Vector3(0, maxY + 2.1f , -10);				
		}
		
		int number = (int)(maxY);
		
		//0after, fixed the speed => every stage
		switch(number){
			case 150 :
				branchMeterUp = 6.5f ;
				break;
			case 400 :
				branchMeterUp = 6.6f;
				break;
			case 800 :
				branchMeterUp = 6.7f;
				break;
			
		}
		
		//StartSpPoint
		if(spPoint.position.y - newBranch.position.y >= branchMeterUp && maxY < maxMeter - 10 ) {	
			//small difference
			float branchPos = UnityEngine.Random.Range(-5f , 5f);
			// Branches stop spawning within 10 units of the goal.
			Vector3 newBranchPosition = new Vector3( branchPos , spPoint.position.y , 0.3f);
			newBranch = (Transform)Instantiate(branch, newBranchPosition, Quaternion.identity);	
			
			// maxY is capped at 1000. At maxY 300 the roll is Range(0,100), giving Maker(0) 80% of
			// the time. Below 240 the upper bound is at most 80, so Maker(0) is always chosen.
			if(UnityEngine.Random.Range(0 , (int)Mathf.Clamp(maxY, 0, 1000)/3) < 80 ){
				newBranch.gameObject.GetComponent<Footing>().Maker(0);
			}else{
				newBranch.gameObject.GetComponent<Footing>().Maker(1);
			}
			
			//向き
			int letRight = UnityEngine.Random.Range(0,2) == 0 ? -1 : 1;
			newBranch.renderer.material.mainTextureScale = new Vector2(letRight ,1.0f);
		}
	}
	
	//monster join
	private IEnumerator turtleSlow(){
		
		// Started by name on each turtle hit; overlapping runs each restore the defaults 5 s after
		// they start.
		speedSide = 8; //12
		speedJump = 14;
		gravity = 28;
		
		yield return new WaitForSeconds(5);
		speedSide = 12; //12
		speedJump = 16;
		gravity = 25;
		turtlePlus.gameObject.SetActive(false);
	}
	
	private IEnumerator crabDmg (){
		// Up to 7 ticks of 1 HP, 1.8 s apart; a boost (warpJump) ends it early.
		while(crabTime < 7 && warpJump == false){
			crabTime++;
			pHp--;
			yield return new WaitForSeconds(1.8f);
		}
		crabPlus.gameObject.SetActive(false);
	}

	//ゲームオーバー判定
	private void OnTriggerEnter (Collider coll) {
		// Tags are matched on their first four characters, so every tag reaching here needs at
		// least four, or Substring throws.
		switch (coll.transform.tag.Substring(0,4) ){
		case "Air_":
			//EatAir Sound
			AudioSource.PlayClipAtPoint (sndGift, this.transform.position);
			// A gift gives 5 HP up to MaxHp and tells the gift to show its score.
			pHp += 5;
			if( pHp > MaxHp ){
				pHp = MaxHp ;
			}
			//jewelry eate score disPlay
			coll.transform.SendMessage("DisplayScore" , SendMessageOptions.DontRequireReceiver);
			break;
			

		//bardFlying Death
		case "BIRD":
			
			//HIGH LEVEL
			if(coll.transform.eulerAngles.z != 0)return;
			
			//Audio
			AudioSource.PlayClipAtPoint(sndBird, this.transform.position);
		
			// The bird bounces the player at speedJump*2 and costs 1 HP, but never takes the last
			// one.
			this.moveDir.y = speedJump * 2;
			
			if(pHp > 1){
				//一気に3以下になる際タイミングが悪いと1残しもいかなくなるので
				pHp--;
			}
			StartCoroutine(WarpTime());
			
			coll.transform.SendMessage("DropBird" , SendMessageOptions.DontRequireReceiver);
			break;
			
		//airE
		case "IcGi":
			//Audio
			AudioSource.PlayClipAtPoint(sndBird, this.transform.position);
			
			// The strongest bounce, speedJump*3, plus 5 HP, capped later by OnGUI.
			this.moveDir.y = speedJump * 3;
			pHp += 5;

			StartCoroutine(WarpTime());
			break;
		
		//Jewerly
		case "Jewe":
			//Audio
			AudioSource.PlayClipAtPoint(sndGift, this.transform.position);
			
			this.moveDir.y = speedJump * 2.2f;
			jewelry.transform.renderer.material.mainTexture = Resources.Load("jewelry2") as Texture2D;
			//icon display
			icon_jewelry.gameObject.SetActive(true);
			
			// jewelryNum 1 later makes the end menu offer the Stage button after a clear.
			pHp += 10;
			jewelryNum = 1;
			StartCoroutine(WarpTime());
			break;
			
		//bokka monster
		case "bboc":
			pHp -= 4;
			//Audio
			AudioSource.PlayClipAtPoint(sndBird, this.transform.position);
			
			coll.transform.SendMessage("bbockaDamige" , SendMessageOptions.DontRequireReceiver);
			
			cameraShake.TurnOn();
			
			// moveDir.x is input times speedSide, so -18 reverses and speeds up steering until
			// WarpTime restores 12.
			speedSide = -18;
			this.moveDir.y = speedJump * 1.5f;
			StartCoroutine(WarpTime());
			
			break;

		//DaccoMan    
		case "dacc":
			pHp -= 3;
			//Audio
			AudioSource.PlayClipAtPoint(sndJump, this.transform.position);
			
			coll.transform.SendMessage("bbockaDamige" , SendMessageOptions.DontRequireReceiver);
			// Starts the fade to black and back with FadeDacco.
			StartCoroutine(FadeDacco(0f, 0f, 0f, 0f));
			
			break;
			
		//turtle(ulmn)
		case "turt":
			pHp -= 2;
			//Audio
			AudioSource.PlayClipAtPoint(sndJump, this.transform.position);
			
			coll.transform.SendMessage("Damige" , SendMessageOptions.DontRequireReceiver);
			
			turtlePlus.gameObject.SetActive(true);
			// Slows steering, lowers the jump and raises gravity for 5 s.
			StartCoroutine("turtleSlow");
			break;
		
		case "crab":
			//Audio
			AudioSource.PlayClipAtPoint(sndJump, this.transform.position);
			
			coll.transform.SendMessage("Damige" , SendMessageOptions.DontRequireReceiver);
			
			crabPlus.gameObject.SetActive(true);
			// Clearing warpJump lets the restarted crabDmg tick, and the name-based stop ends any
			// earlier run so only one counts down.
			warpJump = false;
			crabTime = 0;
			StopCoroutine("crabDmg");
			StartCoroutine("crabDmg");
			break;
		
		//josuu
		case "joss":
			// The hit costs 6 HP and reverses steering until WarpTime restores it.
			pHp -= 6;
			//jouseDmg minusE
			speedSide = -18;
			StartCoroutine(WarpTime());
			
			coll.transform.SendMessage("JossDmg" , SendMessageOptions.DontRequireReceiver);
			
			cameraShake.TurnOn();
			
			break;
			

		
		//turtleline
		case "down":
			//death 
			pHp -= 12;
			
			cameraShake.TurnOn();
			// If the hit leaves 0 HP or less, the player dies at once with the skeleton texture
			// instead of the usual end texture.
			if(pHp <= 0){
				//turtle eat girl walk, Mon dead, cameraShake....
				transform.renderer.material.mainTexture = Resources.Load("manJSkel_1") as Texture2D;
				MonDead = true;
				isDead = true;
			}
			
			break;
		
		//Goal chake
		case "Goal":
			// Guards against starting PlayerGoal twice if the goal trigger fires again.
			if(PlayerGoalChake == false){
				PlayerGoalChake = true;
				StartCoroutine("PlayerGoal");
			}
			break; 
		}
		
	}
	
	//GameOverMethod
	private void WindowFunc (int winID) {
	}	
	
	//position move + gage move
	private void GoalGage(){
	
		// Example: maxY 150 with maxMeter 300 gives pY 0.5, putting the head halfway up the line.
		pY = (maxY / maxMeter);
		GUI.DrawTexture(new Rect( lineX , hightCnt * 0.5f , lineX, lineY ), (Resources.Load ("GageLine") as Texture2D));
		GUI.DrawTexture(new Rect( lineX , headY - lineY * pY ,   lineX , lineX ), (Resources.Load ("GageHead") as Texture2D));
	}
	
	//キャラ関係を表示プロフィールpict
	void DisplayFbFriend (){

		// The window and the scroll view are laid out from the half-screen sizes; the scroll
		// content is twice the screen height.
		Rect windowRect=new Rect( widthCnt *0.2f ,   hightCnt * 0.25f, widthCnt * 1.7f , hightCnt *1.1f  ) ;
		GUI.Window(0, windowRect , WindowFunc, "Facebook Friends"); //create the Window
		
		Rect scrollViewRect = new Rect(widthCnt*0.2f, hightCnt*0.47f, widthCnt * 1.7f, hightCnt * 0.9f);
		Rect viewRect = new Rect(0, 0, widthCnt * 1.4f, hightCnt * 4);
		scrollPosition = GUI.BeginScrollView(scrollViewRect, scrollPosition, viewRect);
		
		//scroll data
		
		float hightX = 0f;
		// Each entry is cast to a dictionary keyed by the FBMKey names, holding a string id and
		// name and an int score.
		List<object> friendList = Game.FBManager.GetFriendList();
		
		for (int i = 0; i < friendList.Count; i++) {
			Dictionary<string, object> minorDic = (Dictionary<string, object>)friendList[i];
			
			string userID = (string)minorDic[Game.FBMKey.userId.ToString()];
			string name = (string)minorDic[Game.FBMKey.name.ToString()];
			int score = (int)minorDic[Game.FBMKey.score.ToString()];
			
			Texture texture = Game.FBManager.GetFriendImage(userID);
			
			//Rect(横、縦、横、縦)
			GUI.DrawTexture(new Rect(widthCnt /9,  hightX, widthCnt / 3 , hightCnt / 6 ), texture);
			
			//friendList name
			GUI.Label(new Rect(widthCnt/2,  hightX,  widthCnt , 110) , (i +".  " + name));						
			// Each friend takes hightCnt/15 + hightCnt/7 of height: a name row, then a score row.
			hightX += hightCnt/15;
			
			//friendList number
			GUI.Label(new Rect(widthCnt/2, hightX,  widthCnt , 110) , "Score: " + score);						
			hightX += hightCnt/7;
		}
		
		int friendNum = 0;			
		// The count shown comes from the friends collection, not from friendList, and is 0 when
		// that collection is null.
		if(Game.FBManager.friends != null){
			friendNum = Game.FBManager.friends.Count;
		}
		GUI.Label(new Rect(widthCnt/8, hightX,  widthCnt , 110) , "Friends = " + friendNum);						
		
		string idA = null;
		
		if (Game.FBManager.instance != null && Game.FBManager.instance.photoOfMe != null) {
			idA = Game.FBManager.instance.photoOfMe.name;
			
		}
		
		//*------GUI endscroll
		GUI.EndScrollView();
	}
	
	void OnGUI () {
		
		// The inspector skin styles all GUI calls below, including the rich-text size and colour
		// tags.
		GUI.skin = skin;
		
		
		bool	appj = false;
		//==== HighScore ====
		
		GoalGage();
		
		//==== Life-Hp ====
		
		
		string meter = "<size=  160 ><color='white'>##</color></size>";
		// Stored best score at the top left; the current height goes at the top right.
		meter = meter.Replace("##", "T:" + saveMeter);
		GUI.Label(new Rect (5, 1 , widthCnt , hightCnt*0.5f) ,meter);
		
		meter = "<size=  180 ><color='white'>##</color></size>";
		if(!appj){
			meter = meter.Replace("##", "" + (int)maxY);
		}
		GUI.Label(new Rect (widthCnt-5, 1 , widthCnt , hightCnt*0.5f) ,meter);
		
		// Clamps pHp to MaxHp on each GUI pass.
		if(MaxHp < pHp){
			pHp = MaxHp;
		}
		
		if(pHp > 0){
			// Width is barHp * pHp / MaxHp; e.g. on a 1080-wide screen barHp is 324, so 10 HP
			// draws 162 pixels.
			GUI.Box (new Rect (scWidth* 0.3f , hightCnt*1.8f, barHp / ( (float)MaxHp / (float)pHp )  , hightCnt * 0.1f),  pHp +"" );
		}
		
		if(PlayerGoalChake && !isDead ){
			string stCl = "<size=  140 ><color='white'>Stage Clear</color></size>";
			GUI.Label(new Rect (widthCnt * 0.3f, hightCnt * 0.3f , widthCnt * 2 , hightCnt*0.5f) ,stCl);

		}
		
		// Everything below runs only after death or a clear.
		if(!isDead)return;
		
		//==== HighSore ====
		if(saveMeter <= (int)maxY){
			// A height at or above the stored best becomes the new best, and mSave limits the
			// PlayerPrefs write to one.
			saveMeter = (int)maxY;
			//access Savedata
			meter = meter.Replace("##", "TopScore" );
			
			if(mSave==true){
				PlayerPrefs.SetInt( "HighScore" , saveMeter );
				mSave=false;
			}
		}
		
		//gameOver end
		if(endMenuOn){
			
			Screen.showCursor = true;
			// Switches to the game-over clip only once, since later passes find it already set.
			if(this.audio.clip != sndOver){
				this.audio.clip = sndOver;
				this.audio.loop = false; 
				this.audio.Play();
			}
			//retry
			var right_left = Input.GetAxis("Horizontal");
			// Any horizontal input on the end menu reloads the stage.
			if (right_left != 0) {
				Application.LoadLevel("Stage_5");
			}
			
			
			
			if (GUI.Button (new Rect (widthCnt * 0.2f, hightCnt * 1.6f , widthCnt * 0.65f , hightCnt * 0.12f), "Quit")) {
				Application.Quit();
			}
			
			
			// A clear with the jewel collected offers stage select; otherwise the button replays
			// this stage.
			if(stageClear && jewelryNum >= 1){
				if (GUI.Button (new Rect (widthCnt * 1.2f, hightCnt * 1.6f , widthCnt * 0.65f , hightCnt * 0.12f), "Stage")) {
					Admob.SendMessage("BannerOff" ,SendMessageOptions.DontRequireReceiver);
					
					Admob.gameObject.SetActive(false);
					Application.LoadLevel("StageSelect");
				}
			}else{
				if (GUI.Button (new Rect (widthCnt * 1.2f, hightCnt * 1.6f , widthCnt * 0.65f , hightCnt * 0.12f), "Replay")) {
					Admob.SendMessage("BannerOff" ,SendMessageOptions.DontRequireReceiver);
					
					Admob.gameObject.SetActive(false);
					Application.LoadLevel("Stage_5");
				}
			}
			
			
			//=== APP GameOver ===-
			if ( FB.IsLoggedIn == false ) {
				
				// Logged out, the menu shows the best score and this run's height, plus login and
				// stage-select buttons.
				var meterA = "<size=  160 ><color='white'>##</color></size>";
				meterA = meterA.Replace("##", "Top: " + saveMeter);
				var	meterB = "<size=  160 ><color='white'>##</color></size>";
				meterB = meterB.Replace("##", "Sco: " +(int)maxY);
				
				GUI.Label(new Rect ( widthCnt*0.6F,   hightCnt*0.65f, widthCnt * 2, hightCnt), meterA);
				GUI.Label(new Rect ( widthCnt*0.6F,   hightCnt*0.85f , widthCnt * 2, hightCnt), meterB);
				
				if (GUI.Button(new Rect(widthCnt * 0.2f, hightCnt*1.4f, widthCnt * 0.65f, hightCnt* 0.12f), "Facebook" )) {
					//FacebokProcess
					Game.FBManager.FBRequestLogin();
				}
				if (GUI.Button (new Rect (widthCnt * 1.2f, hightCnt * 1.4f , widthCnt * 0.65f , hightCnt * 0.12f), "Stage")) {
					Admob.SendMessage("BannerOff" ,SendMessageOptions.DontRequireReceiver);
					
					Admob.gameObject.SetActive(false);
					Application.LoadLevel("StageSelect");
				}
			}
			
			//==== FBGameOver ====
			if ( FB.IsLoggedIn ) {
				
				// Logged in, the friend list is drawn and the score is passed to
				// SendScoreToFacebook on every OnGUI call.
				DisplayFbFriend();
				//FriendList
				if (GUI.Button (new Rect (widthCnt*0.2f , hightCnt *1.4f,  widthCnt * 0.65f,  150) , "LogOut" )) {
					Game.FBManager.FBLogout();
				}
				
				if (GUI.Button ( new Rect (widthCnt*1.2f , hightCnt *1.4f,  widthCnt * 0.65f,  150) , "feed" )) {
					// The feed caption carries the best score, not this run's height.
					string discripText = "I just SeaEscape " + saveMeter + "  Score Can you beat it ?";
					FB.Feed(
						link      : "http://apps.facebook.com/SeaEscape/?challenge_brog="+( FB.IsLoggedIn ? FB.UserId : "guest" ),
						linkName  : "Checkout my Sea Escape" , 
						linkCaption: discripText
					);
				}
				//record sent to face book
				Game.FBManager.SendScoreToFacebook( saveMeter );
			}
			
		}
	}
		
}
