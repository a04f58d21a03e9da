/*
 * Drives a stage icon that drifts each frame along iconDirection at speed, after GirliconChick
 * sets its texture and motion from a stage number. When an object tagged PlayerMan enters its
 * trigger, girlNum decides the reaction. Girl 6 swaps to a larger picture, and girl 13 jumps far
 * upward. Girl 9 plays an animated kick that flashes the screen through Sys_FadeControl and calls
 * DeadCheck on the octopus objects it finds.
 */
using UnityEngine;
using System.Collections;
public class Icon_Girl : MonoBehaviour
{
	/// <summary>
	/// This icon's girl, set by GirliconChick; it picks the touch behaviour.
	/// </summary>
	int girlNum = 0;
	private int speed = 0;
	private Vector3 iconDirection;
	private Vector3 iconPos;
	private GameObject playerMan;
	
	
	private bool aniOn = false;
	public Sys_FadeControl fader;
	
	
	/// <summary>
	/// Sprite-sheet state for AniGirl: number of frames, current frame, and seconds left before the
	/// next frame.
	/// </summary>
	int frmCnt = 3,frmNum = 1;float frmDelay = 0;
	
	// Use this for initialization
	void Start ()
	{
		// Any fader assigned beforehand is replaced with a new component here.
		fader = this.gameObject.AddComponent<Sys_FadeControl>();
		playerMan = GameObject.Find("Man");
	}
	
	public void GirliconChick(int gNum,int stNum)
	{
		girlNum = gNum;
		this.transform.renderer.material.mainTexture = Resources.Load("Icon_Stage" + girlNum) as Texture2D;
		// Stage 0 and unmatched values leave speed at 0, so the icon stays still; only stage 1
		// starts the moveCheck loop.
		switch(stNum)
		{
		case 0:
			break;
		case 1:
			speed = 3;
			StartCoroutine("moveCheck");
			iconDirection = new Vector3(0,-0.5f,0);
			break;
		case 2:
			speed = 5;
			iconDirection = new Vector3(0,-1,0);
			break;
		case 3:
			speed = 3;
			iconDirection = new Vector3(-1,0,0);
			break;
		}
	}
	
	
	// Update is called once per frame
	void Update ()
	{
		// Translate works in local space by default, so a rotated icon drifts along its own axes.
		this.transform.Translate(iconDirection * speed * Time.smoothDeltaTime);
		
		if(aniOn)
		{
			AniGirl();
		}
		
		
		
	}
	
	void OnTriggerEnter(Collider coll)
	{
		// aniOn ignores further triggers once the kick has started.
		if(coll.transform.tag == "PlayerMan" && aniOn == false)
		{
			switch(girlNum)
			{
			case 6:
				Destroy(this.collider);
				this.transform.localScale = new Vector3(2,2,0.1f);
				this.transform.renderer.material.mainTexture = Resources.Load("girl6") as Texture2D;
				break;
			case 9:
				
				aniOn = true;
				StartCoroutine("FireKick");
				break;
			case 13:
				MoveUp();
				break;
			
			case 14:
				break;
				
			}	
		}
	}
	
	IEnumerator moveCheck()
	{
		while(true)
		{
			yield return new WaitForSeconds(10.0f);
			// Every 10 s, an icon below the player is lifted by MoveUp; the loop keeps running
			// afterward.
			float pPos = playerMan.transform.position.y;
			if(this.transform.position.y < pPos)
			{
				MoveUp();
				
			}
			
		}
	}
	
	
	IEnumerator FireKick()
	{
		
		this.transform.position = new Vector3(-9,22,0.45f);
		this.transform.localScale = new Vector3(5,5,0.1f);
		this.transform.renderer.material.mainTexture = Resources.Load("girl9_kick") as Texture2D;
		frmCnt = 3;
		// Shows one third of the texture width, one of the frmCnt = 3 frames laid side by side.
		this.transform.renderer.material.mainTextureScale = new Vector2(0.333f,1);
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(FadeRed(0.0f,0.0f,0.0f,0.0f));
		// Update then carries the icon diagonally right and down at speed 20.
		iconDirection = new Vector3(1,-1,0);
		speed = 20;
		yield return new WaitForSeconds(0.5f);
		GameObject octo_panel = GameObject.Find("octo_panel(Clone)");
		if(octo_panel != null){
			octo_panel.GetComponent<octo_panel>().DeadCheck();
		}
		GameObject octopus = GameObject.Find("Octopus");
		if(octopus != null){
			octopus.GetComponent<St3_Octopus>().DeadCheck();
		}
		
		
	}
	
	void AniGirl()
	{
		frmDelay -= Time.deltaTime;
		if(frmDelay > 0) return;
		// Starting from frmNum 1, frames run 2, 0, 1, 2 and so on, giving x offsets 2/3, 0, 1/3,
		// each held for 0.2 s; the first frame shows at once because frmDelay starts at 0.
		frmNum = (int)Mathf.Repeat(frmNum += 1, frmCnt);
      	float xPos = (1.0f / frmCnt) * frmNum;
      	this.transform.renderer.material.mainTextureOffset = new Vector2(xPos,0);
		frmDelay = 0.2f;
	}
	void MoveUp()
	{		
		iconPos = this.transform.position;
		this.transform.tag = "BIRD";
		// Lifts the icon 800 units on y and leaves x and z unchanged.
		iconPos.y += 800;
		this.transform.position = iconPos;
		
	}
	
	IEnumerator FadeRed(float red,float blue,float green,float alpa)
	{
		
		fader.fade(1.0f, new Color(red, blue, green, alpa),new Color(1,0,0,0.7f));
		yield return new WaitForSeconds(1.2f); 
		// Starts the second fade from the same translucent red the first call ended on, with clear
		// as its second colour, over 2 s.
		FadeBlack(1.0f,0, 0,0.7f);
	}
	
	void FadeBlack(float red,float blue,float green,float alpa)
	{
		fader.fade(2.0f, new Color(red, blue, green, alpa),new Color(0,0,0,0));
		
	}
	
}
