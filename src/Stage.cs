/*
 * Every three seconds, checks whether the Man transform has climbed at least 20 units above this
 * object; if so, it moves this object 250 units up and swaps its texture to the next of the
 * resources "stage_1" to "stage_3" in turn.
 */
using UnityEngine;
using System.Collections;

public class Stage : MonoBehaviour {
    public Transform Man;
    private int stageNum = 0;
    private void Start()
    {
        StartCoroutine("StageMove");
    }
    IEnumerator StageMove()
    {
        while (true)
        {
            yield return new WaitForSeconds(3.0f);
            // Both heights are truncated to int before subtracting. For example, Man at y 25.7 and
            // the stage at y 5.2 give 25 - 5 = 20, which meets the threshold.
            int manH = (int)Man.transform.position.y;
            int StageH = (int)transform.position.y;
            int manStageH = manH-StageH;
            
            if (manStageH >=20)
            {
                stageNum++;
                // stageNum runs 1, 2, 3, then wraps back to 1.
                if (stageNum == 4)
                {
                    stageNum = 1;
                }
                transform.position = new Vector3(0, StageH + 250, 2);
                transform.renderer.material.mainTexture = Resources.Load("stage_" + stageNum) as Texture2D;
                
            }
        }
    }
}
