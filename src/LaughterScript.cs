/*
 * Keeps this object facing the main camera. Every 0.2 s of fixed time, it moves the two laugh
 * parts one step. First they move outward and up: left by +0.02 x, right by -0.02 x, both by +0.04
 * y. The next step moves them back the same amounts. Because the moves are equal and opposite, the
 * parts swing between two poses and do not drift.
 */
using UnityEngine;

public class LaughterScript : MonoBehaviour {
	
	public GameObject laught_left;
	public GameObject laught_right;
	
	private float _fDeltatime = 0;
	
	private bool _isRepeat = false;
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.LookAt( transform.position + Camera.main.transform.rotation * Vector3.back ,
                          Camera.main.transform.rotation * Vector3.up                         );

	}
	
	void FixedUpdate(){
		
		
	
		_fDeltatime += Time.deltaTime;
		// Moves happen in one jump per interval rather than smoothly each step.
		if(_fDeltatime > 0.2f){
			
			if(_isRepeat == false){
				
				laught_left.transform.localPosition = new Vector3(laught_left.transform.localPosition.x + 0.02f,
																laught_left.transform.localPosition.y + 0.04f,
																laught_left.transform.localPosition.z);
				laught_right.transform.localPosition = new Vector3(laught_right.transform.localPosition.x - 0.02f,
																laught_right.transform.localPosition.y + 0.04f,
																laught_right.transform.localPosition.z);															
			}else{
				
				laught_left.transform.localPosition = new Vector3(laught_left.transform.localPosition.x - 0.02f,
																laught_left.transform.localPosition.y - 0.04f,
																laught_left.transform.localPosition.z);
				laught_right.transform.localPosition = new Vector3(laught_right.transform.localPosition.x + 0.02f,
																laught_right.transform.localPosition.y - 0.04f,
																laught_right.transform.localPosition.z);															
			}
			
			_fDeltatime = 0;
			// Flipped after each move, so two intervals (about 0.4 s) bring both parts back to
			// where they started.
			_isRepeat = !_isRepeat;
		}
	}
}
