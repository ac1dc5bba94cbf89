/*
 * Runs a tap-to-pick round over touchItems: the player, or an automatic hint, picks untouched
 * items one at a time until SUCCESS_MAX picks are made. ActiveDialog sets sceneType and shows the
 * DialogData entry for that state. Update then waits until that entry is missing or hidden and
 * runs the state's follow-up once, guarded by the isActiveStart latch: Start leads to TouchWait,
 * TouchWait shows the hand hint and enables input, Success counts the pick, and AutoWait01 picks
 * for the player. FixedUpdate counts idle time in TouchWait and moves to the Wait01 prompt and
 * then AutoWait01. Delayed switches go through a coroutine that calls ActiveDialog later.
 */
using UnityEngine;
using System.Collections;

public class WitchMultiTouchController : MonoBehaviour 
{
	public enum SCENE_TYPE {
		Start,
		TouchWait,
		Success,
		Wait01,
		AutoWait01,
		GameEnd,
		Non
	}
	
	public GameObject[] SuccessDialog;
	public GameObject[] WaitDialog;

	public Camera[] GameCamera;
	
	/// <summary>
	/// Indexed by (int)SCENE_TYPE, so its six slots cover Start through GameEnd; the Success and
	/// Wait01 slots are overwritten from SuccessDialog and WaitDialog when those are set.
	/// </summary>
	public GameObject[] DialogData = new GameObject[6];
	public SCENE_TYPE sceneType = SCENE_TYPE.Non;
	public GameObject EffHandTouch;
	public GameObject[] EffTouchWait;
	public GameObject effectLoopSound;
	
	public GameObject[] effectSelected;
	public bool isItemPosition_EffetSelected = false;

	public GameObject[] touchItems;
	public bool[] isTouched;
	public bool isCharacterController = false;
	public bool isTouchedEndDeactivate = false;

	public Transform pointAutoSelected;

	public  AudioSource sndMoveHand;

	public int selectIndex;
	public bool isSelectIndex_Sequential = false;
	public float handMoveTime = 1f;
	public float hintDelayTime = 1f;
	
	/// <summary>
	/// Number of picks that ends the game; also the size of the arrays Awake builds when they are
	/// left empty.
	/// </summary>
	public  int SUCCESS_MAX = 2;
	private bool isSwiperHint = false;
	
	public float waitTime = 0f;
	public float NEXT_WAITTIME = 10f;
	public float HINT2_WAITTIME;
	
	public int successCount = 0;
	
	private bool isStart_WaitTime = false;
	
	public bool isInputUser = false;
	private bool isActiveStart = false;

	private RaycastHit hit;
	
	private bool isMove = false;

	private Vector3 posHandTouch_Org;
	
	public GameObject hitObject;
	// Use this for initialization
	
	void Awake()
	{
		// Arrays left empty are filled by child name, so children CheckBox_0 to
		// CheckBox_(SUCCESS_MAX−1) must exist, each with the effect children looked up below;
		// touchItems is filled first because those lookups go through it.
		int i = 0;
		if (GameCamera == null || GameCamera.Length == 0) {
			GameCamera = new Camera[SUCCESS_MAX];
			
			for (i = 0; i < GameCamera.Length; i++)
			{
				GameCamera[i] = gameObject.GetComponent<Camera>();
			}
		}
		
		
		if (touchItems == null || touchItems.Length == 0) {
			touchItems = new GameObject[SUCCESS_MAX];
			
			for (i = 0; i < touchItems.Length; i++)
			{
				touchItems[i] = this.transform.FindChild("CheckBox_" + i).gameObject;
			}
		}
		
		
		
		
		
		if(EffHandTouch == null)
		{
			EffHandTouch = this.transform.FindChild("UI_effhand_touch").gameObject;
		}
		EffHandTouch.SetActive(false);
		
		
		
		if (EffTouchWait == null || EffTouchWait.Length == 0) {
			EffTouchWait = new GameObject[SUCCESS_MAX];
			
			for (i = 0; i < EffTouchWait.Length; i++)
			{
				EffTouchWait[i] = touchItems[i].transform.FindChild("Dora_Touch_Wait_eff_scale").gameObject;
			}
		}
		
		// Effects start hidden; ActiveEffHand_Touch shows the wait effects when input opens.
		for (i = 0; i < EffTouchWait.Length; i++)
		{
			EffTouchWait[i].SetActive(false);
		}
		
		if (effectSelected == null || effectSelected.Length == 0) {
			effectSelected = new GameObject[SUCCESS_MAX];
			for (i = 0; i < effectSelected.Length; i++)
			{
				effectSelected[i] = touchItems[i].transform.FindChild("eff_starstamp_scale").gameObject;
			}
		}
		
		for (i = 0; i < effectSelected.Length; i++)
		{
			effectSelected[i].SetActive(false);
		}
	}
	
