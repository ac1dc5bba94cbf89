/*
 * Runs a hold-to-confirm lock popup. For SelectFood, ActivePopup picks a random food group and a
 * set of foods from it, shows their images, and asks the user to hold one named food. OnTouched
 * receives pointer events and starts a progress bar when the named slot is pressed. Update fills
 * that bar, and once the hold reaches touchSelect_WaitTime, StartPurchase resets it and hides the
 * main panel. A wrong slot, an early release or leaving the slot stops the bar.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class KidsLockPopupCtrl : MonoBehaviour
{

    //팝업메인을 비활성화 및 활성화를위한
    public KIDSLOCK_STATE kidsLockType = KIDSLOCK_STATE.Non;
    /// <summary>
    /// SetQandA fills this format string, with {0} taking the food name and {1} the whole seconds
    /// of touchSelect_WaitTime. It is indexed by the KIDSLOCK_STATE value, so SelectFood (0) picks
    /// the only entry.
    /// </summary>
    string[] strBoardMessage = {"{0} 을(를)\n{1}초이상 눌러주세요."};
    public Camera targetCamera;
    public Text textBoard;
    public Text textSubBoard;
    public GameObject panelMain;
    public GameObject[] panelSub;
    public GameObject[] objSelect;
    public Sprite[] selectImages;
    public float[] selectImages_GapY;
    //실제 맞추어야하는 음식 index
    public int mainSelectIndex = -1;
    /// <summary>
    /// This is the number of food groups and also the length of subSelectIndexes. SetQandA reads
    /// subSelectIndexes for every objSelect slot, so objSelect must not be longer than this.
    /// </summary>
    public int mainSelectIndex_Max = 3;
    
    //읽어야하는 음식명 문자
    public string[] selectNames =
    {
        "Sandwich", "Doughnut", "Cereal", "Hamburger", "Pizza", "Chicken", "Ham and Eggs", "Spaghetti", "Strawberry", "Lemon", "Cherry", "Kiwi", 
        "Apple", "Banana", "Watermelon", "Pineapple", "Macaroon", "Cookie", "Lollipop", "Chocolate", "Orange juice", "Ice cream", "Muffin", "Cake"
    };

    //select randomData
    public int[] subSelectIndexes;
    
    //Least value = 0.5
    public float touchSelect_WaitTime = 3f;
    /// <summary>
    /// This is the number of foods per group. selectImages, selectImages_GapY and selectNames hold
    /// consecutive blocks of this size, one per group, so 3 groups × 8 gives the 24 names.
    /// </summary>
    public int subSelectIndex_Max = 8;
    //subselect Right index
    public int subSelectIndex_Right;

    public AudioSource sndRight;
    public AudioSource sndWrong;
    public GameObject panelProgress;
    public Image changeBar;
    public bool isActiveProgressBar =false;
    public float waitSelectTime = 0f;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (isActiveProgressBar)
        {
            // unscaledDeltaTime keeps the hold counting while Time.timeScale is 0. The fill is set
            // before the increment, so it shows the previous frame's progress.
            changeBar.fillAmount = waitSelectTime / touchSelect_WaitTime;
            if ((waitSelectTime += Time.unscaledDeltaTime) >= touchSelect_WaitTime)
            {
                Debug.Log("KidsLockPopupCtrl::Update - waitTime=" + waitSelectTime + " TouchWait Completed.......");
                StartPurchase();
            }
        }
    }

    //활성화
    public void ActivePopup(KIDSLOCK_STATE popupState)
    {
        kidsLockType = popupState;
        
        InitPopup();
    }

    //초기화
    void InitPopup()
    {
        panelMain.SetActive(true);
        textSubBoard.text = string.Empty;

        //팝업타입에 따라서 초기화 분기
        switch (kidsLockType)
        {
            case KIDSLOCK_STATE.SelectFood:
                changeBar.fillAmount = 0f;
                waitSelectTime = 0f;

                //랜덤으로 value 획득
                SetRandomSelect();

                SetQandA();
                break;

        }
    }

    void SetRandomSelect()
    {
        mainSelectIndex = SimpleMath.SetRandomOtherValue(0, mainSelectIndex_Max, mainSelectIndex);
        subSelectIndexes = new int[mainSelectIndex_Max];
        subSelectIndexes = SimpleMath.SetRandomValue(0, subSelectIndex_Max, subSelectIndexes.Length);
        subSelectIndex_Right = -1;
        // The right answer is a slot position in subSelectIndexes, not a food index. OnTouched
        // compares the touched slot's index with it.
        subSelectIndex_Right = SimpleMath.SetRandomOtherValue(0, subSelectIndexes.Length, subSelectIndex_Right);

        
    }
    void SetQandA()
    {
        for (int index = 0; index < objSelect.Length; index++)
        {
            // Flat index = group × group size + food in group. For example, group 1 and food 3
            // give 1 × 8 + 3 = 11, the same entry in selectImages, selectImages_GapY and
            // selectNames.
            objSelect[index].GetComponent<Image>().sprite = selectImages[mainSelectIndex * subSelectIndex_Max + subSelectIndexes[index]];
            objSelect[index].GetComponent<RectTransform>().anchoredPosition = new Vector2(0, selectImages_GapY[mainSelectIndex * subSelectIndex_Max + subSelectIndexes[index]]);
        }

        // This names the food shown in the right slot. The (int) cast drops fractions, so a wait
        // of 2.5 seconds is shown as 2.
        textBoard.text = string.Format(strBoardMessage[(int)kidsLockType], selectNames[mainSelectIndex * subSelectIndex_Max + subSelectIndexes[subSelectIndex_Right]], (int)touchSelect_WaitTime);
    }

    
    //비활성화(닫기)
    public void OnClose()
    {
        switch (kidsLockType)
        {
            case KIDSLOCK_STATE.SelectFood:
                panelMain.SetActive(false);
                break;
        }
    }

    public void OnTouched(int index, bool isTouchDown, bool isSelectPointer)
    {
        Debug.Log("KidsLockPopupCtrl:: OnTouched... index=" + index + " isTouchDown=" + isTouchDown + " isSelectPointer=" + isSelectPointer);
        if (isSelectPointer)
        {
            if (index == subSelectIndex_Right)
            {
                if (isTouchDown)
                {
                    Debug.Log("KidsLockPopupCtrl:: OnTouched Down......Right index=" + index);
                    sndRight.PlayOneShot(sndRight.clip);
                    changeBar.fillAmount = 0f;
                    waitSelectTime = 0f;
                    isActiveProgressBar = true;
                }
                else
                {
                    Debug.Log("KidsLockPopupCtrl:: OnTouched Up......Right index=" + index);
                    
                    // A release finishes only if the hold already reached the wait time. An early
                    // release just pauses the bar, and the next press on the right slot restarts
                    // from zero.
                    if (waitSelectTime >= touchSelect_WaitTime)
                    {
                        StartPurchase();
                    }
                    else
                    {
                        isActiveProgressBar = false;
                    }
                }
            }
            else
            {
                Debug.Log("KidsLockPopupCtrl:: OnTouched...... Worng Index=" + index + " isTouchDown=" + isTouchDown);
                // Only a press plays the wrong sound, but any event on a wrong slot clears the bar
                // and the timer.
                if (isTouchDown)
                {
                    sndWrong.PlayOneShot(sndWrong.clip);
                }
            
                isActiveProgressBar = false;
                changeBar.fillAmount = 0f;
                waitSelectTime = 0f;
            }
        }
        else
        {
            // Leaving the right slot mid-hold stops the bar without resetting the timer, and the
            // next press resets it anyway.
            if (isActiveProgressBar && index == subSelectIndex_Right)
            {
                Debug.Log("KidsLockPopupCtrl:: OnTouched Exit......Out of RightIndex=" + index);
                isActiveProgressBar = false;
            }
        }        
    }


    void StartPurchase()
    {
        waitSelectTime = 0f;
        changeBar.fillAmount = 1f;
        isActiveProgressBar = false;
        
        OnClose();
    }
    void ActiveDownLoadObject(bool isActive)
    {
        panelProgress.SetActive(isActive);
        changeBar.fillAmount = 0f;
    }

    public enum KIDSLOCK_STATE
    {
    	SelectFood,
    	Non,
    }
}
