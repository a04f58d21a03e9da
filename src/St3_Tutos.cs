/*
 * Runs a stage boss through phases chosen by status. After a 2 second wait it slides in from the
 * right, telling obstacles 1 to 3 to retire. It then bobs vertically, firing one shot per second,
 * and in the fast mode roams on both axes, firing three-way volleys every 2.4 seconds. At the end
 * it drifts right and fades out. OnTriggerEnter and DeadCheck lower fHp and switch status,
 * daccoImage animates the texture and re-rolls ranLeft, and EndDead reports to StageMan before
 * destroying the boss.
 */
using System.Collections;
using UnityEngine;

public class St3_Tutos : MonoBehaviour {

    private int status = 0;
    //  작동 상태 구분
    //  0 - 시작 전
    //  1 - 열림
    //  2 - 움직이며 탄막
    //  3 - 분노모드. 빠른 이동 탄막.

    private int speed = 5;
    private int ranUp = 0;
    private int ranLeft = 0;
    /// <summary>
    /// Hit points. OnTriggerEnter checks the fast-mode threshold of 35 and the exit at 0 with
    /// equality; DeadCheck, which takes 20 at once, checks them as bounds.
    /// </summary>
    private int fHp = 60;
    private float attDelay;
    private bool dmg;
    /// <summary>
    /// Hits left before the vertical direction flips: the first flip comes after 3 hits, every
    /// later one after 6.
    /// </summary>
    private int dmgRan = 3;
    private float attDelayNew = 1.0f;

    private int attNum = 1;
    //  1 - 기본 단일공격
    //  3 - 3way

    public Transform octo_att;
    public Transform Att_Ipt;
    public Transform St3_bong1;
    public Transform St3_bong2;
    public Transform St3_bong3;

    private int frmCnt = 3;         //  프레임 총 갯수
    private int frmNum = 0;          //  평상시 0

    public GameObject StageMan;

    private IEnumerator Start () {
        status = 0;
        //  아이들
        renderer.material.mainTexture = Resources.Load("tutos_Move") as Texture2D;
        Att_Ipt.transform.renderer.material.color = new Vector4(1, 1, 1, 0);
        yield return new WaitForSeconds(2);
        collider.enabled = true;
        status = 1;
        // Started here, so the texture animates and ranLeft keeps changing through every phase,
        // not just the fast mode.
        StartCoroutine("daccoImage");
    }

    private void Attack () {
        if (attNum == 1) {
            Instantiate(octo_att, transform.position, Quaternion.identity);
        }
        // Three shots from one point, turned 40 degrees either way around z, plus one unturned;
        // setting eulerAngles replaces the rotation copied from transform.rotation entirely.
        if (attNum == 3) {
            Quaternion quaX = transform.rotation;
            quaX.eulerAngles = new Vector3(0, 0, 40);
            Instantiate(octo_att, transform.position, quaX);
            quaX.eulerAngles = new Vector3(0, 0, -40);
            Instantiate(octo_att, transform.position, quaX);
            Instantiate(octo_att, transform.position, Quaternion.identity);
        }
        if (attNum == 4) {
            Instantiate(octo_att, transform.position, Quaternion.identity);
        }

    }

    private void Update () {
        if (status == 1) {
            Opening();
        } else if (status == 2) {
            Moving();
            // attDelay starts at 0, so the first shot fires on the first frame of this phase.
            if (attDelay < Time.time) {
                attDelay = Time.time + attDelayNew;
                Attack();
            }
        } else if (status == 3) {
            Waffing();
            if (attDelay < Time.time) {
                // Waffing runs first in the same frame and sets attNum to 3, so even the first
                // volley of this phase has three shots.
                attDelay = Time.time + 2.4f;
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
        // Sent on every frame of the entry; each obstacle acts only on the number matching its own
        // bongNum.
        St3_bong1.SendMessage("HideBong", 1, SendMessageOptions.DontRequireReceiver);
        St3_bong2.SendMessage("HideBong", 2, SendMessageOptions.DontRequireReceiver);
        St3_bong3.SendMessage("HideBong", 3, SendMessageOptions.DontRequireReceiver);
        transform.Translate (Vector3.left*speed*Time.smoothDeltaTime);
        // Crossing x 5.3 ends the entry; the integer Random.Range excludes its upper bound, so the
        // toss gives -1 or 1 with equal odds.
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
        transform.Translate (Vector3.left*speed*Time.smoothDeltaTime*ranLeft);

        // Set on every fast-mode frame, and nothing shown resets it, so the three-way volley stays
        // for the rest of the fight.
        attNum = 3;

        Vector3 nowPos = transform.position;
        if (nowPos.y > 17) {
            ranUp = -1;
        }
        if (nowPos.y < -2) {
            ranUp = 1;
        }
        // Right of x 6 it heads left and left of x 1 it heads right; in between, daccoImage
        // re-rolls ranLeft every 0.3 seconds.
        if (nowPos.x > 6) {
            ranLeft = 1;
        }
        if (nowPos.x < 1) {
            ranLeft = -1;
        }
    }

    private IEnumerator daccoImage () {
        yield return new WaitForSeconds(0.5f);
        dmg = false;
        while (true) {
            // With frmCnt 3, frmNum runs 1, 2, 0, 1 and so on, giving offsets of about 0.333,
            // 0.667 and 0 across the strip.
            frmNum = (int)Mathf.Repeat(++frmNum, frmCnt);
            float ofsX = (1.0f/(frmCnt))*frmNum;
            transform.renderer.material.mainTextureOffset = new Vector2(ofsX, 0);
            yield return new WaitForSeconds(0.3f);
            //  움직임. 랜덤으로 왼쪽 움직인다.
            if (Random.Range(0, 2) == 0) {
                ranLeft = -1;
            } else {
                ranLeft = 1;
            }
        }
    }

    /// <summary>
    /// Only objects tagged Attack cost hit points, but the threshold checks below run on every
    /// trigger.
    /// </summary>
    private void OnTriggerEnter (Collider coll) {
        if (coll.transform.tag == "Attack") {
            fHp -= 1;
            Destroy(coll.gameObject);
            dmgRan -= 1;
            StartCoroutine("DmgImpect");
            if (dmgRan == 0) {
                dmg = true;
                //  맞았다. 특정 구간을 넘어갈 때 까지 데미지 무시. 여기에선 6대.
                dmgRan = 6;
                if (ranUp == 1) {
                    ranUp = -1;
                } else {
                    ranUp = 1;
                }
            }
        }
        // With hits alone, fHp reaches 35 after 25 hits from 60. After one DeadCheck, which leaves
        // 40, it takes 5 more hits.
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

    public void DeadCheck() {
        // From 60, one call leaves 40. A second leaves 20 and starts the fast mode, and a third
        // leaves 0 and starts the exit.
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
        // Alpha falls from 1 by 0.05 per physics step, about 20 steps. StageMan is not looked up
        // in this Start, so its assigned value is used.
        yield return new WaitForSeconds(0.1f);
        float alpha = 1;
        while (alpha >= 0) {
            transform.renderer.material.color = new Vector4(1, 1, 1, alpha);
            yield return new WaitForFixedUpdate();
            alpha -= 0.05f;
        }
        StageMan.SendMessage("OctopusDead", SendMessageOptions.DontRequireReceiver);
        Destroy(gameObject);
    }
}