	void  Start ()
	{
		isInputUser = false;
		
		isActiveStart = true;
		isStart_WaitTime = true;
		
		isSwiperHint = false;
		
		isMove = false;
		isItemPosition_EffetSelected = false;
		
		posHandTouch_Org = EffHandTouch.transform.position;
		
		successCount = 0;
		selectIndex = 0;
		
	}
	
	private void GameStart()
	{
		// isTouched is allocated here, and SelectItem, SwiperHintStart and ActiveEffHand_Touch
		// index into it.
		isTouched = new bool[touchItems.Length];
		for (int i = 0; i < touchItems.Length; i++)
		{
			touchItems[i].tag = "TargetPoint";
			isTouched[i] = false;
			if (!isCharacterController) {
				touchItems[i].GetComponent<BoxCollider>().enabled = true;
			}
		}

		ActiveDialog(SCENE_TYPE.Start);
	}
	
	void Update()
	{	
		if (sceneType == SCENE_TYPE.GameEnd) {
			isStart_WaitTime = false;
			return;
		}

		switch (sceneType)
		{
		case SCENE_TYPE.Start:
			// isActiveStart is false only between ActiveDialog switching to this state and the
			// follow-up running, so each follow-up runs once per switch.
			if (!isActiveStart) {
				if(DialogData[(int)sceneType] == null){
					isActiveStart = true;
					ActiveDialog(SCENE_TYPE.TouchWait);
				}else if(!DialogData[(int)sceneType].activeSelf){
					isActiveStart = true;
					ActiveDialog(SCENE_TYPE.TouchWait);
				}
			}
			break;
		case SCENE_TYPE.TouchWait:
			if (!isActiveStart) {
				if(DialogData[(int)sceneType] == null){
					isActiveStart = true;
					StartCoroutine(ActiveEffHand_Touch(0.01f));
				}else if(!DialogData[(int)sceneType].activeSelf){
					isActiveStart = true;
					StartCoroutine(ActiveEffHand_Touch(0.01f));
				}
			}
			break;
		case SCENE_TYPE.Success:
			if (!isActiveStart) {
				if(DialogData[(int)sceneType] == null){
					isActiveStart = true;
					CheckGameEnd();
				}else if(!DialogData[(int)sceneType].activeSelf){
					isActiveStart = true;
					CheckGameEnd();
				}
			}
			break;
		case SCENE_TYPE.AutoWait01:
			if (!isActiveStart) {
				if(DialogData[(int)sceneType] == null){
					isActiveStart = true;
					Debug.Log("AutoHint Start..............This Scene is Null....");
					SwiperHintStart();
				}else if(!DialogData[(int)sceneType].activeSelf){
					isActiveStart = true;
					SwiperHintStart();
				}
			}
			break;
		}
		
		CheckTouchInput ();
	}

	private void CheckGameEnd()
	{
		// With SUCCESS_MAX 2, the first pick makes successCount 1 and reopens TouchWait; the
		// second makes it 2 and ends the game after 0.1 s.
		if ((++successCount) < SUCCESS_MAX)
		{
			ActiveDialog(SCENE_TYPE.TouchWait);
		}else
		{
			ActiveDialog(SCENE_TYPE.GameEnd, 0.1f);
		}
	}
	
	void FixedUpdate()
	{
		if (sceneType == SCENE_TYPE.GameEnd) {
			isStart_WaitTime = false;
			return;
		}
		
		// Idle time only grows in TouchWait; Wait01 leaves sceneType unchanged, so counting goes
		// on after the prompt.
		if(isStart_WaitTime){
			if (sceneType == SCENE_TYPE.TouchWait) {
				waitTime += Time.fixedDeltaTime;
			}
			if(!isSwiperHint){
				if(waitTime >= NEXT_WAITTIME)
				{
					switch (sceneType)
					{
					case SCENE_TYPE.Success:	break;
					case SCENE_TYPE.TouchWait:
						// ActiveDialog clears isSwiperHint through ResetWaitTime, so the flag must
						// be set after the call.
						ActiveDialog(SCENE_TYPE.Wait01);
						isSwiperHint = true;
						break;
					}
					
					waitTime = 0.0f;
				}
			}else {
				// With NEXT_WAITTIME 10 and HINT2_WAITTIME 5, ten idle seconds bring the Wait01
				// prompt and five more bring the automatic pick.
				if(waitTime >= HINT2_WAITTIME)
				{
					switch (sceneType)
					{
					case SCENE_TYPE.Success:	break;
					case SCENE_TYPE.TouchWait:
						ActiveDialog(SCENE_TYPE.AutoWait01);
						isSwiperHint = false;
						break;
					}
					
					waitTime = 0.0f;
				}
			}
		}
	}
	
