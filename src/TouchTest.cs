/*
 * Lets the user drag one of targetObject by touch and records which successObject it is held over.
 * A touch-down ray must hit a "TargetPoint"-tagged object listed in targetObject to start a drag.
 * Each frame of the drag turns the touch's screen movement into world movement at the grabbed
 * object's depth and checks for a "SuccessZone" object under the finger. The same check runs once
 * more on release, and then the drag ends; IsSuccess only stores the index.
 */
using UnityEngine;

public class TouchTest : MonoBehaviour {

	public bool isInputUser;
	public Camera GameCamera;
	public GameObject[] targetObject;
	public GameObject[] successObject;

	/// <summary>
	/// Kept from touch-down so the drag keeps using the grabbed object's depth; later raycasts
	/// write to hit2 instead.
	/// </summary>
	private RaycastHit hit;
	private RaycastHit hit2;

	private bool isMove = false;
	private Vector3 posNowMouse = Vector3.zero;
	private Vector3 posPrevMouse = Vector3.zero;
	private Vector3 posDistance = Vector3.zero;

	private int targetIndex = -1;
	private int successIndex = -1;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

		CheckTouchInput ();
	}

	void CheckTouchInput()
	{
		if (!isInputUser)
						return;
		if (!isMove && TouchControl.IsTouchDown()) {
			Ray ray = GameCamera.ScreenPointToRay(TouchControl.GetScreenPoint());
			if (Physics.Raycast (ray, out hit)) {
				// Touches are ignored while Time.timeScale is 0.
				if (Time.timeScale == 0)
						return;

				if (hit.transform.gameObject.CompareTag("TargetPoint")) {
					for (int i = 0; i < targetObject.Length; i++){
						if (hit.transform.gameObject == targetObject[i]){
							targetIndex = i;
							posNowMouse = TouchControl.GetScreenPoint();
							posPrevMouse = TouchControl.GetScreenPoint();
							isMove = true;
							break;
						}
					}
				}
			}
		} else if (isMove && TouchControl.IsTouchUp()) {
			Ray ray2 = GameCamera.ScreenPointToRay(TouchControl.GetScreenPoint());
			if (Physics.Raycast (ray2, out hit2)) {
				if (hit2.transform.gameObject.CompareTag("SuccessZone")) {
					for (int i = 0; i < successObject.Length; i++){
						if (hit2.transform.gameObject == successObject[i]){
							IsSuccess(i);
							break;
						}
					}
				}
			}
			isMove = false;
		}

		// On the touch-down frame both positions are equal, so nothing moves until the touch does.
		if (isMove) {
			posNowMouse = TouchControl.GetScreenPoint();
			posDistance = Vector3.zero;
			
			if (posNowMouse != posPrevMouse)
			{
				// Both points are unprojected at the grabbed object's screen depth, so the object
				// moves in the plane parallel to the screen through its own position.
				posDistance = GameCamera.ScreenToWorldPoint(new Vector3(posNowMouse.x, posNowMouse.y, GameCamera.WorldToScreenPoint(hit.transform.position).z)) - GameCamera.ScreenToWorldPoint(new Vector3(posPrevMouse.x, posPrevMouse.y, GameCamera.WorldToScreenPoint(hit.transform.position).z));
				targetObject[targetIndex].transform.position = targetObject[targetIndex].transform.position + posDistance;

				Ray ray2 = GameCamera.ScreenPointToRay(TouchControl.GetScreenPoint());
				if (Physics.Raycast (ray2, out hit2)) {
					if (hit2.transform.gameObject.CompareTag("SuccessZone")) {
						for (int i = 0; i < successObject.Length; i++){
							if (hit2.transform.gameObject == successObject[i]){
								IsSuccess(i);
								break;
							}
						}
					}
				}

				posPrevMouse = posNowMouse;
			}
		}
	}

	void IsSuccess(int index)
	{
		successIndex = index;
	}
}
