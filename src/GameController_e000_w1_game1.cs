using UnityEngine;
using System.Collections;

/// <summary>
/// Same dialog flow as GameController_000_c1_game1 with one hand hint; it counts idle time only
/// in Start01.
/// </summary>
public class GameController_e000_w1_game1 : MonoBehaviour {

	public enum SCENE_TYPE {
		Start01,
		Question01,
		Question02,
		Success01,
		Success02,
		Success03,
		Fail01,
		Fail02,
		Wait01,
		AutoWait,
		GameEnd,
		TheEnd,
		
		Non
	}
	
	public SCENE_TYPE sceneType = SCENE_TYPE.Non;
	
	public GameObject[] DialogData;
	public Camera GameCamera;
	public GameObject EffHandTouch;
	public AudioSource sndFail;
	public AudioSource sndClick;
	public int swiperCount;		//힌트로 움직이는 횟수를 제한한다.
	public float NEXT_WAITTIME = 10f;
	public float HINT2_WAITTIME = 5f;
	private bool isSwiperHint = false;
	private float waitTime;
	private bool isStart_WaitTime = false;
	
	private bool isInputUser;
	private int SuccessCount;
	private const int SUCCESS_MAX = 3;
	private bool isActiveStart = false;
	
	private const float SCALE_RATE = 1.1f; // 1 + 1/10f
	private RaycastHit hit, hit2;
	private bool isMove = false;
	
	// Use this for initialization
	void Start () {
		isInputUser = false;
		isActiveStart = true;	//바로 씬 시작!!!
		isStart_WaitTime = true;	//터치웨이팅 시작~!!
		SuccessCount = 0;
		isSwiperHint = false;	//스와이퍼 힌트 초기화
		swiperCount = 0;
		isMove = false;
	}

	// Update is called once per frame
	void Update () {
		if(sceneType == SCENE_TYPE.GameEnd || sceneType == SCENE_TYPE.TheEnd) {
			isStart_WaitTime = false;
			return;
		}
		switch(sceneType) {
		//~게임 시작전....
		case SCENE_TYPE.Start01:
			if(!isActiveStart && !DialogData[(int)sceneType].activeSelf) {
				isActiveStart = true;
			}
			break;
		case SCENE_TYPE.Question01:
		case SCENE_TYPE.Question02:
			// When the question dialog closes, touch input opens once until a target is tapped.
			if(!isActiveStart && !DialogData[(int)sceneType].activeSelf) {
				isActiveStart = true;
				isInputUser = true;
			}
			break;
		case SCENE_TYPE.Success01:
		case SCENE_TYPE.Success02:
		case SCENE_TYPE.Success03:
			if(!isActiveStart && !DialogData[(int)sceneType].activeSelf) {
				isActiveStart = true;
			}
			break;
		case SCENE_TYPE.AutoWait:
			if(!isActiveStart && !DialogData[(int)sceneType].activeSelf) {
				isActiveStart = true;
				SwiperHintStart();
			}
			break;
		}
		CheckTouchInput();
	}
	
	private void FixedUpdate() {
		if(sceneType == SCENE_TYPE.GameEnd || sceneType == SCENE_TYPE.TheEnd) {
			isStart_WaitTime = false;	//게임이 종료시에는 진행이 되지 않도록 처리한다.
			return;
		}
		//터치 웨이팅 처리 시작
		if(isStart_WaitTime) {
			// Only Start01 accumulates idle time, so the hint cycle runs only before the first
			// question.
			if(sceneType == SCENE_TYPE.Start01) {
				waitTime += Time.fixedDeltaTime;
			}
			
			if(!isSwiperHint) {
				if(waitTime >= NEXT_WAITTIME) {	//기본적으로 NEXT_WAIT 이상이면 Wait01을 실행!!!
					switch(sceneType) {
					case SCENE_TYPE.Start01:
						ActiveDialog(SCENE_TYPE.Wait01);
						isSwiperHint = true;
						break;
					}
					waitTime = 0f;
				}
			}else {	//Auto Play 시작!!!
				if(waitTime >= HINT2_WAITTIME) {	//HINT2_WAITTIME 이상이면 AutoWait를 실행!!!
					switch(sceneType) {
					case SCENE_TYPE.Start01:
						ActiveDialog(SCENE_TYPE.AutoWait);
						isSwiperHint = false;
						break;
					}
					waitTime = 0f;
				}
			}
		}
	}

	private void CheckTouchInput() {
		if(!isInputUser && !isMove)
			return;
		
		Ray ray;
		if(TouchControl.GetTouch(GameCamera, out ray)) {
			if(Physics.Raycast(ray, out hit)) {
				if(Time.timeScale == 0.0f)	//EventCamera 처리시 타임스캐일이 "0"이 owift라인이 호출되지 않도록 처리
					return;

				if(hit.transform.gameObject.CompareTag("TargetPoint")) {
					// Input closes on the first target tap and isMove waits for the release.
					isInputUser = false;
					isMove = true;
				}
			}
		}else if (isMove && TouchControl.GetTouchRelease(GameCamera, out ray)) {
			isMove = false;
		}
	}

