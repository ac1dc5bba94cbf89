using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Scene flow driven by sceneType: Start intro, TouchWait for a tap, Wait01 reminder after
/// NEXT_WAITTIME, AutoWait01 auto-select after HINT2_WAITTIME, then Success and GameEnd.
/// </summary>
public class WitchOneTouchController : MonoBehaviour {

	/// <summary>
	/// Every value but Non indexes DialogData, so their order must match the dialog slots assigned
	/// in the inspector.
	/// </summary>
	public enum SCENE_TYPE{Start = 0, TouchWait, Success, Wait01, AutoWait01, GameEnd, Non}
	
	public Camera GameCamera;
	public GameObject EffHandTouch;
	public GameObject EffTouchWait;	
	/// <summary>
	/// Indexed by (int)SCENE_TYPE; a null slot means that step has no dialog and advances on the
	/// next Update.
	/// </summary>
	public GameObject[] DialogData = new GameObject[6];
	public GameObject effectLoopSound;
	public GameObject effectSelected;	
	public bool isItemPosition_EffetSelected; // 정답스티커의 위치를 스타프의 위치에 할 것인지 유무...false = effectSelected 위치 ..., true = item 위치
	public GameObject item;
	public GameObject itemCheckBox;
	public Transform pointAutoSelected;
	public AudioSource sndMoveHand;
	
	private bool isSwiperHint;
	public float waitTime;	
	private bool isStart_WaitTime;
	public float handMoveTime = 1f;//* Dora_Touch_TTS_Scene03.Wav이 끝나고 주어져야 함		
	public float hintDelayTime = 1f;	
	public float HINT2_WAITTIME;// 시간이 지나면 터치 해줘 합니다(12초 지난 이후 10초에 한번 씩 ) - 파트 3 의 폴더$좁게$최대 12초
	public float NEXT_WAITTIME = 10f;//시간이 지나면 터치 해줘 합니다(2차 이후 10초에 한번 씩)
	
	public SCENE_TYPE sceneType = SCENE_TYPE.Non;
	
	public bool isInputUser;
	
	private bool isActiveStart;
	
	private RaycastHit hit;
	
	private bool isMove;
	
	public GameObject hitObject;
	
	private Vector3 posHandTouch_Org;

	void Awake () {
		if(GameCamera == null)
		{
			GameCamera = GetComponent<Camera>();
		}
		if(item == null)
		{
			// FindChild throws here if the child is missing and the field was left unassigned.
			item = transform.FindChild("CheckBox").gameObject;
		}
		if(EffHandTouch == null)
		{
			EffHandTouch = transform.FindChild("UI_effhand_touch").gameObject;
		}
		EffHandTouch.SetActive(false);
		if(EffTouchWait == null)
		{
			EffTouchWait = transform.FindChild("Dora_Touch_Wait_eff_big").gameObject;// 점선 원 - 이펙 무빙은 세팅된 값을 기본으로 쓴다
		}
		EffTouchWait.SetActive(false);// 점선 원 - 이펙 무빙은 세팅된 값을 기본으로 쓴다
		
		if(effectSelected == null)
		{
			effectSelected = transform.FindChild("eff_starstamp_scale").gameObject;
		}
		effectSelected.SetActive(false);
		
	}
	
	// Use this for initialization
	void Start () {
		isInputUser = false;
		isActiveStart = true;
		isStart_WaitTime = true;
		isSwiperHint = false;
		isMove = false;
		isItemPosition_EffetSelected = false;// false = effectSelected 위치에 그리기 / true 타겟위치에 그리기
		// Saved before any hint can move the hand pointer.
		posHandTouch_Org = EffHandTouch.transform.position;
	}
	
	/// <summary>
	/// Only entry point into Start; with no call sceneType stays Non and nothing advances.
	/// </summary>
	void GameStart()
	{
		if(item != null)
		{
			// CheckTouchInput only accepts hits on this tag, so the item needs it and an enabled
			// collider to be tappable.
			item.tag = "TargetPoint";
			item.GetComponent<BoxCollider>().enabled = true;
		}
		ActiveDialog(SCENE_TYPE.Start);
	}
	
