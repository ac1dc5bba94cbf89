/*
 * Moves a UI element's anchored position, not its scale, along one axis to posArrival, then
 * bounces it about that point before enabling raycasts. MoveObject starts the first leg, and
 * Update advances posMove by gapNow per frame until posNow is reached. EndMoveObject then queues
 * the next bounce leg until count is spent, and EndFixObject makes the element touchable. OnEnable
 * captures the start position and bounce size, and OnDisable restores the position and the
 * inspector touch setting.
 */
using UnityEngine;
using UnityEngine.UI;

public class AppearUIScaleObject : MonoBehaviour {
    public GameObject targetObject;
    /// <summary>
    /// Values other than "x" and "y" never move the element and never finish, since isMove stays
    /// true and EndMoveObject is never reached.
    /// </summary>
    public string axisType = "x";
    /// <summary>
    /// Applied once per frame, so speed follows frame rate; a sign pointing away from posArrival
    /// makes the first frame jump straight to it.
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
        // Every shake is an out-and-back pair of legs, so shakeCount 2 gives four legs after
        // arrival.
        count = shakeCount * 2;
        switch(axisType) {
        case "x":
            // E.g. a width of 100 with shakeGapRate 0.2 gives a bounce of 20 units.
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
                // Whether the target is reached depends on the step direction; the position is
                // clamped onto the target so it never overshoots.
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
        // Trace with gapMove 2, shakeCount 1 and shakeValue 20 on x: count 2 (even) sets gapNow -2
        // and a target 20 short of posArrival; count 1 (odd) sets +2 and moves back to posArrival;
        // count 0 calls EndFixObject. A negative gapMove mirrors the signs, so the first bounce
        // goes back the way it came.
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
        // Forces touch on at the end; the inspector value is only restored by OnDisable.
        isAbleToTouch = true;
        targetObject.GetComponent<Image>().raycastTarget = isAbleToTouch;
    }
}
