using UnityEngine;
using System.Collections;

/// <summary>
/// Dialog-driven game flow: each scene shows its DialogData entry and the next step starts once
/// that dialog deactivates itself.
/// </summary>
public class GameController_000_c1_game1 : MonoBehaviour {

	public enum SCENE_TYPE {
		Start01,
		Question01,
		Success01,
		Success02,
		fail01,
		fail02,
		Wait01,
		AutoWait01,
		Clear,
		GameEnd,
		TheEnd,

		Non
	}
	
	public SCENE_TYPE sceneType = SCENE_TYPE.Non;

	/// <summary>
	/// Indexed by the SCENE_TYPE value, so the array order must match the enum.
	/// </summary>
	public GameObject[] DialogData;
	public Camera GameCamera;
	public GameObject[] EffHandTouch;
	public AudioSource sndTouch;
	public AudioSource sndFail;
	public AudioSource sndSuccess;
	public int swiperCount;		//힌트로 움직이는 횟수를 제한한다.
	public float NEXT_WAITTIME = 10f;
	public float HINT2_WAITTIME = 5f;
	public float playTime;
	private bool isSwiperHint = false;
	private float waitTime;
	private bool isStart_WaitTime = false;

	public bool isInputUser;
	private int SuccessCount;
	private const int SUCCESS_MAX = 3;
	private bool isActiveStart = false;
	
	private const float SCALE_RATE = 1.1f; // 1 + 1/10f
	private RaycastHit hit, mainCameraHit;
	private bool isMove = false;
	private int selectIndex = 0;

	// Use this for initialization
	void Start () {
		isInputUser = false;
		// True on start, so nothing advances until ActiveDialog sets a scene and clears it.
		isActiveStart = true;	//바로 씬 시작!!!
		isStart_WaitTime = true;	//터치웨이팅 시작~!!
		SuccessCount = 0;
		isSwiperHint = false;	//스와이퍼 힌트 초기화
		swiperCount = 0;
		isMove = false;
		selectIndex = 0;
	}
	
	void GameStart() {
		//GameStart
		ActiveDialog(SCENE_TYPE.Start01, 0.1f);
	}

	// Update is called once per frame
	void Update () {
		if(sceneType == SCENE_TYPE.GameEnd || sceneType == SCENE_TYPE.TheEnd) {
			isStart_WaitTime = false;	//게임이 종료시에는 진행이 되지 않도록 처리한다.
			return;
		}
		switch(sceneType) {
		//게임 시작전....
		case SCENE_TYPE.Start01:
			// isActiveStart makes each scene's follow-up fire once, on the first frame its dialog
			// is found inactive.
			if(!isActiveStart && !DialogData[(int)sceneType].activeSelf) {
				isActiveStart = true;
				
				ActiveDialog(SCENE_TYPE.Question01);
			}
			break;
		case SCENE_TYPE.Question01:
			if(!isActiveStart && !DialogData[(int)sceneType].activeSelf) {
				// Resets the hand hint to the first entry before showing it.
				selectIndex = 0;
				isActiveStart = true;
				StartCoroutine(ActiveEffHand_Touch(0.01f));
			}
			break;
		case SCENE_TYPE.Success01:
		case SCENE_TYPE.Success02:
			if(!isActiveStart && !DialogData[(int)sceneType].activeSelf) {
				isActiveStart = true;
				// Counts finished success dialogs: after the third the game goes to Clear instead
				// of another question.
				if(++SuccessCount < SUCCESS_MAX) {
					ActiveDialog(SCENE_TYPE.Question01);
				}else {
					ActiveDialog(SCENE_TYPE.Clear);
				}
			}
			break;
		case SCENE_TYPE.AutoWait01:
			if(!isActiveStart && !DialogData[(int)sceneType].activeSelf) {
				isActiveStart = true;
				SwiperHintStart();
			}
			break;
		case SCENE_TYPE.Clear:
			if(!isActiveStart && !DialogData[(int)sceneType].activeSelf) {
				isActiveStart = true;
				ActiveDialog(SCENE_TYPE.GameEnd);
			}
			break;
		}
		CheckTouchInput();
	}
	