	// Update is called once per frame
	void Update () {
		if(sceneType == SCENE_TYPE.GameEnd)
		{
			isStart_WaitTime = false;
			return;
		}
		switch(sceneType)
		{
			case SCENE_TYPE.Start:
				// isActiveStart is the one-shot guard: ActiveDialog clears it, and the first frame
				// the dialog is gone sets it again so the next step fires once.
				if(!isActiveStart && DialogData[(int)sceneType] == null)
				{
					isActiveStart = true;
					ActiveDialog(SCENE_TYPE.TouchWait);
				}
				else if(!isActiveStart && !DialogData[(int)sceneType].activeSelf)
				{
					isActiveStart = true;
					ActiveDialog(SCENE_TYPE.TouchWait);
				}
			break;
			case SCENE_TYPE.TouchWait:
				// Touch input only opens after the TouchWait dialog closes; the 0.01 s delay puts
				// the enable in a later frame.
				if(!isActiveStart && DialogData[(int)sceneType] == null)
				{
					isActiveStart = true;
					StartCoroutine(ActiveEffHand_Touch(0.01f));
				}
				else if(!isActiveStart && !DialogData[(int)sceneType].activeSelf)
				{
					isActiveStart = true;
					StartCoroutine(ActiveEffHand_Touch(0.01f));
				}
			break;
			case SCENE_TYPE.Success:
				// The 0.1 s delay gives the success dialog's close a frame before GameEnd shows.
				if(!isActiveStart && DialogData[(int)sceneType] == null)
				{
					isActiveStart = true;
					ActiveDialog(SCENE_TYPE.GameEnd, 0.1f);
				}
				else if(!isActiveStart && !DialogData[(int)sceneType].activeSelf)
				{
					isActiveStart = true;
					ActiveDialog(SCENE_TYPE.GameEnd, 0.1f);
				}
			break;
			case SCENE_TYPE.AutoWait01:
				// A null AutoWait01 slot never reaches here: ActiveDialog keeps isActiveStart set,
				// as the hand selects when it arrives.
				if(!isActiveStart && DialogData[(int)sceneType] == null)
				{
					isActiveStart = true;
					Debug.Log("AutoHint Start..............This Scene is Null....");
					SwiperHintStart();
				}
				else if(!isActiveStart && !DialogData[(int)sceneType].activeSelf)
				{
					isActiveStart = true;
					SwiperHintStart();
				}
			break;
		}
		
		// Runs every frame outside GameEnd but returns at once until isInputUser is set.
		CheckTouchInput();
	}// End of Update ============
	
	
	void FixedUpdate()
	{
		if(sceneType == SCENE_TYPE.GameEnd)
		{
			isStart_WaitTime = false;
			return;
		}
		if(isStart_WaitTime)
		{
			if(sceneType == SCENE_TYPE.TouchWait)
			{
				// Time only builds up while waiting for a tap; every ActiveDialog call sets it
				// back to zero.
				waitTime += Time.fixedDeltaTime;
			}
			if(!isSwiperHint)
			{				
				// Two thresholds alternate: NEXT_WAITTIME (default 10) plays Wait01, then
				// HINT2_WAITTIME triggers AutoWait01. With 10 and 12, the reminder comes at 10 s
				// and auto-select 12 s after that.
				if(waitTime >=  NEXT_WAITTIME)
				{
					switch(sceneType)
					{
						case SCENE_TYPE.TouchWait:
							// Wait01 does not change sceneType, so the count keeps going toward
							// HINT2_WAITTIME.
							ActiveDialog(SCENE_TYPE.Wait01);
							isSwiperHint = true;
						break;
					}
					waitTime = 0;
				}
			}
			else
			{
				if(waitTime >=  HINT2_WAITTIME)
				{
					switch(sceneType)
					{
						case SCENE_TYPE.TouchWait:
							ActiveDialog(SCENE_TYPE.AutoWait01);
							isSwiperHint = false;
						break;
					}					
					waitTime = 0;
				}
			}
		}
	}//End of FixedUpdate ===========
	
	
	private void CheckTouchInput()
	{
		if(!isInputUser) return;
		
		if(TouchControl.IsTouchDown())
		{
			Ray ray = GameCamera.ScreenPointToRay(TouchControl.GetScreenPoint());
			if(Physics.Raycast(ray, out hit))
			{
				// While paused a tap is ignored but the hit object is not stored either.
				if(Time.timeScale == 0) return;
				hitObject = hit.transform.gameObject;
				Debug.Log("CheckTouchInput :: Ray hit object="+hit.transform.gameObject);
				if(hit.transform.gameObject.CompareTag("TargetPoint"))
				{
					SelectItem();
				}
			}
		}
	}// End of CheckTouchInput ==
	
