/*
 * Runs one vertical stage of the game on the player object: it loads the stage number from
 * PlayerPrefs, places the goal and jewel, and starts coroutines that spawn footings, birds, gifts
 * and octopus panels. Each frame Update picks the player texture from HP, then JumpPlayer bounces
 * off footings and MovePlayer applies input, gravity and death checks. OnTriggerEnter changes pHp,
 * MaxHp, speeds and flags by the collider tag's first four characters. The shared isDead flag ends
 * play: once set, Update stops moving the player, EndMenuTime runs after 2 s, and OnGUI draws the
 * end menu with replay, stage select and Facebook options.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StageMan_3 : MonoBehaviour {
	public	GUISkin	skin;
	public	Transform	branch;
	public	Transform	gift;
	public	Transform	jumpAir;
	public	Transform	bird;
	public	Transform	downMonster;
	public	Transform	FacebookManager;
	public	Transform	InteractiveConsole;
	public	Transform	Admob;
	public	Transform	FacebookFriend;
	public	Transform	ManEye;
	public	Transform	jewelry;
	public	Transform	icon_jewelry;
	public	Transform	paush_main;
	public	Transform	startGirl;
	public	Transform	mamed_Att;
	public	Transform	octo_panel;
	public	Transform	octopus;
	public	Transform	tutos;

	private	bool	mamedWget =false;
	private	bool	transMove	=false;
	private	bool	transMoveDelay	=false;
	private	bool	btnRightOn	=false;

	public	Transform	title;
	public	Transform	pushStart;

	public	Transform	coconut;
	public	AudioClip	sndJump;		//ジャンプ音
	public	AudioClip	sndGift;		//ギフトカード取得音
	public	AudioClip	sndBird;		//鳥
	public	AudioClip	sndStage;	//ゲーム中BGMSE
	public	AudioClip	sndOver;		//エンド
	public	AudioClip	sndOk;
	public	AudioClip	sndGood;

	public	CameraShake	cameraShake;	

	private	Transform	newBranch;

	private	Transform	FbFriend;

	public	Transform	icon_girl;

	public	Transform	Mon_bbocka;

	public	Transform	Mon_Joss;
	public	Transform	Mon_turtle;
	public	Transform	crabPlus;
	public	Transform	turtlePlus;

	private	Vector2	scrollPosition;
	private	float	barHp;

	private	int	jewelryNum;

	private	int	speedSide = 20;		//横移動
	private	int	speedJump = 16;		//ジャンプ

	private	int	gravity = 20;
	private	Vector3	moveDir = Vector3.zero;	
	private	int		MaxHp = 30;		//最大ＨＰ
	private	int		pHp = 25;		//記念品拾得で増加

	private	int	saveMeter;

	public	Sys_FadeControl	fader;

	private	float maxY;
	private	float maxMeter = 300f;

	private	bool	hpPoint;		//ダメージ小計を発生
	private	bool	isDead;		//ほんにんの生死判定
	private	bool	isSendScore;	//isDeadが始まったら計算し本番はしない

	private	bool	warp;				//ワープ移動中
	private	bool	warpJump;		//カニの刺し

	private	bool	MonDead;		//負けモンスタたより
	private	bool	lineAir;		//ギフトスポーン

	private	int	lineMeter;	//　ラインコントロール
	private	int	crabTime=0;
	
	private	bool	PlayerGoalChake=false;
	private	bool	stageClear;

	private	bool	endMenuOn;

	private	int	 beyerNum;

	public	GameObject	sGoal;

	public	GUITexture	btnLeft1;
	public	GUITexture	btnRight1;
	public	GUITexture	btnLeft2;
	public	GUITexture	btnRight2;

	private	bool	isMobile = false;
	private	int	scWidth;

	private	float	widthCnt;
	private	float	hightCnt;

	/// <summary>
	/// Row-of-gifts thresholds in world y, walked in order by beyerNum; each gift row spawns 110
	/// units below the current threshold.
	/// </summary>
	private   int[] beyer = new int[]{-180,-450,-650,-800,-980,-1150,-1350,-1550,-1750,-2050,-2300,-2600,-2900,-3300,-3700,-4100,-4500,-4900,-5500,-6500,-8000,-9700};

	/// <summary>
	/// Goal height per stage, indexed by currentStage; entry 0 is used when no stage was saved,
	/// since PlayerPrefs.GetInt then returns 0.
	/// </summary>
	private	 int[] totalMeter = new int[]{0,-500,-600,-700,-750,-800,-850,-900,-1000,-1200,-1500,-5000,-10000};

	public static int HightStage = 1;
	public static int currentStage=1;

	public GUITexture Fbicon;

	public List<object> Fblist;

	private static Dictionary<string,int> ei;

	/// <summary>
	/// Number of octopus panels per stage, indexed by currentStage, e.g. stage 3 gets 2 panels.
	/// </summary>
	int [] octoNum = new int[]{0,1,1,2,3,4,1,1,2,2,3,4,4,5,6};

	private	int octoTotal=0;

	/// <summary>
	/// First panel delay in seconds; OctorMaker lowers it by 5 after each panel.
	/// </summary>
	int OctoDelay = 70;

	public bool octopusDead = true;
	
	/// <summary>
	/// Sets up screen, banner and touch buttons before Start; widthCnt and hightCnt are half the
	/// screen size and every GUI rectangle in OnGUI is scaled from them.
	/// </summary>
	void Awake () {

				octopusDead = true;
				Screen.orientation = ScreenOrientation.Portrait;
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
				Admob.gameObject.SetActive(false);
				Admob.SendMessage("BannerOff",SendMessageOptions.DontRequireReceiver);
			
				Screen.showCursor	=false;

				// HP bar width at full HP, 30% of the screen width; OnGUI scales it by pHp /
				// MaxHp.
				barHp = Screen.width * 0.3f;
	
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer){
			isMobile = true;
		}
				widthCnt = Screen.width * 0.5f;
				hightCnt = Screen.height * 0.5f;

				scWidth = Screen.width;
		
				// Touch buttons are shown only on Android and iOS; other platforms use the arrow
				// keys in MovePlayer.
				btnLeft1.enabled	= isMobile;
				btnRight2.enabled = isMobile;

				// Both touch buttons get a square hit area 60% of the screen width, anchored at
				// their own transform position.
				float bbSize = Screen.width * 0.6f;
				btnLeft1.guiTexture.pixelInset = new Rect(0f,0f,bbSize,bbSize);
				btnRight2.guiTexture.pixelInset = new Rect(0f,0f,bbSize,bbSize);

		fader = gameObject.AddComponent<Sys_FadeControl>();

		currentStage =	PlayerPrefs.GetInt("currentStage");

		// saveMeter is only read here and shown in OnGUI labels, the feed text and the score sent
		// to Facebook.
		saveMeter = PlayerPrefs.GetInt ("HighScore",0);

		InteractiveConsole.gameObject.SetActive(false);

		Mon_Joss.gameObject.SetActive(false);

		ManEye.gameObject.SetActive(false);

		crabPlus.gameObject.SetActive(false);
		turtlePlus.gameObject.SetActive(false);

	}

	void Start () {

		cameraShake = GameObject.Find("Sky").GetComponent<CameraShake>();

		StageMaker();

	}

	/// <summary>
	/// Sets stage height and panel count from the stage tables and enables enemies by stage. For
	/// stage 3 this gives maxMeter -700, octoTotal 2, the jewel near y -280 and the goal at y -700.
	/// </summary>
	void StageMaker(){

		maxMeter = totalMeter[currentStage];//						ステージに合わせて高さ設定
		octoTotal = octoNum[currentStage];

		jewelry.transform.position = new Vector3(Random.Range(-5f,5f),maxMeter * 0.4f,1.2f);//ステージに合わせた高さにジュエリー配置

		Vector3 posGoal = new Vector3(0,maxMeter,1f);			//ゴール地点配置
		sGoal.transform.position = posGoal;

		Mon_bbocka.SendMessage("DownCheck",SendMessageOptions.DontRequireReceiver);		//すぐに生成

		// Turtles from stage 3, Joss from stage 6; the octopus appears on stages 7 to 9, and from
		// stage 10 the other object is enabled instead. octopusDead stays true on lower stages, so
		// panels alone can finish them.
		if(currentStage > 2){
			Mon_turtle.gameObject.SetActive(true);
			Mon_turtle.SendMessage("DownCheck",SendMessageOptions.DontRequireReceiver);
		}

		if(currentStage > 5){
			Mon_Joss.gameObject.SetActive(true);		//ステージ６から足場に重なる敵有効化
		}

		if(currentStage == 7 || currentStage ==8 || currentStage ==9 ){
			octopusDead		= false;
			octopus.gameObject.SetActive(true);
		}	

		if(currentStage >= 10){
			octopusDead  = false;
			tutos.gameObject.SetActive(true);
		}	

		FadeBlack(0f,0f,0f,1f);	//ステージ最初
		StartCoroutine ("CoroutineStart");				//ステージ作成開始
		StartCoroutine ("OctorMaker");
	
		// The girl icon coroutine runs only if the StageGirl9 key holds exactly 1.
		int girl = PlayerPrefs.GetInt("StageGirl9", 0); //ステージ９クリア前かりある称号獲得前
		if (girl == 1) {
			StartCoroutine ("GirlIconMaker");
		}

	}

	/// <summary>
	/// Fades over 2 s from the given colour to fully transparent black, revealing the scene.
	/// </summary>
	void FadeBlack(float red,float blue,float green,float alpa){
		fader.fade(2.0f,new Color(red,blue,green,alpa),new Color(0f,0f,0f,0f));
	}

	/// <summary>
	/// Fades to opaque black over 1 s, waits 1.2 s so that fade finishes, then fades back in
	/// through FadeBlack.
	/// </summary>
	IEnumerator FadeDacco(float red,float blue,float green,float alpa){							//ダコ敵クリア
		fader.fade(1.0f,new Color(red,blue,green,alpa),new Color(0,0,0,1f));
		
		yield return new WaitForSeconds(1.2f);
		
		FadeBlack(0f,0f,0f,1f);
	}


	/// <summary>
	/// octoTotal is copied so the loop count is fixed at start, while OctoPanelCheck counts
	/// octoTotal down separately as panels report in.
	/// </summary>
	IEnumerator OctorMaker(){									//タコ看板出現
		Vector3	ocPos = new Vector3(11f,8.5f,0.45f);

		int octoInt = octoTotal;

		// The loop runs octoTotal times, and each wait is 5 s shorter than the one before.
		// With octoTotal 2, panels appear at 70 and 135 s.
		while (octoInt >0){

		yield return new WaitForSeconds (OctoDelay);

		Instantiate	(octo_panel,ocPos,Quaternion.identity)	;	//生成

		OctoDelay = OctoDelay - 5;

		octoInt--;

		}

	}

	/// <summary>
	/// Shows the girl icon 160 s after the stage starts, at x 10 and a random whole-number y from 1
	/// to 14.
	/// </summary>
	IEnumerator GirlIconMaker(){
		yield return new WaitForSeconds (160f);
		icon_girl.gameObject.SetActive(true);
		Vector3	iconPos = new Vector3(10f,Random.Range(1,15),0.45f);
		icon_girl.transform.position = iconPos;
		icon_girl.gameObject.GetComponent<Icon_Girl>().GirliconChick(9,3);
	}

//----------------------------------通常のアイテム出現

	IEnumerator CoroutineStart () {

		// Spawns one object every 2 to 4 s until the player dies or maxY drops to 30 below the
		// goal height, e.g. below -730 on stage 3.
		while (!isDead && maxY > maxMeter - 30) {

			float	sTime = Random.Range(2f,4f);
			yield return new WaitForSeconds (sTime);						//出現までの待ち時間ランダム

			// Each spawn tick also drains one HP, so the player must keep picking up gifts to
			// survive.
			pHp--;

			Vector3	pos    = Vector3.zero;						//出現アイテムポジション設定

			pos.y = maxY + Random.Range(-2,17);
			pos.x = Random.Range(10.0f,12.0f);
	
			// Roll 0 to 99: under 10 a footing with a memento, 10 to 19 a plain footing, 20 to 49
			// a bird, 50 and above a gift, so gifts are half of all spawns.
			int	setRan = Random.Range(0,100);		//足場や記念品の番号の出現設定

			if(setRan < 20){
				Transform branchPrf = Instantiate	(branch,pos,Quaternion.identity) as Transform;

				if(setRan < 10){
				branchPrf.gameObject.GetComponent<Footing>().Maker(1);//記念品足場スポーン
				} else {
				branchPrf.gameObject.GetComponent<Footing>().Maker(0);
				}	

				branchPrf.gameObject.GetComponent<Footing>().LeftCheck();	//左右どちらから移動物体が踊るかの判定もしている
			
			}else if(setRan < 50){
				Instantiate	(bird,pos,Quaternion.identity)	;	//生成
			} else {

				Vector3	posAir = Vector3.zero;						//出現アイテムポジション設定

				posAir.y = Random.Range(20,25);							
				posAir.x = Random.Range(-5f,3f);
				Transform	gift_work = Instantiate	(gift,posAir,Quaternion.identity) as Transform;
				// Integer Random.Range excludes the upper bound, so the tag is Air_1, Air_2 or
				// Air_3, and the matching texture is loaded by the same number.
				int	giftRan =	Random.Range(1,4);
				gift_work.tag = "Air_"+ giftRan;
				gift_work.gameObject.renderer.material.mainTexture =Resources.Load("air_"+ giftRan )as Texture2D;

				// Example with beyerNum 0: threshold -180, so the row of four gifts is placed at y
				// -290.
				int	beyerHeight =beyer[beyerNum] - 110;

				lineMeter =	(int)transform.position.y;

				// The row is only checked on gift rolls, and lineAir keeps it to one row per
				// threshold.
				if(lineMeter < beyer[beyerNum] && lineAir == false){		//ライン生成

					lineAir =	true;

					Instantiate	(gift,new Vector3(1.5f,beyerHeight,0),Quaternion.identity)	;	//ギフトスポーン
					Instantiate	(gift,new Vector3(4.5f,beyerHeight,0),Quaternion.identity)	;	//ギフトスポーン
					Instantiate	(gift,new Vector3(-1.5f,beyerHeight,0),Quaternion.identity)	;	//ギフトスポーン
					Instantiate	(gift,new Vector3(-4.5f,beyerHeight,0),Quaternion.identity)	;	//ギフトスポーン
	
				}

				// Once the player is 65 units below the threshold (e.g. under -245 for -180), the
				// next threshold is armed; if the player is already there when the row spawns,
				// both happen in the same pass.
				if(lineMeter < (beyerHeight + 45)){
							
					lineAir =	false;	
					beyerNum++;
				}

			}

		}

		yield	return null;
	}

	/// <summary>
	/// Leaves four jumpAir effects 0.1 s apart along the player's path. While warp is true
	/// JumpPlayer ignores footings, so the boost is not cut short by a bounce.
	/// </summary>
	IEnumerator WarpTime(){			//バードにヒットしたときの
		warp=true;
		warpJump=true;
		Instantiate	(jumpAir,transform.position,Quaternion.identity)	;	//生成
		yield return new WaitForSeconds (0.1f);
		Instantiate	(jumpAir,transform.position,Quaternion.identity)	;	//生成
		yield return new WaitForSeconds (0.1f);
		Instantiate	(jumpAir,transform.position,Quaternion.identity)	;	//生成
		yield return new WaitForSeconds (0.1f);
		Instantiate	(jumpAir,transform.position,Quaternion.identity)	;	//生成

		// warpJump stays true after the warp, which ends any running crabDmg loop until the next
		// crab hit clears it; speedSide goes back to 20 after any knockback value.
		warp=false;	
		speedSide = 20;
		yield	return null;
	}

//------------------------ゲーム終了
	void EndMenuTime(){

		btnLeft1.enabled	= false;
		btnRight2.enabled = false;
	
		endMenuOn	 = true;
		Admob.gameObject.SetActive(true);
		Admob.SendMessage("BannerOn",SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Order matters: the sinking and sliding moves run even after death, but the isDead return
	/// keeps texture, jump and movement code from running once play has ended.
	/// </summary>
	void Update () {

		if(MonDead == true){		//　地面モンスター負け

			transform.Translate	(Vector3.down * Time.smoothDeltaTime * 0.5f,Space.World);
			transform.Rotate(0,0,1);			//各モンスターの場所で主人公を回転させ飛んでいるように見せている
		}

		if(stageClear == true){		//　ステージクリア

			transform.Translate	(Vector3.right * Time.smoothDeltaTime * 17,Space.World);

		}

		//------------------------------ライフが０になったら
		if(isDead == true){		

			// isDead stays true for the rest of the scene, so isSendScore makes sure EndMenuTime
			// is scheduled only once.
			if(isSendScore == false){	//一回だけにしている isDeadがアトしばらく立っている

				isSendScore = true;
				Invoke("EndMenuTime",2f);
			}

			return;			//isDeadを立てているのでこれいじょうUpdateで計算はしない

		}

		//花の手配現在は滝男　主人公の髪の毛を体に合わしている

		int	mamedNum=2;

		// Texture suffix 1 while falling and 2 while rising.
		if(moveDir.y < 0){
		  	mamedNum =1;
		}

		// Above 6 HP the normal or dash texture is used, from 1 to 6 the alternate pair, and at 0
		// or below a damage texture once, with MonDead starting the sinking spin.
		if(pHp > 6){		//Player HP

			if(transMove==true){

				transform.renderer.material.mainTexture =Resources.Load("mamed_Wulf")as Texture2D;
			}else{
				transform.renderer.material.mainTexture =Resources.Load("mamed_Move"+ mamedNum)as Texture2D;
			}
	
		}else if(pHp > 0){

			transform.renderer.material.mainTexture =Resources.Load("mamed_And"+ mamedNum)as Texture2D;	
	
		} else if(MonDead == false){		//モンスターによる負けはMonDeadを立てていて、死ぬ主人公の絵を表示

				transform.renderer.material.mainTexture = Resources.Load("mamed_dmg1") as Texture2D;
		
				MonDead =true;

		}
		
		JumpPlayer();

		MovePlayer();
	}

	/// <summary>
	/// Called when the octopus is defeated; the stage is cleared at once only if no panel clone is
	/// still in the scene.
	/// </summary>
	void OctopusDead(){
		octopusDead = true;
		GameObject tako2 = GameObject.Find("octo_panel(Clone)");
		
		if (tako2 == null) {
			StartCoroutine ("PlayerGoal");
		}
	}
	
	/// <summary>
	/// Called per panel; the goal starts when the count reaches zero and the octopus is already
	/// dead, so either this or OctopusDead finishes the stage, whichever comes last.
	/// </summary>
	void OctoPanelCheck(){
		
		octoTotal--;
		
		if(octoTotal <=0 && octopusDead == true){
			
			StartCoroutine ("PlayerGoal");
			
		}
		
	}

	void JumpPlayer () {
		RaycastHit	hit;

		if(warp == false){

			// A short 0.9-unit ray under the player detects standing on a footing; each contact
			// sets the upward speed again, giving an automatic bounce.
			if(Physics.Raycast(transform.position,Vector3.down,out hit,0.9f)){		//足場の上にいるかどうか
				
				if(hit.transform.tag == "FootingBar"){									//isDeadが発生する前の値

					moveDir.y = speedJump;	
					AudioSource.PlayClipAtPoint(sndJump,transform.position);
					// Every bounce costs HP through HpProg, and a bounce at 0 HP or below ends
					// play.
					StartCoroutine("HpProg");
					
					if(pHp <= 0){
						isDead = true;
					}
					
					hit.transform.SendMessage("JumppingDead",SendMessageOptions.DontRequireReceiver);		//指定時間破壊
				}
			}
		}
	}

	/// <summary>
	/// Removes the enemies, waits 2.1 s for the clear sound, then slides the player off to the
	/// right through stageClear. The clear record for this stage is raised to 3, never lowered, and
	/// isDead is set to open the end menu.
	/// </summary>
	IEnumerator PlayerGoal(){
		Mon_bbocka.gameObject.SetActive(false);		//ゴール保存表示非表示
		Mon_Joss.gameObject.SetActive(false);
		Mon_turtle.gameObject.SetActive(false);
		AudioSource.PlayClipAtPoint(sndOk,transform.position);
		yield return new WaitForSeconds (2.1f);
		stageClear = true;
		mamedWget = true;

		int	stNum = PlayerPrefs.GetInt("St2_Mamed"+currentStage,0);		//　クリア記念メニュー獲得

		if(stNum <3){
			PlayerPrefs.SetInt("St2_Mamed"+currentStage,3); //　クリアデータとメニュー獲得データ保存 max値3
		}
 
		AudioSource.PlayClipAtPoint(sndGood, transform.position);
		isDead  = true;

		yield return null;
	}

	/// <summary>
	/// Alternates two kiss textures every 0.5 s, six times, for 6 s in all.
	/// </summary>
	IEnumerator KissAni(){		//Kissで復活

		int	aCount=0;

		while(aCount < 6){

			transform.renderer.material.mainTexture =Resources.Load("mamed_kiss1")as Texture2D;

			yield return new WaitForSeconds (0.5f);

			transform.renderer.material.mainTexture =Resources.Load("mamed_kiss2")as Texture2D;

			yield return new WaitForSeconds (0.5f);

			aCount++;
		}
		yield return null;
	}

	/// <summary>
	/// The footing ray hits on several frames in a row, so hpPoint limits the cost to one HP per
	/// 0.3 s window.
	/// </summary>
	IEnumerator HpProg(){
			if (hpPoint == false){
				hpPoint = true;
				pHp--;
				yield return new WaitForSeconds (0.3f);
				hpPoint = false;
			}
				yield return null;
	}

	/// <summary>
	/// Invoked 0.3 s after a touch hop; clearing btnRightOn lets a held touch fire again.
	/// </summary>
	void ButtonDelay(){
		btnRightOn=false;
	}


	void MovePlayer (){

		Vector3	viewPos = Camera.main.WorldToScreenPoint(transform.position);

		// Escape pauses by freezing time and showing the pause panel; nothing in this method sets
		// timeScale back.
		if(Input.GetKeyDown(KeyCode.Escape)){

			paush_main.gameObject.SetActive(true);
			audio.Stop();
			Time.timeScale = 0f;

		} 

		// Falling below the bottom of the screen (viewport y under -16 pixels) or reaching 0 HP
		// ends play.
		if(viewPos.y < -16 || pHp <=0){

			isDead =true;

			return;
		}

		if(isMobile == true){

			foreach(Touch	myTouche in Input.touches){

				// The touch hop uses btnRightOn as a lock so one touch held over several frames
				// fires once per 0.3 s.
				if(btnLeft1.HitTest(myTouche.position) &&btnRightOn == false){

					btnRightOn = true;
					moveDir.y = 10;

					Instantiate(mamed_Att,transform.position,Quaternion.identity);

					Invoke("ButtonDelay",0.3f);
				}

				if(btnRight2.HitTest(myTouche.position) && transMoveDelay==false){
					transMove =true;
				}
			}

		} else {

			if(Input.GetKeyDown("left")){

				moveDir.y = 10;
				Instantiate	(mamed_Att,transform.position,Quaternion.identity)	;

			}

			if(Input.GetKeyDown("right") && transMoveDelay==false){
				transMove = true;
			}
		}

		// Right of x 1 the player drifts left at 2 units/s, and any dash request is dropped and
		// locked until the player is back at the left edge.
		if(transform.position.x > 1){

			moveDir.x = -2f;

			if(transMove==true){

				transMove = false;
				transMoveDelay =true;
			}
		}

		// At the left edge a pending dash pushes right at twice speedSide, 40 normally or 14 while
		// slowed by a turtle; without one the player stops and the dash lock is released. Between
		// x -4.8 and 1 moveDir.x keeps its last value.
		if(transform.position.x < -4.8f){

			if(transMove == true ){
				moveDir.x = 2 * speedSide;

			}else{

				transMoveDelay = false;
				moveDir.x = 0;

			}
		
		}

		// Above y 19.5 upward speed is cut to zero so the player cannot leave the top of the play
		// area.
		if(transform.position.y > 19.5f){

			moveDir.y = 0;
		}

		moveDir.y  -= gravity	* Time.deltaTime;
		transform.Translate	(moveDir	* Time.smoothDeltaTime);
	}

	void MoveCamera () {

	}

//---------------------------------------各敵のアクション
	IEnumerator turtleSlow(){

		speedSide = 7;
		speedJump = 9;
		gravity = 30;

		yield return new WaitForSeconds(12);

		speedSide = 20;
		speedJump = 16;
		gravity = 20;
		turtlePlus.gameObject.SetActive(false);
	}

	/// <summary>
	/// At most five ticks of 1 HP each, 1.8 s apart, ending early once warpJump is set by a warp.
	/// </summary>
	IEnumerator crabDmg(){

		while(crabTime < 5 && warpJump == false){

			crabTime++;
			pHp--;
			yield return new WaitForSeconds(1.8f);
		}
		crabPlus.gameObject.SetActive(false);
	}

	void OnTriggerEnter(Collider coll) {

		// Only the first four characters of the tag are compared, so every tag that can touch the
		// player needs at least four characters, or Substring throws.
		switch(coll.transform.tag.Substring(0,4)){
			
			case "Air_":	
					AudioSource.PlayClipAtPoint(sndGift,transform.position);
					// Example: 27 HP with MaxHp 30 becomes 32 and is capped back to 30.
					pHp += 5;
					if(pHp > MaxHp){
					pHp = MaxHp;
					}
					coll.transform.SendMessage("DisplayScore",SendMessageOptions.DontRequireReceiver);

					break;
			
			
			case "BIRD":	
				
				// A bird whose z rotation is not zero is ignored, so a bird can only hurt the
				// player while upright.
				if(coll.transform.eulerAngles.z != 0){
				return;
				}		
				AudioSource.PlayClipAtPoint(sndBird,transform.position);		//バードトリガー妻ホールに対してライフ－２
				moveDir.y = speedJump * 0.4f;
				// The 2 HP cost is skipped at 1 HP, so a bird never takes the last point; at 2 HP
				// it leaves 0.
				if(pHp > 1){
						pHp -= 2;
				} 
				StartCoroutine(WarpTime());

				coll.transform.SendMessage("DropBird",SendMessageOptions.DontRequireReceiver);//ワープ処理


				break;
			case "Item":	
				AudioSource.PlayClipAtPoint(sndGift,transform.position);
				// Raises both maximum and current HP by 5, so picking this up at full health keeps
				// the bar full.
				MaxHp += 5;
				pHp += 5;
				ManEye.gameObject.SetActive(true);
				coll.transform.SendMessage("ItemDelete",SendMessageOptions.DontRequireReceiver);
				break;
						
			case "Jewe":	
				AudioSource.PlayClipAtPoint(sndGift,transform.position);
					
				moveDir.y = speedJump * 1.4f;

				jewelry.transform.renderer.material.mainTexture =Resources.Load("jewelry2")as Texture2D;
				icon_jewelry.gameObject.SetActive(true);
				pHp += 5;
				// jewelryNum 1 is needed later for the end menu to offer the Stage button instead
				// of Replay.
				jewelryNum =1;
						
				StartCoroutine(WarpTime());
				
				Destroy(coll.gameObject);

				break;
			
			case "bboc":
				pHp -= 3;
				AudioSource.PlayClipAtPoint(sndBird,transform.position);//小ほげ迷惑
				coll.transform.SendMessage("bbockaDamige",SendMessageOptions.DontRequireReceiver);
				cameraShake.TurnOn();
				// A negative speedSide means a dash started before WarpTime restores 20 would push
				// left.
				speedSide = -16;
				moveDir.y = speedJump * 1.3f;
				StartCoroutine(WarpTime());
				break;
		
			case "dacc":
				pHp -= 3;
				AudioSource.PlayClipAtPoint(sndJump,transform.position);
				coll.transform.SendMessage("bbockaDamige",SendMessageOptions.DontRequireReceiver);//ダコ看板
				StartCoroutine(FadeDacco(0f,0f,0f,0f));
				break;
			case "turt":
				pHp -= 3;
				AudioSource.PlayClipAtPoint(sndJump,transform.position);
				coll.transform.SendMessage("Damige",SendMessageOptions.DontRequireReceiver);
			
				turtlePlus.gameObject.SetActive(true);
				StartCoroutine(turtleSlow());
				break;

			case "crab":
				AudioSource.PlayClipAtPoint(sndJump,transform.position);
				coll.transform.SendMessage("Damige",SendMessageOptions.DontRequireReceiver);

				crabPlus.gameObject.SetActive(true);
				// Resetting warpJump and the counter and restarting by name gives a fresh five
				// ticks; the string form of StopCoroutine only stops coroutines started with the
				// string form, as here.
				warpJump	=	false; 
				crabTime =0;
				StopCoroutine("crabDmg");
				StartCoroutine("crabDmg");

				break;

			case "joss":
				pHp -= 5;
				speedSide = -16;
				StartCoroutine(WarpTime());
				coll.transform.SendMessage("JossDmg",SendMessageOptions.DontRequireReceiver);//先エイリアン小
				cameraShake.TurnOn();
				break;
					
			case "down":
				pHp -= 5;												//地面の敵
				cameraShake.TurnOn();
	
				// Only ground enemies switch to the skeleton texture and end play directly at 0
				// HP; other hits leave that to Update and MovePlayer.
				if(pHp <= 0){
					
					transform.renderer.material.mainTexture =Resources.Load("manJSkel_1")as Texture2D;
					MonDead = true;	//停止
					isDead =true;
				}

				break;

			case "bDMG":
				pHp -= 2;
				cameraShake.TurnOn();
				break;
		
			case "Goal":
				// PlayerGoalChake lets the goal trigger start PlayerGoal only once; it also shows
				// the Stage Clear label during the 2.1 s wait.
				if(PlayerGoalChake==false){
				PlayerGoalChake	= true;
				StartCoroutine("PlayerGoal");
					}
				break;
		
		}
	}

	/// <summary>
	/// Draws the friend list in a scroll view with a fixed content height of four half-screens;
	/// each friend takes hightCnt/15 plus hightCnt/7 of height, and each list entry must be a
	/// dictionary with user id, name and int score.
	/// </summary>
	void DisplayFbFriend(){
				//Facebook friendの表示
				Rect window1 =new Rect(widthCnt * 0.2f,hightCnt * 0.25f,widthCnt * 1.7f ,hightCnt * 1.1f);
				GUI.Window(0,window1,WindowFunc,"Facebook Friends");
				
				Rect friendsRect1 =new Rect(widthCnt * 0.2f,hightCnt * 0.47f,widthCnt * 1.7f,hightCnt * 0.9f);//出力場所
				Rect contentsRect1 =new Rect(0,0,widthCnt * 1.4f,hightCnt * 4);//ここに実際に出力
				
				scrollPosition = GUI.BeginScrollView(friendsRect1,scrollPosition,contentsRect1);//一定場所のみ表示
				
				float hei =0;
				List<object> fbList = Game.FBManager.GetFriendList();		//相手のデータ全て取得
				for(int num =0;num<fbList.Count;num++){
					Dictionary<string,object> friendData=(Dictionary<string,object>)fbList[num];
					string fbId	=	(string)friendData[Game.FBMKey.userId.ToString()];
					string fbFriendName	=	(string)friendData[Game.FBMKey.name.ToString()];
					int	fbScore		=	(int)friendData[Game.FBMKey.score.ToString()];
					Texture photo	=	Game.FBManager.GetFriendImage(fbId);
					GUI.DrawTexture(new Rect(widthCnt / 9,hei,widthCnt/3,hightCnt/6),photo);
					GUI.Label(new Rect(widthCnt/2,hei,widthCnt,110),num+".  "+fbFriendName);
					hei	+=	hightCnt /15;
					GUI.Label(new Rect(widthCnt/2,hei,widthCnt,110),"Score: " +fbScore);
					hei	+=	hightCnt/7;
				}
				
				int	fbCount = 0;
				
				if(Game.FBManager.friends !=null){
					fbCount = Game.FBManager.friends.Count;}
				
				GUI.Label(new Rect(widthCnt / 8,hei,widthCnt,110),"Friends = " +fbCount);
				

				string FBID = null;
				if ((Game.FBManager.instance != null) && (Game.FBManager.instance.photoOfMe != null)) {
					FBID = Game.FBManager.instance.photoOfMe.name;
				}

				GUI.EndScrollView();//一定場所終了
		
	}

	void WindowFunc(int winID){
	}//ウインドウFacebook end?フレンズ

	/// <summary>
	/// Draws the score label and HP bar every GUI pass, and the end menu only after death once
	/// EndMenuTime has set endMenuOn.
	/// </summary>
	void OnGUI () {
	
		GUI.skin = skin;
		string atkMeter ="<size=  160 ><color='white'>##</color></size>";
		atkMeter= atkMeter.Replace("##" , "T:" + saveMeter);
		GUI.Label(new Rect(5,1,widthCnt,hightCnt * 0.5f),atkMeter);



		// Clamping here trims any HP above MaxHp that pickups added since the last GUI pass.
		if(MaxHp < pHp){
			pHp = MaxHp;
		}

		if(pHp > 0){
			// Width is barHp * pHp / MaxHp; with a 1000-pixel-wide screen, 15 of 30 HP gives a
			// 150-pixel bar.
			GUI.Box(new Rect(scWidth * 0.3f,hightCnt *1.80f,barHp/((float)MaxHp/(float)pHp),hightCnt * 0.1f), pHp + "");
		}

		if (PlayerGoalChake == true && isDead == false) {
			string clearTitle ="<size=  140 ><color='white'>Stage Clear</color></size>";
			GUI.Label(new Rect(widthCnt * 0.3f,hightCnt * 0.3f,widthCnt * 2,hightCnt * 0.5f),clearTitle);
		}

//-------------------------終了以下はisDead==true以降に関する処理

		if(isDead == false){return;}	//生存中は下記以降は処理されないが黒板安穏isDeadで止めている
		if(endMenuOn == true){

			Screen.showCursor = true;

			// Comparing the clip switches to the game-over sound once and plays it without
			// looping, instead of restarting it every GUI pass.
			if(audio.clip != sndOver){	//死んだら消滅時音が鳴る
				audio.clip 		= sndOver;
				audio.loop		= false;
				audio.Play();
			}
		
			// Any horizontal axis input reloads the stage, doing the same as the Replay button.
			float getAxis	= Input.GetAxis("Horizontal");		//iphoneだけ場合バツを押して進む

				if( getAxis != 0){
					
					Application.LoadLevel("Stage_3"); //resetを押したものとして処理
				}

				if (GUI.Button (new Rect(widthCnt * 0.2f, hightCnt * 1.6f, widthCnt * 0.65f, hightCnt * 0.12f),"Quit")) {

						Application.Quit();
				
				} 

			// Stage select is offered here only after a clear (PlayerGoal sets mamedWget) with the
			// jewel collected. Otherwise Replay is shown.
			if(stageClear == true && jewelryNum >=1 && mamedWget==true){			//ダコVSダコ勝利と記念取得済み
								if (GUI.Button (new Rect(widthCnt * 1.2f, hightCnt * 1.6f , widthCnt * 0.65f , hightCnt * 0.12f), "Stage")) {
									Admob.SendMessage("BannerOff",SendMessageOptions.DontRequireReceiver);
									Admob.gameObject.SetActive(false);

									Application.LoadLevel("StageSelect");		
						}
					}else{						

						if (GUI.Button (new Rect(widthCnt * 1.2f, hightCnt * 1.6f , widthCnt * 0.65f , hightCnt * 0.12f), "Replay")) {

									Admob.SendMessage("BannerOff",SendMessageOptions.DontRequireReceiver);
									Admob.gameObject.SetActive(false);

									Application.LoadLevel("Stage_3");
							
						}

					}

			// Without a Facebook login the menu shows the saved top score and maxY as the score,
			// plus login and stage select buttons.
			if(FB.IsLoggedIn == false){
				
				string atkMeter1 ="<size=  160 ><color='white'>##</color></size>";
				atkMeter1= atkMeter1.Replace("##" , "Top: " + saveMeter);

				string point =	"<size=  160 ><color='white'>##</color></size>";
				point =	point.Replace("##","Sco: " + (int)maxY);

				GUI.Label(new Rect(widthCnt * 0.6f,hightCnt* 0.65f,widthCnt * 2,hightCnt),atkMeter1);
				GUI.Label(new Rect(widthCnt * 0.6f,hightCnt* 0.85f,widthCnt * 2,hightCnt),point);
				

			
				if(GUI.Button(new Rect(widthCnt * 0.2f,hightCnt * 1.4f,widthCnt * 0.65f,hightCnt * 0.12f),"Facebook")){

						Game.FBManager.FBRequestLogin();
				} 

				if(GUI.Button(new Rect(widthCnt * 1.2f,hightCnt * 1.4f,widthCnt * 0.65f,hightCnt * 0.12f),"Stage")){
					Admob.SendMessage("BannerOff",SendMessageOptions.DontRequireReceiver);
					Admob.gameObject.SetActive(false);
					Application.LoadLevel("StageSelect");	
				}


			}



			// When logged in the friend list, logout and feed buttons are drawn, and the score is
			// sent on every GUI pass while the end menu is up.
			if(FB.IsLoggedIn == true){
				
				DisplayFbFriend();
				
				if(GUI.Button(new Rect(widthCnt * 0.2f,hightCnt * 1.4f,widthCnt * 0.65f ,150),"LogOut")){
						Game.FBManager.FBLogout();
				}
					
				if(GUI.Button(new Rect(widthCnt * 1.2f,hightCnt * 1.4f,widthCnt * 0.65f ,150),"feed")){
					string Base = "I just SeaEscape " + saveMeter + "  Score Can you beat it ?";	//gameover meter score result
						FB.Feed(string.Empty,
						        "http://apps.facebook.com/SeaEscape/?challenge_brog=" + (FB.IsLoggedIn?FB.UserId:"guest"),
						        "Checkout my Sea Escape",
						        Base,
						        string.Empty,
						        null,
						        string.Empty,
						        string.Empty,string.Empty, string.Empty, null, null);
				}

					Game.FBManager.SendScoreToFacebook(saveMeter);

			}
		}

	}
}
