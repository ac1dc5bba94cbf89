/*
 * Caches the canvas's GraphicRaycaster and a PointerEventData built with a null EventSystem on
 * start. MoveParent reparents one object under another by assigning transform.parent, which keeps
 * the child's world position.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;



public class TouchObject : MonoBehaviour
{

    public objMove objMove;
    public GameObject target;
    public Camera M_Cam;
    public GameObject Button_Click; // 이벤트버튼 누름체크

    public bool isBack;
    public bool isInput;

    public Canvas macanvas;
    private GraphicRaycaster gr;
    private PointerEventData ped;


    void Start()
    {
        gr = macanvas.GetComponent<GraphicRaycaster>();
        ped = new PointerEventData(null);

    }

    void Update()
    {
    }
    private void FixedUpdate()
    {
    }

    void MoveParent(GameObject childObj, GameObject ParentObj)
    {
        childObj.transform.parent = ParentObj.transform;
    }

}
