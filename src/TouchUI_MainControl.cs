/*
 * Runs a tracing exercise over several targets, each a group of point images named Img_00 onward.
 * Start calls ActiveGuide, which animates every target in turn and then opens the first one.
 * CheckTouchInput accepts a trace reported by TouchUIObject only if it starts at point 0 and
 * enters the points one by one. Reaching the last point runs CompleteOne, which marks the target
 * done and opens the next; after the last target, CompleteAll plays effects and calls
 * mainControl.CompleteTrace. isInputUser gates all input, and mainControl.isTouchButton is off
 * while a trace or animation runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TouchUI_MainControl : MonoBehaviour
{
	/// <summary>
	/// This stays false during guide and completion animations, and CheckTouchInput ignores every
	/// event until StartTouchAni sets it.
	/// </summary>
	public bool isInputUser;
	TOUCH_UI_STATE mainTouchState = TOUCH_UI_STATE.Non;
	public TraceButtonControl mainControl;
	public GameObject[] pointTarget;
    public GameObject[] objSuccess;
    public GameObject objTouchOutArea;
    public GameObject objTouchInArea;
    public GameObject[] objTouchIn;
    public Sprite[] imgTouchAni;
    /// <summary>
    /// Slot 0 holds the release sound and slot n + 1 the sound for point n, so the array needs more
    /// entries than any target has points.
    /// </summary>
    public AudioSource[] sndTouchAni = new AudioSource[13];

    public AudioSource sndSpeech;
    public AudioSource sndCompleteOne;
    public AudioSource sndCompleteAll;
    public GameObject effectComplete;

    public float touchAniTime = 0.1f;
    public float touchInputDelayTime = 0.5f;
    public float guideWaitTime = 1f;
    public float guideAniTime = 0.2f;
    public float completeWaitTime = 0.5f;
    public float effectWaitTime = 2f;
    /// <summary>
    /// This is the position of the open target in pointTarget. ActiveGuide sets it to 0 and
    /// CompleteOne advances it.
    /// </summary>
    public int targetIndex = -1;
    int successIndex = -1;
    /// <summary>
    /// Both TouchUIObject and this class write it, and it is true while a press is being traced.
    /// </summary>
    public bool isMove = false;
    public int dragIndex = 0;
    int i = 0;


    private void Awake()
    {
        mainControl = GameObject.FindGameObjectWithTag("MainControl").GetComponent<TraceButtonControl>();

        pointTarget = GameObject.FindGameObjectsWithTag("TargetPoint");
        GameObject temp;

        for (int i = 0; i < pointTarget.Length; i++)
        {
            for (int j = i + 1; j < pointTarget.Length; j++)
            {
                // This swaps the object named Touch_{i:d2} into slot i, so a found order of
                // Touch_01, Touch_00 becomes Touch_00, Touch_01. A slot with no later match keeps
                // its object.
                if (pointTarget[j].name == ("Touch_" + string.Format("{0:d2}",i)))
                {
                    temp = pointTarget[j];
                    pointTarget[j] = pointTarget[i];
                    pointTarget[i] = temp;
                    break;
                }
            }

            // Every target but the first is hidden here. FindGameObjectsWithTag returns only
            // active objects, so every target must be active before Awake.
            if (i > 0)
            {
                pointTarget[i].SetActive(false);
            }

        }

        GameObject soundStorage = GameObject.FindGameObjectWithTag("SoundStorage");
        for (int i = 0; i < sndTouchAni.Length; i++)
        {
            if (i == 0)
            {
                sndTouchAni[0] = soundStorage.transform.FindChild("Basic").GetComponent<AudioSource>();
            }
            else
            {
                // With the default length of 13, slot 0 is Basic and slots 1 to 12 are Active_00
                // to Active_11.
                sndTouchAni[i] = soundStorage.transform.FindChild("Active_" + string.Format("{0:d2}", (i - 1))).GetComponent<AudioSource>();
            }
        }
        sndCompleteOne = soundStorage.transform.FindChild("CompleteOne").GetComponent<AudioSource>();
        sndCompleteAll = soundStorage.transform.FindChild("CompleteAll").GetComponent<AudioSource>();

        sndSpeech = GetComponent<AudioSource>();
    }

    // Start is called before the first frame update
    void Start()
    {
        ActiveGuide();
    }

    public void ActiveGuide()
	{
	    mainControl.isTouchButton = false;
        targetIndex = 0;
        dragIndex = 0;
        SetInitImage();
		StartCoroutine(StartGuideAni());
	}
    // Update is called once per frame
    void Update()
    {

    }

    public void CheckTouchInput(int touchIndex, TOUCH_UI_STATE touchState)
    {
        if (isInputUser == false)
        {
            return;
        }

        switch (touchState)
        {
            case TOUCH_UI_STATE.Down: //처음 시작
                // A trace must start on point 0. A press elsewhere clears isMove so the next Down
                // is accepted.
                if (touchIndex == 0)
                {
                    mainTouchState = TOUCH_UI_STATE.Down;
                    dragIndex = 0;
                    IsSuccess(dragIndex);
                }
                else
                {
                    isMove = false;
                    touchState = TOUCH_UI_STATE.Non;
                }
                break;
            case TOUCH_UI_STATE.Up:
                // A release before the last point undoes the trace. At the last point, IsSuccess
                // has already started CompleteOne.
                if (dragIndex < objTouchIn.Length - 1)
                {
                    for (int i = 0; i <= dragIndex; i++)
                    {
                        ChangeTouchAni(i, false);
                    }
                    isMove = false;
                    mainControl.isTouchButton = true;
                }
                break;
            case TOUCH_UI_STATE.Drag:
                if (touchIndex == -1)
                {
                    IsSuccess(-1);
                }
                
                // Only the next point advances the trace. With dragIndex 2, entering 3 lights it,
                // entering 5 fails and resets points 0 to 2, and entering 2 or lower does nothing.
                if (touchIndex > dragIndex + 1) // 한단계씩만드래그가 가능하다.
                {
                    IsSuccess(-1);
                }
                else if (touchIndex == dragIndex + 1)
                {
                    IsSuccess(dragIndex += 1);
                }
                break;
        }
    }

    void SetInit(int index, bool isTouch)
    {
        if (pointTarget[index].activeSelf == false)
        {
            pointTarget[index].SetActive(true);
        }
        // This rebuilds objTouchIn from this target's children in name order. Every name from
        // Img_00 to Img_(childCount-1) must exist, or FindChild returns null and the line throws.
        objTouchIn = new GameObject[pointTarget[index].transform.childCount];
        for (int i = 0; i < objTouchIn.Length; i++)
        {
            objTouchIn[i] = pointTarget[index].transform.FindChild("Img_" + string.Format("{0:d2}", i)).gameObject;
            objTouchIn[i].GetComponent<Animation>().enabled = true;
        }
    }

    public void SetInitImage()
    {
        for (int j = 0; j < pointTarget.Length; j++)
        {
            for (int i = 0; i < pointTarget[j].transform.childCount; i++)
            {
                // The sprite slots are used as follows: 3 on reset, 0 when a point is shown or
                // released, 1 in the guide and when a point is reached, and 2 when its target is
                // complete.
                pointTarget[j].transform.GetChild(i).GetComponent<Image>().sprite = imgTouchAni[3];
                pointTarget[j].transform.GetChild(i).GetComponent<Image>().raycastTarget = false;
            }
        }

    }

    public IEnumerator StartGuideAni()
    {
        for (int i = 0; i < pointTarget.Length; i++)
        {
            SetInit(i, false);
            for (int j = 0; j < objTouchIn.Length; j++)
            {
                // Only tagged points animate and play a sound, while other children just wait one
                // frame.
                if (objTouchIn[j].CompareTag("TargetInPoint"))
                {
                    objTouchIn[j].GetComponent<Image>().sprite = imgTouchAni[1];
                    sndTouchAni[j + 1].PlayOneShot(sndTouchAni[j + 1].clip);
                    objTouchIn[j].GetComponent<Animation>().Play();

                    yield return new WaitForSeconds(guideAniTime);
                }
                else
                {
                    yield return null;
                }
            }
        }
        yield return new WaitForSeconds(1f);
        sndSpeech.PlayOneShot(sndSpeech.clip);
        SetInitImage();
        objTouchInArea.GetComponent<ChangeSprite>().isReverse = false;
        objTouchInArea.GetComponent<ChangeSprite>().enabled = true;
        yield return new WaitForSeconds(guideWaitTime);
        objTouchInArea.GetComponent<ChangeSprite>().isReverse = true;
        objTouchInArea.GetComponent<ChangeSprite>().enabled = true;
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(StartTouchAni(false, 0));
    }

    IEnumerator StartTouchAni(bool isTouchAni, int index)
    {
        SetInit(index, true);
        for (int i = 0; i < objTouchIn.Length; i++)
        {
            if (objTouchIn[i].CompareTag("TargetInPoint"))
            {
                if (isTouchAni)
                {
                    objTouchIn[i].GetComponent<Image>().sprite = imgTouchAni[1];
                    sndTouchAni[i + 1].PlayOneShot(sndTouchAni[i + 1].clip);
                }
                else
                {
                    objTouchIn[i].GetComponent<Image>().sprite = imgTouchAni[0];
                    sndTouchAni[0].PlayOneShot(sndTouchAni[0].clip);
                }
                objTouchIn[i].GetComponent<Animation>().Play();
                yield return new WaitForSeconds(touchAniTime);
            }
            else
            {
                yield return null;
            }
        }
        // Raycasts and input turn on only after the intro animation plus touchInputDelayTime, and
        // dragIndex is reset for the new target.
        yield return new WaitForSeconds(touchInputDelayTime);

        for (int k = 0; k < objTouchIn.Length; k++)
        {
            objTouchIn[k].GetComponent<Image>().raycastTarget = true;
        }
        dragIndex = 0;        
        isInputUser = true;
        mainControl.isTouchButton = true;
    }

    void ChangeTouchAni(int index, bool isTouch)
    {
        // Only visible points (tagged "TargetInPoint") change; untagged path points stay as they are.
        if (objTouchIn[index].CompareTag("TargetInPoint"))
        {
            if (isTouch)
            {
                objTouchIn[index].GetComponent<Image>().sprite = imgTouchAni[1];
                // The sound is chosen by dragIndex. IsSuccess passes an index equal to dragIndex,
                // so this is the point's own sound.
                sndTouchAni[dragIndex + 1].PlayOneShot(sndTouchAni[dragIndex + 1].clip);
            }
            else
            {
                objTouchIn[index].GetComponent<Image>().sprite = imgTouchAni[0];
                sndTouchAni[0].PlayOneShot(sndTouchAni[0].clip);
            }
            objTouchIn[index].GetComponent<Animation>().Play();
        }
    }

    void IsSuccess(int index)
    {
        mainControl.isTouchButton = false;

        // A non-negative index marks that point as reached. -1 means the trace failed, and every
        // point up to dragIndex returns to sprite 0.
        if (index >= 0)
        {
            ChangeTouchAni(index, true);
            if (index == (objTouchIn.Length-1)) // 넘어가야하는 것 0~1=dragIndex : 총길이 objTouchIn.Length
            {
                Debug.Log("CompleteOne!!!");
                // Input stops at once, so no further drag events reach this target while
                // CompleteOne runs.
                isInputUser = false;
                StartCoroutine(CompleteOne());
            }
        }
        else
        {
            for (int i = 0; i <= dragIndex; i++)
            {
                ChangeTouchAni(i, false);
            }
            isMove = false;
            mainControl.isTouchButton = true;
        }

    }

    IEnumerator CompleteOne()
    {
        for (int i = 0; i < objTouchIn.Length; i++)
        {
            objTouchIn[i].GetComponent<Image>().raycastTarget = false;
        }
        yield return new WaitForSeconds(completeWaitTime);
        sndCompleteOne.PlayOneShot(sndCompleteOne.clip);
        for (int i = 0; i < objTouchIn.Length; i++)
        {
            objTouchIn[i].GetComponent<Animation>().enabled = false;
            objTouchIn[i].GetComponent<Image>().sprite = imgTouchAni[2];
            // The Animation was disabled just above, so this scale reset to one is not
            // overwritten.
            objTouchIn[i].transform.localScale = Vector3.one;
            yield return new WaitForSeconds(touchAniTime);
        }
        yield return new WaitForSeconds(completeWaitTime);
        // targetIndex starts at 0, so with 3 targets it becomes 1, then 2, then 3, which equals
        // the length and ends the exercise.
        if (++targetIndex == pointTarget.Length)
        {
            StartCoroutine(CompleteAll());
        }
        else
        {
            StartCoroutine(StartTouchAni(false, targetIndex));
        }
    }

    IEnumerator CompleteAll()
    {

        Debug.Log("CompleteAll!!!");
        sndCompleteAll.PlayOneShot(sndCompleteAll.clip);
        for (int j = 0; j < pointTarget.Length; j++)
        {
            for (int i = 0; i < pointTarget[j].transform.childCount; i++)
            {
                // An effect is parented to every point of every target, and each point image is
                // hidden.
                Instantiate(effectComplete, pointTarget[j].transform.GetChild(i));
                pointTarget[j].transform.GetChild(i).GetComponent<Image>().enabled = false;
            }
        }
        yield return new WaitForSeconds(effectWaitTime);

        objTouchInArea.GetComponent<ChangeSprite>().isReverse = false;
        objTouchInArea.GetComponent<ChangeSprite>().enabled = true;
        sndSpeech.PlayOneShot(sndSpeech.clip);
        yield return new WaitForSeconds(effectWaitTime);
        // This call comes last, after two effectWaitTime delays around the area animation and the
        // speech.
        mainControl.CompleteTrace();

    }

    /// <summary>
    /// Down starts a trace, Drag reports entering a point, and Up ends the trace. Non is used only
    /// as the initial state.
    /// </summary>
    public enum TOUCH_UI_STATE
    {
        Non,
        Down,
        Drag,
        Up
    }
}