	private void TouchStart()
	{	
		ActiveDialog(SCENE_TYPE.Start);
	}
	
	
	private void SelectItem()
	{
		// Input is cut first so a second tap in the same frame window cannot select twice.
		DisableTouch();
		if(item != null)
		{
			item.GetComponent<BoxCollider>().enabled = false;
		}
		if(itemCheckBox != null)
		{
			itemCheckBox.SetActive(false);
		}
		if(effectSelected != null)
		{
			if(isItemPosition_EffetSelected)
			{
				// The effect object stays as a hidden template; each call spawns a visible copy.
				GameObject c = Instantiate(effectSelected, item.transform.position, effectSelected.transform.rotation);
				c.SetActive(true);// 게임 종료 후 "..." + 흔들리는 효과음 끝..."
				Debug.Log("Game End :: effectSelected....Position is Item-Position");
			}
			else
			{
				GameObject c = Instantiate(effectSelected, effectSelected.transform.position, effectSelected.transform.rotation);
				c.SetActive(true);// 게임 종료 후 "..." + 흔들리는 효과음 끝..."
				Debug.Log("Game End :: effectSelected....Position is effectSelected-Position");
			}
		}
		// Set right away so FixedUpdate stops counting, even though the Success dialog waits 0.8
		// s.
		sceneType = SCENE_TYPE.Success;		
		ActiveDialog(SCENE_TYPE.Success, 0.8f);
		
	}// End of SelectItem ===========
	
	
	private void MoveHand()
	{
		// iTween by AUTO HINT .......
		// 0 ~ 3초 멘트 와 이펙트 함께 재생, 3 ~ 4초 Auto Selected,  -- 10초 이상 무응답 Auto hint
		if(EffHandTouch.transform.FindChild("UI_effhand").GetComponent<Animation>().isPlaying)
		{
			EffHandTouch.transform.FindChild("UI_effhand").GetComponent<Animation>().Stop();
		}
		if(EffHandTouch.transform.FindChild("UI_effhand_eff_01").gameObject.activeSelf)
		{
			EffHandTouch.transform.FindChild("UI_effhand_eff_01").gameObject.SetActive(false);			
		}
		if(sndMoveHand != null)
		{
			sndMoveHand.Play();// 손모양 이동소리 재생
		}
		// The hand moves in handMoveTime seconds; the oncompletetarget lets iTween call
		// EndMoveHand on this object, not on the hand.
		iTween.MoveTo(EffHandTouch, iTween.Hash("position", pointAutoSelected, "time", handMoveTime, "easetype", iTween.EaseType.linear, "oncomplete", "EndMoveHand" , "oncompletetarget", gameObject));
	}//End of MoveHand ===========
	
	private void EndMoveHand()
	{
		DeActiveEffHand_Touch();// 터치 이펙 비활성화20160803
		// A second hand placed at the target takes over from the moving one, which is hidden.
		pointAutoSelected.FindChild("UI_effhand").gameObject.SetActive(true);	
		pointAutoSelected.FindChild("UI_effhand_eff_01").gameObject.SetActive(true);
		StartCoroutine(SwiperHintStart_AutoHand());
	}//End of EndMoveHand ==============
	
	IEnumerator SwiperHintStart_AutoHand()
	{
		yield return new WaitForSeconds(hintDelayTime);
		//hint이 오버 라이트 안되게 하면 손모양 떠야 하는 경우에 필요...
		pointAutoSelected.gameObject.SetActive(false);
		SwiperHintStart();		
	}//End of SwiperHintStart_AutoHand ========
	
	private void SwiperHintStart()
	{
		SelectItem();		
	}//End of SwiperHintStart ================
	
	private void ResetWaitTime()
	{
		isSwiperHint = false;
		waitTime = 0;
	}
	
