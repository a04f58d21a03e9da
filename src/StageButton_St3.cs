/*
 * Drives a stage button on the third select page. A button unlocks once "St2_Mamed" for its
 * buttonNum is 1 or more. It shows a ranged icon only from 3 upward. Locked buttons shake four
 * times at a random delay. A ClickButton message from StageSelect.Check on an unlocked button
 * saves page 3 and this buttonNum, then loads scene "Stage_3".
 */
using UnityEngine;
using System.Collections;
public class StageButton_St3 : MonoBehaviour {
    public int buttonNum;
    public Texture2D swOn;
	bool buttonOpen=false;
    int mamedlNum;
    void Start()
    {
        float start = Random.Range(1f, 20f);
        mamedlNum = PlayerPrefs.GetInt("St2_Mamed" + buttonNum, 0);
        if (mamedlNum>= 1)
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
        // Values 1 or 2 unlock the button but still show "Icon_Aqua0". At 3 or more, buttonNum
        // picks one of three icons.
        if (mamedlNum>= 3 )
        {
            // Buttons 1 to 6 use the first icon, 7 to 9 the second, and 10 and above the third.
            // For example, buttonNum 8 with a stored 3 gets "Icon_Aqua2".
            if (buttonNum <= 6)
            {
                transform.renderer.material.mainTexture = Resources.Load("Icon_Aqua1") as Texture2D;
            }
            else if (buttonNum <= 9)
            {
                transform.renderer.material.mainTexture = Resources.Load("Icon_Aqua2") as Texture2D;
            }
            else
            {
                transform.renderer.material.mainTexture = Resources.Load("Icon_Aqua3") as Texture2D;
            }
        }
        else
        {
            transform.renderer.material.mainTexture = Resources.Load("Icon_Aqua0") as Texture2D;
        }
    }
    void ClickButton()
    {
        if (buttonOpen == true)
        {
            PlayerPrefs.SetInt("savePage", 3);
            PlayerPrefs.SetInt("currentStage", buttonNum);
            Application.LoadLevel("Stage_3");
        }
    }

}
