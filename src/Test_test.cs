using UnityEngine;

public class Test_test : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Negative U scale mirrors the texture horizontally, so the sprite faces the other way.
		transform.renderer.material.mainTextureScale = new Vector2(-1.0f,1.0f);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void Test(){}
}
