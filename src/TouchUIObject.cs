/*
 * Forwards pointer events from one point image to TouchUI_MainControl, tagging each with this
 * object's index. All points share the controller's isMove flag. A Down is reported only when no
 * press is active and sets the flag; an Up is reported only while the flag is set and clears it.
 * Entering a point is reported as Drag only while the flag is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TouchUIObject : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IDragHandler, IPointerEnterHandler
{
    public TouchUI_MainControl mainControl;
    public int index;

    private void Awake()
    {
        SetInit();
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnEnable()
    {
        SetInit();
    }

    void SetInit()
    {
        if(mainControl == null)
        {
            // This falls back to the object three levels up, so that parent chain must exist or
            // this line throws.
            mainControl = transform.parent.parent.parent.GetComponent<TouchUI_MainControl>();
        }

        // This runs on each enable, so the image ignores pointer events until raycastTarget is
        // switched on again.
        GetComponent<Image>().raycastTarget = false;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
       if(mainControl != null)
        {
            if (mainControl.isMove == false) // Down은 한번만 이루어짐
            {
                mainControl.isMove = true;
                mainControl.CheckTouchInput(index, TouchUI_MainControl.TOUCH_UI_STATE.Down);
            }      
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (mainControl != null)
        {
            if (mainControl.isMove == true) // Up 이루어짐
            {
                mainControl.isMove = false;
                mainControl.CheckTouchInput(index, TouchUI_MainControl.TOUCH_UI_STATE.Up);
            }      
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (mainControl != null)
        {
            if (mainControl.isMove == true) // 드래그 중일 때만 전달
            {
                mainControl.CheckTouchInput(index, TouchUI_MainControl.TOUCH_UI_STATE.Drag);
            }
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }

}
