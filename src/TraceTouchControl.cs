/*
 * Checks a drag along ordered touch points: the drag must start on Img_00 under the current target
 * and pass the Img_ children in order. Each frame while isInputUser is set, it raycasts from the
 * touch point through GameCamera; a press on the first point starts the drag, movement advances
 * dragIndex, and IsSuccess stores a result code and ends the drag. The codes are the point count
 * when the last point is reached, -1 for skipping ahead, -2 for a TargetOutPoint and 0 for any
 * other hit.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TraceTouchControl : MonoBehaviour, IPointerDownHandler
{
    public bool isInputUser;
    public Camera GameCamera;
    public Transform[] pointTarget;
    public GameObject[] objSuccess;
    public GameObject objTouchOut;
    public GameObject[] objTouchIn;

    private RaycastHit hit;
    private RaycastHit hit2;

    private Vector3 posNowMouse = Vector3.zero;
    private Vector3 posPrevMouse = Vector3.zero;
    private Vector3 posDistance = Vector3.zero;

    private bool isMove;
    private int dragIndex;

    /// <summary>
    /// Selects which pointTarget's children form the path; Start sets it to 0 before SetInit reads
    /// it.
    /// </summary>
    private int targetIndex = -1;
    /// <summary>
    /// Holds the last result from IsSuccess; its start value -1 is the same as the skip code.
    /// </summary>
    private int successIndex = -1;

    /// <summary>
    /// The loop counter is a field so its value after the loop can decide the result.
    /// </summary>
    private int i;

    // Use this for initialization
    void Start ()
    {
        targetIndex = 0;
        SetInit();
    }
	
	// Update is called once per frame
	void Update ()
    {
        CheckTouchInput();
    }

    public void OnPointerDown(PointerEventData eventData)
    {

    }

    // Setting
    private void SetInit()
    {
        // The children must be named Img_ with two-digit indices from 00, or Find returns null and
        // the lookup throws.
        objTouchIn = new GameObject[pointTarget[targetIndex].childCount];
        for (int i = 0; i < objTouchIn.Length; i++)
            objTouchIn[i] = pointTarget[targetIndex].Find(string.Format("Img_{0:d2}", i)).gameObject;
    }

    // Check
    private void CheckTouchInput()
    {
        if (isInputUser == false)
            return;

        if (isMove == false && TouchControl.IsTouchDown())
        {
            Ray ray = GameCamera.ScreenPointToRay(TouchControl.GetScreenPoint());
            if (Physics.Raycast(ray, out hit))
            {
                // A paused game ignores the press even when the ray hits.
                if (Time.timeScale == 0)
                    return;

                Debug.Log("CheckTouchInput :: Ray hit object=" + hit.transform.gameObject);
                if (hit.transform.gameObject.CompareTag("TargetInPoint"))
                {
                    // Only the first point can start a drag, so touching a later point first does
                    // nothing.
                    if(hit.transform.gameObject == objTouchIn[0])
                    {
                        dragIndex = 0;
                        posNowMouse = TouchControl.GetScreenPoint();
                        posPrevMouse = TouchControl.GetScreenPoint();

                        isMove = true;
                    }
                }
            }
        }
        else if (isMove == true && TouchControl.IsTouchUp())
        {
            Ray ray = GameCamera.ScreenPointToRay(TouchControl.GetScreenPoint());
            if (Physics.Raycast(ray, out hit2))
            {
                if (hit2.transform.gameObject.CompareTag("SuccessZone"))
                {

                }
            }

            // Releasing before the last point just ends the drag and leaves successIndex
            // unchanged.
            isMove = false;
        }

        if (isMove == true)
        {
            posNowMouse = TouchControl.GetScreenPoint();
            // Raycasts only when the screen point moved since the last check; a drag over empty
            // space hits nothing and keeps going.
            if (posNowMouse != posPrevMouse)
            {
                Ray ray = GameCamera.ScreenPointToRay(TouchControl.GetScreenPoint());
                if (Physics.Raycast(ray, out hit2))
                {
                    // IN Range
                    if (hit2.transform.gameObject.CompareTag("TargetInPoint"))
                    {
                        // Example: with 5 points and dragIndex 1, hitting point 2 breaks at i 2
                        // and advances, hitting 0 or 1 keeps the drag, and hitting 3 runs the loop
                        // to i 5, which fails with -1.
                        for (i = 0; i < objTouchIn.Length; i++)
                        {
                            if (hit2.transform.gameObject == objTouchIn[i])
                            {
                                if (i <= (dragIndex + 1))
                                    break;
                            }
                        }

                        if (i > (dragIndex + 1))
                        {
                            IsSuccess(-1);
                        }
                        else if (i == (dragIndex + 1))
                        {
                            // Reaching the last point completes the drag and reports the point
                            // count.
                            if (++dragIndex == objTouchIn.Length - 1)
                            {
                                // Example: with 4 points, the third advance makes dragIndex 3 and
                                // reports 4.
                                IsSuccess(objTouchIn.Length);
                            }
                            else
                            {
                                Debug.Log("CheckTouchInput:: UP - DragIndex Up = " + dragIndex);
                            }
                        }
                        else
                        {
                            Debug.Log("CheckTouchInput:: DragIndex = " + dragIndex);
                        }
                    }
                    // OUT Range
                    else if (hit2.transform.gameObject.CompareTag("TargetOutPoint"))
                    {
                        IsSuccess(-2);
                    }
                    else
                    {
                        // Any other collider, such as a background, ends the drag with 0.
                        IsSuccess(0);
                    }
                }

                // Updated only after a move, so the next frame compares against the last position
                // that was checked.
                posPrevMouse = posNowMouse;
            }
        }
    }

    void IsSuccess(int index)
    {
        isMove = false;
        successIndex = index;
    }
}
