using UnityEngine;

public class DestroyThisTimed : MonoBehaviour {
    public float destroyTime = 3f;

    // Use this for initialization
    void Start() {
        // destroyTime is read once at Start; changing it later has no effect.
        Destroy(gameObject, destroyTime);
    }

    // Update is called once per frame
    void Update() {
    }
}
