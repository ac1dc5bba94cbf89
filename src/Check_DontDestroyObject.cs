/*
 * Keeps a named object alive across scene loads and, whenever the loaded level changes, snaps it
 * onto a named marker in the new scene. Update notices the change by comparing the stored level
 * name, finds and caches the object with FindDonDestroyObject, then SetMovePoint copies the
 * marker's position, rotation and local scale onto it and activates it. CreateDonDestroyObject can
 * instead supply the object as a persistent clone.
 */
using UnityEngine;

public class Check_DontDestroyObject : MonoBehaviour 
{
	public string	DontDestroyObjectName	= string.Empty;
	public string 	MovePointName			= string.Empty;
	public string 	LoadLevelName_Now		= string.Empty;	
	
	public	GameObject	DonDestroyObject	= null;
	public	Transform	MovePoint			= null;

	void Awake()
	{
		
	}
	
	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
		// LoadLevelName_Now starts empty, so the first Update after loading runs the lookup.
		if (LoadLevelName_Now != Application.loadedLevelName)
		{
			if (FindDonDestroyObject())
			{
				if(SetMovePoint(MovePointName))
				{
					Debug.Log("CheckObject_DontDestroy :: Update = " + DontDestroyObjectName + " Finded!!!");
				}
				else
				{
					Debug.Log("CheckObject_DontDestroy :: Update = " + DontDestroyObjectName + " not Finded....");
				}
			}
			
			// Recorded whether or not the lookup succeeded, so a failed search is not retried
			// until the next level change.
			LoadLevelName_Now  = Application.loadedLevelName;
		}
	}

	// Find 
	bool FindDonDestroyObject()
	{
		if (DonDestroyObject == null)
		{
			// GameObject.Find only returns active objects, so an inactive persistent object is not
			// found here.
			GameObject find = GameObject.Find(DontDestroyObjectName);
			if (find != null)
			{
				DonDestroyObject = find;
				Debug.Log("CheckObject_DontDestroy :: " + DontDestroyObjectName + " Finded....");
				return true;
			}
			else
			{
				Debug.Log("CheckObject_DontDestroy :: " + DontDestroyObjectName + " not Finded....");
				return false;
			}
		}
		return true;
	}
	
	void LiveObject()
	{
		if (DonDestroyObject != null)
		{
			Debug.Log("LiveObject :: DontDestroyOnLoad....nameTag:" + DonDestroyObject.tag);
			DontDestroyOnLoad(DonDestroyObject);
		}
		else
		{
			Debug.Log("LiveObject :: " + DonDestroyObject + " is NullPoint Object....");
		}
	}

	public void CreateDonDestroyObject(GameObject donObj)
	{
		DonDestroyObject = Instantiate(donObj);
		DonDestroyObject.name = DontDestroyObjectName;
		// An empty DontDestroyObjectName falls back to a fixed name.
		if (DonDestroyObject.name == string.Empty)
		{
			DonDestroyObject.name = "NoName_DonDestroyObject";
		}
		
		// Unity rejects tags not defined in the project's tag list, so this tag has to exist
		// there.
		DonDestroyObject.tag = "DontDestroyObject";
		DonDestroyObject.SetActive(true);
		// The template is hidden so only the persistent clone stays visible.
		donObj.SetActive(false);
		DontDestroyOnLoad(DonDestroyObject);
		Debug.Log("CreateDonDestroyObject :: Don't Destroy OnLoad !!! obj="+ DonDestroyObject);
	}
	
	public bool SetMovePoint(string pointName)
	{
		GameObject find = GameObject.Find(pointName);
		if (find != null)
		{
			MovePoint = find.transform;
			Debug.Log("SetMovePoint :: " + pointName + " Finded....");
			
			if (DonDestroyObject != null)
			{
				DonDestroyObject.transform.position		= MovePoint.position;
				DonDestroyObject.transform.rotation 		= MovePoint.rotation;
				DonDestroyObject.transform.localScale		= MovePoint.localScale;
				DonDestroyObject.SetActive(true);
				return true;
			}
			else
			{
				Debug.Log("SetMovePoint :: " + DontDestroyObjectName + " is NullPoint Object....");
			}	
		}	
		else
		{
			Debug.Log("SetMovePoint :: " + pointName + " not Finded....");
		}
		return false;
	}
}