	void CheckTouchInput()
	{
		if (!isInputUser)
			return;
		
		if (TouchControl.IsTouchDown()) {
			// Each round casts through its own camera, indexed by the number of picks so far, so
			// GameCamera needs at least SUCCESS_MAX entries.
			Ray ray = GameCamera[successCount].ScreenPointToRay(TouchControl.GetScreenPoint());
			if (Physics.Raycast (ray, out hit)) {
				if (Time.timeScale == 0)
					return;
				
				hitObject = hit.transform.gameObject;
				
				Debug.Log ("CheckTouchInput :: Ray hit object=" + hit.transform.gameObject);
				
				if (hit.transform.gameObject.CompareTag("TargetPoint")) {
					for (int i = 0; i < touchItems.Length; i++)
					{
						// Items already picked are skipped even if they are still tagged and hit.
						if (touchItems[i] == hitObject && !isTouched[i]){
							SelectItem(i);
							break;
						}
					}
				}
			}
		}
	}
	
	private void TouchStart()
	{
		ActiveDialog(SCENE_TYPE.Start);
	}
	
	private void SelectItem(int index)
	{
		DisableTouch();
		selectIndex = index;
		isTouched[index] = true;
		
		if (isItemPosition_EffetSelected) {
			GameObject.Instantiate(effectSelected[selectIndex], touchItems[selectIndex].transform.position, effectSelected[selectIndex].transform.rotation).SetActive(true);
			Debug.Log("Game End :: effectSelected....Position is Item-Position");
		} else {
			GameObject.Instantiate(effectSelected[selectIndex], effectSelected[selectIndex].transform.position, effectSelected[selectIndex].transform.rotation).SetActive(true);
			Debug.Log("Game End :: effectSelected....Position is effectSelected-Position");
		}
		// Setting sceneType at once stops idle counting during the 0.8 s before the Success dialog
		// opens; isActiveStart is still true then, so Update waits for that switch.
		sceneType = SCENE_TYPE.Success;
		ActiveDialog(SCENE_TYPE.Success, 0.8f);
	}
	
	private void MoveHand()
	{
		// The moving hand's animation and glow stop here; the copy at pointAutoSelected is shown
		// instead when the move ends.
		EffHandTouch.transform.FindChild("UI_effhand").GetComponent<Animation>().Stop();
		EffHandTouch.transform.FindChild("UI_effhand_eff_01").gameObject.SetActive(false);
		
		if (sndMoveHand != null) {
			sndMoveHand.Play();
		}
		
		iTween.MoveTo(EffHandTouch, iTween.Hash ("position", pointAutoSelected, "time", handMoveTime, "easetype", iTween.EaseType.linear, "oncomplete", "EndMoveHand", "oncompletetarget", gameObject));
	}
	
	private void EndMoveHand()
	{
		DeActiveEffHand_Touch();
		pointAutoSelected.FindChild("UI_effhand").gameObject.SetActive(true);
		pointAutoSelected.FindChild("UI_effhand_eff_01").gameObject.SetActive(true);
		
		StartCoroutine(SwiperHintStart_AutoHand());
	}
	
	IEnumerator SwiperHintStart_AutoHand()
	{
		yield return new WaitForSeconds(hintDelayTime);
		
		pointAutoSelected.gameObject.SetActive(false);
		SwiperHintStart();
	}
	
	private void SwiperHintStart()
	{	
		bool isSelectRandom = false;
		
		float randomTimeOverflow = 0;
		// Draws random indices until an untouched one comes up. Time.deltaTime does not change
		// within one frame, so the limit is a count of tries: with NEXT_WAITTIME 10 and a 0.02 s
		// frame, about 500 tries pass before selectIndex becomes −1.
		do {
			selectIndex = Random.Range(0, touchItems.Length);
			
			if(!isTouched[selectIndex]){
				isSelectRandom = true;
			}
			
			randomTimeOverflow += Time.deltaTime;
			if (randomTimeOverflow > NEXT_WAITTIME) {				
				Debug.Log("CheckSwiperHint :: random Time Out...............");
				selectIndex = -1;
				isSelectRandom = true;
				
			}
		}while(!isSelectRandom);
		
		if(selectIndex >= 0)
		{
			SelectItem(selectIndex);
		}
		else {
			Debug.Log("SwiperHintStart :: TargetPoint Index is Nothing.............selectIndex=" + selectIndex);
		}
	}
	
