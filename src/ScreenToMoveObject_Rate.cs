/*
 * Places an object on one axis according to screen shape, on start and on each later enable.
 * Ratios above 1.7 use objectPos_16by9 directly. Narrower screens use a value scaled from it and
 * stored in objectPos_Other. isVertical chooses y or x, and isLocalPositoin_3D chooses local
 * position over anchored position.
 */
using UnityEngine;

public class ScreenToMoveObject_Rate : MonoBehaviour
{
    public float screenRate_Plus;
    public float screenRate_Mius;
    public GameObject moveObject;
    public bool isVertical = true;
    public bool isLocalPositoin_3D;
    public float objectPos_Other;
    public float objectPos_16by9;

    private Vector2 posObj = Vector2.zero;

    // Use this for initialization
    void Start ()
    {
        if(moveObject == null) {
            moveObject = gameObject;
        }
        ScreenToMovePos();
	}

	void OnEnable()
	{
		if(moveObject != null) {
            ScreenToMovePos();
		}
	}

    void ScreenToMovePos()
    {
        // screenRate_Mius ends up as the long-to-short ratio, at least 1, and screenRate_Plus as
        // its inverse, at most 1.
        screenRate_Plus = screenRate_Mius = 0f;
        if(Screen.height > Screen.width) {
            screenRate_Mius = (float)Screen.height / Screen.width;
            screenRate_Plus = (float)Screen.width / Screen.height;

        }
        else {
            screenRate_Mius = (float)Screen.width / Screen.height;
            screenRate_Plus = (float)Screen.height / Screen.width;
        }

        if(isLocalPositoin_3D) {
            posObj = moveObject.transform.localPosition;
        }
        else {
            posObj = moveObject.GetComponent<RectTransform>().anchoredPosition;
        }
        Debug.Log("ScreenToMoveObject :: ScreenToMovePos - " + moveObject.name + " position2d=" + posObj + " screen height=" + Screen.height + " width=" + Screen.width + " screenRate_Mius=" + screenRate_Mius + " screenRate_Plus=" + screenRate_Plus);

        if(screenRate_Mius > 1.7f) {     // 16 : 9
            if(isVertical) {
                posObj.y = objectPos_16by9;
            }
            else {
                posObj.x = objectPos_16by9;
            }
        }
        else {
            // Any inspector value in objectPos_Other is overwritten here.
            if(objectPos_16by9 > 0) {
                // Positive values become the value times 16/9 times the short-to-long ratio;
                // example: 100 on a 4:3 screen gives 100 × 1.778 × 0.75 ≈ 133.
                objectPos_Other = (objectPos_16by9 / (9f / 16f)) * screenRate_Plus;
            }
            else if(objectPos_16by9 < 0) {
                // Negative values become the value times 9/16 times the long-to-short ratio;
                // example: -100 on a 4:3 screen gives -100 × 0.5625 × 1.333 = -75.
                objectPos_Other = (objectPos_16by9 / (16f / 9f)) * screenRate_Mius;
            }
            else {
                objectPos_Other = 0;
            }

            if(isVertical) {
                posObj.y = objectPos_Other;
            }
            else {
                posObj.x = objectPos_Other;
            }
        }

        if(isLocalPositoin_3D) {
            if(isVertical) {
                moveObject.transform.localPosition = new Vector3(moveObject.transform.localPosition.x, posObj.y, moveObject.transform.localPosition.z);
            }
            else {
                moveObject.transform.localPosition = new Vector3(posObj.x, moveObject.transform.localPosition.y, moveObject.transform.localPosition.z);
            }
        }
        else {
            moveObject.GetComponent<RectTransform>().anchoredPosition = posObj;
        }
    }
}
