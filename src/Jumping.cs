/*
 * Spawns an enemy beside the player that walks sideways across the screen while cycling sprite
 * frames, then flips, falls and fades out when an "Attack" collider hits it. Start picks its
 * speed, side and animation rate at random, Update moves it each frame, and DelCheck destroys it
 * once it leaves the view.
 */
using UnityEngine;
using System.Collections;

public class Jumping : MonoBehaviour {
	
	private GameObject PlayerMan;
	public Transform txtScore;
	
	private int frmPerSec;
	private float frmDelay;
	private int frmCnt = 4;
	private int frmNum = 0;
	
	private int speed;
	private int direct;
	
	private bool isRight = false;
	private bool isDrop = false;
	
	// Use this for initialization
	void Start () {
		
		PlayerMan = GameObject.Find("Man");
		
		Vector3 playerPosi = PlayerMan.transform.position;
		Vector3 iPos = transform.position;
		
		// Int Random.Range excludes the max, so speed is 3 to 6 units per second and direct is 1
		// to 4, giving each side an even chance.
		speed = Random.Range(3, 7);
		direct = Random.Range(1, 5);
		
		if(direct <= 2){
			isRight = true;
			iPos.x = playerPosi.x + (float)Random.Range(-20, -10);
			transform.position = iPos;
		}else{
			isRight = false;
			iPos.x = playerPosi.x + (float)Random.Range(10, 20);
			transform.position = iPos;
			// Turning 180 degrees about Y makes the local right used in Update point toward world
			// left, so this one walks back toward the player.
			transform.eulerAngles = new Vector3(0, 180, 0);
		}
		
		frmPerSec = Random.Range(10, 18);
		frmDelay = 1.0f / frmPerSec;
		
		StartCoroutine(DelCheck());
	}
	
	// Update is called once per frame
	void Update () {
		float dist = speed * Time.smoothDeltaTime;
		
		if(isDrop == false){
			AniJumpingMon();
			transform.Translate(Vector3.right * dist);
		}else{
			// Space.World keeps the fall pointing down after the 180-degree Z flip turns the body
			// over.
			transform.Translate(Vector3.down * dist, Space.World);
		}
	}
	
	IEnumerator DelCheck() {
		while(true) {
			// 3초 마다 체크
			yield return new WaitForSeconds(3.0f);
			
			Vector3 view = Camera.main.WorldToScreenPoint(transform.position);
			
			if(isRight == true){
				if(view.y < -50 || view.x > Screen.width + 50) {
					Destroy(this.gameObject);
				}
			}else{
				if(view.y < -50 || view.x < Screen.width * -1) {
					Destroy(this.gameObject);
				}
			}
			
		}
	}
	
	void OnTriggerEnter(Collider coll){
		if(coll.transform.tag == "Attack"){
			isDrop = true;
			transform.eulerAngles = new Vector3(0, 0, 180);
			StartCoroutine(EndDead());
		}
	}
	
	IEnumerator EndDead() {
		// 잠시 대기 시간 
		yield return new WaitForSeconds(0.1f);
		
		float alpha = 1.0f;
		
		// Alpha drops by 0.05 per physics step, so the fade lasts about twenty fixed updates
		// before the object is destroyed.
		while ( alpha >= 0.0f) {
			// 잉여 시간 만큼 대기
			transform.renderer.material.color = new Vector4(1f,1f,1f, alpha);
			
			yield return new WaitForFixedUpdate();
			alpha -= 0.05f;
		}
		
		Destroy(this.gameObject);
	}
	
	/// <summary>
	/// With four frames, frmNum cycles 0 to 3; from 3 it becomes Repeat(4, 4) = 0, and the offset
	/// steps 0, 0.25, 0.5, 0.75 across a horizontal sprite strip.
	/// </summary>
	void AniJumpingMon(){
		frmDelay -= Time.deltaTime;
		if(frmDelay > 0.0f) return;
		
		// 프레임 교체
		frmNum = (int)Mathf.Repeat(++frmNum, frmCnt);
		// 텍스처의 가로 길이를 구한다.
		float textureOffsetL = 1.0f / (float)frmCnt * frmNum;
		// 텍스처의 오프셋 값을 변경
		renderer.material.mainTextureOffset = new Vector2(textureOffsetL, 0);
		
		frmDelay = 1f / (float)frmPerSec;
	}
	
	void DropBird(){
		isDrop = true;
		transform.eulerAngles = new Vector3(0, 0, 180);
		Transform txt = Instantiate(txtScore) as Transform;
		txt.guiText.text = "<color=white><size=64>"+ "Jumping"+"</size></color>";
		Vector3 pos = Camera.main.WorldToViewportPoint(transform.position);
		txt.position = pos;
		StartCoroutine(EndDead());
	}
	
}
