using UnityEngine;

public class CameraRectCtrl : MonoBehaviour {

    private float width;
    private float height;

    // Use this for initialization
    void Start() {
        width = Screen.width;//가로
        height = Screen.height;//세로

        // Exact match only for 16:10, e.g. 1280/16*10 = 800; the viewport then spans heights 0.13
        // to 0.88.
        if (width / 16 * 10 == height) {
            Camera = GameObject.FindGameObjectsWithTag("MainCamera");
            for (int i = 0; i < Camera.Length; i++) {
                Camera[i].GetComponent<Camera>().rect = new Rect(0, 0.13f, 1, 0.75f);
            }
        }
    }

    // Update is called once per frame
    void Update() {

    }
    public GameObject[] Camera;
}
