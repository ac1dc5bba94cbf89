/*
 * Hides bigmotion on start and keeps this object facing the main camera. After a 0.2 s wait, it
 * grows bigcloud evenly: 0.03 per second until 1 s, then 0.01 per second. It destroys itself once
 * 1.5 s have passed.
 */
using UnityEngine;

public class DropBoxScript : MonoBehaviour {
	
	public GameObject bigmotion;
	
	public GameObject bigmotioneParticle;
	public GameObject bigcloud;
	public GameObject star;
	
	private float _fDeltatime = 0;
	
	void Start () {
		bigmotion.active =false;
	}
	
	// Update is called once per frame
	void Update () {
		transform.LookAt( transform.position + Camera.main.transform.rotation * Vector3.back ,
                          Camera.main.transform.rotation * Vector3.up                         );
	}
	
	void FixedUpdate(){
		_fDeltatime += Time.deltaTime;
		// Over the full run the cloud grows by about 0.8 × 0.03 + 0.5 × 0.01 ≈ 0.029 per axis.
		if(_fDeltatime > 0.2f){
			
			if(_fDeltatime < 1f){
				bigcloud.transform.localScale = new Vector3(bigcloud.transform.localScale.x + Time.deltaTime * 0.03f,
														 bigcloud.transform.localScale.y + Time.deltaTime * 0.03f,
														 bigcloud.transform.localScale.z + Time.deltaTime * 0.03f);
			}else{
				bigcloud.transform.localScale = new Vector3(bigcloud.transform.localScale.x + Time.deltaTime * 0.01f,
														 bigcloud.transform.localScale.y + Time.deltaTime * 0.01f,
														 bigcloud.transform.localScale.z + Time.deltaTime * 0.01f);
			}
			
			// Checked inside the 0.2 s branch, after this step's growth has been applied.
			if(_fDeltatime > 1.5f){
				Destroy(gameObject);
			}
		}
	}
}
