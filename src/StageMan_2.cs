/*
 * Runs one stage of a vertical descent game: the player falls under gravity, bounces off footing
 * bars and spawned objects, and must reach a goal depth before a countdown ends. Awake reads the
 * stage number and screen layout, and Start and StageMaker place the goal and items and start the
 * spawn and timer coroutines. After that, Update drives JumpPlayer, MovePlayer and MoveCamera each
 * frame, while OnTriggerEnter changes the shared pHp, gTimer and speed fields and starts effect
 * coroutines. Death or clearing the stage sets isDead. Update then schedules EndMenuTime, and
 * OnGUI draws the result menu once endMenuOn is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Game;

public class StageMan_2 : MonoBehaviour
{
    public GUISkin skin;
    public Transform branch;
	public Transform footingBar_Set1;
	public Transform gift;
	public Transform jumpAir;
	public Transform bird;
    public Transform downMonster;
    public Transform FacebookManager;
	public Transform InteractiveConsole;
    public Transform Admob;
    public Transform FacebookFriend;
	public Transform ManEye;
	public Transform jewelry;
	public Transform icon_jewelry;
	public Transform item_mamedW;
	public Transform icon_mamedW;
	public Transform startGirl;
	public Transform paush_main;
	/// <summary>
	/// Set by the "mame" pickup and tested with jewelryNum in PlayerGoal and OnGUI. Both items are
	/// needed for the kiss ending and the Stage button.
	/// </summary>
	private bool mamedWget;
	
	
    public Transform title;
    public Transform pushStart;
    public Transform coconut;
	public AudioClip sndJump;
    public AudioClip sndGift;
    public AudioClip sndBird;
    public AudioClip sndStage;
    public AudioClip sndOver;
    public AudioClip sndOk;
	public AudioClip sndGood;
    public CameraShake cameraShake;
    private Transform spPoint;
    private Transform newBranch;
    private Transform FbFriend;
	private GameObject girl;
	public Transform Mon_bbocka;
	public Transform Mon_Joss;
	public Transform Mon_turtle;
	
	public Transform crabPlus;
	public Transform turtlePlus;

    //--------------------------ゲーム・データ----
    private int speedSide = 12;
    private int speedJump = 16;
    private int gravity = 25;
    private Vector2 scrollPosition;
    private Vector3 moveDir = Vector3.zero;
	private Vector3 girlPosition;
    //--------------------------ステータス（HP
    private float barHp;
    private int MaxHp = 20;
    /// <summary>
    /// Current HP. Pickups can push it above MaxHp for a moment, and OnGUI clamps it back on its
    /// next pass.
    /// </summary>
    private int pHp = 20;
	private int jewelryNum;
	private int saveMeter;
    public Sys_FadeControl fader;

    //--------------------------ゲーム・ルール----
    private float maxY = 0;
    /// <summary>
    /// Goal depth for the current stage, taken from totalMeter in StageMaker.
    /// </summary>
    private float maxMeter = 300f;
    /// <summary>
    /// Latch that keeps HpProg from taking more than one HP in any 0.3 s window.
    /// </summary>
    private bool hpPoint;
    /// <summary>
    /// Ends normal play. Update stops calling the move methods and schedules the end menu.
    /// </summary>
    private bool isDead;
    private bool isSendScore;
    /// <summary>
    /// True during WarpTime's burst. JumpPlayer skips footing bars while it is set.
    /// </summary>
    private bool warp;
    /// <summary>
    /// Set by WarpTime and cleared only by a crab hit. While true, crabDmg's damage loop stops.
    /// </summary>
    private bool warpJump;
    /// <summary>
    /// Makes Update sink and spin the player sprite each frame.
    /// </summary>
    private bool MonDead;

    //--------------------------ブランチ周り----
    private float branchMeterUp = -3f;

    //--------------------------アイテム周り----
    private bool lineAir;
    private int lineMeter;

	/// <summary>
	/// Depths at which CoroutineStart lays a row of four gifts, 110 units further down. beyerNum
	/// indexes the next entry.
	/// </summary>
	private int[] beyer = new int[] { -180, -400, -520, -650, -800, -980, -1150, -1350, -1550, -1750, -1900, -2300 };
	int beyerNum;
	
	//----------------------ゲーム・オーバーリザルト--
	private int crabTime;
	/// <summary>
	/// Set once when the goal trigger is hit. It blocks the timer death and a second PlayerGoal
	/// run.
	/// </summary>
	private bool PlayerGoalChake;
	private bool stageClear;
	private bool endMenuOn;

    public GameObject sGoal;

    //------------------------コントロール関係---
    private int[] totalMeter = new int[] { 0, -400, -500, -600, -700, -750, -800, -850, -900, -1000, -1200, -1500, -1700, -2000 };
    /// <summary>
    /// Seconds allowed per stage, indexed by currentStage. It has one entry fewer than totalMeter,
    /// so currentStage must stay within 0 to 12 for StageMaker's lookups.
    /// </summary>
    private int[] gameTimer = new int[] { 0, 38, 32, 30, 28, 28, 30, 32, 34, 39, 42, 45, 50 };
    private int gTimer;

    public GUITexture btnLeft1;
    public GUITexture btnRight1;
    public GUITexture btnLeft2;
    public GUITexture btnRight2;

    //-------------モバイル判定トiPhone＆android
    private bool isMobile;
	private int scWidth;
    private float widthCnt;
    private float hightCnt;
    public GUITexture Fbicon;

    /// <summary>
    /// Screen-derived layout values, filled in Awake. widthCnt and hightCnt are half the screen
    /// size and position every GUI rectangle.
    /// </summary>
    public List<object> Fblist;
    private float lineY;
    private float lineX;
    private float pY;
    private float headY;

    /// <summary>
    /// currentStage is read from PlayerPrefs in Awake. It is 0 when the key has never been saved.
    /// </summary>
    public static int HightStage = 1;
    public static int currentStage = 1;

    void Awake()
    {
        Screen.orientation = ScreenOrientation.Portrait;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Admob.gameObject.SetActive(false);
        // The banner is hidden during play and shown again by EndMenuTime.
        Admob.SendMessage("BannerOff", SendMessageOptions.DontRequireReceiver);

        Screen.showCursor = false;
        // Example: on a 1080-pixel-wide screen, barHp is 324.
        barHp = Screen.width * 0.3f;

		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            isMobile = true;
        }

        widthCnt = Screen.width * 0.5f;
        hightCnt = Screen.height * 0.5f;
		scWidth = Screen.width;
		// Layout for the goal gauge. On a 1920-pixel-high screen, hightCnt is 960, so lineY is 768
		// and headY is 480.
		lineY = hightCnt * 0.8f;
		lineX = widthCnt * 0.1f;
		headY = hightCnt * 0.5f;
        // Only the left and right touch buttons are shown, and only on mobile. Both are resized to
        // squares 60% of the screen width.
        btnLeft1.enabled = isMobile;
        btnRight2.enabled = isMobile;
        float adjust = Screen.width * 0.6f;
		
        btnLeft1.guiTexture.pixelInset = new Rect(0, 0, adjust, adjust);
		btnRight2.guiTexture.pixelInset = new Rect(0, 0, adjust, adjust);
		

        fader = gameObject.AddComponent<Sys_FadeControl>(); 
        currentStage = PlayerPrefs.GetInt("currentStage");
        Debug.Log("currentStage =" + currentStage);
        saveMeter = PlayerPrefs.GetInt("HighScore", 0); 

        InteractiveConsole.gameObject.SetActive(false);
		Mon_Joss.gameObject.SetActive(false);
		ManEye.gameObject.SetActive(false);
		crabPlus.gameObject.SetActive(false);
		turtlePlus.gameObject.SetActive(false);

		// The intro sprite's texture comes from Resources by stage number, for example "girl3" for
		// stage 3.
		startGirl.transform.renderer.material.mainTexture = 
				Resources.Load("girl" + currentStage) as Texture2D;

    }

    void Start()
    {
        spPoint = GameObject.Find("spPoint").transform;
        // The first branch is spawned at spPoint. MoveCamera later measures against newBranch to
        // decide when to add the next one.
        newBranch = Instantiate(branch, spPoint.position, spPoint.rotation) as Transform;
        cameraShake = GameObject.Find("Sky").GetComponent<CameraShake>();

        StageMaker();
    }

    /// <summary>
    /// Sets the stage layout from currentStage. Example, stage 3: maxMeter is -600, the timer is 30
    /// s, the jewel sits at y -240 (40% of the depth), the second item sits at -420 (70%) and the
    /// goal sits at -600. Random x values spread the two items sideways.
    /// </summary>
    private void StageMaker()
    {
        maxMeter = totalMeter[currentStage];
		Debug.Log("maxMeter =" + maxMeter);
        gTimer = gameTimer[currentStage];
		jewelry.transform.position = new Vector3(UnityEngine.Random.Range(-5f, 5f), maxMeter * 0.4f, 1.2f);
		item_mamedW.transform.position = new Vector3(UnityEngine.Random.Range(-4f, 4f), maxMeter * 0.7f, 1.2f);
        Vector3 sgPos = new Vector3(0, maxMeter, 1);
        sGoal.transform.position = sgPos;

		Mon_bbocka.SendMessage("DownCheck", SendMessageOptions.DontRequireReceiver);
        // Enemies are added by stage: the turtle from stage 3, the Joss monster from stage 5 and
        // the timed falling monster from stage 7.
        if (currentStage > 2)
        {
			Mon_turtle.gameObject.SetActive(true);
			Mon_turtle.SendMessage("DownCheck", SendMessageOptions.DontRequireReceiver);
        }
        if (currentStage > 4)
        {
			Mon_Joss.gameObject.SetActive(true);
        }
        if (currentStage > 6)
            StartCoroutine("DownMonMaker");

        girl = GameObject.Find("Stage2Girl");
		// The girl's position is kept, because PlayerGoal moves the player here for the ending.
		girlPosition = girl.transform.position;

		// Fades from opaque black to clear over 2 s to open the stage. The spawn and timer
		// coroutines start at the same moment.
		FadeBlack(0f, 0f, 0f, 1); 
		StartCoroutine("CoroutineStart");
		StartCoroutine("TimerStart");
	}

    /// <summary>
    /// Fades over 2 s from the given colour to transparent black. The arguments are passed to Color
    /// in the order they are given.
    /// </summary>
    void FadeBlack(float red, float blue, float green, float alpa) { 
        fader.fade(2f,
            new Color(red, blue, green, alpa),
            new Color(0f, 0f, 0f, 0f)
        );
    }
    /// <summary>
    /// Fades to opaque black over 1 s and waits 1.2 s. It then calls FadeBlack to fade back from
    /// black, which briefly blacks out the view after a "dacc" hit.
    /// </summary>
    IEnumerator FadeDacco(float red, float blue, float green, float alpa) { 
        fader.fade(1f,
            new Color(red, blue, green, alpa),
            new Color(0, 0, 0, 1f)
        );
		yield return new WaitForSeconds(1.2f);
        FadeBlack(0f, 0f, 0f, 1); 
    }


    /// <summary>
    /// Counts gTimer down once per second. Pickups add seconds while it runs. When the count
    /// reaches 0 before the goal is touched, the player gets the end texture, HP drops to 0 and
    /// isDead is set. The loop ends after the count passes -1.
    /// </summary>
    IEnumerator TimerStart()
    {
        while (gTimer > -1)
        {
            yield return new WaitForSeconds(1f);
            gTimer--;
            if (gTimer <= 0 && !PlayerGoalChake)
            {
				transform.renderer.material.mainTexture = Resources.Load("manEnd") as Texture2D;
				pHp =0;
                MonDead = true;
                isDead = true;
            }
        }
    }

    /// <summary>
    /// Spawns objects below the deepest point reached, at random intervals of 0.9 to 2.5 s. It
    /// stops once the player dies or maxY is 30 units past the goal depth.
    /// </summary>
    IEnumerator CoroutineStart()
    {
        while (isDead == false && maxY > maxMeter - 30)
        {
            float sTime = UnityEngine.Random.Range(0.9f, 2.5f);
            yield return new WaitForSeconds(sTime);

            Vector3 pos = Vector3.zero;
            pos.y = maxY + UnityEngine.Random.Range(-15, -25);
            pos.x = UnityEngine.Random.Range(-2f, 2f);

            // Roll from 0 to 99: below 10 (10%) spawns a footing-bar set, 10 to 39 (30%) spawns a
            // bird, and the remaining 60% spawns a gift.
            int setRan = UnityEngine.Random.Range(0, 100);
            if (setRan < 10)
            {
				Instantiate(footingBar_Set1, pos, Quaternion.identity);
            }
            else if (setRan < 40)
            {
                Instantiate(bird, pos, Quaternion.identity);
            }
            else
            {
                Vector3 posAir = Vector3.zero;
                posAir.y = maxY + UnityEngine.Random.Range(-15, -20);
                posAir.x = UnityEngine.Random.Range(-5f, 5f);

                Transform obj = Instantiate(gift, posAir, Quaternion.identity) as Transform;
				// The integer overload excludes the upper bound, so n is 1, 2 or 3. It picks both
				// the "Air_" tag that OnTriggerEnter reads and the matching texture.
				int n = UnityEngine.Random.Range(1, 4);
                obj.tag = "Air_" + n;
				obj.gameObject.renderer.material.mainTexture = Resources.Load("air_" + n) as Texture2D;

                // Example with beyerNum 0: the threshold is -180 and linePos is -290. Once the
                // player is below -180, four gifts appear at y -290. Once the player is below -245
                // (linePos + 45), the latch resets and the next threshold applies. This check runs
                // only on rolls that produce a gift.
                int linePos = beyer[beyerNum] - 110;
                lineMeter = (int)transform.position.y;
                if (lineMeter < beyer[beyerNum] && lineAir == false)
                {
                    lineAir = true;
                    Instantiate(gift, new Vector3(1.5f, linePos, 0), Quaternion.identity);
                    Instantiate(gift, new Vector3(4.5f, linePos, 0), Quaternion.identity);
                    Instantiate(gift, new Vector3(-1.5f, linePos, 0), Quaternion.identity);
                    Instantiate(gift, new Vector3(-4.5f, linePos, 0), Quaternion.identity);
                }
                if (lineMeter < linePos + 45)
                {
                    lineAir = false;
                    beyerNum++;
                }
            }
        }
		yield return null;
    } 

    /// <summary>
    /// Gives about 0.3 s of invulnerable flight. The warp flag blocks footing bounces, and four
    /// jumpAir effects spawn 0.1 s apart at the player. Afterwards speedSide returns to 12. This
    /// undoes the reversed -18 set by "bboc" and "joss", and it also restores side speed during a
    /// turtle slowdown.
    /// </summary>
    IEnumerator WarpTime()
    {
        warp = true;
		warpJump =true;
        Instantiate(jumpAir, transform.position, Quaternion.identity);
        yield return new WaitForSeconds(0.1f);
        Instantiate(jumpAir, transform.position, Quaternion.identity);
        yield return new WaitForSeconds(0.1f);
        Instantiate(jumpAir, transform.position, Quaternion.identity);
        yield return new WaitForSeconds(0.1f);
        Instantiate(jumpAir, transform.position, Quaternion.identity);
        warp = false;
        speedSide = 12;
		yield return null;
    }

    /// <summary>
    /// Every 50 s while alive, drops a falling monster at x -9, 19 units below the player.
    /// </summary>
    IEnumerator DownMonMaker()
    {
        while (isDead == false)
        {
            yield return new WaitForSeconds(50);
            float Ppos = transform.position.y - 19;
            Instantiate(downMonster, new Vector3(-9, Ppos, 0), Quaternion.identity);
        }
    }

    /// <summary>
    /// Called 2 s after death through Invoke from Update. It hides the touch buttons, shows the
    /// banner and sets endMenuOn so that OnGUI draws the result menu.
    /// </summary>
    void EndMenuTime()
    {
        btnLeft1.enabled = false;
        btnRight2.enabled = false;
        endMenuOn = true;
        Admob.gameObject.SetActive(true);
        Admob.SendMessage("BannerOn", SendMessageOptions.DontRequireReceiver);
    }

    void Update()
    {
        // The sink and spin are per frame, so the spin speed (1 degree per frame) depends on the
        // frame rate.
        if (MonDead)
        {
            transform.Translate(Vector3.down * Time.smoothDeltaTime * 0.5f);
            transform.Rotate(0, 0, 1);
        }
        if (isDead)
        { 
            // isSendScore latches so that EndMenuTime is scheduled only once, although isDead
            // stays true on every later frame.
            if (!isSendScore)
            {
                isSendScore = true;
                Invoke("EndMenuTime", 2f);
            }
        }
        else
        {
            // After the goal, PlayerGoal positions the player itself, so the movement methods must
            // not run.
            if (stageClear)
                return;

            // Order matters: JumpPlayer may set the upward speed before MovePlayer applies gravity
            // and moves, and MoveCamera then follows the new position.
            JumpPlayer();
            MovePlayer();
            MoveCamera();
        }
    }

    /// <summary>
    /// Casts a ray 0.9 units straight down. Hitting a "FootingBar" bounces the player and costs one
    /// HP through HpProg. StartCoroutine runs HpProg up to its first yield at once, so the pHp
    /// check below already sees the lowered value. At 1 HP, a bounce kills the player.
    /// </summary>
    void JumpPlayer()
    {
        RaycastHit hit;

        if (!warp && Physics.Raycast(transform.position, -Vector3.up, out hit, 0.9f))
        {

            if (hit.transform.tag == "FootingBar")
            {
                moveDir.y = speedJump;
                AudioSource.PlayClipAtPoint(sndJump, transform.position);
                StartCoroutine("HpProg");
                if (pHp <= 0)
                {
                    isDead = true;
                }
                hit.transform.SendMessage("JumppingDead", SendMessageOptions.DontRequireReceiver);
            }
        }
    } 

	/// <summary>
	/// Ending sequence. It removes the enemies, waits 0.1 s, then sets stageClear to freeze
	/// movement. With both the jewel and the second item, the player takes the girl's place at a
	/// larger scale, a per-stage PlayerPrefs flag is saved once, and the 6 s kiss animation plays.
	/// Otherwise the player stands 4 units to the girl's right with the "OTL" texture. Setting
	/// isDead at the end hands control to the end menu.
	/// </summary>
	IEnumerator PlayerGoal()
    {
		Mon_bbocka.gameObject.SetActive(false);
		Mon_Joss.gameObject.SetActive(false);
		Mon_turtle.gameObject.SetActive(false);
		AudioSource.PlayClipAtPoint(sndOk, transform.position);

        yield return new WaitForSeconds(0.1f);
		stageClear = true;
		ManEye.gameObject.SetActive(false);

		if(jewelryNum >= 1 && mamedWget) {
			Destroy(girl);
			
			transform.localScale = new Vector3(5, 5.1f, 1);
			transform.position = girlPosition;
			
			int stNum = PlayerPrefs.GetInt("St2_Mamed" + currentStage, 0);
			if(stNum < 1) {
				PlayerPrefs.SetInt("St2_Mamed" + currentStage, 1);
			}
			yield return StartCoroutine("KissAni");
			AudioSource.PlayClipAtPoint(sndGood, transform.position);
		} else {
			girlPosition.x += 4;
			transform.position = girlPosition;
			
			transform.renderer.material.mainTexture = Resources.Load("OTL") as Texture2D;
		}


		isDead = true;
        yield return null;
    }

	/// <summary>
	/// Swaps between two textures every 0.5 s for six cycles, 6 s in total. PlayerGoal waits on it
	/// before playing the closing sound.
	/// </summary>
	IEnumerator KissAni() {
		int a =0;
		while(a < 6) {
			transform.renderer.material.mainTexture = Resources.Load("mamed_kiss1") as Texture2D;
			yield return new WaitForSeconds(0.5f);
			transform.renderer.material.mainTexture = Resources.Load("mamed_kiss2") as Texture2D;
			yield return new WaitForSeconds(0.5f);
			a++;
		}
		yield return null;
	}

    /// <summary>
    /// Takes one HP unless another call did so within the last 0.3 s. This keeps rapid repeated
    /// footing contacts to one loss.
    /// </summary>
    IEnumerator HpProg()
    {
        if (!hpPoint)
        {
            hpPoint = true;
            pHp--;
            yield return new WaitForSeconds(0.3f);
            hpPoint = false;
        }
        // 次の処理へ
        yield return null;
    }


    /// <summary>
    /// Rebuilds horizontal speed from input each frame, adds gravity and moves the player, then
    /// picks the sprite from HP and direction. The screen position of the player keeps it on
    /// screen: on mobile, a left touch works only right of 12% of the width and a right touch only
    /// left of 85%. On desktop, the limit is a 35-pixel margin.
    /// </summary>
    void MovePlayer()
    {
        Vector3 pPosition = Camera.main.WorldToScreenPoint(this.transform.position);
        moveDir.x = 0;

        // Escape pauses by showing the pause object, stopping the music and setting timeScale to
        // 0.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            paush_main.gameObject.SetActive(true);
            audio.Stop();
            Time.timeScale = 0f;
        }

        if (isMobile)
        {
            foreach (Touch touch in Input.touches)
            {

                if (btnLeft1.HitTest(touch.position))
                {
                    if (pPosition.x > scWidth * 0.12f)
                    {
                        moveDir.x = -speedSide;
                    }
                }

                if (btnRight2.HitTest(touch.position))
                {
                    if (pPosition.x < scWidth * 0.85f)
                    {
                        moveDir.x = speedSide;
                    }
                }
            }
        }
        else
        {
            float moveX = UnityEngine.Input.GetAxis("Horizontal");

            if ((moveX < 0 && pPosition.x > 35)
                || (moveX > 0 && pPosition.x < Screen.width - 35))
            {
                bool calcSet = true;
                if (calcSet)
                {
                    moveDir.x = moveX * speedSide;
                    calcSet = false;
                }
                else
                {
                    moveDir.y = moveX * speedSide;
                    calcSet = true;
                }
            }

        }
        // Gravity builds up in moveDir.y across frames, and JumpPlayer or a trigger overwrites it
        // on a bounce.
        moveDir.y -= gravity * Time.deltaTime;
        transform.Translate(moveDir * Time.smoothDeltaTime);

        // Frame 2 is used while rising and frame 1 while falling.
        int aniNum = 2;
        if (moveDir.y < 0)
        {
            aniNum = 1;
        }

        // More than 4 HP uses the normal sprite set, and 1 to 4 HP uses the "manAnd_" set. At 0 HP
        // the end texture is set once and the sinking starts. isDead is only set later, by a
        // footing bounce, the timer or a falling monster.
        if (pHp > 4)
        {
            transform.renderer.material.mainTexture = (Texture)Resources.Load("manJump_" + aniNum);
        }
        else if (pHp > 0)
        {
            transform.renderer.material.mainTexture = (Texture)Resources.Load("manAnd_" + aniNum);
        }
        else if (MonDead == false)
        {
            transform.renderer.material.mainTexture = (Texture)Resources.Load("manEnd");
            MonDead = true;
        }
    }


    /// <summary>
    /// The camera follows only new lows of maxY, 2 units below the player, and never moves back up.
    /// Branches keep spawning at spPoint until maxY is within 10 units of the goal.
    /// </summary>
    void MoveCamera()
    {

        if (transform.position.y < maxY)
        {
            maxY = transform.position.y;
            Camera.main.transform.position = new Vector3(0, maxY - 2, -10);
        }
        int mY = (int)maxY;
        // The branch gap tightens at three depths. A case applies on a frame where the truncated
        // maxY equals that value exactly.
        switch (mY)
        {
	        case -150: branchMeterUp = -2.5f; break;
	        case -400: branchMeterUp = -2.1f; break;
	        case -800: branchMeterUp = -1.7f; break;
        }

        // The condition holds once the last branch sits at least -branchMeterUp units above
        // spPoint, for example 3 units at the start.
        if (spPoint.position.y - newBranch.position.y <= branchMeterUp && maxY > maxMeter + 10)
        {
            // Depth decides the branch kind. bm can fall below -80 only when (int)clampBranch / 3
            // is below -80, which happens from about maxY -243 onward. Deeper levels, up to the
            // -1000 clamp, widen that range.
            float clampBranch = Mathf.Clamp(maxY, -1000, 0f); 
            int bm = UnityEngine.Random.Range(0, (int)clampBranch / 3); 
            float rX = UnityEngine.Random.Range(-7f, 8f); 
            Vector3 newPos = new Vector3(rX, spPoint.position.y, 0.3f);
            newBranch = Instantiate(branch, newPos, Quaternion.identity) as Transform;
            if (bm < -80)
            {
               newBranch.gameObject.GetComponent<Footing>().Maker(1);
            }
            else
            {
                newBranch.gameObject.GetComponent<Footing>().Maker(0);
            }

            // Flips the branch texture horizontally at random by setting the x scale to -1 or 1.
            int rotateX = UnityEngine.Random.Range(0, 2) == 0 ? -1 : 1;
            newBranch.renderer.material.mainTextureScale = new Vector2(rotateX, 1);
        }

    }
	
	/// <summary>
	/// Slows movement for 10 s, then restores the default values and hides the turtle icon. Each
	/// turtle hit starts a new copy, and whichever copy finishes first restores the defaults.
	/// </summary>
	IEnumerator turtleSlow() {
		speedSide = 8;
		speedJump = 14;
		gravity = 28;
		yield return new WaitForSeconds(10);
        speedSide = 12;
        speedJump = 16;
        gravity = 25;
		turtlePlus.gameObject.SetActive(false);
	}

    /// <summary>
    /// Crab poison takes 1 HP every 1.8 s, at most 7 times (about 12.6 s). It stops early once any
    /// WarpTime sets warpJump, then hides the crab icon.
    /// </summary>
    IEnumerator crabDmg()
    {
        while (crabTime < 7 && warpJump == false)
        {
            crabTime++;
            pHp--;
            yield return new WaitForSeconds(1.8f);
        }
        crabPlus.gameObject.SetActive(false);
    }

    void OnTriggerEnter(Collider coll) 
    {
        // Uses the first four characters of the tag, so every tag reaching this trigger needs at
        // least four characters. Substring throws on shorter ones.
        string eTag = coll.transform.tag.Substring(0, 4);
        switch (eTag)
        {
            case "Air_":
	            AudioSource.PlayClipAtPoint(sndGift, transform.position); 
                gTimer += 3;
                pHp += 3;
                // Only this pickup clamps at once. Other HP gains are clamped by OnGUI on its next
                // pass.
                if (pHp > MaxHp)
                {
                    pHp = MaxHp;
                }
                coll.transform.SendMessage("DisplayScore", SendMessageOptions.DontRequireReceiver);
                break;

            case "BIRD":
                // Birds that are already rotated are ignored.
                if (coll.transform.eulerAngles.z != 0f)
                {
                    return;
                }
                AudioSource.PlayClipAtPoint(sndBird, transform.position);
                moveDir.y = speedJump * 1.5f;
                // The 3-HP loss applies only above 1 HP, so pHp can drop to 0 or -1 from 2 or 3.
                if (pHp > 1)
                {
                    pHp -= 3;
                }     
                StartCoroutine(WarpTime()); 
                coll.transform.SendMessage("DropBird", SendMessageOptions.DontRequireReceiver);
                break;

            case "Item":
							AudioSource.PlayClipAtPoint(sndGift, transform.position); 
                MaxHp += 5;
                pHp += 5;
                ManEye.gameObject.SetActive(true); 
                coll.transform.SendMessage("ItemDelete", SendMessageOptions.DontRequireReceiver); 
                break;

			case "Jewe":
				AudioSource.PlayClipAtPoint(sndGift, transform.position); 
				moveDir.y = speedJump * 1.4f;
				jewelry.transform.renderer.material.mainTexture = Resources.Load("jewelry2") as Texture2D;
				icon_jewelry.gameObject.SetActive(true);
				pHp += 5;
				gTimer += 4;
				jewelryNum = 1;
				StartCoroutine(WarpTime());
				Destroy(coll.gameObject);
				break;
				
			case "mame":
				AudioSource.PlayClipAtPoint(sndGift, transform.position); 
				icon_mamedW.gameObject.SetActive(true);
				pHp += 5;
				gTimer += 3;
				mamedWget = true;
				// The girl's texture changes only when the jewel was taken first. Clearing still
				// needs both flags in either order.
				if(jewelryNum >= 1) {
					girl.transform.renderer.material.mainTexture = Resources.Load("girlMamed_2") as Texture2D;
				}
				Destroy(coll.gameObject);
				break;
				
			case "bboc":
                pHp -= 5;
				AudioSource.PlayClipAtPoint(sndBird, transform.position);
				coll.transform.SendMessage("bbockaDamige", SendMessageOptions.DontRequireReceiver);
				cameraShake.TurnOn();
				// A negative side speed swaps the left and right controls at 18 units/s until
				// WarpTime resets it about 0.3 s later.
				speedSide = -18;
                moveDir.y = speedJump * 1.5f;
				StartCoroutine(WarpTime());
				break;
				
			case "dacc":
                pHp -= 3;
				AudioSource.PlayClipAtPoint(sndJump, transform.position);
					coll.transform.SendMessage("bbockaDamige", SendMessageOptions.DontRequireReceiver);
				StartCoroutine(FadeDacco(0f, 0f, 0f, 0f)); 
				break;
				
			case "turt":
                pHp--;
				AudioSource.PlayClipAtPoint(sndJump, transform.position);
				coll.transform.SendMessage("Damige", SendMessageOptions.DontRequireReceiver);
				turtlePlus.gameObject.SetActive(true);
				StartCoroutine(turtleSlow());
				break;
				
			case "crab":
				AudioSource.PlayClipAtPoint(sndJump, transform.position);
				coll.transform.SendMessage("Damige", SendMessageOptions.DontRequireReceiver);
				crabPlus.gameObject.SetActive(true);
				// A fresh crab hit clears warpJump and crabTime and restarts the damage loop from
				// the beginning. The loop was started by name, so StopCoroutine by name can stop
				// the running copy.
				warpJump = false;
				crabTime =0;
				StopCoroutine("crabDmg");
				StartCoroutine("crabDmg");
				break;
                
        	case "joss":
              pHp -= 7;
              speedSide = -18;
			  StartCoroutine(WarpTime());
			  coll.transform.SendMessage("JossDmg", SendMessageOptions.DontRequireReceiver);
   			  cameraShake.TurnOn();
                break;
                
            case "down":
                pHp -= 7;
                cameraShake.TurnOn();
                // Only this hit can kill the player at once. The other hits just lower pHp and
                // leave death to MovePlayer and JumpPlayer.
                if (pHp <= 0)
                {
				  transform.renderer.material.mainTexture = Resources.Load("manJSkel_1") as Texture2D;  
                  MonDead = true;
                  isDead = true;
                }
                break;
            case "Goal":
                if (PlayerGoalChake == false)
                {
                    PlayerGoalChake = true;
                    StartCoroutine("PlayerGoal");
                }
                break;
        }
    }

    /// <summary>
    /// Draws the friend list as a scroll view inside a window. Each row shows a picture, an index
    /// with the name, and a score, taken from dictionaries keyed by FBMKey names. A row takes
    /// hightCnt / 15 + hightCnt / 7 pixels, and the total friend count is shown below the rows.
    /// </summary>
    void DisplayFbFriend()
    {
        Rect Windrect = new Rect(widthCnt * 0.2f, hightCnt * 0.25f, widthCnt * 1.7f, hightCnt * 1.1f);
        GUI.Window(0, Windrect, WindowFunc, "Facebook Friends");
        Rect pos = new Rect(widthCnt * 0.2f, hightCnt * 0.47f, widthCnt * 1.7f, hightCnt * 0.9f);
        Rect view = new Rect(0, 0, widthCnt * 1.4f, hightCnt * 4.0f);
        scrollPosition = GUI.BeginScrollView(pos, scrollPosition, view);


        float posCnt = 0f;
        List<object> friends = FBManager.GetFriendList();
        for (int i = 0; i < friends.Count; i++)
        {
            Dictionary<string, object> friendInfo = (Dictionary<string, object>)friends[i];

            string fUserid = (string)friendInfo[FBMKey.userId.ToString()];
            string fname = (string)friendInfo[FBMKey.name.ToString()];
            int fscore = (int)friendInfo[FBMKey.score.ToString()];
            Texture tex = FBManager.GetFriendImage(fUserid);

            GUI.DrawTexture(new Rect(widthCnt / 9f, posCnt, widthCnt / 3, hightCnt / 6), tex);
            GUI.Label(new Rect(widthCnt / 2, posCnt, widthCnt, 110), i + ".  " + fname);
            posCnt += hightCnt / 15f;
            GUI.Label(new Rect(widthCnt / 2, posCnt, widthCnt, 110), "Score: " + fscore);
            posCnt += hightCnt / 7f;
        }

        int fb = 0;
        if (FBManager.friends != null)
        {
            fb = FBManager.friends.Count;
        }

        GUI.Label(new Rect(widthCnt / 8, posCnt, widthCnt, 110), "Friends = " + fb);
        string myID = null;
        if (FBManager.instance != null && FBManager.instance.photoOfMe != null)
        {
            myID = FBManager.instance.photoOfMe.name;
        }
        GUI.EndScrollView();
    }

    /// <summary>
    /// Empty callback that GUI.Window requires. The window contents are drawn directly in
    /// DisplayFbFriend.
    /// </summary>
    void WindowFunc(int winID)
    {

    }
    /// <summary>
    /// pY is the fraction of the goal depth reached, since both values are negative. Example: with
    /// hightCnt 960, lineY is 768, and halfway down (pY 0.5) the head is drawn at 480 + 384 = 864.
    /// </summary>
    void GoalGage()
    {
		pY = maxY / maxMeter;
		GUI.DrawTexture(new Rect(lineX, hightCnt * 0.5f, lineX, lineY), (Texture)Resources.Load("GageLine"));
		GUI.DrawTexture(new Rect(lineX, headY + (lineY * pY), lineX, lineX), (Texture)Resources.Load("GageHead"));
    }

    void OnGUI()
    {
        GUI.skin = skin;
        GoalGage();

        string lb = "<size=  160 ><color='white'>##</color></size>";
        lb = lb.Replace("##", "T:" + saveMeter);
        GUI.Label(new Rect(5, 1, widthCnt, hightCnt * 0.5f), lb);
        lb = "<size=  180 ><color='white'>##</color></size>";
        lb = lb.Replace("##", "" + gTimer);
        GUI.Label(new Rect(widthCnt - 5, 1, widthCnt, hightCnt * 0.5f), lb);

        // Applies the MaxHp cap for pickups that add HP without clamping.
        if (MaxHp < pHp)
            pHp = MaxHp;

        // Checking pHp > 0 first avoids dividing by zero. The bar width is barHp * pHp / MaxHp,
        // for example 324 * 10 / 20 = 162 pixels.
        if (pHp > 0)
        {
            GUI.Box(new Rect(scWidth * 0.3f, hightCnt * 1.8f, barHp / ((float)MaxHp / (float)pHp), hightCnt * 0.1f), pHp + ""); 
        }

        // "Stage Clear" is shown only between touching the goal and the end of PlayerGoal, which
        // sets isDead.
        if (PlayerGoalChake && isDead == false)
        {
            lb = "<size=  140 ><color='white'>Stage Clear</color></size>";
            GUI.Label(new Rect(widthCnt * 0.3f, hightCnt * 0.3f, widthCnt * 2, hightCnt * 0.5f), lb);
        }

        if (isDead)
        { 
            if (endMenuOn)
            {
                Screen.showCursor = true;
                // Switching the clip first makes the game-over sound start once instead of
                // restarting on every OnGUI call.
                if (audio.clip != sndOver)
                {
                    audio.clip = sndOver;
                    audio.loop = false;
                    audio.Play();
                }
                float moveX = UnityEngine.Input.GetAxis("Horizontal"); 
                // Any horizontal input on the result screen reloads the stage.
                if (moveX != 0)
                    Application.LoadLevel("Stage_2");

                if (GUI.Button(new Rect(widthCnt * 0.2f, hightCnt * 1.6f, widthCnt * 0.65f, hightCnt * 0.12f), "Quit"))
                {
                    Application.Quit();
                }
                // The Stage button appears only after a clear with both items. Any other ending
                // offers Replay instead.
                if (stageClear && jewelryNum >= 1 && mamedWget)
                {
                    if (GUI.Button(new Rect(widthCnt * 1.2f, hightCnt * 1.6f, widthCnt * 0.65f, hightCnt * 0.12f), "Stage"))
                    {
                        Admob.SendMessage("BannerOff", SendMessageOptions.DontRequireReceiver);
                        Admob.gameObject.SetActive(false);
                        Application.LoadLevel("StageSelect");
                    }
                }
                else
                {
                    if (GUI.Button(new Rect(widthCnt * 1.2f, hightCnt * 1.6f, widthCnt * 0.65f, hightCnt * 0.12f), "Replay"))
                    {
                        Admob.SendMessage("BannerOff", SendMessageOptions.DontRequireReceiver);
                        Admob.gameObject.SetActive(false);
                        Application.LoadLevel("Stage_2");
                    }
                }

                // When not logged in, the menu shows the saved high score, the reached depth (a
                // negative number), and buttons for login and stage select.
                if (FB.IsLoggedIn == false)
                {
                    string lb1 = "<size=  160 ><color='white'>##</color></size>";
                    lb1 = lb1.Replace("##", "Top: " + saveMeter);
                    string lb2 = "<size=  160 ><color='white'>##</color></size>";
                    lb2 = lb2.Replace("##", "Sco: " + (int)maxY);
                    GUI.Label(new Rect(widthCnt * 0.6f, hightCnt * 0.65f, widthCnt * 2, hightCnt), lb1);
                    GUI.Label(new Rect(widthCnt * 0.6f, hightCnt * 0.85f, widthCnt * 2, hightCnt), lb2);

                    if (GUI.Button(new Rect(widthCnt * 0.2f, hightCnt * 1.4f, widthCnt * 0.65f, hightCnt * 0.12f), "Facebook"))
                    {
                        FBManager.FBRequestLogin();
                    }
                    if (GUI.Button(new Rect(widthCnt * 1.2f, hightCnt * 1.4f, widthCnt * 0.65f, hightCnt * 0.12f), "Stage"))
                    {
                        Admob.SendMessage("BannerOff", SendMessageOptions.DontRequireReceiver);
                        Admob.gameObject.SetActive(false);
                        Application.LoadLevel("StageSelect");
                    }
                }

                if (FB.IsLoggedIn)
                {
                    DisplayFbFriend();
                    if (GUI.Button(new Rect(widthCnt * 0.2f, hightCnt * 1.4f, widthCnt * 0.65f, 150), "LogOut"))
                    {
                        FBManager.FBLogout();
                    }
                    if (GUI.Button(new Rect(widthCnt * 1.2f, hightCnt * 1.4f, widthCnt * 0.65f, 150), "feed"))
                    {
                        var msg = "I just SeaEscape " + saveMeter + "  Score Can you beat it ?";

                        FB.Feed("", "http://apps.facebook.com/SeaEscape/?challenge_brog=" + (FB.IsLoggedIn ? FB.UserId : "guest"), "Checkout my Sea Escape", msg, "", null, "", "", "", "", null, null);
                    }
                    // Runs on every OnGUI call while the logged-in result menu is shown.
                    FBManager.SendScoreToFacebook(saveMeter);
                }
            }
        } 
    } 
} 
