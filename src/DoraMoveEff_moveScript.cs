/*
 * Makes this object face the main camera each frame. It pulses its own scale up and down, changing
 * direction every 0.2 s. It also spawns a copy of the circle prefab at its position, under its own
 * parent, once in Start and then every 1.4 s of fixed time.
 */
using UnityEngine;

public class DoraMoveEff_moveScript : MonoBehaviour {
	
	
	public GameObject circle;
	
	private float _fDeltaTime = 0;
	private float _fStartDeltaTime = 0;
	
	/// <summary>
	/// Starts false, so the first 0.2 s phase shrinks the object before any growth.
	/// </summary>
	private bool _bIsRepeat = false;
	private float _fScaleAccel = 0.2f;
	
	void Start () {
		GameObject _goCircle = Instantiate(circle, transform.position, Quaternion.identity);
		// Parenting the copy to this object's parent keeps it out of this object's pulsing scale
		// and rotation.
		_goCircle.transform.parent= transform.parent;
	}
	// Update is called once per frame
	void Update () {
		transform.LookAt( transform.position + Camera.main.transform.rotation * Vector3.back ,
                          Camera.main.transform.rotation * Vector3.up                         );
	}
	
	void FixedUpdate(){
		_fDeltaTime += Time.deltaTime;
		// Each phase changes every axis by about 0.2 × 0.2 = 0.04, so a shrink and a grow phase
		// cancel out.
		if(_fDeltaTime > 0.2f){
			_bIsRepeat = !_bIsRepeat;
			_fDeltaTime = 0;
		}
		
		if(_bIsRepeat == true){
			transform.localScale = new Vector3(transform.localScale.x + Time.deltaTime * _fScaleAccel,
												 transform.localScale.y + Time.deltaTime * _fScaleAccel,
												 transform.localScale.z + Time.deltaTime * _fScaleAccel);
		}else{
			transform.localScale = new Vector3(transform.localScale.x - Time.deltaTime * _fScaleAccel,
												 transform.localScale.y - Time.deltaTime * _fScaleAccel,
												 transform.localScale.z - Time.deltaTime * _fScaleAccel);
		}
		
		_fStartDeltaTime += Time.deltaTime;
		
		// This timer is separate from the pulse timer, so spawning does not depend on the pulse
		// phase.
		if(_fStartDeltaTime > 1.4f){
			GameObject _goCircle = Instantiate(circle, transform.position, Quaternion.identity);
			_goCircle.transform.parent= transform.parent;
			_fStartDeltaTime = 0;
		}
	}
}
