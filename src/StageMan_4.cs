/*
 * Runs one vertical jumping stage in which the object carrying this script is the player: it
 * bounces off objects tagged FootingBar, is steered by two on-screen buttons or the Horizontal
 * axis, and is followed by the main camera. Awake reads saved progress from PlayerPrefs, lays out
 * a grid of branch copies and starts the countdown, and Start then scatters the stage's hidden
 * panels and begins spawning birds and gifts. Update drives jumping, movement and the camera each
 * frame until isDead or stageClear is set. OnTriggerEnter changes pHp, gTimer and speeds according
 * to the first four characters of the touched object's tag. Collecting every panel leads to
 * PlayerGoal; a timeout, a down hit or a landing at zero hp ends the run, and OnGUI draws the end
 * menu two seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StageMan_4: MonoBehaviour 
{
 	/// <summary>
 	/// Static, so other scripts share it; Awake overwrites it from the saved HightStage key, with 0
 	/// as the default.
 	/// </summary>
 	public static int HightStage = 1 ;
 	/// <summary>
 	/// Awake loads this from PlayerPrefs, and a missing key yields 0. It indexes gameTimer and
 	/// octoTotal, so it must stay within 0 to 14. It also builds the St2_Mamed save key and the
 	/// KissAni texture names.
 	/// </summary>
 	public static int currentStage = 1 ;

 	public  GUISkin skin ;
	public Transform branch ;
	public Transform gift ;
	public Transform jumpAir ;
	public Transform bird ;
	public Transform downMonster ;
	public Transform FacebookManager ;
	public Transform InteractiveConsole ;
	public Transform Admob ;
	public Transform FacebookFriend ;
	public Transform ManEye ;
	public Transform Scan_panel ;
	public Transform icon_octoPane ;
	public GameObject icon_girl ;
	public Transform paush_main ;
	public GameObject dacco6 ;
	public GameObject dacco5 ;
	public GameObject dacco4 ;
	public GameObject dacco3 ;
	public GameObject dacco2 ;
	public GameObject dacco1 ;
	public GameObject daccoGirl ;
	/// <summary>
	/// Set in Start for stage 7 and up; when set, taking the last panel shows octoGirl instead of
	/// starting PlayerGoal.
	/// </summary>
	private bool daccoGirlmaker ;

	public Transform title ;
	public Transform pushStart ;
	public Transform coconut ;

	public AudioClip sndJump;
	public AudioClip sndGift ;
	public AudioClip sndBird ;
	public AudioClip sndStage ;
	public AudioClip sndOver ;
	public AudioClip sndOk ;
	public AudioClip sndGood ;
	public AudioClip sndCatch;
 
 	public CameraShake cameraShake ;

	private Transform FbFriend ;
	public Transform Mon_bbocka ;
	public Transform Mon_Joss ;
	public Transform Mon_turtle ;
	public Transform crabPlus ;
	public Transform turtlePlus ;
	private Vector2 scrollPosition ;
	public GameObject octoGirl ;
	private Vector3 octoGirlPos ;
	private Vector3 jumpPosition ;
	/// <summary>
	/// Full width of the hp bar in pixels, 30% of the screen width; OnGUI scales it by pHp / MaxHp.
	/// </summary>
	private float barHp ;
	/// <summary>
	/// Panels still to collect; each Jewe trigger lowers it by one, and DiconCheck reacts to the
	/// new count.
	/// </summary>
	private int octoPaneNum ;
	/// <summary>
	/// These base values are restored by name in WarpTime and turtleSlow, so a change here must be
	/// matched there.
	/// </summary>
	private int speedSide = 12 ;
	private int speedJump =16 ;
	private int gravity = 25 ;
	private Vector3 moveDir = Vector3.zero ;
	/// <summary>
	/// MaxHp grows by 5 per Item pickup; OnGUI clamps pHp down to MaxHp every pass.
	/// </summary>
	private int MaxHp = 30 ;
	private int pHp = 24 ;
	private int saveMeter ;
	public Sys_FadeControl fader ;
	private float maxY ;
	private float maxX ;
	/// <summary>
	/// Lock for HpProg, so a bounce costs at most one hp per 0.3 seconds.
	/// </summary>
	private bool hpPoint ;
	private bool isDead ;
	/// <summary>
	/// Makes sure EndMenuTime is scheduled only once after death.
	/// </summary>
	private bool isSendScore ;

	/// <summary>
	/// warp blocks JumpPlayer while WarpTime runs; warpJump stops the crabDmg loop and stays set
	/// until the next crab hit.
	/// </summary>
	private bool warp ;
	private bool warpJump ;
	/// <summary>
	/// When set, Update sinks and spins the player, even after death.
	/// </summary>
	private bool MonDead ;

	private int crabTime ; 
	/// <summary>
	/// Set on reaching the goal; it stops TimerStart from killing the player and shows the Stage
	/// Clear label.
	/// </summary>
	private bool PlayerGoalChake ;
	private bool stageClear ;
	private bool endMenuOn ;

	public GUITexture btnLeft1 ;
	public GUITexture btnRight1 ;
	public GUITexture btnLeft2 ;
	public GUITexture btnRight2 ;

	/// <summary>
	/// Seconds allowed per stage, indexed by currentStage; stage 3, for example, starts with 160.
	/// </summary>
	private int[] gameTimer = {0,120,140,160,180,200,220,250,270,300,320,340,360,250,250};
	/// <summary>
	/// Number of hidden panels per stage, indexed by currentStage like gameTimer: 1 to 6, twice,
	/// then 1 and 2 for stages 13 and 14.
	/// </summary>
	private int[] octoTotal = {0, 1, 2 ,3 ,4, 5, 6, 1, 2 ,3 ,4 , 5,  6, 1, 2};
	private int gTimer = 10 ;
	private bool isMobile ;
	private int scWidth ;
	private  float widthCnt ;
	private  float hightCnt ;
	
	public GUITexture Fbicon ;
	public List <object> Fblist;

	/// <summary>
	/// Minimap rectangle in screen pixels (mx, my, mw, mh), its centre (cx, cy) and the
	/// pixels-per-world-unit scales (psx, psh).
	/// </summary>
	private float mx ;
	private float my ;
	private float mw ;
	private float mh ;
	private Rect mapRect ;
	private float cx ;
	private float cy ;
	private float psx ;
	private float psh ;


	void Awake () 
	{
		// The screen is locked to portrait and kept awake for the whole stage.
		Screen.orientation = ScreenOrientation.Portrait ;
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep ;
		// The ad banner stays hidden during play; EndMenuTime turns it back on.
		Admob.gameObject.SetActive (false);
		Admob.SendMessage ("BannerOff", SendMessageOptions.DontRequireReceiver);
  		Screen.showCursor = false ;
 		barHp = Screen.width * 0.3f;

 		// Only Android and iPhone count as mobile; every other platform steers with the Horizontal
 		// axis in MovePlayer.
 		if (Application.platform == RuntimePlatform.Android ||
 		    Application.platform == RuntimePlatform.IPhonePlayer )
 		{
 			isMobile = true ;
 		}
		
		widthCnt = Screen.width * 0.5f;
 		hightCnt = Screen.height * 0.5f;
 		scWidth = Screen.width ;


		// Only btnLeft1 and btnRight2 are enabled and sized here. Each becomes a square 60% of the
		// screen width, so a 1080-pixel-wide screen gives 648 pixels.
		btnLeft1.enabled = isMobile ; 
		btnRight2.enabled = isMobile ; 
		float iconSize = Screen.width * 0.6f;
		btnLeft1.guiTexture.pixelInset = new Rect ( 0, 0, iconSize,iconSize ) ; 
		btnRight2.guiTexture.pixelInset = new Rect ( 0, 0, iconSize,iconSize ) ; 

		// The fader is created here, so StageMaker in Start already finds it.
		fader =this.gameObject.AddComponent<Sys_FadeControl>();	

		HightStage = PlayerPrefs.GetInt ("HightStage",0);
		// With no saved stage this reads 0, and gameTimer[0] is 0, so TimerStart ends the run
		// after its first second.
		currentStage = PlayerPrefs.GetInt ("currentStage");
		saveMeter = PlayerPrefs.GetInt( "HighScore" , 0) ;
	    
		InteractiveConsole.gameObject.SetActive (false);
		Mon_Joss.gameObject.SetActive (false);
		ManEye.gameObject.SetActive (false);
		crabPlus.gameObject.SetActive (false);
		turtlePlus.gameObject.SetActive (false);
 
  
		// Lays out 41 by 41 = 1681 branch copies: x runs from -140 to 140 in steps of 7, and y
		// from 120 down to -120 in steps of 6.
		Vector3 branchStat = new Vector3 (-140,120,0);
		for( int y = 0; y< 41;y++)
		{
			for(int x =0; x< 41;x++)
			{
				
				Instantiate(branch, branchStat,Quaternion.identity);
				branchStat.x += 7;	
			}
			branchStat.x = -140;
			branchStat.y -= 6;
		}
		// On a 1080 by 1920 screen this gives mx 324, my 192, mw 432, mh 384, a centre of (540,
		// 192), psx 1.35 and psh about 1.13.
		mx = Screen.width * 0.3f ;
		my = Screen.height * 0.1f ;
		mw = Screen.width * 0.4f ;
		mh = Screen.height * 0.2f ;

		cx = mx + (mw * 0.5f);
		cy = mh * 0.5f ;
		psx = mw / 320 ;
		psh = mh / 340 ;

		gTimer  = gameTimer[currentStage]; 
 
		// A saved StageGirl6 value of 1 or more adds the girl icon one second in.
		int grilNumber = PlayerPrefs.GetInt("StageGirl6", 0);

		if( grilNumber >=  1 )
		{	
		StartCoroutine("GirlIconMaker");	
		}
		StartCoroutine("TimerStart");
	}


	void Start () 
	{
		// Requires an object named Sky that carries a CameraShake; the hit handlers call it.
		cameraShake = GameObject.Find ("Sky").GetComponent<CameraShake> () ;

		StageMaker ()	;

		// Twelve random swaps, which may swap a slot with itself, leave ranSearch a permutation of
		// the region numbers 1 to 8.
		int[] ranSearch = { 1, 2 , 3, 4 , 5 , 6 , 7 , 8 };
		Vector3 octoPos = new Vector3(0,0,0);
		{
			int tmp ;
			for( int x = 1; x <= 12; x++) 
			{
				int a = Random.Range(0, 8);
				int b = Random.Range(0, 8);
				tmp = ranSearch[a] ;
 				ranSearch[a] = ranSearch[b];
 				ranSearch[b] = tmp;
			}
		}
	 
		
		octoPaneNum = octoTotal[currentStage] ;
		// Reads ranSearch from index octoPaneNum down to 1, so the panels land in distinct
		// regions. Stage 3, for example, uses indices 3, 2 and 1.
		for( int x = octoPaneNum  ; x >0 ; x-- )
		{
			int rnd = ranSearch[x];  	
			// Regions 1 to 3 form the top row, 4 and 5 the left and right middle, and 6 to 8 the
			// bottom row around the origin. Each panel sits at z 0.4.
			switch (rnd) 
			{
				case 1 : 
					octoPos = new Vector3(Random.Range(-120, -60), Random.Range( 100 ,60) , 0.4f) ;
				break ;		
      			
      			case 2 :  
					octoPos = new Vector3(Random.Range(-30, 30), Random.Range( 100 ,60), 0.4f) ;
				break ;		
      			 
			case 3 : 
					octoPos = new Vector3(Random.Range( 60, 120), Random.Range(100 ,60), 0.4f) ;
				break ;		
      			 
      			 case 4 :  
					octoPos = new Vector3(Random.Range(-120, -80), Random.Range( 30 ,-30), 0.4f) ;
				break ;		
      			 
			case 5 : 
					octoPos = new Vector3(Random.Range( 80, 120), Random.Range( 30 ,-30), 0.4f) ;
				break ;		
      			 
      			 case 6 :  
					octoPos = new Vector3(Random.Range(-120, -60), Random.Range( -100 ,-60), 0.4f) ;
				break ;		
      			 
			case 7 : 
					octoPos = new Vector3(Random.Range( -30, 30), Random.Range( -100 ,-60), 0.4f) ;
				break ;		

			case 8 : 
					octoPos = new Vector3(Random.Range( 60, 120), Random.Range( -100 ,-60), 0.4f) ;
				break ;		
	 
			}
			
			
		Instantiate( Scan_panel, octoPos, Quaternion.identity) ;
			
		}
		// From stage 7 on, the girl icon is shown, and clearing every panel reveals octoGirl
		// instead of ending the stage.
		if( currentStage >= 7 )
		{
			daccoGirl.gameObject.SetActive (true);
			daccoGirlmaker = true ;
		}
 
		// Hides the icons for panels this stage does not have; with zero panels it goes straight
		// to the goal path.
		DiconCheck ()	;	
	}

	private void DiconCheck()
	{
		// Icon daccoN stays visible only while at least N panels remain, so 3 left hides dacco4 to
		// dacco6. At zero the stage either ends or shows octoGirl.
		if( octoPaneNum <= 5 )
		{ 
			dacco6.gameObject.SetActive (false);
		}
		if( octoPaneNum <= 4 )
		{ 
			dacco5.gameObject.SetActive (false);
		}
		if( octoPaneNum <= 3 )
		{ 
			dacco4.gameObject.SetActive (false);
		}
		if( octoPaneNum <= 2 )
		{ 
			dacco3.gameObject.SetActive (false);
		}
		if( octoPaneNum <= 1 )
		{ 
			dacco2.gameObject.SetActive (false);
		}
		if( octoPaneNum <= 0 )
		{ 
			dacco1.gameObject.SetActive (false);
			if( !daccoGirlmaker )
			{
			StartCoroutine("PlayerGoal");
			}
			else
			{	
			octoGirl.gameObject.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Starts PlayerGoal by name; unlike the Goal trigger, it does not check PlayerGoalChake first.
	/// </summary>
	private void daccoGirlCheck()
	{
		StartCoroutine("PlayerGoal");
	}

	/// <summary>
	/// Fades in from opaque black and starts the bird and gift spawner.
	/// </summary>
	private void StageMaker() 
	{
		FadeBlack (0, 0 ,0, 1);
		StartCoroutine("CoroutineStart");
	}

 	/// <summary>
 	/// The four arguments go to Color in order as red, green, blue and alpha; the fade runs over 2
 	/// seconds toward transparent black.
 	/// </summary>
 	private void FadeBlack(float rad, float bul, float gre, float alp   )
	{
 		fader.fade(2f,new Color(rad, bul,gre,alp), new Color(0, 0, 0, 0)); 
	}

 	/// <summary>
 	/// Fades to opaque black over 1 second, waits 1.2 seconds, then fades back in through
 	/// FadeBlack; the dacc hit uses it.
 	/// </summary>
 	IEnumerator FadeDacco(float rad, float bul, float gre, float alp   )
	{
 		fader.fade(1f,new Color(rad, bul,gre,alp), new Color(0, 0, 0, 1)); 
 		yield return new WaitForSeconds (1.2f);
 		FadeBlack(0, 0 ,0, 1);
	}


	/// <summary>
	/// After one second, places the icon at a random x and y from -100 to 99 and z 0.45, then
	/// passes 6 and 1 to GirliconChick.
	/// </summary>
	IEnumerator GirlIconMaker()
	{	
		yield return new WaitForSeconds (1f);
		icon_girl.gameObject.SetActive(true);
		Vector3 iconPos = new Vector3(Random.Range(-100, 100), Random.Range( -100 ,100) , 0.45f);
		icon_girl.transform.position = iconPos ;
		icon_girl.gameObject.GetComponent<Icon_Girl>().GirliconChick(6,1);
	}

 	/// <summary>
 	/// Every 0.5 to 1.2 seconds until death, spawns an object near the player: y is offset by -6 to
 	/// 19, and a coin flip picks the side for x. 40% of spawns are birds and the rest are gifts.
 	/// </summary>
 	IEnumerator CoroutineStart()
	{
		while (!isDead) 
		{	
		float sTime = Random.Range( 0.5f, 1.2f ) ;	 
		yield return new WaitForSeconds(sTime);
		Vector3 pos = transform.position ;
		
		bool topXan = Random.Range(0, 2) == 0 ? true : false ;
		pos.y += Random.Range( -6, 20 );
		if (topXan) {
			pos.x += Random.Range( 7, 15 );
			} else {
			pos.x += Random.Range( -7, -15 );
		}
		if( Random.Range(0,100) < 40 )
		{
			Instantiate( bird, pos, Quaternion.identity) ;
		}
		else
		{
		Instantiate( gift, pos, Quaternion.identity) ;	
		}
		
		}  
		yield return null ;
	}

	/// <summary>
	/// The four jumpAir bursts are spaced 0.1 seconds apart. When they finish, jumping is allowed
	/// again and speedSide returns to 12, which ends any -18 knockback value.
	/// </summary>
	IEnumerator WarpTime()
	{
		warp = true ; 
		warpJump = true ;
		
		Instantiate(jumpAir, transform.position, Quaternion.identity);
		yield return new WaitForSeconds(0.1f); 
 		Instantiate(jumpAir, transform.position, Quaternion.identity);
		yield return new WaitForSeconds(0.1f); 
 		Instantiate(jumpAir, transform.position, Quaternion.identity);
		yield return new WaitForSeconds(0.1f); 
  		Instantiate(jumpAir, transform.position, Quaternion.identity);
	 	warp = false ;
	 	speedSide = 12	;
	 	yield return null ;
	}

	/// <summary>
	/// Every 50 seconds until death, spawns downMonster 9 units left of and below the player.
	/// </summary>
	IEnumerator DownMonMaker()
	{
		while( !isDead )
		{
			yield return new WaitForSeconds(50); 
			float xPos = transform.position.x-9;
			float yPos = transform.position.y-9;
			Instantiate(downMonster, new Vector3( xPos, yPos ,0), Quaternion.identity);
		}
 	}
 
 	/// <summary>
 	/// Invoked 2 seconds after death: hides the move buttons, lets OnGUI draw the end menu and
 	/// shows the banner.
 	/// </summary>
 	private void EndMenuTime()
	{	
		btnLeft1.enabled = false ; 
		btnRight2.enabled = false ; 
 		
		endMenuOn = true ;
  		Admob.gameObject.SetActive (true);
		Admob.SendMessage ("BannerOn", SendMessageOptions.DontRequireReceiver);
 	}

 
	void Update()
	{
		// This runs before the isDead check, so a dead player keeps sinking and rotating one
		// degree per frame behind the menu.
		if (MonDead) 
		{
			transform.Translate(Vector3.down * Time.smoothDeltaTime * 0.5f, Space.World);
			transform.Rotate(0 , 0 , 1);
		}
		if( isDead )
		{	
			if( !isSendScore )
			{
			isSendScore = true ;
			
 			Invoke("EndMenuTime", 2.0f ) ;
			}
			 
			return ;
		}


		// After a clear the player is frozen, while OnGUI still runs.
		if (stageClear )
		{
		return ;
		}	 	
		
		// The jump sets the vertical speed before MovePlayer integrates it, and the camera then
		// follows the new position.
		JumpPlayer () ;
		MovePlayer();  	
		MoveCamera();	
	}

	private void JumpPlayer()
	{
		RaycastHit hit;
 		// A ray of 0.9 units straight down must hit a FootingBar-tagged object, and no warp may be
 		// running.
 		if( !warp && !isDead && Physics.Raycast(this.transform.position, Vector3.down , out hit, 0.9f) && hit.transform.tag == "FootingBar")
		{
 			moveDir.y = speedJump ;
 			AudioSource.PlayClipAtPoint ( sndJump, transform.position ) ; 
 			jumpPosition = hit.transform.position ;
   			// StartCoroutine runs HpProg up to its first yield, so the check below already sees
   			// the lost point: a bounce at pHp 1 leaves 0 and kills the player.
   			StartCoroutine("HpProg");
   			
 			if(pHp <= 0)
			{ 
 			isDead = true ;
 			}
 			 
 			hit.transform.SendMessage("JumppingDead",SendMessageOptions.DontRequireReceiver);
		}
		 
	}
	
	/// <summary>
	/// Hides the monsters and plays a sound, then half a second later freezes play. It only raises
	/// the stage's St2_Mamed value to 4 (for example St2_Mamed5) and sets isDead so the end menu
	/// follows.
	/// </summary>
	IEnumerator PlayerGoal()
	{
		PlayerGoalChake = true ;
		Mon_bbocka.gameObject.SetActive (false);
		Mon_Joss.gameObject.SetActive (false);
		Mon_turtle.gameObject.SetActive (false);
   		AudioSource.PlayClipAtPoint ( sndOk, transform.position ) ; 
		yield return new WaitForSeconds(0.5f);
		stageClear = true ;
		ManEye.gameObject.SetActive (false);
		int stNum = PlayerPrefs.GetInt ("St2_Mamed" + currentStage, 0);
		if (stNum < 4) 
		{
			PlayerPrefs.SetInt ("St2_Mamed" + currentStage, 4);
		}
		AudioSource.PlayClipAtPoint ( sndGood, transform.position ) ; 
 		isDead = true ;
		yield return null ;
	 	
 	}
 
	/// <summary>
	/// Alternates the two textures named from currentStage, such as 3_kiss1 and 3_kiss2, six times
	/// at 0.5 seconds each, 6 seconds in total.
	/// </summary>
	IEnumerator KissAni()
	{
		int x = 0 ;
		while (x < 6 ) 
		{
 		renderer.material.mainTexture = Resources.Load (currentStage +"_kiss1" ) as Texture2D;
 		yield return new WaitForSeconds(0.5f);
 		renderer.material.mainTexture = Resources.Load (currentStage +"_kiss2" ) as Texture2D;
		yield return new WaitForSeconds(0.5f);
 		x += 1 ;
		}
		yield return null ;
	}
	
	IEnumerator HpProg()
	{ 
		if ( !hpPoint )
		{
		hpPoint = true;
		pHp -= 1 ;
 		yield return new WaitForSeconds(0.3f);
		hpPoint = false;
		}
	 	yield return null ;
	 	

	}
	 

	private void MovePlayer()
	{
		Vector3 mp = Camera.main.WorldToScreenPoint (transform.position);
 		// Resetting x each frame means horizontal motion stops as soon as input stops.
 		moveDir.x = 0 ;
 		
 		// Escape shows the pause panel and sets timeScale to 0, which also holds every
 		// WaitForSeconds coroutine here.
 		if (Input.GetKeyDown (KeyCode.Escape))
 		{
 		paush_main.gameObject.SetActive(true);
 		audio.Stop ();
 		Time.timeScale = 0f ;
 		}

  		if (isMobile) 
 		{
 			foreach( Touch touch in Input.touches)
   			{
			// A button moves the player only while its screen x lies between 5% and 95% of the
			// width. With both buttons touched, the right one wins because it is tested second.
			if( btnLeft1.HitTest( touch.position )&& mp.x > scWidth * 0.05f ) 
			{
				moveDir.x = -speedSide;
 			} 
			if( btnRight2.HitTest( touch.position )&& mp.x < scWidth * 0.95f )
			{
				moveDir.x = speedSide;
			}
			}
		}
		else //pc
		{
			// The axis value scales speedSide directly; ud is true at the test, so the first
			// branch sets moveDir.x.
			float x = Input.GetAxis("Horizontal") ;
			if (x < 0 || x > 0)
			{
				bool ud = true ;
				if (ud) 
				{
					moveDir.x = x * speedSide ;
					ud = false ;
				}
				else
				{
 					moveDir.y = x * speedSide ;
					ud = true ;
				}
			}
		}
		// Vertical speed drops by gravity per second: a 16-unit bounce with gravity 25 rises for
		// 0.64 seconds. Translate uses the object's local axes.
		moveDir.y -= gravity * Time.deltaTime ;
		transform.Translate(moveDir * Time.smoothDeltaTime ) ;

		// Frame 2 shows while rising and frame 1 while falling. Above 4 hp the manJump set is
		// used, and from 1 to 4 hp the manAnd set.
		int a = 2 ;
		if( moveDir.y < 0 )
		{
			a = 1 ;
		}
		if( pHp  > 4)
		{
 		renderer.material.mainTexture = Resources.Load ("manJump_" + a ) as Texture2D;
		}
		else if( pHp > 0 )
		{
 		renderer.material.mainTexture = Resources.Load ("manAnd_" + a ) as Texture2D;
		}
		else if( !MonDead)
		{
		// At zero hp or less this runs once: the collider is removed and MonDead starts the
		// sinking animation.
		renderer.material.mainTexture = Resources.Load ("manEnd" ) as Texture2D;
		Destroy (collider);
		MonDead = true;
		}
	}

	private void MoveCamera()
	{	
		// maxY only rises with the player, except when the player falls below the last bounce
		// point; then the camera drops to 6 above the player.
		if (transform.position.y > maxY) {
			maxY = transform.position.y;
		}
		if( transform.position.y < jumpPosition.y) 
		{
		maxY = transform.position.y + 6;
		}
 		maxX = transform.position.x; 
 		Camera.main.transform.position = new Vector3( maxX, maxY,-10);
	}

	IEnumerator turtleSlow()
	{
 		// Slows the player for 5 seconds. A second turtle hit starts another coroutine, and the
 		// first one still restores the speeds at its own 5-second mark.
 		speedSide = 8;
		speedJump = 14;
		gravity = 28;
		yield return new WaitForSeconds(5.0f);
		
		speedSide = 12;
		speedJump = 16;
		gravity = 25;
		turtlePlus.gameObject.SetActive (false);
	}
	IEnumerator crabDmg()
	{
		// Drains one hp every 1.8 seconds, at most 7 times, and stops early if WarpTime sets
		// warpJump.
		while( crabTime < 7  && !warpJump)
		{
 	 	crabTime += 1;
 		pHp -= 1;
		yield return new WaitForSeconds(1.8f);
	 	}
 		crabPlus.gameObject.SetActive (false);
	}
	IEnumerator TimerStart()
	{
		// Counts down once a second. At zero or below, unless the goal was reached, the player
		// dies; the loop ends once gTimer reaches -1.
		while( gTimer > -1    )
		{
		yield return new WaitForSeconds(1);
 		gTimer -= 1;
 		if( gTimer <= 0 && !PlayerGoalChake )
		{
		 renderer.material.mainTexture = Resources.Load ("manEnd" ) as Texture2D;
 		 pHp = 0;
		 MonDead = true;
		 isDead = true;
 		}  
 		}
	}

	void OnTriggerEnter( Collider coll )
	{  
 		// Every tag that can touch the player needs at least four characters, or Substring throws.
 		switch( coll.transform.tag.Substring(0,4) )
		{
		case "Air_" : AudioSource.PlayClipAtPoint ( sndGift, transform.position ) ;  	
					  // Adds 7 hp, capped at MaxHp, so 26 of 30 becomes 30, and adds 2 seconds.
					  pHp += 7 ;
					  gTimer += 2 ;   
					  if(pHp > MaxHp )
					{
					pHp = MaxHp;
					} 
					  coll.transform.SendMessage("DisplayScore"
					  				, SendMessageOptions.DontRequireReceiver);
			break ;
		// Only an unrotated bird counts; it launches the player at twice speedJump and costs one
		// hp unless only one is left.
		case "BIRD" : if (coll.transform.eulerAngles.z != 0)
						{ break ; } 
					 
 					  AudioSource.PlayClipAtPoint ( sndBird, transform.position ) ;
 					 
 					  moveDir.y = speedJump * 2 ;
					  jumpPosition = coll.transform.position ;
					  if( pHp > 1 )
					  {
					  pHp -= 1 ;	
					  
					  }
					  
					 
					  StartCoroutine( WarpTime() ); 					 
 					  coll.transform.SendMessage("DropBird"
					  				, SendMessageOptions.DontRequireReceiver);
			break ;	
		case "bDMG" :	
		 			 pHp -= 4 ;
					 // During WarpTime's 0.3 seconds, speedSide is -18, so left and right input
					 // move the player the opposite way and faster.
					 speedSide = -18	;
  					 cameraShake.TurnOn ();
					 StartCoroutine( WarpTime() ); 					  

					  
			break ;			
			
 		// No cap is applied here, but OnGUI clamps pHp to MaxHp.
 		case "IcGi" :
 					AudioSource.PlayClipAtPoint ( sndBird, transform.position ) ;
					pHp += 8 ;
					gTimer += 10 ;
					
			break ;
 		case "Item" : AudioSource.PlayClipAtPoint ( sndGift, transform.position ) ;  	
					 MaxHp += 5 ;
					 pHp += 5 ;
					 ManEye.gameObject.SetActive (true);
					 coll.transform.SendMessage("ItemDelete"
					  				, SendMessageOptions.DontRequireReceiver);
			break ;
		case "Jewe" : AudioSource.PlayClipAtPoint ( sndCatch, transform.position ) ;  
					  pHp += 7 ;
					  // A collected panel gives 7 hp, and DiconCheck may then finish the stage.
					  octoPaneNum -= 1 ;
				      DiconCheck ();  	
			break ;
		// Costs 4 hp, shakes the camera and launches the player at 1.5 times speedJump, 24 by
		// default.
		case "bboc" : pHp -= 4 ;
			AudioSource.PlayClipAtPoint ( sndBird, transform.position ) ; 
					  coll.transform.SendMessage("bbockaDamige"
					  				, SendMessageOptions.DontRequireReceiver);
					jumpPosition = coll.transform.position ;
 					  cameraShake.TurnOn ();
					  speedSide = -18;
					  moveDir.y = speedJump * 1.5f;
					 StartCoroutine( WarpTime() ); 
			break ;
		case "dacc" : pHp -= 1 ;
			AudioSource.PlayClipAtPoint ( sndJump , transform.position ) ; 
					  coll.transform.SendMessage("bbockaDamige"
					  				, SendMessageOptions.DontRequireReceiver);
					 // A transparent start colour makes the screen fade to black and back.
					 StartCoroutine(FadeDacco(0, 0, 0, 0));
			 
			break ;			
		case "turt" : pHp -= 1 ;
 			AudioSource.PlayClipAtPoint ( sndJump , transform.position ) ; 
					  coll.transform.SendMessage("Damige"
					  				, SendMessageOptions.DontRequireReceiver);
					 turtlePlus.gameObject.SetActive (true);
					 StartCoroutine(turtleSlow());
			break ;
		case "crab" : 			
					 AudioSource.PlayClipAtPoint ( sndJump, transform.position ) ;  
					  coll.transform.SendMessage("Damige"
					  				, SendMessageOptions.DontRequireReceiver);
					 crabPlus.gameObject.SetActive (true);
					 // A new crab hit restarts the drain from zero, and clearing warpJump keeps
					 // the loop running.
					 warpJump = false ;
					 crabTime = 0 ;
					 StopCoroutine("crabDmg");
					 StartCoroutine("crabDmg");
			break ;	
 		case "joss" : pHp -= 8 ;
					  speedSide = -18;
 					  jumpPosition = coll.transform.position ;
					  StartCoroutine( WarpTime() ); 
					  coll.transform.SendMessage("JossDmg"
					  				, SendMessageOptions.DontRequireReceiver);
					  cameraShake.TurnOn ();
			break ;
		// Instant death, shown with the skeleton texture.
		case "down" : MonDead = true ; 
		 		renderer.material.mainTexture = Resources.Load ("manJSkel_1" ) as Texture2D;
					pHp = 0 ;
					isDead = true ;
					cameraShake.TurnOn ();
			break ;		
		// The flag keeps a repeated touch from starting PlayerGoal twice.
		case "Goal" : if( !PlayerGoalChake )
			{
			PlayerGoalChake =  true ;
					StartCoroutine( "PlayerGoal");
					}
			break ;		
		}
 	}
		
	/// <summary>
	/// Draws the friend list in a scroll view whose content is four half-screens high. Each entry
	/// must be a string-keyed dictionary holding userId and name as strings and score as an int, or
	/// the casts throw.
	/// </summary>
	private void DisplayFbFriend()
	{
 		Rect window = new Rect(widthCnt * 0.2f, hightCnt * 0.25f, widthCnt * 1.7f, hightCnt * 1.1f );
 		GUI.Window(0, window, WindowFunc, "Facebook Friends");
		Rect scrollRect = new Rect(widthCnt * 0.2f, hightCnt * 0.47f, widthCnt * 1.7f, hightCnt * 0.9f );

		Rect scrollViewContent = new Rect(0, 0, widthCnt * 1.4f, hightCnt * 4 );
 		scrollPosition = GUI.BeginScrollView(scrollRect, scrollPosition, scrollViewContent );
		float _y = 0f ;  
 		List <object> fList = Game.FBManager.GetFriendList() ;
		for (int i = 0 ; i < fList.Count ; i ++) 
		{
 		Dictionary<string , object> dict = (Dictionary<string , object> ) fList[i] ;
		string id = (string) dict[Game.FBMKey.userId.ToString()];
 		string name = (string) dict[Game.FBMKey.name.ToString()] ;
		int _score = (int) dict[Game.FBMKey.score.ToString()] ;
		Texture tex = Game.FBManager.GetFriendImage (id);
 		GUI.DrawTexture(new Rect(widthCnt /9f , _y, widthCnt/3f, hightCnt / 6f), tex);
 		GUI.Label(new Rect( widthCnt/2f,  _y,  widthCnt, 110), i +".  "+name);
		_y += hightCnt / 15f; 
		GUI.Label(new Rect(widthCnt/2f,  _y,  widthCnt, 110), "Score: " + _score );
		_y += hightCnt / 7f;
		} 
		int total = 0 ;
		if( Game.FBManager.friends != null )
		{
		total = Game.FBManager.friends.Count ;
   		}
		GUI.Label(new Rect( widthCnt/8f, _y, widthCnt, 110), "Friends = " + total ) ;
 		string myID = null ;
 		if( Game.FBManager.instance != null && Game.FBManager.instance.photoOfMe != null )
 		{
 		myID = Game.FBManager.instance.photoOfMe.name ;    
 		} 
  		GUI.EndScrollView();
 
 	
	}

	/// <summary>
	/// Draws nothing, so the window shows only its frame and title.
	/// </summary>
	private void WindowFunc(int winID)
	{
 
	}

    private void MiniMap()
    {
		float x = transform.position.x ;
		float y = transform.position.y ;
		// With the 1080 by 1920 numbers, a player at (0, 0) maps to (540, 192), and y = 100 moves
		// the marker up to about 79. The result is clamped into the map.
		float xx =  psx * x + cx  ;
		float yy =  psh * -y + cy  ;
		xx = Mathf.Clamp(xx, mx, mx + mw );
		yy = Mathf.Clamp(yy, 2, my + mh );
   		GUI.DrawTexture(new Rect ( xx - 10 ,yy + 6,20,20), Resources.Load ("GageHead" ) as Texture2D);

	}

	void OnGUI()
	{
	 
	 	GUI.skin = skin ;

  		// The map, timer and hp bar are drawn on every pass, including after death.
  		MiniMap();
 		string iText = "<size=  180 ><color='white'>##</color></size>" ;
		iText = iText.Replace( "##", "" + gTimer );
		GUI.Label( new Rect( 5 , 1, widthCnt, hightCnt * 0.5f), iText);
 		
		if (MaxHp < pHp) {
			pHp = MaxHp;
		}
		if( pHp > 0  )
		{
			// The width is barHp scaled by pHp / MaxHp, so 324 pixels at 15 of 30 hp gives 162.
			GUI.Box( new Rect (scWidth * 0.3f , hightCnt * 1.8f, barHp / ((float) MaxHp / (float) pHp ),hightCnt * 0.1f), pHp + "");
		}
		// Shown only between reaching the goal and isDead, which is the half-second wait inside
		// PlayerGoal.
		if( PlayerGoalChake && !isDead )
		{
		string bText = "<size=  140 ><color='white'>Stage Clear</color></size>" ;
		GUI.Label( new Rect( widthCnt * 0.3f , hightCnt * 0.3f, widthCnt * 2f, hightCnt * 0.5f), bText);
		}
		if( isDead)
		{	
		 
 		if( endMenuOn )
		{
		Screen.showCursor = true ;
		// Comparing the clip first stops the game-over sound from restarting on every OnGUI pass.
		if(audio.clip != sndOver)
		{
		audio.clip = sndOver ;
		audio.loop = false ;
		audio.Play(); 
		}  
		// Any horizontal input on the end menu reloads Stage_4 at once.
		float moveX = Input.GetAxis("Horizontal") ;
		if (moveX != 0)
		{
 		Application.LoadLevel("Stage_4");
		}
		
		if (GUI.Button(new Rect( widthCnt * 0.2f , hightCnt * 1.6f, widthCnt * 0.65f,hightCnt * 0.12f), "Quit"))
		{
			Application.Quit();
		}
		// A clear with no panel left offers the stage select. Otherwise Replay is shown.
		if( stageClear && octoPaneNum < 1)
		{
  		if (GUI.Button(new Rect( widthCnt * 1.2f , hightCnt * 1.6f, widthCnt * 0.65f,hightCnt * 0.12f), "Stage"))
		{
			Admob.SendMessage ("BannerOff", SendMessageOptions.DontRequireReceiver);
		 	Admob.gameObject.SetActive (false);
			Application.LoadLevel("StageSelect");
		}
		}
		else
		{
		if (GUI.Button(new Rect( widthCnt * 1.2f , hightCnt * 1.6f, widthCnt * 0.65f,hightCnt * 0.12f), "Replay"))
		{
  		Admob.SendMessage ("BannerOff", SendMessageOptions.DontRequireReceiver);
			 	Admob.gameObject.SetActive (false);
 			Application.LoadLevel("Stage_4");	
		} 
		}
			// When logged out, shows the saved top score and this run's height (maxY truncated),
			// with buttons for login and stage select.
			if( !FB.IsLoggedIn)
			{ 
			string myHiText = "<size=  160 ><color='white'>##</color></size>" ;
			myHiText = myHiText.Replace( "##", "Top: " + saveMeter);
			string mySkText = "<size=  160 ><color='white'>##</color></size>" ;
			mySkText = mySkText.Replace( "##", "Sco: " + (int) maxY);
			  
			GUI.Label( new Rect( widthCnt * 0.6f , hightCnt * 0.65f, widthCnt * 2f, hightCnt ), myHiText);
			GUI.Label( new Rect( widthCnt * 0.6f , hightCnt * 0.85f, widthCnt * 2f, hightCnt ), mySkText);
 		
	 	if (GUI.Button(new Rect( widthCnt * 0.2f , hightCnt * 1.4f, widthCnt * 0.65f,hightCnt * 0.12f), "Facebook"))
		{
 		 Game.FBManager.FBRequestLogin ();
		}
 		
  		if (GUI.Button(new Rect( widthCnt * 1.2f , hightCnt * 1.4f, widthCnt * 0.65f,hightCnt * 0.12f), "Stage"))
		{
			Admob.SendMessage ("BannerOff", SendMessageOptions.DontRequireReceiver);
			Admob.gameObject.SetActive (false);
			Application.LoadLevel("StageSelect");
		}
   		
 			}
			 
			// When logged in, shows friends, logout and a feed post. SendScoreToFacebook is called
			// on every OnGUI pass while this menu is up.
			if (FB.IsLoggedIn)
			{
			DisplayFbFriend();	
 			if (GUI.Button(new Rect( widthCnt * 0.2f , hightCnt * 1.4f, widthCnt * 0.65f,150), "LogOut"))
			{
			Game.FBManager.FBLogout();
			}
 			if (GUI.Button(new Rect( widthCnt * 1.2f , hightCnt * 1.4f , widthCnt * 0.65f,150), "feed"))
   			{
			string text = "I just SeaEscape " + saveMeter +"  Score Can you beat it ?";
			FB.Feed(
				link: "http://apps.facebook.com/SeaEscape/?challenge_brog=" + ( FB.IsLoggedIn ? FB.UserId : "guest" ),
				linkName: "Checkout my Sea Escape",
				linkCaption: text,
 				picture: null
				);
		    }
 			Game.FBManager.SendScoreToFacebook(saveMeter);	
  			}
		 
		}
		}
	} 
}
