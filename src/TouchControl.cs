/*
 * Static helpers that read Unity touch input for other scripts. The Is* methods only look at the
 * last touch in Input.touches. GetTouch, GetDrag and GetTouchRelease follow one finger: GetTouch
 * stores the fingerId of a touch that has just begun, and the other two only answer for that
 * stored finger. Each of these ray methods also copies the touch position into the static
 * screenPoint.
 */
using UnityEngine;

public class TouchControl : MonoBehaviour
{
    // 스크린터치위치
    public static Vector3 screenPoint;
    protected Ray ray;

    private static float angleValue;
    
    /// <summary>
    /// Shared by every caller, so only one finger is tracked across the whole program; it is 0
    /// before any GetTouch.
    /// </summary>
    protected static int fingerId = 0;
    
    #region COMMON_FUNCTIONS
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }
    #endregion

    #region SEPERATE_FUNCTIONS

    // 스크린상에 손가락이 닿은 위치를 리턴한다
    public static Vector3 GetScreenPoint()
    {
     // Callers must check Input.touchCount first; with no touches the index is -1.
     return Input.touches[Input.touchCount - 1].position;
    }

    // 터치한 순간에 리턴한다
    public static bool IsTouchDown()
    {
        if (Input.touchCount > 0)
            if (Input.touches[Input.touchCount - 1].phase == TouchPhase.Began)
                return true;
        return false;
    }

    // 터치하는 동안 계속 리턴한다
    public static bool IsTouchDrag()
    {
        // Moved and Stationary both count as dragging, so a held finger that does not move still
        // returns true.
        if (Input.touchCount > 0 && Input.touches[Input.touchCount - 1].phase == TouchPhase.Moved)
            return true;
        else if (Input.touchCount > 0 && Input.touches[Input.touchCount - 1].phase == TouchPhase.Stationary)
            return true;
        return false;
    }
    
    // 터치를 놓는 순간 리턴한다
    public static bool IsTouchUp()
    {
        if (Input.touchCount > 0)
            if (Input.touches[Input.touchCount - 1].phase == TouchPhase.Ended)
                return true;
        return false;
    }

    public static bool GetTouch(Camera camera, out Ray ray)
    {
        // 터치한 시점에 손가락 아이디값을 저장한다
        ray = new Ray();
        bool bRet = false;
        
        // If several touches begin in the same frame, the last one in the array sets the stored
        // fingerId and ray.
        for (int i = 0; i < Input.touchCount; ++i)
            if (Input.touches[i].phase == TouchPhase.Began)
            {
                fingerId = Input.touches[i].fingerId;
                ray = camera.ScreenPointToRay(Input.touches[i].position);

                screenPoint = Input.touches[i].position;
                bRet = true;
            }   
        return bRet;     
    }

    public static bool GetDrag(Camera camera, out Ray ray)
    {
        ray = new Ray();
        bool bRet = false;
        for (int i = 0; i < Input.touchCount; ++i)
            if (Input.touches[i].phase == TouchPhase.Stationary || Input.touches[i].phase == TouchPhase.Moved)
                if (fingerId == Input.touches[i].fingerId)
                {
                    ray = camera.ScreenPointToRay(Input.touches[i].position);

                    screenPoint = Input.touches[i].position;
                    bRet = true;
                }
        return bRet;           
    }

    public static bool GetTouchRelease(Camera camera, out Ray ray)
    {
        // 터치를 놓는 순간에 저장되어 있던 손가락 아이디 값과 맞는지 확인한다
        ray = new Ray();
        bool bRet = false;
        for (int i = 0; i < Input.touchCount; ++i)
            if (Input.touches[i].phase == TouchPhase.Ended)
                if (fingerId == Input.touches[i].fingerId)
                {
                    ray = camera.ScreenPointToRay(Input.touches[i].position);

                    screenPoint = Input.touches[i].position;
                    bRet = true;
                }
         return bRet;               
    }


    public static bool GetTouchCanceled()
    {
        bool bRet = false;
        // Unlike the tracking methods, this reports a cancel from any finger, not only the tracked
        // one.
        for (int i = 0; i < Input.touchCount; ++i)
            if (Input.touches[i].phase == TouchPhase.Canceled)
            {
                bRet = true;
            }
        return bRet;
    }
	
    /// <summary>
    /// Atan2(dx, dy) measures from the screen's up axis; negated and scaled by Mathf.Rad2Deg (degrees
    /// per radian) for a z rotation. Example: dx=1, dy=0 gives 90 degrees, so -90 on z.
    /// </summary>
    public static Quaternion GetRotFromVectors(Vector2 posStart, Vector2 posEnd)
    {
        angleValue = Mathf.Atan2(posEnd.x - posStart.x, posEnd.y - posStart.y);
        // Atan2 returns 0 when dx is 0 and dy is zero or positive, and that case yields -0.1
        // degrees instead of the identity rotation.
        if (angleValue == 0)
            return Quaternion.Euler(0, 0, -0.1f);
        else
            return Quaternion.Euler(0, 0, -Mathf.Atan2(posEnd.x - posStart.x, posEnd.y - posStart.y) * Mathf.Rad2Deg);
    }
    #endregion
}
