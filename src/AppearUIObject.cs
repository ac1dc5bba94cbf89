/*
 * Slides a UI element's anchored position along one axis to posArrival, then bounces it around
 * that point before making it touchable. MoveObject starts a leg, and Update steps posMove by
 * gapNow each frame until it reaches posNow. EndMoveObject then sets up the next bounce leg until
 * count runs out, when EndFixObject turns raycasts on. OnEnable records the start position and
 * shake size, and OnDisable puts both the position and the touch setting back.
 */
using UnityEngine;
using UnityEngine.UI;

public class AppearUIObject : MonoBehaviour {
    public GameObject targetObject;
    /// <summary>
    /// Only "x" and "y" move the element; any other value leaves it still with isMove stuck true,
    /// so the bounce and EndFixObject never happen.
    /// </summary>
    public string axisType = "x";
    /// <summary>
    /// Units per frame, not per second; if its sign points away from posArrival, the first frame
    /// snaps straight onto it.
    /// </summary>
    public float gapMove = 2;
    public Vector3 posArrival; //도착점
    public float shakeGapRate = 0.2f;
    public int shakeCount = 1;

    public bool isActiveAwake = true;
    public bool isAbleToTouch;
    Vector3 posOriginal;
    Vector3 posMove;
    Vector3 posNow;
    float gapNow;
    float shakeValue;
    int count;
    bool isAbleToTouch_Original;
    bool isMove;

    public AudioSource sndAppear;

    void Awake() {
        if (targetObject == null) {
            targetObject = gameObject;
        }
        isAbleToTouch_Original = isAbleToTouch;
    }

    void OnEnable() {
        isMove = false;
        posMove = posOriginal = posNow = targetObject.GetComponent<RectTransform>().anchoredPosition3D;
        // Each shake is one leg away and one leg back, so shakeCount 1 adds two legs after
        // arrival.
        count = shakeCount * 2;
        switch(axisType) {
        case "x":
            // E.g. a width of 100 with shakeGapRate 0.2 bounces 20 units.
            shakeValue = targetObject.GetComponent<RectTransform>().sizeDelta.x * shakeGapRate;
            break;
        case "y":
            shakeValue = targetObject.GetComponent<RectTransform>().sizeDelta.y * shakeGapRate;
            break;
        }

        if (isActiveAwake) {
            MoveObject();
        }
    }

    void OnDisable() {
        isMove = false;
        targetObject.GetComponent<RectTransform>().anchoredPosition3D = posOriginal;
        isAbleToTouch = isAbleToTouch_Original;
    }

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        if (isMove) {
            switch(axisType) {
            case "x":
                posMove.x += gapNow;
                // The end test follows the step's sign, and the position is clamped to the target
                // so the last step never overshoots.
                if (gapNow < 0) {
                    if (posMove.x <= posNow.x) {
                        isMove = false;
                        posMove.x = posNow.x;
                    }
                } else {
                    if (posMove.x >= posNow.x) {
                        isMove = false;
                        posMove.x = posNow.x;
                    }
                }
                break;
            case "y":
                posMove.y += gapNow;
                if (gapNow < 0) {
                    if (posMove.y <= posNow.y) {
                        isMove = false;
                        posMove.y = posNow.y;
                    }
                } else {
                    if (posMove.y >= posNow.y) {
                        isMove = false;
                        posMove.y = posNow.y;
                    }
                }
                break;
            }
            targetObject.GetComponent<RectTransform>().anchoredPosition3D = posMove;

            if (!isMove) {
                EndMoveObject();
            }
        }
    }

    public void MoveObject() {
        targetObject.GetComponent<Image>().raycastTarget = isAbleToTouch;
        gapNow = gapMove;
        posNow = posArrival;
        isMove = true;
        if (sndAppear != null) {
            sndAppear.PlayOneShot(sndAppear.clip);
        }
    }

    void EndMoveObject() {
        // Example with gapMove 2, shakeCount 1 and shakeValue 20 on x: count 2 (even) reverses to
        // -2 and aims 20 units back from posArrival; count 1 (odd) returns at +2 to posArrival;
        // count 0 ends the sequence. With a negative gapMove the signs mirror, so the first bounce
        // still heads back toward the start.
        if (count > 0) {
            switch(axisType) {
            case "x":
                if (gapMove < 0) {
                    if (count % 2 == 0) {
                        gapNow = -gapMove;
                        posNow.x += shakeValue;
                    } else {
                        gapNow = gapMove;
                        posNow.x -= shakeValue;
                    }
                } else {
                    if (count % 2 == 0) {
                        gapNow = -gapMove;
                        posNow.x -= shakeValue;
                    } else {
                        gapNow = gapMove;
                        posNow.x += shakeValue;
                    }
                }
                break;
            case "y":
                if (gapMove < 0) {
                    if (count % 2 == 0) {
                        gapNow = -gapMove;
                        posNow.y += shakeValue;
                    } else {
                        gapNow = gapMove;
                        posNow.y -= shakeValue;
                    }
                } else {
                    if (count % 2 == 0) {
                        gapNow = -gapMove;
                        posNow.y -= shakeValue;
                    } else {
                        gapNow = gapMove;
                        posNow.y += shakeValue;
                    }
                }
                break;
            }
            count--;
            isMove = true;
        } else {
            EndFixObject();
        }
    }

    void EndFixObject() {
        // Touch ends up on whatever the inspector value was; OnDisable restores that value.
        isAbleToTouch = true;
        targetObject.GetComponent<Image>().raycastTarget = isAbleToTouch;
    }
}
