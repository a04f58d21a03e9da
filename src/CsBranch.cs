using UnityEngine;

public class CsBranch : MonoBehaviour
{
	void Update()
	{
		// 카메라 아래까지 내려가면 이 오브젝트를 던져버린다.
		if (Camera.main.WorldToScreenPoint(transform.position).y < -50f)
		{
			// The object is removed only once it is 50 pixels below the screen bottom.
			Destroy(gameObject);
		}
	}
}
