using UnityEngine;

/// <summary>
/// Branch the player bounces on: Maker picks a plain (0) or souvenir (1) branch, and LeftCheck
/// sets it drifting across the screen, away from the side it was spawned on.
/// </summary>
public class Footing : MonoBehaviour {
	private int footNum;
	private Vector3 moveDir = Vector3.zero;

	public void Maker(int num)
	{
		footNum = num;
		// 0 普通の足場, 1 記念品足場
		this.transform.renderer.material.mainTexture = Resources.Load("branch_" + footNum) as Texture2D;
	}

	public void LeftCheck()
	{
		// Spawned right of the centre it drifts left, otherwise right, at the obstacles' 3 units a second.
		if (transform.position.x > 0)
		{
			moveDir.x = -3;
		}
		else
		{
			moveDir.x = 3;
		}
	}

	void Update()
	{
		transform.Translate(moveDir * Time.smoothDeltaTime);
	}
}
