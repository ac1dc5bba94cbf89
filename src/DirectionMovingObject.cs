/*
 * Wobbles a UI element's anchored position along one axis: starting from where it sits on enable,
 * it moves gapMove per frame out to a limit, turns back home, and repeats moveCount times before
 * stopping. gapMove_LimitValue is a share of the element's size, isMoveOriginal marks whether the
 * current leg is the return leg, and count drops each time the element gets home. OnDisable puts
 * the element back at its starting position.
 */
using UnityEngine;

public class DirectionMovingObject : MonoBehaviour {
    public GameObject targetObject;
    public string axisType = "x";
    public float gapMove = 2;
    public float gapMove_LimitRate = 0.1f;
    /// <summary>
    /// A value of 0 stops after a single step, since Update checks count after moving; a negative
    /// value never reaches 0, so the motion repeats forever.
    /// </summary>
    public int moveCount = 1;

    public bool isActiveAwake = true;
    Vector3 posOriginal;
    Vector3 posMove;
    float gapNow;
    float gapMove_LimitValue;
    int count;
    bool isMove;
    bool isMoveOriginal;

    void Awake() {
        if (targetObject == null) {
            targetObject = gameObject;
        }
    }

    void OnEnable() {
        isMove = false;
        isMoveOriginal = false;
        // posOriginal is both the turnaround point of every return leg and the position OnDisable
        // restores.
        posMove = posOriginal = targetObject.GetComponent<RectTransform>().anchoredPosition3D;
        count = moveCount;
        // Axes other than "x" and "y" leave the element still, but count never drops, so isMove
        // stays true.
        switch(axisType) {
        case "x":
            // E.g. a width of 200 with rate 0.1 gives 20, so with gapMove 2 each outward leg takes
            // 10 frames.
            gapMove_LimitValue = targetObject.GetComponent<RectTransform>().sizeDelta.x * gapMove_LimitRate;
            break;
        case "y":
            gapMove_LimitValue = targetObject.GetComponent<RectTransform>().sizeDelta.y * gapMove_LimitRate;
            break;
        }

        if (isActiveAwake) {
            MoveObject();
        }
    }

    void OnDisable() {
        isMove = false;
        targetObject.GetComponent<RectTransform>().anchoredPosition3D = posOriginal;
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
                // Outward leg: on reaching the limit on the side gapNow points to, the position is
                // clamped there and the step flips sign for the return.
                if (!isMoveOriginal) {
                    if (gapNow < 0) {
                        if (posMove.x <= posOriginal.x - gapMove_LimitValue) {
                            isMoveOriginal = true;
                            gapNow = -gapNow;
                            posMove.x = posOriginal.x - gapMove_LimitValue;
                        }
                    } else {
                        if (posMove.x >= posOriginal.x + gapMove_LimitValue) {
                            isMoveOriginal = true;
                            gapNow = -gapNow;
                            posMove.x = posOriginal.x + gapMove_LimitValue;
                        }
                    }
                } else {
                    // Return leg: once back at or past posOriginal it is clamped home, the step
                    // flips again for the next outward leg, and one round trip is counted.
                    if (gapNow < 0) {
                        if (posMove.x <= posOriginal.x) {
                            isMoveOriginal = false;
                            gapNow = -gapNow;
                            posMove.x = posOriginal.x;
                            if (count > 0) {
                                count--;
                            }
                        }
                    } else {
                        if (posMove.x >= posOriginal.x) {
                            isMoveOriginal = false;
                            gapNow = -gapNow;
                            posMove.x = posOriginal.x;
                            if (count > 0) {
                                count--;
                            }
                        }
                    }
                }
                break;
            case "y":
                posMove.y += gapNow;
                if (!isMoveOriginal) {
                    if (gapNow < 0) {
                        if (posMove.y <= posOriginal.y - gapMove_LimitValue) {
                            isMoveOriginal = true;
                            gapNow = -gapNow;
                            posMove.y = posOriginal.y - gapMove_LimitValue;
                        }
                    } else {
                        if (posMove.y >= posOriginal.y + gapMove_LimitValue) {
                            isMoveOriginal = true;
                            gapNow = -gapNow;
                            posMove.y = posOriginal.y + gapMove_LimitValue;
                        }
                    }
                } else {
                    if (gapNow < 0) {
                        if (posMove.y <= posOriginal.y) {
                            isMoveOriginal = false;
                            gapNow = -gapNow;
                            posMove.y = posOriginal.y;
                            if (count > 0) {
                                count--;
                            }
                        }
                    } else {
                        if (posMove.y >= posOriginal.y) {
                            isMoveOriginal = false;
                            gapNow = -gapNow;
                            posMove.y = posOriginal.y;
                            if (count > 0) {
                                count--;
                            }
                        }
                    }
                }
                break;
            }

            targetObject.GetComponent<RectTransform>().anchoredPosition3D = posMove;

            // Checked after every frame; with moveCount 2 the element makes two out-and-back trips
            // and then rests at home.
            if (count == 0) {
                isMove = false;
            }
        }
    }

    /// <summary>
    /// Within this class, only OnEnable calls this, and only when isActiveAwake is set; a negative
    /// gapMove makes the first leg go in the negative direction.
    /// </summary>
    void MoveObject() {
        gapNow = gapMove;
        isMove = true;
    }
}