	private void SwiperHintStart() {
	}

	//TouchWaiting를 실행하지 않는다.
	public void IsActiveTouchWait(bool isAcitve) {
		isSwiperHint = false;	//스와이퍼 힌트 초기화
		ResetWaitTime();
		if(isAcitve) {
			StartCoroutine(ActiveEffHand_Touch(0.01f));
		}else {
			DeActiveEffHand_Touch();
		}
	}

	/// <summary>
	/// 웨이팅시간을 리셋!!! waitTime = 0f 처리
	/// </summary>
	private void ResetWaitTime() {
		waitTime = 0f;
	}

	//터치 구현처리!!!
	//선택시 손 쥐기 및 손 펴지기
	/// <summary>
	/// Actives the effect hand_ touch.
	/// </summary>
	/// <param name="delay">Delay.</param>
	private IEnumerator ActiveEffHand_Touch(float delay) {
		yield return new WaitForSeconds (delay);
		Debug.Log("EffHandTouch Enable");
		// A missing hand object is skipped without error.
		if(EffHandTouch != null) {
			EffHandTouch.SetActive(true);
		}
	}
	
	/// <summary>
	/// Des the active effect hand_ touch.
	/// </summary>
	public void DeActiveEffHand_Touch() {
		if(EffHandTouch != null && EffHandTouch.activeSelf) {
			Debug.Log("EffHandTouch Disable");
			EffHandTouch.SetActive(false);
		}
	}

	/// <summary>
	/// Active the dialog.
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="delayTime">Delay time.</param>
	private void ActiveDialog(SCENE_TYPE type, float delayTime) {
		StartCoroutine(ActiveWaitingDialog(type, delayTime));
	}
	
	/// <summary>
	/// Activies the waiting dialog.
	/// </summary>
	/// <returns>The waiting dialog.</returns>
	/// <param name="type">Type.</param>
	/// <param name="delayTime">Delay time.</param>
	private IEnumerator ActiveWaitingDialog(SCENE_TYPE type, float delayTime) {
		yield return new WaitForSeconds (delayTime);
		ActiveDialog (type); 
	}
	
	/// <summary>
	/// Actives the dialog.
	/// </summary>
	/// <param name="type">Type.</param>
	public void ActiveDialog(SCENE_TYPE type) {
		Debug.Log("ActiveDialog type="+type);
		isStart_WaitTime = false;
		
		waitTime = 0f;
		
		switch(type) {
		case SCENE_TYPE.Start01:
			DialogData[(int)type].SetActive(true);
			isActiveStart = false;
			sceneType = type;	//씬타입 처리
			break;
		//터치 유저 인터렉션 처리
		case SCENE_TYPE.Question01:
		case SCENE_TYPE.Question02:
			DialogData[(int)type].SetActive(true);
			isActiveStart = false;
			sceneType = type;	//씬타입 처리
			break;
		case SCENE_TYPE.Success01:
		case SCENE_TYPE.Success02:
		case SCENE_TYPE.Success03:
			DialogData[(int)type].SetActive(true);
			isActiveStart = false;
			sceneType = type;	//씬타입 처리
			break;
		case SCENE_TYPE.Fail01:
		case SCENE_TYPE.Fail02:
			// Fail dialogs do not change sceneType or isActiveStart, so the current scene goes on.
			DialogData[(int)type].SetActive(true);
			break;
		case SCENE_TYPE.Wait01:
			//스와이프 하는 손모양을 보여주는 처리시작
			DialogData[(int)type].SetActive(true);	//이전 오브젝트(SCENE_TYPE.Question)는 비활성화 시키고 새로운 오브젝트를 활성화시키는 것이 현재 레이양식, 따라서 해당 객체에 새로운 함수를 추가시켜서 처리도 가능하다.
			break;
		//손모양이 처리된 이후 완료되면 해당 이미지를 활성화 시킨다.
		case SCENE_TYPE.AutoWait:
			// Clears the hint flag, the idle time and the hand before AutoWait shows.
			IsActiveTouchWait(false);
			DialogData[(int)type].SetActive(true);
			isActiveStart = false;
			sceneType = type;	//씬타입 처리
			break;
		//~터치유저 인터런션 처리
		case SCENE_TYPE.GameEnd:
			sceneType = SCENE_TYPE.TheEnd;	//씬타입 처리
			DialogData[(int)type].SetActive(true);
			break;
		case SCENE_TYPE.TheEnd:
			//마지막 종료
			Debug.Log("Game End~~~~~~~~~~~~~~~");
			break;
		}
		
		isStart_WaitTime = true;	//웨이팅시작 처리~!!!!
	}
}
