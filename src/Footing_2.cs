/*
 * Turns a platform into a step that wears down over repeated JumppingDead calls: level 2 and level
 * 1 each swap to a more worn texture, and level 0 runs EndDead, which fades the step out, notifies
 * its parent and destroys it. A flag cleared by DChick after 0.2 s ignores hits that arrive too
 * close together.
 */
using UnityEngine;
using System.Collections;
public class Footing_2 : MonoBehaviour
{
	
	public Transform stepAni;
	private Transform ParentObj;
	private bool damigeChick = false;
	
	public int Level = 2;
	
	// Use this for initialization
	void Start ()
	{
		ParentObj = this.transform.parent;
		
		// Moves the parent rather than this object, by up to 2.1 units on x and y, so everything
		// under the parent shifts with it.
		Vector3 pos = ParentObj.transform.position;
		pos.x += Random.Range(-2.1f,2.1f);
		pos.y += Random.Range(-2.1f,2.1f);
		ParentObj.transform.position = pos;
	}
	
	void FootMaker(int lev)
	{
		
		
		// Values outside 0 to 2 match no case and leave both the texture and Level unchanged.
		switch(lev)
		{
		case 2:
			this.transform.renderer.material.mainTexture = Resources.Load("3_step_2") as Texture2D;
			Level = 2;
			break;
		case 1:
			this.transform.renderer.material.mainTexture = Resources.Load("3_step_1") as Texture2D;
			Level = 1;
			break;
		case 0:
			this.transform.renderer.material.mainTexture = Resources.Load("3_step_0") as Texture2D;
			Level = 0;
			break;
		}
	
	}
	
	void JumppingDead()
	{
		// Calls within 0.2 s of an accepted hit are dropped; only DChick clears the flag, and the
		// flag is set again below even on a dropped call.
		if(damigeChick == false){
			if(Level == 2){
			this.transform.renderer.material.mainTexture = Resources.Load("3_step_1") as Texture2D;
			Level = 1;
				
				this.animation.Play("Ani_Footing0");
			}
			else if(Level == 1){
			this.transform.renderer.material.mainTexture = Resources.Load("3_step_0") as Texture2D;
			Level = 0;
				this.animation.Play("Ani_Footing0");
			}
			else
			{
				StartCoroutine("EndDead");
			}
				// Spawned on every accepted hit, including the one that starts EndDead.
				Instantiate(stepAni,this.transform.position,Quaternion.identity);
			Invoke("DChick",0.2f);
		}
	damigeChick = true;
	}
	void DChick()
	{
		damigeChick = false;
	}
	
	IEnumerator EndDead()
	{
		this.animation.Play("Ani_Footing1");
		// Removing the collider first stops further landings while the animation and fade run.
		Destroy(this.collider);
		yield return new WaitForSeconds(0.5f);
		float alpha = 1.0f;
		// Alpha runs 1.0, 0.95, 0.90 and so on, one step per physics update, so the fade lasts
		// about 21 fixed updates before alpha drops below zero.
		while(alpha >= 0.0f)
		{
			this.transform.renderer.material.color = new Vector4(1.0f, 1.0f, 1.0f, alpha);
			yield return new WaitForFixedUpdate();
			
		alpha -= 0.05f;
		}
		
		// DontRequireReceiver avoids an error when the parent has no Pdestroy handler.
		ParentObj.transform.SendMessage("Pdestroy",SendMessageOptions.DontRequireReceiver);
		
		Destroy(this.gameObject);
	}
}
