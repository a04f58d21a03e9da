/*
 * An enemy that dashes from its current spot toward a random target point, then wanders around
 * where the dash began, and dies after three counted player touches. MoveReset chooses the target,
 * records the dash start in opos, rerolls the wander mode and restarts the frame animation. Update
 * moves toward the target while moveStart is true and switches to the wander mode once within 5
 * units of it or outside ±82. Each counted touch re-runs MoveReset. At zero hp it messages the
 * toucher and fades out. DelayTime pulls the object back by resetting whenever it is found outside
 * ±82.
 */
using UnityEngine;
using System.Collections;

public class St4_octopus : MonoBehaviour {

    private int speed = 4;
    private int ranUp = 1;
    private int ranLeft = 1;

	private int movePatton;
    private bool moveStart;
    private bool dmg;
    private Vector3 opos;
    private int pHp = 3;
    private Vector3 movePoint = new Vector3(0f, 0f, 0f);

    public GameObject StageMan;

	// Use this for initialization
	void Start () {
        StageMan = GameObject.Find("Man");
        MoveReset();
        StartCoroutine(DelayTime());
	}
    void MoveReset()
    {
        transform.renderer.material.mainTexture = Resources.Load("octopus_ball1") as Texture2D;
        opos = transform.position;
        // Beyond 60 from centre the target is drawn from the opposite side.
        if (opos.x < -60)
            movePoint.x = Random.Range(10, 80);
        else if (opos.x > 60)
            movePoint.x = Random.Range(-80, -10);
        else
            movePoint.x = Random.Range(-80, 80);
        // The y target follows the same rule as x.
        if (opos.y < -60)
            movePoint.y = Random.Range(10, 80);
        else if (opos.y > 60)
            movePoint.y = Random.Range(-80, -10);
        else
            movePoint.y = Random.Range(-80, 80);
        // Stopping the string-started loop before starting it again keeps only one animation loop
        // running.
        moveStart = true;
        movePatton = Random.Range(0, 4);
        StopCoroutine("daccoImage");
        StartCoroutine("daccoImage");
    }
	// Update is called once per frame
	void Update () {

        float pointDistance = Vector3.Distance(transform.position, movePoint);

        if (moveStart == true)
            transform.Translate((movePoint - opos) * Time.smoothDeltaTime * 0.5f);

        if (pointDistance < 5f && moveStart == true)
            moveStart = false;
        if (pointDistance < -5f && moveStart == true)
            moveStart = false;

        // Leaving the ±82 square also ends the dash, so it stops near the edge instead of carrying
        // on.
        if (transform.position.x < -82 || transform.position.x > 82 || transform.position.y < -82 || transform.position.y > 82)
            moveStart = false;


        // Mode 0 stays still after the dash.
        if (movePatton == 1 && moveStart == false)
            MovingUp();
        if (movePatton == 2 && moveStart == false)
            MovingLeft();
        if (movePatton == 3 && moveStart == false)
            Waffing();
	}
    void MovingUp()
    {
        transform.Translate(Vector3.up * speed * Time.smoothDeltaTime * ranUp);
        Vector3 postion = transform.position;
        // The bounds are centred on the dash start, not the target. If opos.x is 0 and the dash
        // ended near x 60, MovingLeft sets ranLeft to 1 and drifts back left toward 25 before
        // bouncing.
        if (postion.y > (opos.y + 25f))
            ranUp = -1;
        if (postion.y < (opos.y - 25f))
            ranUp = 1;
    }
    void MovingLeft()
    {
        transform.Translate(Vector3.left * speed * Time.smoothDeltaTime * ranLeft);
        Vector3 postion = transform.position;
        if (postion.x < (opos.x - 25f))
            ranLeft = -1;
        if (postion.x > (opos.x + 25f))
            ranLeft = 1;
    }
    void Waffing()
    {
        transform.Translate(Vector3.up * speed * Time.smoothDeltaTime * ranUp);
        transform.Translate(Vector3.left * speed * Time.smoothDeltaTime * ranLeft);
        Vector3 postion = transform.position;
        if (postion.y > (opos.y + 25f))
            ranUp = -1;

        if (postion.y < (opos.y - 25f))
            ranUp = 1;

        if (postion.x < (opos.x - 25f))
            ranLeft = -1;

        if (postion.x > (opos.x + 25f))
            ranLeft = 1;

    }

    IEnumerator daccoImage()
    {
        yield return new WaitForSeconds(1.5f);
        // Clearing dmg only after this 1.5 s wait is what makes the enemy briefly immune after
        // each counted touch.
        dmg = false;
        while (dmg == false)
        {
            transform.renderer.material.mainTexture = Resources.Load("octopus_Move1") as Texture2D;
            yield return new WaitForSeconds(0.5f);
            transform.renderer.material.mainTexture = Resources.Load("octopus_Move2") as Texture2D;
            yield return new WaitForSeconds(0.5f);
            ranLeft = Random.Range(0, 2) == 0 ? -1 : 1;
        }
    }

    void OnTriggerEnter(Collider coll)
    {
        if (coll.transform.tag == "PlayerMan")
        {
            // Touches while dmg is still true cost no hp, but they still reset the movement below.
            if (dmg == false)
            {
                pHp--;
                dmg = true;
            }
                

            if (pHp > 0)
            {
                MoveReset();
            }
            else
            {
                // Tells the touching object about the kill; DontRequireReceiver avoids an error if
                // nothing handles it.
                coll.SendMessage("daccoGirlCheck", SendMessageOptions.DontRequireReceiver);
                DeadCheck();
            }
        }
            
    }

    IEnumerator DelayTime()
    {
        while (true)
        {
            // Every 10 s, an object outside ±82 gets a new target. Beyond 60 that target lies on
            // the opposite side, which brings it back inward.
            yield return new WaitForSeconds(10f);
            if (transform.position.x < -82 || transform.position.x > 82 || transform.position.y < -82 || transform.position.y > 82)
                MoveReset();
        }
    }

    public void DeadCheck()
    {
        speed = 0;
        StartCoroutine(EndDead());
    }
    IEnumerator EndDead()
    {
        // The collider is removed first so no touch can reach OnTriggerEnter during the fade.
        Destroy(collider);
        yield return new WaitForSeconds(0.1f);
        float alpha = 1f;
        while (alpha >= 0f)
        {
            transform.renderer.material.color = new Vector4(1f, 1f, 1f, alpha);
            yield return new WaitForFixedUpdate();
            alpha = alpha - 0.05f;
        }
        Destroy(gameObject);
    }
}
