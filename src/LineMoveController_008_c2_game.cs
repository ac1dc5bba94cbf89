/*
 * Runs a timed sequence over a set of line objects alongside a dialog state machine. Start hides
 * every MoveObjects entry, and Update then activates one every moveObject_CreateTime seconds. Once
 * all are active, it unblocks each LineMove_008, shows each object's first child and starts
 * rotating lineCycle. Each rotation's completion calls CycleEnd, which chains the next turn until
 * three have run. ActiveStopObect then sends each object to its end point in turn and reveals
 * completeLine with a sound and a fade. ActiveDialog shows DialogData entries by SCENE_TYPE,
 * Update notices when a dialog hides itself, and FixedUpdate raises Wait01 after ten idle seconds
 * in Question01.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LineMoveController_008_c2_game : MonoBehaviour
{

    public enum SCENE_TYPE
    {
        Start01 = 0,
        Question01 ,
        Question02 ,
        Success01 ,
        Success02 ,
        Success03 ,
        Fail01 ,
        Fail02 ,
        Wait01 ,
        GameEnd,
        TheEnd,
        Non
    }
    /// <summary>
    /// Starts as Non, so none of the scene checks in Update or FixedUpdate act until ActiveDialog
    /// sets a scene.
    /// </summary>
    public SCENE_TYPE sceneType = SCENE_TYPE.Non;

    /// <summary>
    /// Indexed by the SCENE_TYPE value cast to int: entry 0 is Start01, entry 8 is Wait01 and entry
    /// 9 is GameEnd. The array must reach every type passed to ActiveDialog.
    /// </summary>
    public GameObject[] DialogData;
    public Camera GameCamera;
    public GameObject EffHandTouch;

    public AudioSource sndComplete;

    public GameObject Brush;
    public GameObject completeLine;

    public GameObject lineCycle;
    /// <summary>
    /// Activated one by one in array order. Each entry needs a LineMove_008 component, and
    /// MoveObject_EndPoints needs at least as many entries.
    /// </summary>
    public GameObject[] MoveObjects;

    public Transform[] MoveObject_EndPoints;
    public bool isCreateObject;
    public bool isStopObject;

    public float brushGapY = 3.5f;
    public float moveObject_CreateTime = 0.1f;
    public float moveObject_MoveTime = 10.0f;
    public float moveObject_StopTime = 1.0f;
    
    float oneCycleMoveTime;
    /// <summary>
    /// Counts completed lineCycle turns; CycleEnd stops chaining new turns once this reaches 3.
    /// </summary>
    int cycleCount;

    float createTime;
    float stopTime;

    /// <summary>
    /// Index of the next object to activate. It equals MoveObjects.Length once creation is
    /// finished.
    /// </summary>
    int moveObject_Count;
    float waitTime;

    bool isStart_WaitTime;
    /// <summary>
    /// Seconds of fixed-step time spent idle in Question01 before the Wait01 prompt appears.
    /// </summary>
    const float NEXT_WAITTIME = 10.0f;

    bool isInputUser; // 사용자 입력 객체 출현(true)

    int SuccessCount;
    const int SUCCESS_MAX = 3;

    bool isActiveStart; // Start 발화, False 이면 발화가 끝나고 True 다음 대화로 진행

    const float SCALE_RATE = 1.1f; // 홈 애니메이션 비율
    RaycastHit hit;
    RaycastHit hit2;

    bool isMove;

    // Start is called before the first frame update
    void Start()
    {
        isInputUser = false;        
        isActiveStart = true;
        isStart_WaitTime = true;

        SuccessCount = 0;

        oneCycleMoveTime = moveObject_CreateTime / 3f;
        cycleCount = 0;

        // Hides all move objects and arms the creation timer that CreateMoveObject consumes in
        // Update.
        SetMoveObject();
    }

    // Update is called once per frame
    void Update()
    {
        // Both end states clear the idle-timer flag and skip all per-frame work, including object
        // creation.
        if (sceneType == SCENE_TYPE.GameEnd || sceneType == SCENE_TYPE.TheEnd)
        {
            isStart_WaitTime = false;

            return;
        }

        // 특정 발화 체크
        switch (sceneType)
        {
            case SCENE_TYPE.Start01:
                if (!isActiveStart)
                {
                    // A dialog object deactivating itself marks the end of its speech. Flipping
                    // isActiveStart back to true makes this check fire once per ActiveDialog call.
                    if (!DialogData[(int)sceneType].activeSelf)
                    {
                        isActiveStart = true;
                    }
                }
                break;

            case SCENE_TYPE.Question01:
                if (!isActiveStart)
                {
                    if (!DialogData[(int)sceneType].activeSelf)
                    {
                        isActiveStart = true;

                        // Only the end of the Question01 dialog opens touch input.
                        isInputUser = true;
                    }
                }
                break;

            case SCENE_TYPE.Success01:
            case SCENE_TYPE.Success02:
            case SCENE_TYPE.Success03:
                if (!isActiveStart)
                {
                    if (!DialogData[(int)sceneType].activeSelf)
                    {
                        isActiveStart = true;
                    }
                }
                break;
        }

        CreateMoveObject();
        StopMoveObject();
    }

    private void FixedUpdate()
    {
        if (sceneType == SCENE_TYPE.GameEnd || sceneType == SCENE_TYPE.TheEnd)
        {
            isStart_WaitTime = false;

            return;
        }

        if (isStart_WaitTime)
        {
            // Counted in fixed-step time, so the idle delay does not depend on render frame rate.
            waitTime += Time.fixedDeltaTime;

            if (waitTime >= NEXT_WAITTIME)
            {
                switch (sceneType)
                {
                    case SCENE_TYPE.Question01:
                        ActiveDialog(SCENE_TYPE.Wait01);
                        break;
                }

                // The timer resets after every ten-second threshold. Wait01 therefore repeats
                // every ten seconds while Question01 stays current, and in other scenes the timer
                // simply restarts.
                waitTime = 0f;
            }
        }
    }

    private void CheckTouchInput()
    {
        // While isInputUser is set, a click whose ray hits a collider tagged TargetPoint clears
        // isInputUser. Hits while Time.timeScale is 0 are ignored.
        if (!isInputUser)
            return;

        if (Input.GetMouseButtonDown(0))
        {
            // 터치 입력 체크
            Ray ray = GameCamera.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit))
            {
                // pause 상태에서 객체 터치 초기 케릭터는 선택 안되게 조건추가.
                if (Time.timeScale == 0)
                {
                    return;
                }


                if (hit.transform.gameObject.CompareTag("TargetPoint"))
                {
                    isInputUser = false;
                }
            }
        }
    }

    // Define 
    private void SetMoveObject()
    {
        for (int i = 0; i < MoveObjects.Length; i++)
        {
            MoveObjects[i].SetActive(false);
        }

        
        moveObject_Count = 0;
        // createTime starts at the full interval, so the first object appears
        // moveObject_CreateTime seconds after Start rather than on the first frame.
        createTime = moveObject_CreateTime;
        isCreateObject = true;
    }

    // Loop 1 cycle (3 moveObject)
    private void CreateMoveObject()
    {
        if (isCreateObject)
        {
            // With the default 0.1 s interval and three objects, they appear at about 0.1, 0.2 and
            // 0.3 s. The length check keeps a count past the array end from indexing out of range.
            createTime -= Time.deltaTime;
            if(createTime <= 0f)
            {
                if (moveObject_Count < MoveObjects.Length)
                {
                    MoveObjects[moveObject_Count].SetActive(true);
                }

                createTime = moveObject_CreateTime;
                moveObject_Count ++;

                // Reached once per creation run, on the frame the last object is activated.
                if(moveObject_Count == MoveObjects.Length)
                {
                    isCreateObject = false;
                    stopTime = moveObject_MoveTime;

                    // In iTween, z 1 with RotateBy means one full turn about z. Three chained
                    // turns of moveObject_MoveTime / 3 each (10/3 s by default) make the whole
                    // spin last moveObject_MoveTime.
                    iTween.RotateBy(lineCycle, iTween.Hash("z", 1f, 
                        "time", moveObject_MoveTime / 3f, 
                        "looptype", iTween.LoopType.none, 
                        "oncomplete", "CycleEnd",
                        "oncompletetarget", gameObject));

                    // This flag only enables the stopTime countdown in StopMoveObject. The stop
                    // sequence itself is started from CycleEnd.
                    isStopObject = true;

                    for (int i = 0; i < MoveObjects.Length; i++)
                    {
                        // Unblocking lets each LineMove_008 start its Update-driven
                        // back-and-forth.
                        MoveObjects[i].GetComponent<LineMove_008>().isProcessBlock = false;

                        if (MoveObjects[i].transform.childCount > 0)
                        {
                            MoveObjects[i].transform.GetChild(0).gameObject.SetActive(true);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// iTween calls this by name after each turn. It queues another RotateBy while fewer than three
    /// turns are done, and starts the stop sequence on the third. Any later call does nothing.
    /// </summary>
    private void CycleEnd()
    {
        cycleCount++;
        Debug.Log("CycleEnd :: cycleCount=" + cycleCount);

        if (cycleCount == 3)
        {
            Debug.Log("CycleEnd :: ............................end");
            iTween.Stop(lineCycle);

            isStopObject = false;
            StartCoroutine(ActiveStopObect());
        }
        else if (cycleCount < 3)
        {
            iTween.RotateBy(lineCycle, iTween.Hash("z", 1f,
                "time", moveObject_MoveTime / 3f,
                "looptype", iTween.LoopType.none,
                "oncomplete", "CycleEnd",
                "oncompletetarget", gameObject));
        }
    }

    private void MoveEndBrush(int index)
    {
        // Reactivates the object at index after 0.2 s and counts it as created again.
        StartCoroutine(ActvieMoveObject(0.2f, index));
    }

    IEnumerator ActvieMoveObject(float delay, int index)
    {
        yield return new WaitForSeconds(delay);

        MoveObjects[index].SetActive(true);
        moveObject_Count ++;
    }

    // Define 
    private void StopMoveObject()
    {
        if (isStopObject)
        {
            // Counts stopTime down from moveObject_MoveTime each frame while isStopObject is set,
            // that is, between the last creation and the third CycleEnd.
            stopTime -= Time.deltaTime;
        }
    }

    IEnumerator ActiveStopObect()
    {
        // Each object is stopped and tweened to its matching end point, moveObject_StopTime
        // seconds apart. One second after the last, the completion sound plays and completeLine
        // fades its alpha to 1 over one second.
        for(int i=0; i<MoveObjects.Length; i++)
        {
            MoveObjects[i].GetComponent<LineMove_008>().MoveOriginalPos(MoveObject_EndPoints[i].position);
            yield return new WaitForSeconds(moveObject_StopTime);
        }

        yield return new WaitForSeconds(1.0f);
        sndComplete.Play();
        completeLine.SetActive(true);
        iTween.ColorTo(completeLine, iTween.Hash("a", 1f, "time", 1.0f, "includechildren", false));
    }

    private void ResetWaitTime()
    {
        waitTime = 0f;
    }

    IEnumerator ActiveEffHand_Touch(float delay)
    {
        // Shows the hand hint after delay seconds, if one is assigned.
        yield return new WaitForSeconds(delay);
        Debug.Log("EffHandTouch Enable");

        if (EffHandTouch != null)
            EffHandTouch.SetActive(true);
    }

    public void DeActiveEffHand_Touch()
    {
        // Hides the hint only when it is assigned and currently active, so repeated calls log only
        // once.
        if(EffHandTouch != null)
        {
            if (EffHandTouch.activeSelf)
            {
                Debug.Log("EffHandTouch Disable");
                EffHandTouch.SetActive(false);
            }
        }
    }

    private void ActiveDialog(SCENE_TYPE type, float delayTime)
    {
        // Shows the dialog after delayTime seconds by way of a coroutine.
        StartCoroutine(ActiveWaitingDialog(type, delayTime));
    }

    IEnumerator ActiveWaitingDialog(SCENE_TYPE type, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);

        ActiveDialog(type);
    }

    public void ActiveDialog(SCENE_TYPE type)
    {
        Debug.Log("ActiveDialog type=" + type);

        // The idle timer is paused and zeroed while switching, then re-armed at the end, so every
        // call restarts the ten-second Wait01 countdown.
        isStart_WaitTime = false;
        waitTime = 0f;

        switch (type)
        {
            case SCENE_TYPE.Start01:
                DialogData[(int)type].SetActive(true);
                isActiveStart = false;
                sceneType = type;

                break;

            case SCENE_TYPE.Question01:
            case SCENE_TYPE.Question02:
                // Speech scenes clear isActiveStart and become the current scene, so Update can
                // detect when their dialog closes.
                DialogData[(int)type].SetActive(true);
                isActiveStart = false;
                sceneType = type;
                break;

            case SCENE_TYPE.Success01:
            case SCENE_TYPE.Success02:
            case SCENE_TYPE.Success03:
                DialogData[(int)type].SetActive(true);
                isActiveStart = false;
                sceneType = type;
                break;

            case SCENE_TYPE.Fail01:
            case SCENE_TYPE.Fail02:
                // Fail and Wait dialogs only show their object and leave sceneType alone.
                // Question01 therefore stays current and can keep prompting.
                DialogData[(int)type].SetActive(true);
                break;

            case SCENE_TYPE.Wait01:
                DialogData[(int)type].SetActive(true);
                break;

            case SCENE_TYPE.GameEnd:
                // GameEnd shows its own dialog but records TheEnd, so Update and FixedUpdate stop
                // on the next frame.
                sceneType = SCENE_TYPE.TheEnd;
                DialogData[(int)type].SetActive(true);
                break;

            case SCENE_TYPE.TheEnd:
                Debug.Log("Game End~~~~~~~~~~~~~~~");
                break;
        }

        isStart_WaitTime = true;
    }

}
