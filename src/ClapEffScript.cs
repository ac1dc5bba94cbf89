/*
 * Plays a repeating clap burst with four sets of objects. For the first 0.1 s of each cycle, all
 * four widen in x and z and rise in local y. After that they are hidden until 0.3 s has passed.
 * Then they are put back at the positions recorded in Start, set to scale 0.1 and shown again, and
 * the cycle restarts. Update keeps the whole object turned toward the main camera.
 */
using UnityEngine;

public class ClapEffScript : MonoBehaviour {
	
	public GameObject Clapset1;
	public GameObject Clapset2;
	public GameObject Clapset3;
	public GameObject Clapset4;
	
	/// <summary>
	/// When set, the object destroys itself at the end of its first full cycle instead of
	/// repeating.
	/// </summary>
	public bool isLive = false;
	
	/// <summary>
	/// Time within the current cycle; set back to 0 on each reset.
	/// </summary>
	private float _fDeltaTime = 0;
	
	/// <summary>
	/// Growth per second: z grows faster than x, and the local y rise uses the z rate too.
	/// </summary>
	private float _fScaleAccel_z = 0.7f;
	private float _fScaleAccel_x = 0.3f;
	
	/// <summary>
	/// Starting local positions, restored at every reset because each cycle pushes the sets upward.
	/// </summary>
	private Vector3 clapset1FirstPosition;
	private Vector3 clapset2FirstPosition;
	private Vector3 clapset3FirstPosition;
	private Vector3 clapset4FirstPosition;
	
	/// <summary>
	/// Must run before the first reset, or the restored positions would be zero vectors.
	/// </summary>
	void Start () {
		clapset1FirstPosition = Clapset1.transform.localPosition;
		clapset2FirstPosition = Clapset2.transform.localPosition;
		clapset3FirstPosition = Clapset3.transform.localPosition;
		clapset4FirstPosition = Clapset4.transform.localPosition;
	}
	// Update is called once per frame
	void Update () {
		// Points this object's forward the same way as the camera's back vector, so its front
		// faces the camera.
		transform.LookAt( transform.position + Camera.main.transform.rotation * Vector3.back ,
                          Camera.main.transform.rotation * Vector3.up                         );
	}
	
	void FixedUpdate(){
		
		// Inside FixedUpdate, Time.deltaTime returns the fixed step, which is 0.02 s by default.
		_fDeltaTime += Time.deltaTime;
		
		// At 0.02 s steps this branch runs about five times. After a reset, x goes from 0.1 to
		// about 0.13 and z from 0.1 to about 0.17.
		if(_fDeltaTime < 0.1f){
			Clapset1.transform.localScale = new Vector3(Clapset1.transform.localScale.x + Time.deltaTime * _fScaleAccel_x,
														Clapset1.transform.localScale.y,
														Clapset1.transform.localScale.z + Time.deltaTime * _fScaleAccel_z);
			
			Clapset2.transform.localScale = new Vector3(Clapset2.transform.localScale.x + Time.deltaTime * _fScaleAccel_x,
														Clapset2.transform.localScale.y,
														Clapset2.transform.localScale.z + Time.deltaTime * _fScaleAccel_z);
			
			Clapset3.transform.localScale = new Vector3(Clapset3.transform.localScale.x + Time.deltaTime * _fScaleAccel_x,
														Clapset3.transform.localScale.y,
														Clapset3.transform.localScale.z + Time.deltaTime * _fScaleAccel_z);
			
			Clapset4.transform.localScale = new Vector3(Clapset4.transform.localScale.x + Time.deltaTime * _fScaleAccel_x,
														Clapset4.transform.localScale.y,
														Clapset4.transform.localScale.z + Time.deltaTime * _fScaleAccel_z);			
			
			// Each set rises at the z growth rate, about 0.07 local units per 0.1 s burst.
			Clapset1.transform.localPosition = new Vector3(Clapset1.transform.localPosition.x,
															Clapset1.transform.localPosition.y + Time.deltaTime * _fScaleAccel_z,
															Clapset1.transform.localPosition.z);
			
			Clapset2.transform.localPosition = new Vector3(Clapset2.transform.localPosition.x,
															Clapset2.transform.localPosition.y + Time.deltaTime * _fScaleAccel_z,
															Clapset2.transform.localPosition.z);
			
			Clapset3.transform.localPosition = new Vector3(Clapset3.transform.localPosition.x,
															Clapset3.transform.localPosition.y + Time.deltaTime * _fScaleAccel_z,
															Clapset3.transform.localPosition.z);
			
			Clapset4.transform.localPosition = new Vector3(Clapset4.transform.localPosition.x,
															Clapset4.transform.localPosition.y + Time.deltaTime * _fScaleAccel_z,
															Clapset4.transform.localPosition.z);			
			
			
		}else{
			
			// Hidden on every step between 0.1 s and 0.3 s. Scale and position are left as the
			// burst ended.
			Clapset1.active = false;
			Clapset2.active = false;
			Clapset3.active = false;
			Clapset4.active = false;
			
			// The step that passes 0.3 s shows the sets again and restores them at once, so they
			// never appear in their stretched state.
			if(_fDeltaTime > 0.3f){
				Clapset1.active = true;
				Clapset2.active = true;
				Clapset3.active = true;
				Clapset4.active = true;
				
				_fDeltaTime = 0;
				Clapset1.transform.localPosition = clapset1FirstPosition;
				Clapset2.transform.localPosition = clapset2FirstPosition;
				Clapset3.transform.localPosition = clapset3FirstPosition;
				Clapset4.transform.localPosition = clapset4FirstPosition;
				
				// The reset scale is always 0.1, whatever scale the sets had in the scene.
				Clapset1.transform.localScale =  new Vector3(0.1f, 0.1f, 0.1f);
				Clapset2.transform.localScale =  new Vector3(0.1f, 0.1f, 0.1f);
				Clapset3.transform.localScale =  new Vector3(0.1f, 0.1f, 0.1f);
				Clapset4.transform.localScale =  new Vector3(0.1f, 0.1f, 0.1f);
				
				// This check runs after the reset, so a live instance is destroyed at the moment
				// it would start its second cycle.
				if(isLive == true){
					Destroy(gameObject);
				}
			}
		}
	}
}
