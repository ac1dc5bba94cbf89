using UnityEngine;

public class SurpriseScript : MonoBehaviour {
	
	public GameObject square;
	public GameObject exclamation;
	
	private float _fDeltaTime = 0;
	
	/// <summary>
	/// Starts at 255, so the color stays fully opaque for about 20 ticks of decay after the 0.4 s
	/// wait.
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
			square.GetComponent<Renderer>().material.SetColor("_Color", new Color(255, 255, 255, alphacolor));
			exclamation.GetComponent<Renderer>().material.SetColor("_Color", new Color(255, 255, 255, alphacolor));
			
			// 255 × 0.763^n reaches 1 at about n = 21 ticks.
			if(alphacolor <= 1){
				Destroy(gameObject);
			}
		}
	}
}
