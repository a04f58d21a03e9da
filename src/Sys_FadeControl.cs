using UnityEngine;

/// <summary>
/// Full-screen colour over everything: fade() moves it from one colour to another over the given
/// seconds of scaled time, and it then stays at the last one.
/// </summary>
public class Sys_FadeControl : MonoBehaviour {
	private Color fromColor;
	private Color toColor;
	private float fadeTime;
	private float startTime;

	public void fade(float time, Color from, Color to)
	{
		fadeTime = time;
		fromColor = from;
		toColor = to;
		startTime = Time.time;
	}

	void OnGUI()
	{
		float rate = 1.0f;
		if (fadeTime > 0)
		{
			rate = (Time.time - startTime) / fadeTime;
		}
		Color guiColor = GUI.color;
		GUI.color = Color.Lerp(fromColor, toColor, rate);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Texture2D.whiteTexture);
		GUI.color = guiColor;
	}
}
