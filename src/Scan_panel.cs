/*
 * An enemy panel that drifts around its spawn point in one of four randomly chosen modes, swaps
 * between two textures in a loop, and fades out and removes itself when the player touches it.
 * Start records the spawn position in opos, and every movement method keeps the panel inside a box
 * centred on it. Update picks the movement method from movePatton each frame. A touch from a
 * "PlayerMan" object removes the collider, plays the Att_Ipt hit-effect sequence and starts the
 * fade; the public DeadCheck zeroes speed and runs the same fade.
 */
using UnityEngine;
using System.Collections;

public class Scan_panel : MonoBehaviour {

	public Transform octoEye;
	private int speed = 2;
	/// <summary>
	/// Direction multipliers that stay at +1 or -1, because they start at 1 and are only negated or
	/// set to 1.
	/// </summary>
	private int ranUp = 1;
	private int ranLeft = 1;
    public Transform Att_Ipt;

	private int movePatton;
	private bool dmg;
	private Vector3 opos;

    public GameObject StageMan;


	// Use this for initialization
	void Start () {
		opos = transform.position;
		// The integer Random.Range excludes its maximum, so this gives 0 to 3: 0 stands still, 1
		// moves vertically, 2 horizontally, 3 both.
		movePatton = Random.Range(0, 4);
        StartCoroutine("daccoImage");
        // Alpha 0 hides the hit effect until DmgImpect makes it opaque.
        Att_Ipt.transform.renderer.material.color = new Vector4(1f, 1f, 1f, 0);
        StageMan = GameObject.Find("Man");
	}
	
	// Update is called once per frame
	void Update () {
		if(movePatton == 0) {
		}
		else if(movePatton == 1) {
			MovingUp();
		}
		else if(movePatton == 2) {
			MovingLeft();
		}
		else {
			Waffing();
		}
	}
	void MovingUp() {
        // Translate moves in the object's own space, but the bounds below are checked against
        // world position.
        transform.Translate(Vector3.up * speed * Time.smoothDeltaTime * ranUp);
		Vector3 postion = transform.position;
		// With a spawn y of 0, the panel reverses above 12 and is sent upward again below -12.
		if(postion.y > (opos.y + 12f)){
			ranUp = -ranUp;
		}
		if(postion.y < (opos.y - 12f)) {
			ranUp = 1;
		}
	}
	void MovingLeft() {
        // Vector3.left with ranLeft 1 moves toward negative x, so the lower bound reverses it and
        // the upper bound restores 1.
        transform.Translate(Vector3.left * speed * Time.smoothDeltaTime * ranLeft);
		Vector3 postion = transform.position;
		if(postion.x < (opos.x - 12f)){
			ranLeft = -ranLeft;
		}
		if(postion.x > (opos.x + 12f)) {
			ranLeft = 1;
		}
	}
	/// <summary>
	/// The same bounce as the two methods above, on both axes at once inside a tighter box of 10.
	/// </summary>
	void Waffing() {
		transform.Translate(Vector3.up * speed * Time.smoothDeltaTime * ranUp);
		transform.Translate(Vector3.left * speed * Time.smoothDeltaTime * ranLeft);
		Vector3 postion = transform.position;
		if(postion.y > (opos.y + 10f)) {
			ranUp = -ranUp;
		}
		if(postion.y < (opos.y - 10f)){
			ranUp = 1;
		}
		if(postion.x < (opos.x - 10f)){
			ranLeft = -ranLeft;
		}
		if(postion.x > (opos.x + 10f)) {
			ranLeft = 1;
		}
	}

    IEnumerator daccoImage()
    {
        yield return new WaitForSeconds(1.5f);
        octoEye.gameObject.SetActive(true);
        dmg = false;
        while (dmg == false)
        {
            transform.renderer.material.mainTexture = Resources.Load("dacco1") as Texture2D;
            yield return new WaitForSeconds(0.5f);
            transform.renderer.material.mainTexture = Resources.Load("dacco2") as Texture2D;
            yield return new WaitForSeconds(0.5f);
            // Once each second the horizontal direction is rerolled, so modes 2 and 3 also turn at
            // random inside their bounds.
            ranLeft = Random.Range(0, 2) == 0 ? -1 : 1;
        }
    }
    void OnTriggerEnter(Collider coll)
    {
       
		if(coll.transform.tag == "PlayerMan") {
			// Removing this object's own collider stops further touches from restarting the death
			// sequence.
			Destroy(collider);
            StartCoroutine("DmgImpect");
			StartCoroutine(EndDead());
		}
	}

    /// <summary>
    /// Shows the effect at full alpha, then steps through four position and scale frames 0.05 s
    /// apart, ending at zero scale so it vanishes.
    /// </summary>
    IEnumerator DmgImpect()
    {
        Att_Ipt.transform.renderer.material.color = new Vector4(1f, 1f, 1f, 1f);
        Att_Ipt.transform.localPosition = new Vector3(-0.8f, 0.1f, -0.2f);
        Att_Ipt.transform.localScale = new Vector3(1.2f, 1.6f, 1f);
        yield return new WaitForSeconds(0.05f);
        Att_Ipt.transform.localPosition = new Vector3(-0.4f, 0.1f, -0.2f);
        Att_Ipt.transform.localScale = new Vector3(0.6f, 0.8f, 1f);
        yield return new WaitForSeconds(0.05f);
        Att_Ipt.transform.localPosition = new Vector3(0.3f, 0.1f, -0.2f);
        Att_Ipt.transform.localScale = new Vector3(0.3f, 0.3f, 1f);
        yield return new WaitForSeconds(0.05f);
        Att_Ipt.transform.localPosition = new Vector3(0.6f, 0.1f, -0.2f);
        Att_Ipt.transform.localScale = new Vector3(0.0f, 0.0f, 0f);
    }

    public void DeadCheck()
    {
        speed = 0;
        StartCoroutine(EndDead());
    }
    IEnumerator EndDead()
    {
        yield return new WaitForSeconds(0.1f);
        float alpha = 1f;
        // Alpha falls by 0.05 per fixed update, so the fade takes about twenty physics steps
        // before the object is destroyed.
        while (alpha >= 0f)
        {
            transform.renderer.material.color = new Vector4(1f, 1f, 1f, alpha);
            yield return new WaitForFixedUpdate();
            alpha = alpha - 0.05f;
        }
        Destroy(gameObject);
    }
}
