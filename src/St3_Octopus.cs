using System.Collections;
using UnityEngine;

/// <summary>
/// Boss with 50 hit points. Each hit costs 1, it enters the fast mode at 35 and leaves at 0.
/// Status 8 means leaving the screen to the right.
/// </summary>
public class St3_Octopus : MonoBehaviour {

    /// <summary>
    /// Update does nothing while this is 0. Start sets 1, Opening sets 2, a hit sets 3 or 8.
    /// </summary>
    private int status = 0;
    //  작동 상태 구분
    //  0 - 시작 전
    //  1 - 열림
    //  2 - 움직이며 탄막
    //  3 - 분노모드. 빠른 이동 탄막.

    private int speed = 3;
    private int ranUp = 0;
    private int ranLeft = 0;
    private int fHp = 50;
    private float attDelay;
    private bool dmg;
    /// <summary>
    /// Hits left before the vertical direction flips. The first flip comes after 3 hits, then after
    /// every 6.
    /// </summary>
    private int dmgRan = 3;
    private float attDelayNew = 1.0f;

    private int attNum = 1;
    //  1 - 일반 고구마

    public Transform octo_att;
    public Transform Att_Ipt;
    public Transform St3_bong;

    public GameObject StageMan;

    private IEnumerator Start () {
        StageMan = GameObject.Find("Man");
        status = 0;
        // The wait below is 100 seconds, so the boss only enters once that time has passed.
        renderer.material.mainTexture = Resources.Load("octopus_ball1") as Texture2D;
        Att_Ipt.transform.renderer.material.color = new Vector4(1, 1, 1, 0);
        yield return new WaitForSeconds(100);
        collider.enabled = true;
        status = 1;
    }

    private void Attack () {
        if (attNum == 1) {
            Instantiate(octo_att, transform.position, Quaternion.identity);
        }
    }

    private void Update () {
        if (status == 1) {
            Opening();
        }
        if (status == 2) {
            Moving();
            // attDelay holds the earliest time for the next shot, so a shot fires once every
            // attDelayNew seconds.
            if (attDelay < Time.time) {
                attDelay = Time.time + attDelayNew;
                Attack();
            }
        } else if (status == 3) {
            Waffing();
            if (attDelay < Time.time) {
                attDelay = Time.time + attDelayNew;
                Attack();
            }
        } else if (status == 8) {
            BackMoving();
        } else {
            return;
        }
    }

    //  나오는 부분
    private void Opening () {
        St3_bong.SendMessage("HideBong", 3, SendMessageOptions.DontRequireReceiver);
        // Slides left until x drops below 5.3, then picks a random up or down direction and starts
        // status 2.
        transform.Translate (Vector3.left*speed*Time.smoothDeltaTime);
        if (transform.position.x < 5.3f) {
            status = 2;
            if (Random.Range(0, 2) == 0) {
                ranUp = -1;
            } else {
                ranUp = 1;
            }
        }
    }

    //  상하 운동
    private void Moving () {
        transform.Translate (Vector3.up*speed*Time.smoothDeltaTime*ranUp);
        Vector3 nowPos = transform.position;
        // Past the ceiling or the floor the direction is forced rather than negated, so a boss that
        // overshoots cannot get stuck flipping back and forth.
        if (nowPos.y > 17) {
            ranUp = -1;
        }
        if (nowPos.y < -2) {
            ranUp = 1;
        }
    }

    //  퇴장
    private void BackMoving () {
        transform.Translate (Vector3.right*speed*Time.smoothDeltaTime);
    }

    //  4방향 운동
    private void Waffing () {
        transform.Translate (Vector3.up*speed*Time.smoothDeltaTime*ranUp);
        // ranLeft = 1 moves left and -1 moves right. The bounds below keep x roughly between 1 and
        // 6.
        transform.Translate (Vector3.left*speed*Time.smoothDeltaTime*ranLeft);

        Vector3 nowPos = transform.position;
        if (nowPos.y > 17) {
            ranUp = -1;
        }
        if (nowPos.y < -2) {
            ranUp = 1;
        }
        if (nowPos.x > 6) {
            ranLeft = 1;
        }
        if (nowPos.x < 1) {
            ranLeft = -1;
        }
    }

