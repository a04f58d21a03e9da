using UnityEngine;

/// <summary>
/// Both Unity callbacks are empty, so this script adds no behaviour.
/// </summary>
public class Item_jewelry : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
