/*
 * Only EndEffect does work: it destroys this object. Start and Update are empty.
 */
using UnityEngine;

public class figure_shake : MonoBehaviour {
	
	void Start () {
	
	}
	
	private void EndEffect(){
		Destroy(gameObject);
	}
	
	void Update () {
		
	}
}
