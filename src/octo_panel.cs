/*
 * A boss that moves left until x is below 5.3, then bounces vertically while firing octo_att
 * copies on a timer. After losing four of its ten hit points it switches to a faster two-axis
 * pattern. Each "Attack" hit shortens the firing interval, destroys the projectile and plays the
 * Att_Ipt effect. Every third hit shows a damaged texture, hides octoEye, flips the vertical
 * direction and restarts the blink loop. At zero hp it fades, sends OctoPanelCheck to StageMan and
 * destroys itself.
 */
using UnityEngine;
using System.Collections;

public class octo_panel : MonoBehaviour {

	private int speed = 3;
	private int movePatton;
	private int ranUp;
	private int ranLeft;
	/// <summary>
	/// Starts at 10; the pattern changes at 6 and death comes at 0.
	/// </summary>
	private int fHp = 10;
	private float attDelay;
	/// <summary>
	/// Hits left before the next stagger, reset to 3 each time it reaches 0.
	/// </summary>
	private int dmgRan = 3;
	/// <summary>
	/// Seconds between shots, lowered by 0.02 per hit: after nine hits it is 0.82.
	/// </summary>
	private float attDelayNew = 1.0f;
	private int attNum = 1;
	private bool dmg;


	public Transform octo_att;
	public Transform octoEye;
    public Transform Att_Ipt;
    // 스테이지 3 배경 오브젝트
	public Transform St3_bong;
    
    public GameObject StageMan;


	// Use this for initialization
	void Start () {
        // 계속깜박이는 
		StartCoroutine("daccoImage");
        // 공격적중사진
        Att_Ipt.transform.renderer.material.color = new Vector4(1f, 1f, 1f, 0);
        StageMan = GameObject.Find("Man");
		if(St3_bong != null) 
		{
			// Passes 2 to HideBong only when a background object is assigned.
			St3_bong.SendMessage("HideBong", 2, SendMessageOptions.DontRequireReceiver);
		}
    }

    void Attack()
    {
        // attNum is set to 1 and not changed here, so every timer tick fires.
        if (attNum == 1)
        {
            Instantiate(octo_att, transform.position, Quaternion.identity);
        }
    }
	// Update is called once per frame
	void Update () {
		// attDelay starts at 0, so the first frame fires at once, and later shots follow every
		// attDelayNew seconds.
		if(attDelay < Time.time) {
			attDelay = Time.time + attDelayNew;
			Attack();
		}
		if(movePatton == 0) {
			Opening();
		}
		else if(movePatton == 1) {
			Moving();
		}
		else {
			Waffing();
		}
	}
	void Opening() {
		if(movePatton == 0) {
			transform.Translate(Vector3.left * speed * Time.smoothDeltaTime);
			if(transform.position.x < 5.3f) {
				movePatton = 1;
				ranUp = Random.Range(0, 2) == 0 ? -1 : 1;
			}
		}
	}
	void Moving() {
		transform.Translate(Vector3.up * speed * Time.smoothDeltaTime * ranUp);
		Vector3 postion = transform.position;
		// The vertical band runs from y -2 to 17 in world space.
		if(postion.y > 17f){
			ranUp = -1;
		}
		if(postion.y < -2f) {
			ranUp = 1;
		}
	}
	void Waffing() {
		transform.Translate(Vector3.up * speed * Time.smoothDeltaTime * ranUp);
		transform.Translate(Vector3.left * speed * Time.smoothDeltaTime * ranLeft);
		Vector3 postion = transform.position;
		if(postion.y > 17f) {
			ranUp = -1;
		}
		if(postion.y < -2f){
			ranUp = 1;
		}
		// Above x 6 it heads toward negative x, and below 1 it heads back. daccoImage also rerolls
		// ranLeft each second.
		if(postion.x > 6f){
			ranLeft = 1;
		}
		if(postion.x < 1f) {
			ranLeft = -1;
		}
	}
	IEnumerator daccoImage() {
		yield return new WaitForSeconds(1.5f);
		octoEye.gameObject.SetActive(true);
		dmg = false;
		// After a stagger sets dmg true, the old loop exits at its next check, within a second.
		// The restarted loop clears dmg only after its own 1.5 s wait.
		while(dmg == false) {
            transform.renderer.material.mainTexture = Resources.Load("dacco1") as Texture2D;
			yield return new WaitForSeconds(0.5f);
            transform.renderer.material.mainTexture = Resources.Load("dacco2") as Texture2D;
			yield return new WaitForSeconds(0.5f);
			ranLeft = Random.Range(0, 2) == 0 ? -1 : 1;
		}
	}
	void OnTriggerEnter(Collider coll) {
		if(coll.transform.tag == "Attack") {
			attDelayNew = attDelayNew - 0.02f;
			fHp--;
			Destroy(coll.gameObject);
			dmgRan--;
			StartCoroutine("DmgImpect");
			if(dmgRan == 0) {
				dmg = true;
                transform.renderer.material.mainTexture = Resources.Load("daccoDmg") as Texture2D;
				octoEye.gameObject.SetActive(false);
				dmgRan = 3;
				if(ranUp == 1) {
					ranUp = -1;
				}
				else {
					ranUp = 1;
				}
				StartCoroutine("daccoImage");
			}
		}
		// These checks run for any trigger, not only Attack hits.
		if(fHp == 6) {
			speed = 5;
			movePatton = 2;
		}
		if (fHp == 0) {
			StartCoroutine("DmgImpect");
			StartCoroutine(EndDead());
		}
	}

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
	public void DeadCheck() {
		speed = 0;
		StartCoroutine(EndDead());
	}
	IEnumerator EndDead() {
		// Setting -1 moves hp past 0 so later triggers cannot start the death sequence again.
		fHp = -1;
		yield return new WaitForSeconds(0.1f);
		float alpha = 1f;
		while(alpha >= 0f) {
			transform.renderer.material.color = new Vector4(1f,1f,1f,alpha);
			yield return new WaitForFixedUpdate();
			alpha = alpha - 0.05f;
		}
		// StageMan was looked up by the name "Man" in Start.
		StageMan.SendMessage("OctoPanelCheck", SendMessageOptions.DontRequireReceiver);
		Destroy(gameObject);
	}
}
