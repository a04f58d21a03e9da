/*
 * Handles clicks on a pause menu by raycasting from the mouse and acting on the hit object's name:
 * resume, restart the stage numbered StageNum, go to stage select, or quit.
 */
using UnityEngine;

public class Pause : MonoBehaviour {

	private GameObject player;
	public int StageNum = 1;
	
	// Use this for initialization
	void Start () {
		player = GameObject.Find("Man");
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetButtonDown("Fire1")){
			Check();
		}
	}
	
	void Check(){
		RaycastHit info;
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		
		if(Physics.Raycast(ray, out info, Mathf.Infinity)){
			string objName = info.transform.name;
			
			if("Pause_play" == objName){
				player.gameObject.audio.Play();
				Time.timeScale = 1.0f;
				gameObject.SetActive(false);
			}
			
			if("Pause_replay" == objName){
				// Time.timeScale is global and survives a scene load, so it is reset before
				// loading.
				Time.timeScale = 1.0f;
				Application.LoadLevel("Stage_"+StageNum);
			}
			
			if("Pause_list" == objName){
				Time.timeScale = 1.0f;
				
				Application.LoadLevel("StageSelect");
			}
			
			if("Pause_exit" == objName){
				Application.Quit();
			}
		}
	}
}
