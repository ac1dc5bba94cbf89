/*
 * Swings the shaker object back and forth around one Euler axis ("x", "y" or "z"), or all three
 * ("a"), with chained linear iTween rotations that share one tween name. ActionStartShaker records
 * the current angle and swings half a cycle to the plus side. Each completion callback only raises
 * a flag, and Update starts the next swing on a later frame. When OnCompleteLeft counts down to
 * zero, the shaker goes back to the recorded angle and then ActionStop restores the rotation saved
 * in Start and sends EndShake to GameController.
 */
using UnityEngine;

public class Smooth_Shaker : MonoBehaviour 
{
	public  GameObject GameController;
	public  GameObject shaker;
	public  float rotateValue;
	public  Vector3 rotateValueVector;
	public  float cycleTime;
	public  string Axis;
	public  bool playOnAwake;
	public	AudioSource sndShaker;
	private Vector3 originRotate;
	private bool bActionStart;
	private bool bRightActionPlay;
	private bool bLeftActionPlay;
	private int count;
	private float shakeAngle;
	private Vector3 shakeAngleVector;

	/// <summary>
	/// 0 keeps the shake from starting; each count is one plus-then-minus cycle.
	/// </summary>
	public int shakeCount = 3; // -1은 무한
	string ITWEEN_NAME = "shakeAnimation";
	// Use this for initialization
	
	void  Start() {
		// 움직이기 전 rotate value 값을 저장해 둡니다.
		originRotate = shaker.transform.eulerAngles;
		count = 0;
		shakeAngle = 0;
		shakeAngleVector = Vector3.zero;
		if (playOnAwake) {
			ActionStartShaker ();
		}

	}

	void  Update() {
		if (!bActionStart) {
			return;
		}
		// From the minus side to the plus side is a full 2 × rotateValue sweep done in cycleTime.
		if (bRightActionPlay) {
			bRightActionPlay = false;
			if (Axis == "a"){
				iTween.RotateTo(shaker, iTween.Hash("name", ITWEEN_NAME, "rotation", (shakeAngleVector + rotateValueVector), "time", cycleTime, "oncomplete", "OnCompleteRight", "oncompletetarget", gameObject, "easetype", iTween.EaseType.linear));
			}else{
				iTween.RotateTo(shaker, iTween.Hash("name", ITWEEN_NAME, Axis, (shakeAngle + rotateValue), "time", cycleTime, "oncomplete", "OnCompleteRight", "oncompletetarget", gameObject, "easetype", iTween.EaseType.linear));
			}
		}

		if (bLeftActionPlay) {
			bLeftActionPlay = false;
			if (Axis == "a"){
				iTween.RotateTo(shaker, iTween.Hash("name", ITWEEN_NAME, "rotation", (shakeAngleVector - rotateValueVector), "time", cycleTime, "oncomplete", "OnCompleteLeft", "oncompletetarget", gameObject, "easetype", iTween.EaseType.linear));
			}else{
				iTween.RotateTo(shaker, iTween.Hash("name", ITWEEN_NAME, Axis, (shakeAngle - rotateValue), "time", cycleTime, "oncomplete", "OnCompleteLeft", "oncompletetarget", gameObject, "easetype", iTween.EaseType.linear));
			}
		}
	}

	private void ActionStartShaker(){

		// Calls made while a shake runs are ignored; bActionStart is cleared only in ActionStop.
		if (bActionStart || shakeCount == 0) {
			return;
		}

		bActionStart = true;
		
		// -1 = 무한 반복
		count = shakeCount;

		
		switch (Axis){
		case "x":
			shakeAngle = shaker.transform.eulerAngles.x;
			break;
		case "y":
			shakeAngle = shaker.transform.eulerAngles.y;
			break;
		case "z":
			shakeAngle = shaker.transform.eulerAngles.z;
			break;
		case "a":
			shakeAngleVector = shaker.transform.eulerAngles;
			break;
		}
		
		// The first swing starts at the centre and covers only rotateValue, so it gets half the
		// cycle time to keep the speed even: with rotateValue 10 and cycleTime 1 it goes 0→10 in
		// 0.5 s, then 10→−10 in 1 s.
		if (Axis == "a"){
			iTween.RotateTo(shaker, iTween.Hash("name", ITWEEN_NAME, "rotation", (shakeAngleVector + rotateValueVector), "time", (cycleTime/2), "oncomplete", "OnCompleteRight", "oncompletetarget", gameObject, "easetype", iTween.EaseType.linear));
		}else{
			iTween.RotateTo(shaker, iTween.Hash("name", ITWEEN_NAME, Axis, (shakeAngle + rotateValue), "time", (cycleTime/2), "oncomplete", "OnCompleteRight", "oncompletetarget", gameObject, "easetype", iTween.EaseType.linear));
		}

		if (sndShaker != null) {
			sndShaker.PlayOneShot (sndShaker.clip);
		}
	}
	
	
	private void  OnCompleteRight() {
		bLeftActionPlay = true;
	}

	
	private void  OnCompleteLeft() {
		if ( count == -1 ) {
			bRightActionPlay = true;
		}else if ( (--count) == 0){
			if (Axis == "a"){
				iTween.RotateTo(shaker, iTween.Hash("name", ITWEEN_NAME, "rotation", shakeAngleVector, "time", (cycleTime/2), "oncomplete", "ActionStop", "oncompletetarget", gameObject, "easetype", iTween.EaseType.linear));
			}else{
				iTween.RotateTo(shaker, iTween.Hash("name", ITWEEN_NAME, Axis, shakeAngle, "time", (cycleTime/2), "oncomplete", "ActionStop", "oncompletetarget", gameObject, "easetype", iTween.EaseType.linear));
			}
		}else{
			bRightActionPlay = true;
		}
	}

	private void ActionStop(){
		bActionStart = false;
		// This is the rotation saved in Start, not the angle recorded when the shake began.
		shaker.transform.eulerAngles = originRotate;
		
		// contoller에 shake 종료 처리 메세지 전송
		if (GameController != null) {
			GameController.SendMessage("EndShake", SendMessageOptions.DontRequireReceiver);
		}
	}
}
