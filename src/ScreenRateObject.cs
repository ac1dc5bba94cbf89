/*
 * At start, computes the screen's long-side to short-side ratio and, when it is at least 1.77,
 * sets this object's local scale to scale16by9.
 */
using UnityEngine;

public class ScreenRateObject : MonoBehaviour
{
	public float screenRate;
    public Vector3 scale16by9 = new Vector3(10f, 5.7f, 1f);

	// Use this for initialization
	void Start ()
    {
        CheckScreenRate();
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

	void CheckScreenRate()
	{
		if(Screen.height > Screen.width) {
			screenRate = (float)Screen.height / Screen.width;
            Debug.Log("ScreenRateObject:: " + gameObject.name + " CameraSetting Portrait Mode Width=" + Screen.width + " Height=" + Screen.height);
        }
        else if(Screen.height < Screen.width) {
			screenRate = (float)Screen.width / Screen.height;
            Debug.Log("ScreenRateObject:: " + gameObject.name + " CameraSetting Landscape Mode Width=" + Screen.width + " Height=" + Screen.height);
        }
		else {
			// A square screen leaves screenRate and the scale unchanged.
			Debug.Log("ScreenRateObject::CameraSetting - Width = Height.........Same");
			return;
		}

        if(screenRate >= 1.77f) {
            transform.localScale = scale16by9;
        }
	}
}
