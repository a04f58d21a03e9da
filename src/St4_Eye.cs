/*
 * Puts the object at a random whole-number point from -100 to 99 on x and y at z -0.5, and
 * ItemDelete destroys it.
 */
using UnityEngine;

public class St4_Eye : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Vector3 eye_set = new Vector3(Random.Range(-100, 100), Random.Range(-100, 100), -0.5f);
        transform.position = eye_set;
	}
    void ItemDelete()
    {
        Destroy(gameObject);
    }
}
