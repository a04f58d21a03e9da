using UnityEngine;

/// <summary>
/// Shakes the object it sits on with small random offsets for a short time after TurnOn, then
/// puts it back where it was.
/// </summary>
public class CameraShake : MonoBehaviour {
	private float shakeTime = 0.5f;
	private float shakeAmount = 0.3f;
	private float shakeLeft;
	private Vector3 originPos;

	public void TurnOn()
	{
		// A second hit while shaking only restarts the time, so the first resting place is kept.
		if (shakeLeft <= 0)
		{
			originPos = transform.localPosition;
		}
		shakeLeft = shakeTime;
	}

	void Update()
	{
		if (shakeLeft <= 0)
		{
			return;
		}
		shakeLeft -= Time.deltaTime;
		if (shakeLeft > 0)
		{
			transform.localPosition = originPos + new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0);
		}
		else
		{
			transform.localPosition = originPos;
		}
	}
}
