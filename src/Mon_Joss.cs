/*
 * Runs a repeating rising attack: after a delay it spawns two airJoss copies below the player,
 * then places itself under the player and climbs fast until it passes above, when it parks off to
 * the side and starts the cycle again. monBreak keeps Update idle while the cycle waits.
 */
using UnityEngine;
using System.Collections;

public class Mon_Joss : MonoBehaviour {
	
	public Transform txtScore;
	public Transform airJoss;
	private Transform player;
	
	private int frmPerSec = 6;
	private int frmCnt = 2;
	/// <summary>
	/// Starting at 1 with two frames, the first swap goes to frame 0; frames then alternate at
	/// offsets 0 and 0.5, six times a second.
	/// </summary>
	private int frmNum = 1;
	private float frmDelay;
	
	private Vector3 sPos;
	private bool monBreak = true;
	
	void Start () {
		player = GameObject.Find ("Man").transform;
		
		frmDelay = 1.0f / frmPerSec;
		sPos = transform.position;
		
		GoBase();
	}
	
	void GoBase() {
		StartCoroutine(ReStart());
	}
	
	IEnumerator ReStart() {
		// 잠시 대기 시간 
		yield return new WaitForSeconds(22.0f);
		
		sPos.x = Random.Range(-5.0f, 6.0f);
		// x is picked once, so both airJoss copies and the object itself rise in the same column.
		sPos.y = player.position.y - 18;
		Instantiate(airJoss, sPos, Quaternion.identity);
		
		yield return new WaitForSeconds(1.0f);
		sPos.y = player.position.y - 18;
		Instantiate(airJoss, sPos, Quaternion.identity);
		
		yield return new WaitForSeconds(1.5f);
		sPos.y = player.position.y - 20;
		transform.position = sPos;
		monBreak = false;
		
		yield return null;
	}
	
	void Update () {
		
		if(monBreak)
			return;
		
		float dist = Time.smoothDeltaTime * 18;
		
		AniMon();
		
		transform.Translate(Vector3.up * dist);
		
		if(transform.position.y > player.position.y + 17) {
			// 캐릭터 위치보다 위로 가면 재생성
			GoBase();
			monBreak = true;
			// ReStart begins with a 22-second wait, so setting monBreak after GoBase still halts
			// movement before anything respawns.
			transform.position = new Vector3(-10, 0, -0.1f);
		}
		
	}
	
	void AniMon(){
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
	
	void JossDmg(){
		Transform txt = Instantiate(txtScore) as Transform;
		txt.guiText.text = "<color=white><size=64>"+ "Hp -8 "+"</size></color>";
		Vector3 pos = Camera.main.WorldToViewportPoint(transform.position);
		txt.position = pos;
	}
}
