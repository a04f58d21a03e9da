using UnityEngine;
using System.Collections;

public class Item_ManEye : MonoBehaviour {
	
	private Transform player;
	private Vector3 sPos;
	
	// Use this for initialization
	void Start () {
		player = GameObject.Find ("Man").transform;
		
		// 블럭 생성
		sPos = transform.position;
		sPos.x = Random.Range(-5.0f, 5.0f);
		sPos.y = 450f;
		transform.position = sPos;
		
		StartCoroutine(CheckPlayer());
		
	}
	
	IEnumerator CheckPlayer(){
		while(true) {
			// 5초 마다 체크
			yield return new WaitForSeconds(5f);
			
			if(transform.position.y < player.position.y - 13) {
				// 캐릭터 위치보다 아래로 가면 재생성
				Move();
			}
			
		}
	}
	
	void Move() {
		// Each recycle lifts it 400 above its own last spot, not above the player. The x picked in
		// Start never changes.
		sPos.y += 400f;
		transform.position = sPos;
	}
	
	void ItemDelete(){
		Destroy(gameObject);
	}
}
