/*
 * Places an object on one axis according to screen shape, on start and on each later enable. It
 * computes the long-to-short side ratio, then writes objectPosY_16by9 when the ratio exceeds 1.62
 * and objectPosY_16by10 otherwise. isVertical picks the y or x axis, and isLocalPositoin_3D picks
 * transform.localPosition over RectTransform.anchoredPosition.
 */
using UnityEngine;

public class ScreenToMoveObject : MonoBehaviour
{
    public float screenRate;
    public GameObject moveObject;
    public bool isVertical = true;
    public bool isLocalPositoin_3D;
    public float objectPosY_16by10;
    public float objectPosY_16by9;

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
		// On first enable OnEnable runs before Start, so an unassigned moveObject is skipped here
		// and placed by Start; an assigned one is placed twice.
		if(moveObject != null) {
			ScreenToMovePos();
		}
	}
	
    void ScreenToMovePos()
    {
        screenRate = 0f;
        if(Screen.height > Screen.width) {
            screenRate = (float)Screen.height / Screen.width;
        }
        else {
            screenRate = (float)Screen.width / Screen.height;
        }

        if(isLocalPositoin_3D) {
            posObj = moveObject.transform.localPosition;
        }
        else {
            posObj = moveObject.GetComponent<RectTransform>().anchoredPosition;
        }
        Debug.Log("ScreenToMoveObject :: ScreenToMovePos - " + moveObject.name + " position2d=" + posObj + " screen height=" + Screen.height + " width=" + Screen.width + " screenRate=" + screenRate);

        // Example: 1920x1080 gives 1.78 and takes the 16by9 value; 1280x800 gives 1.6 and a square
        // screen gives 1.0, both taking the 16by10 value.
        if(screenRate > 1.62f) {
            if(isVertical) {
                posObj.y = objectPosY_16by9;
            }
            else {
                posObj.x = objectPosY_16by9;
            }
        }
        else {
            if(isVertical) {
                posObj.y = objectPosY_16by10;
            }
            else {
                posObj.x = objectPosY_16by10;
            }
        }

        if(isLocalPositoin_3D) {
            if(isVertical) {
                // Only the chosen axis is replaced, keeping the other components and z.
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
