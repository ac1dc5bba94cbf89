/*
 * Acts only when isTest is set. Each frame it turns on knock_2's emitter if present. After 0.2 s
 * it turns on knock_1, and after 0.4 s knock_3, or it destroys itself if knock_3 is unset. Nothing
 * here turns any emitter off again.
 */
using UnityEngine;

public class KnockScript : MonoBehaviour {
	
	public GameObject knock_1;
	public GameObject knock_2;
	public GameObject knock_3;
	
	private float _fDeltaTime = 0;
	
	public bool isTest = false;
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if(isTest == true){
			_fDeltaTime += Time.deltaTime;
			
			if(knock_2 != null){
				knock_2.GetComponent<ParticleEmitter>().emit = true;
			}
			
			// Tested first, so knock_1 is only switched on between 0.2 s and 0.4 s.
			if(_fDeltaTime > 0.4f){
				if(knock_3 != null){
					knock_3.GetComponent<ParticleEmitter>().emit = true;
				}else{
					Destroy(gameObject);
				}
			}else if(_fDeltaTime > 0.2f){
				knock_1.GetComponent<ParticleEmitter>().emit = true;
			}
		}
	}
}
