/*
 * Drives one stage button on the first select page. In Start it compares buttonNum with the static
 * StageSelect.hiStage, which StageSelect.Awake loads before any Start runs. Unlocked buttons play
 * the open animation and get an icon chosen from the saved "StageGirl" value. Locked buttons shake
 * instead. StageSelect.Check sends ClickButton when this object is hit; an unlocked button then
 * saves the page and stage and loads scene "Stage_1".
 */
using UnityEngine;
using System.Collections;
public class StageButton : MonoBehaviour {
    public int buttonNum;
    public Texture2D swOn;
    public GameObject maniger;
	bool buttonOpen=false;
    int girlNum;

    void Start()
    {
        // Each button draws its own delay between 1 and 20 seconds, so locked buttons shake at
        // different times.
        float start=Random.Range(1f, 20f);
        girlNum = PlayerPrefs.GetInt("StageGirl" + buttonNum, 0);
        if (buttonNum <= StageSelect.hiStage)
        {
            buttonOpen = true;
            animation.Play("Ani_Open");
            ChangeImage();
        }
        else
        {
            StartCoroutine(ButtonShake(start));
        }
        Debug.Log("최대 스테이지=" + StageSelect.hiStage);
    }
    IEnumerator ButtonShake(float sTime)
    {
        int i = 0;
        // Shakes four times, each after the same delay. For example, sTime 5 gives shakes at 5,
        // 10, 15 and 20 seconds, and then the coroutine ends.
        while (i<4)
        {
            yield return new WaitForSeconds(sTime);

            animation.Play("Ani_Shake");
            i++;
        }
        yield return null;
    }

    void ChangeImage()
    {
        // A stored value of 0, which is also the default when the key is missing, selects the
        // shared "Icon_Stage0" image. Any other value selects the icon numbered after this button.
        if (girlNum == 0)
        {
            transform.renderer.material.mainTexture = Resources.Load("Icon_Stage0")as Texture2D;
        }
        else
        {
            transform.renderer.material.mainTexture = Resources.Load("Icon_Stage" + buttonNum) as Texture2D;
        }
       
    }
    void ClickButton()
    {
        if (buttonOpen == true)
        {
            // StageSelect.Awake reads savePage to reopen this page when the select scene loads
            // again.
            PlayerPrefs.SetInt("savePage", 1);
            PlayerPrefs.SetInt("currentStage", buttonNum);
            Application.LoadLevel("Stage_1"); 
        }
    }
}