    /// <summary>
    /// Alternates two textures every 1.5 s and picks a new horizontal direction each cycle. It
    /// stops once dmg is set true again by a later reversal hit.
    /// </summary>
    private IEnumerator daccoImage () {
        yield return new WaitForSeconds(0.5f);
        dmg = false;
        while(!dmg) {
            renderer.material.mainTexture = Resources.Load("octopus_Move1") as Texture2D;
            yield return new WaitForSeconds(1.5f);
            renderer.material.mainTexture = Resources.Load("octopus_Move2") as Texture2D;
            yield return new WaitForSeconds(1.5f);
            //  움직임. 랜덤으로 왼쪽 움직인다.
            if (Random.Range(0, 2) == 0) {
                ranLeft = -1;
            } else {
                ranLeft = 1;
            }
        }
        yield return null;
    }

    private void OnTriggerEnter (Collider coll) {
        if (coll.transform.tag == "Attack") {
            fHp -= 1;
            Destroy(coll.gameObject);
            dmgRan -= 1;
            // Started by name so that StopCoroutine("DmgImpect") could also reach it.
            StartCoroutine("DmgImpect");
            if (dmgRan == 0) {
                dmg = true;
                //  맞았다. 특정 구간을 넘어갈 때 까지 데미지 무시. 여기에선 6대.
                //  만약 3단계, 즉 빨간 상태라면 원래 이미지 변경.
                if (status == 3) {
                    renderer.material.mainTexture = Resources.Load("octopus_dmg1") as Texture2D;
                    StopCoroutine("daccoImage");
                    StartCoroutine("daccoImage");
                }
                dmgRan = 6;
                if (ranUp == 1) {
                    ranUp = -1;
                } else {
                    ranUp = 1;
                }
            }
        }
        // Equality test: after 15 hits (50 down to 35) the boss switches to fast mode once, with
        // speed 5 and status 3.
        if (fHp == 35 && status != 3) {
            //  빠르게 움직임.
            StartCoroutine("daccoImage");
            speed = 5;
            status = 3;
        }
        if (fHp == 0 && status != 8) {
            //  퇴장.
            status = 8;
            StartCoroutine("DmgImpect");
            StartCoroutine(EndDead());
        }
    }

    //  피격 시 나오는 효과
    private IEnumerator DmgImpect() {
        // Shows the hit spark, then moves and shrinks it over three 0.05 s steps. It ends at scale
        // 0, so it is hidden again without resetting alpha.
        Att_Ipt.transform.renderer.material.color = new Vector4(1, 1, 1, 1);
        Att_Ipt.transform.localPosition = new Vector3(-0.6f, 0.1f, -0.1f);
        Att_Ipt.transform.localScale = new Vector3(0.4f, 0.6f, 1);
        yield return new WaitForSeconds(0.05f);
        Att_Ipt.transform.localPosition = new Vector3(-0.1f, 0.1f, -0.1f);
        Att_Ipt.transform.localScale = new Vector3(0.2f, 0.3f, 1);
        yield return new WaitForSeconds(0.05f);
        Att_Ipt.transform.localPosition = new Vector3(0.3f, 0.1f, -0.1f);
        Att_Ipt.transform.localScale = new Vector3(0.1f, 0.1f, 1);
        yield return new WaitForSeconds(0.05f);
        Att_Ipt.transform.localPosition = new Vector3(0.6f, 0.1f, -0.1f);
        Att_Ipt.transform.localScale = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// Damage from outside, 20 per call. At 0 or less it leaves (status 8) and fades; at 35 or less
    /// it enters the fast mode, as the hits do.
    /// </summary>
    public void DeadCheck() {
        fHp -= 20;
        StartCoroutine("DmgImpect");
        if(fHp <= 0) {
            status = 8;
            StartCoroutine(EndDead());
        } else if (fHp <= 35 && status != 3) {
            StartCoroutine("daccoImage");
            speed = 5;
            status = 3;
        }
    }

    private IEnumerator EndDead() {
        yield return new WaitForSeconds(0.1f);
        float alpha = 1;
        // Alpha drops 0.05 per physics step, about 21 steps from 1 to 0. The stage object is told
        // afterwards, and only then is the boss destroyed.
        while (alpha >= 0) {
            transform.renderer.material.color = new Vector4(1, 1, 1, alpha);
            yield return new WaitForFixedUpdate();
            alpha -= 0.05f;
        }
        StageMan.SendMessage("OctopusDead", SendMessageOptions.DontRequireReceiver);
        Destroy(gameObject);
    }
}
