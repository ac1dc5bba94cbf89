using UnityEngine;

public class ScrollingUVs : MonoBehaviour {

	public Vector2 uvAnimationSpeed = new Vector2(	1.0f, 0.0f );
	Vector2 uvOffset = Vector2.zero ;

	// Update is called once per frame
	void LateUpdate () {	
		// 오프셋 중첩 보정
		uvOffset += ( uvAnimationSpeed * Time.deltaTime );
		// The offset keeps growing even while hidden, so scrolling resumes in phase.
		if( GetComponent<Renderer>().enabled ) {
			GetComponent<Renderer>().material.SetTextureOffset ("_MainTex", uvOffset);
		}
	}
}
