/*
 * Start and Update are both empty, so the component does nothing.
 */
using UnityEngine;

public class itween_bubblestick : MonoBehaviour {
	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
