/*
 * Moves 1.1 units per frame along local x and is destroyed once off camera.
 */
using UnityEngine;

public class St3_mamed_Att : MonoBehaviour {

    private void Start () {
    }

    private void Update () {
        transform.Translate (1.1f, 0, 0);
    }

    private void OnBecameInvisible () {
        Destroy(gameObject);
    }
}