	/// <summary>
	/// Turns on the hint visuals together with input so a tap is only accepted while the hint
	/// shows.
	/// </summary>
	IEnumerator ActiveEffHand_Touch(float delay)
	{
		yield return new WaitForSeconds(delay);
		Debug.Log("EffHandTouch Enable");
		if(EffHandTouch != null)
		{
			EffHandTouch.SetActive(true);
		}
		if(EffTouchWait != null)
		{
			EffTouchWait.SetActive(true);
		}
		isInputUser = true;
	}//End of ActiveEffHand_Touch ===========
	
	
	public void DeActiveEffHand_Touch()
	{
		if(EffHandTouch != null && EffHandTouch.activeSelf)
		{
			Debug.Log("EffHandTouch Disable");
			EffHandTouch.SetActive(false);
		}
		if(EffTouchWait != null && EffTouchWait.activeSelf)
		{
			Debug.Log("EffTouchWait Disable");
			EffTouchWait.SetActive(false);// 점선 원...
		}
	}//End of DeActiveEffHand_Touch =============
	
	
	private void DisableTouch()
	{
		if(effectLoopSound != null)
		{
			// DontRequireReceiver keeps this from logging an error when no script on
			// effectLoopSound handles the message.
			effectLoopSound.SendMessage("DelaySoundEnd", SendMessageOptions.DontRequireReceiver);// 20160803 사라짐
		}
		isInputUser = false;		
		DeActiveEffHand_Touch();// 터치 이펙 비활성화...20160803
	}
	
	
	//==== Dialog Start===
	private void ActiveDialog(SCENE_TYPE type, float delayTime)
	{
		StartCoroutine(ActiveWaitingDialog(type, delayTime));
	}
	
	IEnumerator ActiveWaitingDialog(SCENE_TYPE type, float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		ActiveDialog(type);
	}
	
	
	public void ActiveDialog(SCENE_TYPE type)
	{
		Debug.Log("ActiveDialog type="+type);
		// Counting stops and restarts from zero at the end, so each step gets a fresh inactivity
		// window.
		isStart_WaitTime = false;
		waitTime = 0;
		switch(type)
		{
			case SCENE_TYPE.Start:
				Debug.Log("Game Start~~~~~~~~~~~~~~~");
				if(DialogData[(int)type] != null)
				{
					DialogData[(int)type].SetActive(true);
				}
				isActiveStart = false;
				sceneType = type;
			break;
			case SCENE_TYPE.TouchWait:
				Debug.Log("Game TouchWait~~~~~~~~~~~~~~~");
				if(DialogData[(int)type] != null)
				{
					DialogData[(int)type].SetActive(true);
				}
				isActiveStart = false;
				sceneType = type;
			break;
			case SCENE_TYPE.Success:
				DisableTouch();
				Debug.Log("Success~~~~~~~~~~~~~~~");
				if(DialogData[(int)type] != null)
				{
					DialogData[(int)type].SetActive(true);
				}
				isActiveStart = false;
				sceneType = type;
			break;
			// The reminder keeps sceneType and isActiveStart as they are, so Update does not treat
			// it as a new step.
			case SCENE_TYPE.Wait01:
				if(DialogData[(int)type] != null)
				{
					DialogData[(int)type].SetActive(true);
				}
			break;
			case SCENE_TYPE.AutoWait01:
				if(DialogData[(int)type] != null)
				{
					DisableTouch();
					DialogData[(int)type].SetActive(true);
				}
				else
				{
					// With no auto dialog the hand moves straight away; with one, Update runs the
					// select once it closes.
					isInputUser = false;
					MoveHand();
				}
				// Without a dialog the hand selects when it arrives, so Update must not select too.
				isActiveStart = DialogData[(int)type] == null;
				sceneType = type;
				break;
			case SCENE_TYPE.GameEnd:
				Debug.Log("Game End~~~~~~~~~~~~~~~");
				if(DialogData[(int)type] != null)
				{
					DialogData[(int)type].SetActive(true);
				}
				// isActiveStart is not cleared, and Update and FixedUpdate both stop early from
				// here on.
				sceneType = type;
				break;
			case SCENE_TYPE.Non:
			break;
		}
		isStart_WaitTime = true;// 웨이팅 시간 시작
	}//End of ActiveDialog==== 특정 씬 활성화
}//End of Script ====================
