/*
 * Turns pointer press and release on this UI element into an IsTouchDown(true/false) message on
 * objControl; the enter, exit and drag handlers do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchUIObject_UpDown : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IDragHandler, IPointerEnterHandler
{
	public GameObject objControl;
	public int index;


	#region " Unity Methods "

	void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
	}

	// Update is called once per frame
	void Update()
	{
	}

	void OnEnable()
	{
	}
	#endregion


	#region " IPointerDownHandler "

	public void OnPointerDown(PointerEventData eventData)
	{
		// DontRequireReceiver keeps the message silent when nothing on objControl has IsTouchDown;
		// SendMessage also reaches private methods such as ColoringTouchControl's.
		objControl.SendMessage("IsTouchDown",true, SendMessageOptions.DontRequireReceiver);
	}
	#endregion


	#region " IPointerUpHandler "

	public void OnPointerUp(PointerEventData eventData)
	{
		objControl.SendMessage("IsTouchDown", false, SendMessageOptions.DontRequireReceiver);
	}
	#endregion


	#region " IDragHandler "

	public void OnDrag(PointerEventData eventData)
	{
	}

	#endregion


	#region " IPointerEnterHandler "

	public void OnPointerEnter(PointerEventData eventData)
	{
	}
	#endregion


	#region " IPointerExitHandler "

	public void OnPointerExit(PointerEventData eventData)
	{
	}
	#endregion
}
