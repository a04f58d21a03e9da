/*
 * Drives a stage button on the fifth select page from the shared "St2_Mamed" value for its
 * buttonNum. The button opens at 4 or more and switches to a distinct icon at 5 or more. Locked
 * buttons shake four times at a random delay. An open button answers StageSelect's ClickButton
 * message by saving page 5 and its number, then loading scene "Stage_5".
 */
using UnityEngine;
using System.Collections;
public class StageButton_St5 : MonoBehaviour {

    public int buttonNum;
    public Texture2D swOn;
	bool buttonOpen=false;
    int mamedlNum;
    void Start()
    {
        float start = Random.Range(1f, 20f);
        mamedlNum = PlayerPrefs.GetInt("St2_Mamed" + buttonNum, 0);
        if (mamedlNum >= 4)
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
        // At exactly 4 the button is open but falls back to "Icon_Stage0", the same resource the
        // first page uses for its default icon.
        if (mamedlNum >= 5)
        {
            transform.renderer.material.mainTexture = Resources.Load("Icon_High") as Texture2D;
        }
        else
        {
            transform.renderer.material.mainTexture = Resources.Load("Icon_Stage0") as Texture2D;
        }
    }
    void ClickButton()
    {
        if (buttonOpen == true)
        {
            // These saved values are the same keys the other pages write, so whichever button was
            // clicked last decides the page shown on return.
            PlayerPrefs.SetInt("savePage", 5);
            PlayerPrefs.SetInt("currentStage", buttonNum);
            Application.LoadLevel("Stage_5");
        }
    }

}
