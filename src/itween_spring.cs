using UnityEngine;

/// <summary>
/// EndEffect destroys this object and is private with no caller here.
/// </summary>
public class itween_spring : MonoBehaviour {
	
	void Start () {
	
	}
	
	void FadeOuts(){
		
	}
	
	private void EndEffect(){
		Destroy(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
