/*
 * Flies a bird horizontally in from a random side at a random speed, cycling its texture frames as
 * it goes. Once DropBird runs, the bird turns upside down, spawns a red -1000 score text and falls
 * straight down. It destroys itself once it leaves the screen.
 */
using UnityEngine;

public class TestBird : MonoBehaviour 
{
	int frmPerSec;
	float frmDelay;
	int frmCnt = 4;
	int frmNum = 0;
	
	int	speed;
	int direct;
	bool isRight;
	bool isDrop;
	
	public Transform txtScore;
	void Start() 
	{
		Vector3 pos = transform.position;
		speed = Random.Range(3, 7);
		// The int upper bound is exclusive, so direct is 1 to 4; values 1 and 2, half the cases,
		// start left of view and head right.
		direct = Random.Range(1, 5);
		
		if(direct <=2)
		{
			isRight = true;
			pos.x = Random.Range(-20, -10);
			transform.position = pos;
		}
		else
		{
			isRight = false;
			pos.x = Random.Range(10, 20);
			transform.position = pos;
		}
	
		// This gives 10 to 17 frames per second; for example, 12 gives a delay of about 0.083 s
		// per frame.
		frmPerSec = Random.Range(10,18);
		frmDelay = 1f / frmPerSec;
	}
	
	void Update()
	{
		float moveDist = speed * Time.smoothDeltaTime;
		
		if(!isDrop)
		{
			AnimateBird();
			
			if(isRight)
			{
				transform.Translate(Vector3.right * moveDist);		
			}
			else
			{
				transform.Translate(Vector3.left * moveDist);	
			}
		}
		else
		{
			// Space.World is needed because DropBird rotates the bird 180 degrees, so local down
			// would point up.
			transform.Translate(Vector3.down * moveDist, Space.World);	
		}
		
		// 카메라 아래까지 내려가면 이 오브젝트를 던져버린다.
		Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position);
		if(isRight)
		{
			if(screenPos.y < -50f || screenPos.x > Screen.width + 50)
			{
				Destroy(gameObject);
			}
		}
		else
		{
			// Left-moving birds are removed once their screen x falls below minus one full screen
			// width.
			if(screenPos.y < -50f || screenPos.x < Screen.width * -1)
			{
				Destroy(gameObject);
			}
		}
	}
	void AnimateBird() 
	{
		frmDelay -= Time.deltaTime;
		if(frmDelay > 0) return;
		
		// Pre-increment, then wrap, keeps frmNum in 0 to 3; from 3 it becomes 4 and wraps to 0,
		// and frame 2 gives offset 0.5.
		frmNum = (int)Mathf.Repeat(++frmNum, frmCnt);
		float offsetX = (1f / frmCnt) * frmNum;
		
		transform.renderer.material.mainTextureOffset = new Vector2(offsetX, 0);
		frmDelay = 1f / frmPerSec;
	}
	
	void DropBird()
	{
		isDrop = true;
		
		transform.eulerAngles = new Vector3(0,0,180);
		
		Transform txt = Instantiate(txtScore) as Transform;
		txt.guiText.text = "<color=red><size=22>-1000</size></color>";
		
		Vector3 screenPos = Camera.main.WorldToViewportPoint(transform.position);
		// GUIText positions are in viewport units from 0 to 1, so the text appears over the bird.
		txt.position = screenPos;
	}
}
