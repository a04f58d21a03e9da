/*
 * Runs the stage select screen. Awake loads the saved highest stage into the static hiStage that
 * StageButton reads, and the saved page into mainSt, then draws that page's images. Start spawns a
 * bird every three seconds for as long as the object lives. Each frame, Update handles clicks and
 * Escape, and slides this object horizontally until it reaches the x position for the current
 * page. Check raycasts from the mouse and either forwards ClickButton to a stage button or
 * advances the page.
 */
using UnityEngine;
using System.Collections;

public class StageSelect : MonoBehaviour {
    public GameObject bird;
    /// <summary>
    /// Static, so every StageButton reads the same value. It is set in Awake, which runs before any
    /// Start.
    /// </summary>
    public static int hiStage=1;
    public Transform titleImage;
    public Transform girlImage;
    /// <summary>
    /// Holds the page saved by the last clicked stage button, with 1 as the default.
    /// </summary>
    int savePage=1;
    int currentStage=1;
    public Transform nextButton;
    /// <summary>
    /// Current page, 1 to 6. It briefly reaches 7 in Check, and ChangImage folds that back to 1.
    /// </summary>
    int mainSt=1;
    /// <summary>
    /// True while the page slide is in progress. Update clears it once the target x is reached, and
    /// Check sets it again on each page change.
    /// </summary>
    bool moveOn;
    void Awake()
    {
        hiStage = PlayerPrefs.GetInt("HightStage",0);
        Debug.Log("hiStage="+hiStage);
        // A missing or zero record is stored as 1, so the first stage button is always unlocked.
        if (hiStage == 0)
        { 
            hiStage = 1;
            PlayerPrefs.SetInt("HightStage", hiStage);
        }
      
        savePage = PlayerPrefs.GetInt("savePage", 1);
        mainSt = savePage;
        // At this point Start has not yet run, so a page-1 redraw here uses currentStage's initial
        // value of 1.
        ChangImage();
        moveOn = true;
    }
	// Use this for initialization
	IEnumerator Start () {
         
        // Later page-1 redraws load "girl" plus this value. For example, hiStage 3 gives "girl2".
        currentStage = hiStage-1;
        while (true)
        {
            Vector3 posAir = Vector3.zero;
            // The int overload of Random.Range excludes its maximum, so y is a whole number from 1
            // to 9. The float overload used for x includes both ends, so x is between -4 and 4.
            posAir.y = Random.Range(1, 10);
            posAir.x = Random.Range(-4.0f, 4.0f);
            Instantiate (bird, posAir, Quaternion.identity ) ;
            yield return new WaitForSeconds (3.0f) ;
        }
	}

