/*
 * Drives a stage button on the second select page. The button unlocks when the first page's
 * "StageGirl" value for the same buttonNum is above zero. Its icon then depends only on whether
 * "St2_Mamed" for this buttonNum is zero. Locked buttons shake at a random delay. When
 * StageSelect.Check sends ClickButton to an unlocked button, it stores page 2 and this buttonNum
 * and loads scene "Stage_2".
 */
using UnityEngine;
using System.Collections;
public class StageButton_St2 : MonoBehaviour {
    public int buttonNum;
    public Texture2D swOn;
	bool buttonOpen=false;
    int girlNum;
    int mamedlNum;
   
    void Start()
    {
        float start = Random.Range(1f, 20f);
        girlNum = PlayerPrefs.GetInt("StageGirl" + buttonNum, 0);
        // This key is the same one the third, fourth and fifth pages read for their unlock tests.
        mamedlNum = PlayerPrefs.GetInt("St2_Mamed" + buttonNum, 0);
        if (girlNum >0)
        {
            buttonOpen = true;
            animation.Play("Ani_Open");
            ChangeImage();
        }
        else
        {
            StartCoroutine(ButtonShake(start));
        }
    }
    IEnumerator ButtonShake(float sTime)
    {
        int i = 0;
        while (i < 4)
        {
            yield return new WaitForSeconds(sTime);

            animation.Play("Ani_Shake");
            i++;
        }
        yield return null;
    }
    void ChangeImage()
    {
        // Only zero and non-zero are told apart, so a value of 1 and a value of 5 show the same
        // icon.
        if (mamedlNum == 0)
        {
            transform.renderer.material.mainTexture = Resources.Load("Icon_Mamed0") as Texture2D;
        }
        else
        {
            transform.renderer.material.mainTexture = Resources.Load("Icon_Mamed1") as Texture2D;
        }
    }
    void ClickButton()
    {
        if (buttonOpen == true)
        {
            PlayerPrefs.SetInt("savePage", 2);
            PlayerPrefs.SetInt("currentStage", buttonNum);
            Application.LoadLevel("Stage_2");
        }
    }

}