	void FixedUpdate() {
		if(sceneType == SCENE_TYPE.GameEnd || sceneType == SCENE_TYPE.TheEnd) {
			isStart_WaitTime = false;	//게임이 종료시에는 진행이 되지 않도록 처리한다.
			return;
		}
		//터치 웨이팅 처리 시작
		if(isStart_WaitTime) {
			if(sceneType == SCENE_TYPE.Question01) {
				// Idle time only grows during Question01; other scenes keep waitTime frozen.
				waitTime += Time.fixedDeltaTime;	//인터렉션 씬에서만 웨이팅을 처리하려고 하였으나 GameBGM 재생시간을 불러오므로 진행!!!
				playTime += Time.fixedDeltaTime;
			}
			
			if(!isSwiperHint) {
				// Idle for NEXT_WAITTIME shows Wait01, then a further HINT2_WAITTIME idle shows
				// AutoWait01, and the two alternate.
				if(waitTime >= NEXT_WAITTIME) {	//기본적으로 NEXT_WAIT 이상이면 Wait01을 실행!!!
					switch(sceneType) {
					case SCENE_TYPE.Question01:
						ActiveDialog(SCENE_TYPE.Wait01);
						isSwiperHint = true;
						break;
					}
					// Reset even when the scene is not matched, so the timer restarts from zero.
					waitTime = 0f;
				}
			}else {	//Auto Play 시작!!!
				if(waitTime >= HINT2_WAITTIME) {	//HINT2_WAITTIME 이상이면 AutoWait01를 실행!!!
					switch(sceneType) {
					case SCENE_TYPE.Question01:
						ActiveDialog(SCENE_TYPE.AutoWait01);
						isSwiperHint = false;
						break;
					}
					waitTime = 0f;
				}
			}
		}
	}
	
	private void CheckTouchInput() {
		if(!isInputUser)
			return;
		
		if(TouchControl.IsTouchDown()) {
			Ray ray =  GameCamera.ScreenPointToRay(TouchControl.GetScreenPoint());
			if(Physics.Raycast(ray, out hit)) {
				// Taps are ignored while time is paused.
				if(Time.timeScale == 0.0f)	//EventCamera 처리시 타임스캐일이 "0"이 owft라인이 호출되지 않도록 처리
					return;
				if(hit.transform.gameObject.CompareTag("TargetPoint")) {

				}
			}
		}else if (TouchControl.IsTouchUp()) {
			Ray ray =  GameCamera.ScreenPointToRay(TouchControl.GetScreenPoint());
			if(Physics.Raycast(ray, out hit)) {
				if(Time.timeScale == 0.0f)	//EventCamera 처리시 타임스캐일이 "0"이 owft라인이 호출되지 않도록 처리
					return;
				
				// Release counts only when both the game camera and the main camera hit a
				// TargetPoint.
				if(hit.transform.gameObject.CompareTag("TargetPoint")) {
					Ray mainCameraRay =  Camera.main.ScreenPointToRay(TouchControl.GetScreenPoint());
					if(Physics.Raycast(mainCameraRay, out mainCameraHit)) {
						if(mainCameraHit.transform.gameObject.CompareTag("TargetPoint")) {
							DeActiveEffHand_Touch();
						}
					}
				}
			}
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
		Debug.Log("EffHandTouch Enable index="+selectIndex);
		// selectIndex must be inside EffHandTouch or this throws; a null slot is skipped.
		if(EffHandTouch[selectIndex] != null) {
			EffHandTouch[selectIndex].SetActive(true);
		}
	}

	/// <summary>
	/// Des the active effect hand_ touch.
	/// </summary>
	public void DeActiveEffHand_Touch() {
		if(EffHandTouch[selectIndex] != null && EffHandTouch[selectIndex].activeSelf) {
			Debug.Log("EffHandTouch Disable Index="+selectIndex);
			EffHandTouch[selectIndex].SetActive(false);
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
		// Waiting is held off during the switch and turned back on at the end, with the idle time
		// cleared.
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
			DialogData[(int)type].SetActive(true);
			isActiveStart = false;
			sceneType = type;	//씬타입 처리
			break;
		case SCENE_TYPE.Success01:
		case SCENE_TYPE.Success02:
			DialogData[(int)type].SetActive(true);
			isActiveStart = false;
			sceneType = type;	//씬타입 처리
			break;
		case SCENE_TYPE.Wait01:
			//스와이프 하는 손모양을 보여주는 처리시작
			DialogData[(int)type].SetActive(true);	//이전 오브젝트(SCENE_TYPE.Question)는 비활성화 시키고 새로운 오브젝트를 활성화시키는 것이 현재 레이양식, 따라서 해당 객체에 새로운 함수를 추가시켜서 처리도 가능하다.
			break;
		//손모양이 처리된 이후 완료되면 해당 이미지를 활성화 시킨다.
		case SCENE_TYPE.AutoWait01:
			DeActiveEffHand_Touch();
			// Input stays blocked from here on in this class; nothing shown turns it back on.
			isInputUser = false;
			DialogData[(int)type].SetActive(true);
			isActiveStart = false;
			sceneType = type;	//씬타입 처리
			break;
			
		case SCENE_TYPE.Clear:
			DialogData[(int)type].SetActive(true);
			isActiveStart = false;
			sceneType = type;	//씬타입 처리
			break;
		//~터치유저 인터런션 처리
		case SCENE_TYPE.GameEnd:
			// GameEnd is stored as TheEnd, and both stop Update and FixedUpdate.
			sceneType = SCENE_TYPE.TheEnd;	//씬타입 처리
			DialogData[(int)type].SetActive(true);
			break;
		case SCENE_TYPE.TheEnd:
			//마지막 종료
			Debug.Log("Game End~~~~~~~~~~~~~~~");
			break;
		}
		
		isStart_WaitTime = true;	//터치웨이팅 시작~!!
	}
}
