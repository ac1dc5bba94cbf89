/*
 * Each frame multiplies an alpha by 0.832 and applies it to _Color, restarting at 255 after about
 * 43 frames.
 */
using UnityEngine;

public class StarApearScript : MonoBehaviour {
	
	private float _fCloudAlpha = 255;
	
	void Start () {
	
	}
	
	void Update () {
		_fCloudAlpha *= 0.832f;
		GetComponent<Renderer>().material.SetColor("_Color", new Color(255, 255, 255, _fCloudAlpha));
		
		if(_fCloudAlpha <= 0.1f){
			_fCloudAlpha = 255;
		}
	}
}
