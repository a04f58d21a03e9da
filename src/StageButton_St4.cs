/*
 * Drives a stage button on the fourth select page, keyed on the same "St2_Mamed" value as the
 * pages before it. The button unlocks at 3 or more and shows the second icon only at 4 or more.
 * Locked buttons shake four times. An unlocked button answers StageSelect's ClickButton message by
 * saving page 4 and its number and loading scene "Stage_4".
 */
using UnityEngine;
using System.Collections;
public class StageButton_St4 : MonoBehaviour {
    public int buttonNum;
    public Texture2D swOn;
	bool buttonOpen=false;
    int mamedlNum;
    void Start()
    {
        float start = Random.Range(1f, 20f);
        mamedlNum = PlayerPrefs.GetInt("St2_Mamed" + buttonNum, 0);
        // The unlock threshold of 3 is one below the icon threshold in ChangeImage.
        if (mamedlNum >= 3)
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
        // A stored value of exactly 3 opens the button but keeps "Icon_Scan0".
        if (mamedlNum >= 4)
        {
            transform.renderer.material.mainTexture = Resources.Load("Icon_Scan1") as Texture2D;
        }
        else
        {
            transform.renderer.material.mainTexture = Resources.Load("Icon_Scan0") as Texture2D;
        }
    }
    void ClickButton()
    {
        if (buttonOpen == true)
        {
            PlayerPrefs.SetInt("savePage", 4);
            PlayerPrefs.SetInt("currentStage", buttonNum);
            Application.LoadLevel("Stage_4");
        }
    }

}
