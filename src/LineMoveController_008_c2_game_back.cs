/*
 * Builds rings of prefab copies around a start point and releases them one ring at a time,
 * alongside a scene-driven dialog flow. SetMoveObject creates one empty parent per MoveObjects
 * entry under mainCycle and places cycleLines_MaxCount[i] copies of that prefab evenly on a circle
 * of cycleLines_Radius[i]. It then gives each parent a CycleMove_008, a BoxCollider and the
 * boundary, and hides it. Update activates and unblocks one parent every moveObject_CreateTime
 * seconds. moveObject_MoveTime seconds after the last, StopMoveObject starts ActiveStopObect,
 * which sends each parent to its end point in turn. ActiveDialog shows DialogData entries by
 * SCENE_TYPE, and FixedUpdate raises Wait01 after ten idle seconds in Question01.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializable wrapper so an array of GameObject arrays can appear in the Unity Inspector.
/// cycleLines and waveLines hold one wrapper per ring.
/// </summary>
[System.Serializable]
public class SecondStepArray2
{
    public GameObject[] Obj;

    /// <summary>
    /// Fills the first size slots with new empty GameObjects. Obj must already hold at least size
    /// entries, or the indexing throws.
    /// </summary>
    public void MemoryAllocation(int size)
    {
        for (int i = 0; i < size; i++)
            Obj[i] = new GameObject();
    }
}

public class LineMoveController_008_c2_game_back : MonoBehaviour
{
    public enum SCENE_TYPE
    {
        Start01 = 0,
        Question01,
        Question02,
        Success01,
        Success02,
        Success03,
        Fail01,
        Fail02,
        Wait01,
        GameEnd,
        TheEnd,
        Non
    }

    public SCENE_TYPE sceneType = SCENE_TYPE.Non;

    public GameObject[] DialogData;
    public GameObject EffHandTouch;
    public AudioSource sndFail;
    public AudioSource sndClick;

    public GameObject[] MoveObjects;
    /// <summary>
    /// Per-ring copy count, indexed like MoveObjects. cycleLines[i].Obj must have at least this
    /// many slots.
    /// </summary>
    public int[] cycleLines_MaxCount;
    /// <summary>
    /// Per-ring circle radius in world units, indexed like MoveObjects.
    /// </summary>
    public float[] cycleLines_Radius;
    /// <summary>
    /// Only the entry picked by SetMoveObject's pointIndex is used, so all rings share one centre.
    /// </summary>
    public Transform[] cycleLines_StartPoint;
    public SecondStepArray2[] cycleLines;
    public SecondStepArray2[] waveLines;

    public GameObject mainCycle;
    /// <summary>
    /// Replaced in SetMoveObject by freshly created parents, one per MoveObjects entry.
    /// </summary>
    public GameObject [] Cycles;
    public GameObject boundary;

    public Transform[] MoveObject_EndPoints;
    public bool isCreateObject;
    public bool isStopObject;

    public float moveObject_CreateTime = 1.0f;
    public float moveObject_MoveTime = 20.0f;
    public float moveObject_StopTime = 1.0f;

    float createTime;
    float stopTime;

    int moveObject_Count;
    float waitTime;

    bool isStart_WaitTime;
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
        // isActiveStart starts true, so no dialog-end check fires before ActiveDialog has shown
        // something.
        isActiveStart = true;
        isStart_WaitTime = true;

        SuccessCount = 0;

        // Builds every ring around start point 0 before the first Update.
        SetMoveObject(0);
    }

    // Update is called once per frame
    void Update()
    {
        // End states clear the idle flag and skip the dialog checks and the ring release.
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
                    if (!DialogData[(int)sceneType].activeSelf)
                    {
                        isActiveStart = true;
                    }
                }
                break;

            case SCENE_TYPE.Question01:
                if (!isActiveStart)
                {
                    // A dialog hiding itself means its speech is over. Only Question01 then opens
                    // user input.
                    if (!DialogData[(int)sceneType].activeSelf)
                    {
                        isActiveStart = true;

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
        ActiveMoveObject();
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
            waitTime += Time.fixedDeltaTime;

            // The timer resets every ten seconds, so Wait01 repeats while Question01 stays
            // current.
            if (waitTime >= NEXT_WAITTIME)
            {
                switch (sceneType)
                {
                    case SCENE_TYPE.Question01:
                        ActiveDialog(SCENE_TYPE.Wait01);
                        break;
                }

                waitTime = 0f;
            }
        }
    }

    // Define 
    private void SetMoveObject(int pointIndex)
    {
        Vector3 EulerAngles = Vector3.zero;
        Vector3 createPos = Vector3.zero;

        float angleStep = 0f;
        float angle = 0f;

        Cycles = new GameObject[MoveObjects.Length];
        for (int i = 0; i < MoveObjects.Length; i++)
        {
            Cycles[i] = new GameObject();
            // {0:D2} pads to two digits, giving Cycle_01, Cycle_02 and so on.
            Cycles[i].name = string.Format("Cycle_{0:D2}", i + 1);
            Cycles[i].transform.parent = mainCycle.transform;
        }

        float offsetX, offsetY;
        for (int i = 0; i < MoveObjects.Length; i++)
        {
            // Spacing in degrees: 6 copies give 60° steps, placed at 0, 60, 120, up to 300.
            angleStep = 360f / cycleLines_MaxCount[i];
            angle = 0f;

            Debug.Log("SetMoveObject : i=" + i + " cycleLines_MaxCount[i]=" + cycleLines_MaxCount[i]);

            for (int j = 0; j < cycleLines_MaxCount[i]; j++)
            {
                #region 1. 각도 를 정해서 gameObject 를 Create
                // Offsets go in world x and y from the start point. Radius 2 at 90° gives an
                // offset of (0, +2).
                createPos = cycleLines_StartPoint[pointIndex].position;
                offsetX = cycleLines_Radius[i] * Mathf.Cos(angle * Mathf.Deg2Rad);
                offsetY = cycleLines_Radius[i] * Mathf.Sin(angle * Mathf.Deg2Rad);
                createPos.x += offsetX;
                createPos.y += offsetY;

                EulerAngles = MoveObjects[i].transform.rotation.eulerAngles;
                // Each copy also turns about z by its angle, so every copy keeps the same rotation
                // relative to the circle as the prefab has.
                EulerAngles.z += angle;

                cycleLines[i].Obj[j] = Instantiate(MoveObjects[i], createPos, Quaternion.Euler(EulerAngles));
                cycleLines[i].Obj[j].transform.parent = Cycles[i].transform;
                // Copies are activated in case the prefab is inactive. They stay hidden anyway,
                // because their parent is deactivated after this loop.
                cycleLines[i].Obj[j].SetActive(true);
                angle += angleStep;
                #endregion 1. 각도 를 정해서 gameObject 를 Create
            }

            Cycles[i].AddComponent<CycleMove_008>();
            Cycles[i].AddComponent<BoxCollider>();
            // CycleMove_008 is added at runtime, so its boundary has to be assigned here in code.
            Cycles[i].GetComponent<CycleMove_008>().boundary = boundary;
            Cycles[i].SetActive(false);
        }

        moveObject_Count = 0;
        // createTime starts at the full interval, so the first ring appears moveObject_CreateTime
        // seconds after Start.
        createTime = moveObject_CreateTime;
        isCreateObject = true;
    }

    // Loop 1 cycle (3 moveObject)
    private void ActiveMoveObject()
    {
        if (isCreateObject)
        {
            // With the 1 s default and three rings, they appear at about 1, 2 and 3 s. After the
            // last, the 20 s default countdown begins.
            createTime -= Time.deltaTime;
            if(createTime <= 0f)
            {
                Cycles[moveObject_Count].SetActive(true);
                // Unblocking the parent's CycleMove_008 starts its motion as soon as the ring
                // becomes visible.
                Cycles[moveObject_Count].GetComponent<CycleMove_008>().isProcessBlock = false;

                moveObject_Count ++;
                createTime = moveObject_CreateTime;

                if(moveObject_Count == MoveObjects.Length)
                {
                    isCreateObject = false;
                    stopTime = moveObject_MoveTime;

                    isStopObject = true;
                }
            }
        }
    }


    // Define 
    private void StopMoveObject()
    {
        if (isStopObject)
        {
            stopTime -= Time.deltaTime;
            if(stopTime <= 0f)
            {
                // The flag is cleared before the coroutine starts, so the countdown triggers the
                // stop sequence only once.
                isStopObject = false;
                StartCoroutine(ActiveStopObect());
            }
        }
    }

    IEnumerator ActiveStopObect()
    {
        for(int i=0; i<MoveObjects.Length; i++)
        {
            // Calls the mover on the ring parents, where SetMoveObject added it.
            Cycles[i].GetComponent<CycleMove_008>().MoveOriginalPos(MoveObject_EndPoints[i].position);
            // Rings are stopped moveObject_StopTime seconds apart. MoveObject_EndPoints needs an
            // entry for every ring.
            yield return new WaitForSeconds(moveObject_StopTime);
        }
    }

    private void ResetWaitTime()
    {
        waitTime = 0f;
    }

    IEnumerator ActiveEffHand_Touch(float delay)
    {
        yield return new WaitForSeconds(delay);
        Debug.Log("EffHandTouch Enable");

        if (EffHandTouch != null)
            EffHandTouch.SetActive(true);
    }

    public void DeActiveEffHand_Touch()
    {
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
        // Defers ActiveDialog by delayTime seconds through a coroutine.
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

        // Every call zeroes the idle timer and re-arms it at the end, restarting the ten-second
        // Wait01 countdown.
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
                // Scenes that track their dialog's end clear isActiveStart and become current.
                // Fail and Wait only show their object.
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
                DialogData[(int)type].SetActive(true);
                break;

            case SCENE_TYPE.Wait01:
                DialogData[(int)type].SetActive(true);
                break;

            case SCENE_TYPE.GameEnd:
                // Recording TheEnd makes Update and FixedUpdate stop on the next frame, while the
                // GameEnd dialog itself is shown.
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
