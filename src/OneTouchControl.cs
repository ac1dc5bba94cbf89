/*
 * Static helpers for reading input. The IsTouch methods read the left mouse button, while
 * GetTouch, GetDrag and GetTouchRelease scan the touch list and turn one finger's position into a
 * camera ray, also storing it in screenPoint. GetTouch records the finger that began, and the drag
 * and release checks answer only for that fingerId. GetRotFromVectors turns a drag vector into a
 * rotation about the z axis.
 */
using UnityEngine;

public class OneTouchControl : MonoBehaviour {
    static public Vector3 screenPoint;
    static protected int fingerId = 0;
    protected Ray ray;
    private static float angleValue = 0.0f;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    // Editor 모드 인식 리턴
    public static Vector3 GetScreenPoint() {
        return Input.mousePosition;
    }

    //터치Down_Editor
    // Editor 모드 인식 리턴
    public static bool IsTouchDown() {
        return Input.GetMouseButtonDown(0);
    }

    // Editor 모드 인식 리턴
    public static bool IsTouchDrag() {
        return Input.GetMouseButton(0);
    }

    public static bool IsTouchUp() {
        return Input.GetMouseButtonUp(0);
    }

    /// 터치 시작 판단 및 터치 레이 제어
    public static bool GetTouch(Camera camera, out Ray ray) {
        ray = new Ray();

        bool getTouch = false;

        // If several touches begin in the same frame, the last one in the list sets fingerId, ray
        // and screenPoint.
        for (int i = 0 ; i < Input.touchCount ; i++) {
            if (Input.GetTouch(i).phase == TouchPhase.Began) {
                fingerId = Input.GetTouch(i).fingerId;
                ray = camera.ScreenPointToRay(Input.GetTouch(i).position);
                screenPoint = Input.GetTouch(i).position;
                getTouch = true;
            }
        }
        return getTouch;
    }

    public static bool GetDrag(Camera camera, out Ray ray) {
        ray = new Ray();
        bool getDrag = false;

        for (int i = 0 ; i < Input.touchCount ; i++) {
            if (Input.GetTouch(i).phase == TouchPhase.Moved || Input.GetTouch(i).phase == TouchPhase.Stationary) {
                // fingerId is static and starts at 0, so a drag by finger 0 matches even if
                // GetTouch was never called.
                if (fingerId == Input.GetTouch(i).fingerId) {
                    ray = camera.ScreenPointToRay(Input.GetTouch(i).position);
                    screenPoint = Input.GetTouch(i).position;
                    getDrag = true;
                }
            }
        }
        return getDrag;        
    }

    public static bool GetTouchRelease(Camera camera, out Ray ray) {
        ray = new Ray();
        bool getRelease = false;

        for (int i = 0 ; i < Input.touchCount ; i++) {
            if (Input.GetTouch(i).phase == TouchPhase.Ended) {
                if (fingerId == Input.GetTouch(i).fingerId) {
                    ray = camera.ScreenPointToRay(Input.GetTouch(i).position);
                    screenPoint = Input.GetTouch(i).position;
                    getRelease = true;
                }
            }
        }
        return getRelease;
    }

    public static bool GetTouchCanceled() {
        bool getCanceled = false;
        for (int i = 0 ; i < Input.touchCount ; i++) {
            // Reports a cancel on any finger, not just the tracked one.
            if (Input.GetTouch(i).phase == TouchPhase.Canceled) {
                getCanceled = true;
            }
        }
        return getCanceled;
    }

    public static Quaternion GetRotFromVectors(Vector2 posStart, Vector2 posEnd) {
        // Atan2 takes x before y, so the angle is measured from +y toward +x; negating it gives
        // the z rotation, e.g. a drag straight right gives -90 degrees.
        angleValue = Mathf.Atan2(posEnd.x - posStart.x, posEnd.y - posStart.y);
        if (angleValue != 0) {
            return Quaternion.Euler(0, 0, -(Mathf.Atan2(posEnd.x - posStart.x, posEnd.y - posStart.y) * Mathf.Rad2Deg));

        } else {
            // A zero angle (a drag straight up, or no movement at all) returns -0.1 degrees
            // instead of exactly zero.
            return Quaternion.Euler(0, 0, -0.1f);
        }
    }
}
