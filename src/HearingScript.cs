/*
 * Every frame in which more than 1.1 s has built up, spawns a copy of hearing_1 at this position
 * under this object's parent, then clears the timer.
 */
using UnityEngine;

public class HearingScript : MonoBehaviour {
	
	public GameObject hearing_1;
	
	private float _fDeltaTime = 0;
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		_fDeltaTime += Time.deltaTime;
		
		if(_fDeltaTime > 1.1f){
			GameObject hear_1 = Instantiate(hearing_1, transform.position, Quaternion.identity);
			hear_1.transform.parent = gameObject.transform.parent;
			_fDeltaTime = 0;
		}
	}
}
