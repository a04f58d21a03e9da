using UnityEngine;

public class octo_att : MonoBehaviour {

    // Update is called once per frame
    void Update () {

        // Moves 17 world units per second along its own left axis.
        transform.Translate(Vector3.left * 17f * Time.smoothDeltaTime);
    }

    void OnBecameInvisible () {
        Destroy(gameObject);
    }
}
