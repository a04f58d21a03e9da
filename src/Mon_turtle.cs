/*
 * Moves an enemy diagonally within a narrow band toward the player, alternating between the
 * "turtle" and "crab" forms each time it respawns 200 units away. Damige, also run once from
 * Start, shows the score text and forces a respawn; because turtleOn starts false, the first form
 * is the turtle.
 */
using UnityEngine;
using System.Collections;

public class Mon_turtle : MonoBehaviour {
	
	public Transform txtScore;
	private Transform player;
	private Vector3 sPos;
	
	private bool turtleOn = false;
	private bool dmg = false;
	private float vx, vy;
	private bool downwheel = false;
	
	void DownCheck() {
		downwheel = true;
	}
	
	void Start () {
		player = GameObject.Find ("Man").transform;
		Damige();
	}
	
	void Move () {
		sPos = transform.position;
		sPos.x = Random.Range(-4.0f, 4.0f);
		
		if(downwheel == false)
			sPos.y = player.transform.position.y + 200;
		else
			sPos.y = player.transform.position.y - 200;
		
		transform.position = sPos;
		RanPosPosition();
		
		dmg = false;
		if(turtleOn == true){
			turtleOn = false;
			transform.tag = "crab";
			StartCoroutine(crabImage());
		}else{
			turtleOn = true;
			transform.tag = "turtle";
			StartCoroutine(turtleImage());
		}
	}
	
	void RanPosPosition(){
		// Drift points back toward the centre: a spawn left of 0 gets a positive vx, otherwise a
		// negative one; vy is negative, so the default motion is downward.
		if(sPos.x < 0){
			vx = Random.Range(0.8f, 1.1f);
			
		}else{
			vx = Random.Range(-0.2f, -1.0f);
			
		}
		vy = Random.Range(-0.4f, -1.1f);
	}
	
	IEnumerator turtleImage() {
		// 잠시 대기 시간 
		yield return new WaitForSeconds(1.5f);
		
		while(true) {
			// 잉여 시간 만큼 대기
			transform.renderer.material.mainTexture = Resources.Load("turtle1") as Texture2D;
			
			yield return new WaitForSeconds(0.5f);
			transform.renderer.material.mainTexture = Resources.Load("turtle2") as Texture2D;
			
			yield return new WaitForSeconds(0.5f);
			if(turtleOn == false)
				break;
		}
	}
	
	IEnumerator crabImage() {
		// 잠시 대기 시간 
		yield return new WaitForSeconds(1.5f);
		
		while(true) {
			// 잉여 시간 만큼 대기
			transform.renderer.material.mainTexture = Resources.Load("crab1") as Texture2D;
			
			yield return new WaitForSeconds(0.5f);
			transform.renderer.material.mainTexture = Resources.Load("crab2") as Texture2D;
			
			yield return new WaitForSeconds(0.5f);
			if(turtleOn == true)
				break;
		}
	}
	
	void Update () {
		
		float dist = 3.0f * Time.smoothDeltaTime;
		
		// Past 4.5 either side on x, velocities are picked again from the current position, which
		// turns the enemy back inward.
		if(transform.position.x > 4.5f || transform.position.x < -4.5f){
			sPos = transform.position;
			RanPosPosition();
		}
		
		if(downwheel == false){
			transform.Translate(new Vector3(vx, vy, 0) * dist, Space.World);
			
			if(transform.position.y < player.position.y - 13){
				Move();
			}
		}else{
			// With downwheel set, the vertical part is negated so it climbs instead, and it
			// recycles once 15 units above the player.
			transform.Translate(new Vector3(vx, -vy, 0) * dist, Space.World);
			
			if(transform.position.y > player.position.y + 15){
				Move();
			}
		}
	}
	
	void Damige(){
		dmg = true;
		
		Transform txt = Instantiate(txtScore) as Transform;
		
		// Read before Move, so the text appears where the hit happened and keeps the prefab's text.
		Vector3 pos = Camera.main.WorldToViewportPoint(transform.position);
		txt.position = pos;
		Move();
	}
}
