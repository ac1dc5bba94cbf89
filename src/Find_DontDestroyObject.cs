/*
 * Links a scene to an object kept across scene loads: Start looks it up by name unless one is
 * already assigned, then moves it to a named point. SetMovePoint copies the point's position,
 * rotation and local scale and activates the object. It returns true only when both the point and
 * the object exist. CreateDonDestroyObject makes a persistent, named, tagged copy of a template
 * and hides the template.
 */
using UnityEngine;

using UnityEngine.SceneManagement;

public class Find_DontDestroyObject : MonoBehaviour {
	
	public GameObject DonDestroyObject;
	public Transform MovePoint;

	public string DontDestroyObjectName = string.Empty;
	public string MovePointName = string.Empty;

	// Use this for initialization
	void Start () {

		if(FindDonDestroyObject()) {
			if(SetMovePoint(MovePointName)) {
				Debug.Log("CheckObject_DontDestroy :: Start = "+DontDestroyObjectName+" Finded!!!");
			}else {
				Debug.Log("CheckObject_DontDestroy :: Start = "+DontDestroyObjectName+" not Finded....");
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// GameObject.Find()방식으로 이동할 오브젝트를 찾는다.
	/// </summary>
	/// <returns><c>true</c>, if don destroy object was found, <c>false</c> otherwise.</returns>
	private bool FindDonDestroyObject() {
		// An object assigned in the Inspector skips the name lookup and counts as found.
		if(DonDestroyObject == null) {
			GameObject foundObj;
			foundObj = GameObject.Find(DontDestroyObjectName);
			if(foundObj != null) {
				DonDestroyObject = foundObj;
				Debug.Log("CheckObject_DontDestroy :: "+DontDestroyObjectName+" Finded....");
				return true;
			}else {
				Debug.Log("CheckObject_DontDestroy :: "+DontDestroyObjectName+" not Finded....");
			}
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// DonDestroyOnLoad 처리한다.
	/// </summary>
	private void LiveObject() {
		if(DonDestroyObject != null) {
			Debug.Log("LiveObject :: DontDestroyOnLoad...."+"nameTag:"+DonDestroyObject.tag);
			DontDestroyOnLoad(DonDestroyObject);
		}else {
			Debug.Log("LiveObject :: "+DonDestroyObject+" is NullPoint Object....");
		}
	}
	
	/// <summary>
	/// Create DonDestroy Object
	/// 주의-이부분의 루틴은 TouchButtonEvent_Script.cs 파일에 하나만 사용해주세요!!!
	/// </summary>
	/// <param name="donObj">Don object.</param>
	public void CreateDonDestroyObject(GameObject donObj) {
		DonDestroyObject = Instantiate(donObj);
		DonDestroyObject.name = DontDestroyObjectName;
		// An empty DontDestroyObjectName leaves the copy without a name, so a fixed fallback name
		// is given.
		if(DonDestroyObject.name == string.Empty) {
			DonDestroyObject.name = "NoName_DonDestroyObject";
		}
		// Unity only accepts tags defined in the project's tag list, so this tag must exist there.
		DonDestroyObject.tag = "DontDestroyObject";
		DonDestroyObject.SetActive(true);
		
		// The template is hidden after copying, so only the persistent copy stays visible.
		donObj.SetActive(false);
		
		DontDestroyOnLoad(DonDestroyObject);
		Debug.Log("CreateDonDestroyObject :: Don't Destroy OnLoad !!! obj="+DonDestroyObject);
	}

	/// <summary>
	/// Sets the move point.
	/// </summary>
	/// <param name="pointName">Point name.</param>
	public bool SetMovePoint(string pointName) {
		GameObject foundPoint = GameObject.Find (pointName);
		MovePoint = foundPoint != null ? foundPoint.transform : null;
		if(MovePoint != null) {
			Debug.Log("SetMovePoint :: "+pointName + " Finded....");
			if(DonDestroyObject != null) {
				DonDestroyObject.transform.position = MovePoint.position;
				DonDestroyObject.transform.rotation = MovePoint.rotation;
				// Position and rotation are world values, but the point's localScale is copied as
				// the object's local scale.
				DonDestroyObject.transform.localScale = MovePoint.localScale;
				DonDestroyObject.SetActive(true);
				return true;
			}else {
				Debug.Log("SetMovePoint :: "+DontDestroyObjectName + " is NullPoint Object....");
			}
		} else {
			Debug.Log("SetMovePoint :: "+pointName + " not Finded....");
		}
		return false;
	}	
}
