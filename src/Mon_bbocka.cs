/*
 * Drives a spinning enemy with two forms that scrolls toward the player and is recycled to a
 * random spot 130 units away whenever it slips past. A first hit enlarges it and switches it to
 * the "dacco" form; a second hit restores the "bbocka" form and grows BlackImage. Each hit turns
 * off its collider until Move runs again. DownCheck reverses its direction for the rest of its
 * life.
 */
using UnityEngine;
using System.Collections;

public class Mon_bbocka : MonoBehaviour {
	
	public Transform txtScore;
	private Transform player;
	private Vector3 sPos;
	
	private bool moveOn = false;
	private bool bbockaOn = true;
	private bool dmg = false;
	
	private bool downwheel = false;
	public Transform BlackImage;
	
	
	void DownCheck() {
		downwheel = true;
	}
	
	void Start () {
		player = GameObject.Find ("Man").transform;
		Move();
	}
	
	void Move () {
		
		moveOn = true;
		// Move undoes hit effects: it shrinks BlackImage, turns the collider back on and resets
		// the enlarged scale.
		BlackImage.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		transform.collider.enabled = true;
		
		sPos = transform.position;
		sPos.x = Random.Range(-5.0f, 6.0f);
		
		if(downwheel == false)
			sPos.y = player.transform.position.y + 130;
		else
			sPos.y = player.transform.position.y - 130;
		transform.position = sPos;
		
		if(dmg == true){
			transform.localScale = new Vector3(2, 2, 1);
			dmg = false;
		}
		
		if(bbockaOn == true){
			transform.tag = "bbocka";
			transform.renderer.material.mainTexture = Resources.Load("bbocka1") as Texture2D;
		}else{
			transform.tag = "dacco";
			StartCoroutine(daccoImage());
		}
	}
	
	/// <summary>
	/// moveOn, set true by Move, is cleared only after the 1.5-second wait; a later Move sets it
	/// again and ends this loop, as does a return to the bbocka form.
	/// </summary>
	IEnumerator daccoImage() {
		// 잠시 대기 시간 
		yield return new WaitForSeconds(1.5f);
		moveOn = false;
		
		while(true) {
			// 잉여 시간 만큼 대기
			transform.renderer.material.mainTexture = Resources.Load("dacco1") as Texture2D;
			
			yield return new WaitForSeconds(0.5f);
			transform.renderer.material.mainTexture = Resources.Load("dacco2") as Texture2D;
			
			yield return new WaitForSeconds(0.5f);
			if(bbockaOn == true)
				break;
			if(moveOn == true)
				break;
		}
	}
	
	void Update () {
		
		float dist = 5f * Time.smoothDeltaTime;
		gameObject.transform.Rotate(0,0,3.0f);
		
		if(downwheel == false){
			transform.Translate(Vector3.down * dist, Space.World);
			
			if(transform.position.y < player.position.y - 13){
				Move();
			}
		}else{
			// Rising moves at half the falling speed, 2.5 units per second against 5.
			transform.Translate(Vector3.up * dist * 0.5f, Space.World);
			
			if(transform.position.y > player.position.y + 15){
				Move();
			}
		}
	}

	void bbockaDamige(){
		dmg = true;
		Transform txt = Instantiate(txtScore) as Transform;
		
		collider.enabled = false;
		
		if(bbockaOn == true){
			transform.localScale = new Vector3(5, 5, 1);
			
			transform.renderer.material.mainTexture = Resources.Load("bbocka2") as Texture2D;
			
			txt.guiText.text = "<color=white><size=64>"+ "Hp -4 "+"</size></color>";
			
			bbockaOn = false;
			
			// Update can still call Move sooner if the object passes the player's limit during
			// these 10 seconds.
			Invoke("Move", 10.0f);
		}else{
			txt.guiText.text = "<color=white><size=64>"+ "Black "+"</size></color>";
			Invoke("Move", 10.0f);
			bbockaOn = true;
			StartCoroutine("BImage");
		}
		
		Vector3 pos = Camera.main.WorldToViewportPoint(transform.position);
		txt.position = pos;
		
	}
	
	IEnumerator BImage() {
		BlackImage.transform.localScale = new Vector3(4, 4, 4);
		yield return new WaitForSeconds(0.05f);
		BlackImage.transform.localScale = new Vector3(8, 8, 8);
		yield return new WaitForSeconds(0.05f);
		BlackImage.transform.localScale = new Vector3(11, 11, 11);
		yield return new WaitForSeconds(0.05f);
	}
	
}
