using UnityEngine;

public class SurpriseScript : MonoBehaviour {
	
	public GameObject square;
	public GameObject exclamation;
	
	private float _fDeltaTime = 0;
	
	/// <summary>
	/// Counts down from 255 after the 0.4 s wait; the colour's alpha is this over 255.
	/// </summary>
	private float alphacolor = 255;
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		transform.LookAt( transform.position + Camera.main.transform.rotation * Vector3.back ,
                          Camera.main.transform.rotation * Vector3.up                         );
	}
	
	void FixedUpdate(){
		_fDeltaTime += Time.deltaTime;
		
		if(_fDeltaTime > 0.4f){
			alphacolor *= 0.763f;
			square.GetComponent<Renderer>().material.SetColor("_Color", new Color(255, 255, 255, alphacolor / 255));
			exclamation.GetComponent<Renderer>().material.SetColor("_Color", new Color(255, 255, 255, alphacolor / 255));
			
			// 255 × 0.763^n reaches 1 at about n = 21 ticks.
			if(alphacolor <= 1){
				Destroy(gameObject);
			}
		}
	}
}
