using UnityEngine;

/// <summary>
/// Placeholder component for world 6; it carries no state or behaviour.
/// </summary>
public class StageButton_St6 : MonoBehaviour {

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