	private void ResetWaitTime()
	{
		isSwiperHint = false;
		waitTime = 0.0f;
	}
	
	
	private IEnumerator ActiveEffHand_Touch(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		Debug.Log("EffHandTouch Enable");
		if (EffHandTouch != null) {
			// The hand is put back at its starting position because MoveHand may have moved it.
			EffHandTouch.transform.position = posHandTouch_Org;
			EffHandTouch.SetActive(true);
		}
		
		if (EffTouchWait != null) {
			for (int i = 0; i < EffTouchWait.Length; i++)
			{
				// isTouched is indexed with EffTouchWait indices, so both arrays are taken to have
				// the length of touchItems.
				if(!isTouched[i]){
					EffTouchWait[i].SetActive (true);
				}
			}
		}
		
		isInputUser = true;
	}
	
	public void DeActiveEffHand_Touch()
	{
		if (EffHandTouch != null && EffHandTouch.activeSelf) {
			Debug.Log("EffHandTouch Disable");
			EffHandTouch.SetActive(false);
		}
		
		if (EffTouchWait != null) {
			Debug.Log("EffTouchWait Disable");
			for (int i = 0; i < EffTouchWait.Length; i++)
			{
				EffTouchWait[i].SetActive (false);
			}
		}
	}


	
	private void DisableTouch()
	{
		if (effectLoopSound != null) {
			effectLoopSound.SendMessage("DelaySoundEnd", SendMessageOptions.DontRequireReceiver);
		}
		
		isInputUser = false;
		DeActiveEffHand_Touch();
	}
	
	private void ActiveDialog(SCENE_TYPE type, float delayTime)
	{
		StartCoroutine(ActiveWaitingDialog(type, delayTime));
	}
	
	private IEnumerator ActiveWaitingDialog(SCENE_TYPE type, float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		ActiveDialog(type);
	}
	
	public void ActiveDialog(SCENE_TYPE type)
	{
		Debug.Log("ActiveDialog type=" + type);
		
		// Idle timing and the hint step pause and reset during each switch, and timing starts
		// again at the end for every type.
		isStart_WaitTime = false;
		ResetWaitTime();
		switch (type)
		{
		case SCENE_TYPE.Start:
		case SCENE_TYPE.TouchWait:
			Debug.Log("Game Start~~~~~~~~~~~~~~~");
			
			if (DialogData[(int)type] != null) {
				DialogData[(int)type].SetActive(true);
			}
			
			isActiveStart = false;			
			sceneType = type;
			
			break;
		case SCENE_TYPE.Success:
			DisableTouch();
			Debug.Log("Success~~~~~~~~~~~~~~~");
			
			if(isTouchedEndDeactivate)
			{
				touchItems[selectIndex].SetActive(false);
			}
			
			if (SuccessDialog != null && SuccessDialog.Length > 0) {
				
				if (!isSelectIndex_Sequential) {
					// successCount is not yet incremented here, so the sequential choice gives
					// SuccessDialog[0] for the first pick.
					DialogData[(int)type] = SuccessDialog[selectIndex];
				}else {
					DialogData[(int)type] = SuccessDialog[successCount];
				}

				DialogData[(int)type].SetActive(true);
			}else if (DialogData[(int)type] != null) {
				DialogData[(int)type].SetActive(true);
			}
			
			isActiveStart = false;
			
			sceneType = type;
			break;
		case SCENE_TYPE.Wait01:
			if (WaitDialog != null && WaitDialog.Length > 0) {
				
				// A random prompt is shown, but sceneType and isActiveStart stay as they are, so
				// TouchWait input and idle counting go on.
				DialogData[(int)type] = WaitDialog[Random.Range(0, WaitDialog.Length)];
				DialogData[(int)type].SetActive(true);
			}else if (DialogData[(int)type] != null) {
				DialogData[(int)type].SetActive(true);
			}
			
			break;
		case SCENE_TYPE.AutoWait01:
			if (DialogData[(int)type] != null) {
				DisableTouch();
				DialogData[(int)type].SetActive(true);
			}else {
				isInputUser = false;
				MoveHand();
			}
			
			// With no dialog the hand picks when it arrives, so Update must not pick as well.
			isActiveStart = DialogData[(int)type] == null;
			
			sceneType = type;
			break;
		case SCENE_TYPE.GameEnd:
			Debug.Log("Game End~~~~~~~~~~~~~~~");
			
			if (DialogData[(int)type] != null) {
				DialogData[(int)type].SetActive(true);
			}
			
			sceneType = type;
			break;
		}
		// In GameEnd this flag is cleared again on the next Update or FixedUpdate.
		isStart_WaitTime = true;
	}
}
