/*
 * Scrolls an obstacle left at 3 units per second. Every 5 seconds, once it is past x -10, it is
 * deactivated if HideBong arrived with its number, otherwise respawned far to the right.
 */
using System.Collections;
using UnityEngine;

public class St3_bong : MonoBehaviour {

    public int bongNum = 1; //  1, 2, 3

    private float transY;
    private bool hideCheck;    //  오징어 나오면서 초기화.

    private Vector3 moveDir;

    private void Start () {
        bongMaker();
        moveDir.x = -3;
        StartCoroutine(Checked());
    }

    private void HideBong (int num) {
        if (num == bongNum) {
            hideCheck = true;
        }
    }

    private IEnumerator Checked() {
        while(true) {
            yield return new WaitForSeconds(5);
            if(transform.position.x < -10) {
                if(hideCheck) {
                    gameObject.SetActive(false);
                } else {    //  재설정.
                    bongMaker();
                }
            }
        }
    }

    //  첫 위치. 가운대는 없음.
    private void bongMaker () {
        // ran is 1 or 2. A 1 puts y at an integer from 15 to 24 and a 2 from -8 to 1, leaving the
        // middle free; x moves 49 or 48 right.
        int ran = Random.Range(1, 3);
        if (ran == 1) {
            transY = Random.Range(15, 25);
        } else {
            transY = Random.Range(-8, 2);
        }
        Vector3 nowPos = transform.position;
        nowPos.y = transY;
        nowPos.x += 50 - ran;
        transform.position = nowPos;
    }

    private void Update () {
        transform.Translate(moveDir*Time.smoothDeltaTime);
    }
}
