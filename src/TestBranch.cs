/*
 * Sinks a branch at 0.4 units per second and destroys it 50 pixels below the screen.
 */
using UnityEngine;

public class TestBranch : MonoBehaviour
{

	void Update()
	{
		transform.Translate(Vector3.down * 0.4f * Time.smoothDeltaTime);
		
		if (Camera.main.WorldToScreenPoint(transform.position).y < -50f)
		{
			Destroy(gameObject);
		}
	}
	void JumppingDead()
	{
		Destroy(gameObject);
	}

}