	// Update is called once per frame
	void Update () {
        
        if (Input.GetButtonDown("Fire1"))
        {
            Check();
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
        // Page 1 slides right until x is at least 0. Pages 2 to 6 slide left until x reaches -15
        // times (page - 1). Each slide moves at 20 units per second of smoothed frame time.
        if (mainSt == 1)
        {
            if (moveOn)
            {
                transform.Translate(Vector3.right * Time.smoothDeltaTime *20.0f);
            }
            if (transform.position.x >= 0)
            {
                moveOn = false;
            }
        }
        // For example, after going from page 2 (x -15) to page 3, the object slides left about 15
        // units, roughly 0.75 seconds, until x is -30 or less.
        if (mainSt == 2)
        {
            if (moveOn)
            {
                transform.Translate(Vector3.left * Time.smoothDeltaTime * 20.0f);
            }
            if (transform.position.x <= -15)
            {
                moveOn = false;
            }
        }
        if (mainSt == 3)
        {
            if (moveOn)
            {
                transform.Translate(Vector3.left * Time.smoothDeltaTime * 20.0f);
            }
            if (transform.position.x <= -30)
            {
                moveOn = false;
            }
        }
        if (mainSt == 4)
        {
            if (moveOn)
            {
                transform.Translate(Vector3.left * Time.smoothDeltaTime * 20.0f);
            }
            if (transform.position.x <= -45)
            {
                moveOn = false;
            }
        }
        if (mainSt == 5)
        {
            if (moveOn)
            {
                transform.Translate(Vector3.left * Time.smoothDeltaTime * 20.0f);
            }
            if (transform.position.x <= -60)
            {
                moveOn = false;
            }
        }
        // Movement uses Translate in local space, but the stop tests read world position.x. The
        // two agree only while the object is unrotated.
        if (mainSt == 6)
        {
            if (moveOn)
            {
                transform.Translate(Vector3.left * Time.smoothDeltaTime * 20.0f);
            }
            if (transform.position.x <= -75)
            {
                moveOn = false;
            }
        }
	}
    /// <summary>
    /// Only the first collider hit along the ray is examined, at any distance. A click that hits
    /// nothing does nothing.
    /// </summary>
    void Check()
    {
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out hit, Mathf.Infinity))
        {
            string hTag = hit.transform.tag;
            if (hTag == "SelectStage")
            {
                // DontRequireReceiver lets a tagged object without a ClickButton method ignore the
                // click without an error.
                hit.transform.SendMessage("ClickButton", SendMessageOptions.DontRequireReceiver);
            }
            if (hTag == "NextButton")
            {
                // Going past page 6 gives 7 here, and ChangImage resets it to 1. Because moveOn is
                // set again, the object then slides right back toward x 0.
                mainSt++;
                ChangImage();
                StartCoroutine(AniButton());
                moveOn = true;
            }
        }
    }
    /// <summary>
    /// Sets the character picture, its scale and the title texture for the page in mainSt. A value
    /// outside 1 to 7 leaves every image unchanged.
    /// </summary>
    void ChangImage()
    {
        switch (mainSt)
        {
            case 1:
                girlImage.transform.renderer.material.mainTexture = Resources.Load("girl" + currentStage) as Texture2D;
                girlImage.transform.localScale = new Vector3(3.76f, 5.73f, 1);
                titleImage.transform.renderer.material.mainTexture = Resources.Load("titleStage_1") as Texture2D;
                break;
            case 2:
                girlImage.transform.renderer.material.mainTexture = Resources.Load("girlMamed_2") as Texture2D;
                girlImage.transform.localScale = new Vector3(5f, 5.3f, 1);
                titleImage.transform.renderer.material.mainTexture = Resources.Load("titleStage_2") as Texture2D;
                break;
            case 3:
                girlImage.transform.renderer.material.mainTexture = Resources.Load("octopus_title") as Texture2D;
                girlImage.transform.localScale = new Vector3(5.8f, 5.5f, 1);
                titleImage.transform.renderer.material.mainTexture = Resources.Load("titleStage_3") as Texture2D;
                break;
            case 4:
                girlImage.transform.renderer.material.mainTexture = Resources.Load("rayder_title") as Texture2D;
                girlImage.transform.localScale = new Vector3(3.76f, 5.73f, 1);
                titleImage.transform.renderer.material.mainTexture = Resources.Load("titleStage_4") as Texture2D;
                break;
            case 5:
                girlImage.transform.renderer.material.mainTexture = Resources.Load("title_manJump") as Texture2D;
                girlImage.transform.localScale = new Vector3(4.7f, 6, 1);
                titleImage.transform.renderer.material.mainTexture = Resources.Load("titleStage_5") as Texture2D;
                break;
            case 6:
                girlImage.transform.renderer.material.mainTexture = Resources.Load("girl0") as Texture2D;
                girlImage.transform.localScale = new Vector3(3.76f, 5.73f, 1);
                titleImage.transform.renderer.material.mainTexture = Resources.Load("titleStage_6") as Texture2D;
                break;
            // This case is the wrap from the last page. It resets mainSt before drawing page 1, so
            // Update moves toward page 1's position.
            case 7:
                mainSt = 1;
                girlImage.transform.renderer.material.mainTexture = Resources.Load("girl" + currentStage) as Texture2D;
                girlImage.transform.localScale = new Vector3(3.76f, 5.73f, 1);
                titleImage.transform.renderer.material.mainTexture = Resources.Load("titleStage_1") as Texture2D;
                break;
            

        }
    }
    /// <summary>
    /// Plays the pressed animation, then switches back after 0.6 seconds. A second click within
    /// that time starts a second coroutine alongside the first.
    /// </summary>
    IEnumerator AniButton()
    {
        nextButton.animation.Play("Ani_nextButton2");
        yield return new WaitForSeconds(0.6f);
        nextButton.animation.Play("Ani_nextButton1");
    }
}
