/*
 * Drives the main menu: one panel per MAIN_MENU_TYPE index, sub-menu buttons that save the chosen
 * menu and start a scene load through the LoadingCtrl on the object tagged "Loading", and Escape
 * as a quit prompt. isActiveMain works as a lock: each touch handler checks and clears it, and the
 * coroutine it starts plays a sound, waits delayPanelTime, then either switches panel and sets the
 * lock again or hands off to the loading screen. Menu state is read from PlayerPrefsDataControl in
 * Awake and written back before a scene change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MainTouchControl : MonoBehaviour
{
    /// <summary>
    /// The enum value indexes both panel and spritesPanel_Bk, so those arrays must follow the
    /// enum's order.
    /// </summary>
    public PlayerPrefsDataControl.MAIN_MENU_TYPE mainButtonType;
    /// <summary>
    /// Remembered on each switch so the Quit panel can show the previous background and OnQuitNo
    /// can return to that menu.
    /// </summary>
    public PlayerPrefsDataControl.MAIN_MENU_TYPE mainButtonType_Prev;
    public PlayerPrefsDataControl.SUB_MENU_TYPE subButtonType;

    /// <summary>
    /// Cleared by a handler to block further touches until its transition ends; ActivePanel sets it
    /// back, the scene-loading coroutines do not.
    /// </summary>
    public bool isActiveMain;
    public GameObject[] panel;

    public GameObject subPanel_DimBk;

    public Image imgPanel;
    public Sprite[] spritesPanel_Bk;

    public AudioSource sndButtonTouch;
    public AudioSource sndButtonFail;
    public AudioSource[] sndsMainMenu;
    public SecondStepArray_AudioSource[] sndsSubMenu;

    public float delayPanelTime = 0.51f;
    public float delayGamePanelTime = 1.5f;
    public string nameLoadScene;

    public EventSystem eventSystem;

    [SerializeField]
    float dragThresholdCM = 0.5f;   //눈에 보이는 UI의 조작이면서 스크롤과 개체의 투명성이 사용되는 경우의 기준 길이를 설정
    const float inchToCm = 2.54f;   //CM은 INCH로 변환합니다.
    void SetDragThreshold()
    {
        if (eventSystem != null)
            eventSystem.pixelDragThreshold = (int)(dragThresholdCM * Screen.dpi / inchToCm);
    }

    // Use this for initialization
    void Awake ()
    {
        LoadMainUserData();
        SetDragThreshold();
    }
	
	// Use for initialization
	void Start ()
    {
        // Reopens the menu that Awake restored from saved data.
        SetPanel((int)mainButtonType);
        isActiveMain = true;
    }

    void OnDisable()
    {
        // Disabling the menu, as happens when its scene unloads, stores Home as the main menu and
        // replaces any value SaveMainUserData wrote before the load.
        PlayerPrefsDataControl.SavePrefsData("MainButtonType", (int)PlayerPrefsDataControl.MAIN_MENU_TYPE.Home);
        Debug.Log("MainTouchControl::OnDisable - MainButtonType setted to Home....");
    }

    // Update is called once per frame
    void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape opens the quit panel only when no transition is running and the quit panel is
            // not already shown.
            if (isActiveMain == true && mainButtonType != PlayerPrefsDataControl.MAIN_MENU_TYPE.Quit)
                OnQuit();
        }
    }

    void SetPanel(int index)
    {
        // Hides the dim background left by Guide or Quit before another panel is shown.
        if (subPanel_DimBk.activeSelf)
            subPanel_DimBk.SetActive(false);

        // The Quit panel keeps the background of the menu it was opened from.
        if (index == (int)PlayerPrefsDataControl.MAIN_MENU_TYPE.Quit)
            imgPanel.sprite = spritesPanel_Bk[(int)mainButtonType_Prev];
        else
            imgPanel.sprite = spritesPanel_Bk[index];

        for (int i = 0; i < panel.Length; i++)
            panel[i].SetActive(false);

        // An index past the end of panel throws here, after the background has already changed.
        panel[index].SetActive(true); 
    }

    // Touch UX
    // Main
    public void OnTouch_Main(int index)
    {
        if (isActiveMain == false)
            return;

        isActiveMain = false;

        // Only main-menu touches pass true, so only they go through the per-type sound switch.
        StartCoroutine(ActivePanel(index, true));
    }

    // SubMenu
    #region | SubMenu - Hangul Trace |
    public void OnTouch_SubHangulTrace(int index)
    {
        if (isActiveMain == false)
            return;

        isActiveMain = false;

        StartCoroutine(ActiveHangulTrace(index));
    }
    #endregion

    #region | SubMenu - Game |
    public void OnTouch_SubGame(int index)
    {
        if (isActiveMain == false)
            return;

        isActiveMain = false;

        StartCoroutine(ActiveGame(index));
    }
    #endregion

    #region | SubMenu - Coloring |
    public void OnTouch_SubColoring(int index)
    {
        if (isActiveMain == false)
            return;

        isActiveMain = false;

        Debug.Log("MainTouchControl::OnTouch_SubColoring - index=" + index);
        StartCoroutine(ActiveColoring(index));
    }
    #endregion

    #region | SubMenu - Town |
    public void OnTouch_SubTown(int index)
    {
        if (isActiveMain == false)
            return;

        Debug.Log("MainTouchControl::OnTouch_SubTown - index=" + index);
        // Indices 0 to 2 each open a store page, any other plays the fail sound; this handler
        // leaves isActiveMain set, so repeated touches each start a page opening.
        switch (index)
        {
            case 0:
            case 1:
            case 2:
                StartCoroutine(ActiveURL(index));
                break;
            default:
                sndButtonFail.PlayOneShot(sndButtonFail.clip);
                break;
        }
    }

    private IEnumerator ActiveURL(int index)
    {
        sndButtonTouch.PlayOneShot(sndButtonTouch.clip);
        // The half-second wait lets the touch sound play before the app leaves for the browser.
        yield return new WaitForSeconds(0.5f);

        if (index == 0)
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.wefunenglish");
        else if (index == 1)
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.daldalmathfree");
        else if (index == 2)
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.daldalsafe");
    }
    #endregion

    // Back
    public void OnBack()
    {
        if (isActiveMain == false)
            return;

        isActiveMain = false;

        // Back always returns to the Home panel, whatever menu it was pressed from.
        StartCoroutine(ActivePanel((int)PlayerPrefsDataControl.MAIN_MENU_TYPE.Home, false));
    }

    // Quit
    public void OnQuit()
    {
        Debug.Log("MainTouchControl::OnQuit");
        if (isActiveMain == false)
            return;

        isActiveMain = false;

        StartCoroutine(ActivePanel((int)PlayerPrefsDataControl.MAIN_MENU_TYPE.Quit, false));
    }
    public void OnQuitYes()
    {
        Debug.Log("MainTouchControl::OnQuitYes");
        // Stores Home before quitting, so the next launch opens on Home.
        PlayerPrefsDataControl.SavePrefsData("MainButtonType", (int)PlayerPrefsDataControl.MAIN_MENU_TYPE.Home);
        Application.Quit();
    }
    public void OnQuitNo()
    {
        Debug.Log("MainTouchControl::OnQuitNo");
        if (isActiveMain == false)
            return;

        isActiveMain = false;

        // ActivePanel will store Quit as the new previous type, since mainButtonType is Quit at
        // this point.
        StartCoroutine(ActivePanel((int)mainButtonType_Prev, false));
    }

    // Active
    private IEnumerator ActivePanel(int index, bool isPlaySoundTitle)
    {
        if (isPlaySoundTitle == true)
        {
            // Every listed case plays the same touch sound; menu types not listed, such as Home,
            // play nothing when isPlaySoundTitle is true.
            switch ((PlayerPrefsDataControl.MAIN_MENU_TYPE)index)
            {
                case PlayerPrefsDataControl.MAIN_MENU_TYPE.Trace:
                    sndButtonTouch.PlayOneShot(sndButtonTouch.clip);
                    break;
                case PlayerPrefsDataControl.MAIN_MENU_TYPE.Game:
                    sndButtonTouch.PlayOneShot(sndButtonTouch.clip);
                    break;
                case PlayerPrefsDataControl.MAIN_MENU_TYPE.Coloring:
                    sndButtonTouch.PlayOneShot(sndButtonTouch.clip);
                    break;
                case PlayerPrefsDataControl.MAIN_MENU_TYPE.Guide:
                case PlayerPrefsDataControl.MAIN_MENU_TYPE.Quit:
                    sndButtonTouch.PlayOneShot(sndButtonTouch.clip);
                    break;
            }
        }
        else
        {
            sndButtonTouch.PlayOneShot(sndButtonTouch.clip);
        }

        // Both types change before the wait, so SetPanel on Quit already sees the menu it was
        // opened from in mainButtonType_Prev.
        mainButtonType_Prev = mainButtonType;
        mainButtonType = (PlayerPrefsDataControl.MAIN_MENU_TYPE)index;
        yield return new WaitForSeconds(delayPanelTime);

        SetPanel(index);

        // Only Guide and Quit show the dim background, turned on after SetPanel because SetPanel
        // hides it.
        switch (mainButtonType)
        {
            case PlayerPrefsDataControl.MAIN_MENU_TYPE.Trace:
                break;
            case PlayerPrefsDataControl.MAIN_MENU_TYPE.Game:
                break;
            case PlayerPrefsDataControl.MAIN_MENU_TYPE.Coloring:
                break;
            case PlayerPrefsDataControl.MAIN_MENU_TYPE.Guide:
            case PlayerPrefsDataControl.MAIN_MENU_TYPE.Quit:
                subPanel_DimBk.SetActive(true);
                break;
        }

        // The lock is released only after the new panel is shown, so touches during the delay are
        // ignored.
        isActiveMain = true;
    }

    // SubMenu Function
    private IEnumerator ActiveHangulTrace(int index)
    {
        sndButtonTouch.PlayOneShot(sndButtonTouch.clip);
        // Trace indices map straight onto SUB_MENU_TYPE, Game adds 3 and Coloring adds 5, so the
        // enum must hold the three groups in that order.
        subButtonType = (PlayerPrefsDataControl.SUB_MENU_TYPE)index;
        yield return new WaitForSeconds(delayPanelTime);

        SaveMainUserData();

        // Example: index 2 loads the scene "HangulTrace_02".
        nameLoadScene = string.Format("HangulTrace_{0:d2}", index);
        Debug.Log("MainTouchControl::ActiveHangulTrace - nameLoadScene=" + nameLoadScene);

        // SceneMove
        GameObject.FindGameObjectWithTag("Loading").GetComponent<LoadingCtrl>().IsActive(true, nameLoadScene);
    }

    private IEnumerator ActiveGame(int index)
    {
        sndButtonTouch.PlayOneShot(sndButtonTouch.clip);
        subButtonType = (PlayerPrefsDataControl.SUB_MENU_TYPE)(index + 3);
        yield return new WaitForSeconds(delayPanelTime);

        SaveMainUserData();

        // Game scenes are numbered from 1, so index 0 loads "Game_01".
        nameLoadScene = string.Format("Game_{0:d2}", (index+1));
        Debug.Log("MainTouchControl::ActiveHangulTrace - nameLoadScene=" + nameLoadScene);

        // SceneMove
        GameObject.FindGameObjectWithTag("Loading").GetComponent<LoadingCtrl>().IsActive(true, nameLoadScene);
    }

    private IEnumerator ActiveColoring(int index)
    {
        // Coloring plays the chosen picture's own sound from the third sub-menu sound group
        // instead of the generic touch sound.
        sndsSubMenu[2].sound[index].PlayOneShot(sndsSubMenu[2].sound[index].clip);
        subButtonType = (PlayerPrefsDataControl.SUB_MENU_TYPE)(index + 5);
        yield return new WaitForSeconds(delayPanelTime);

        SaveMainUserData();

        // The index is set in the shared static field for the next scene and also saved for later
        // launches.
        PlayerPrefsDataControl.coloringImageIndex = index;

        // Save...
        PlayerPrefsDataControl.SavePrefsData("ColoringImageIndex", index);

        nameLoadScene = "ColoringExercise";
        Debug.Log("MainTouchControl::ActiveColoring - nameLoadScene=" + nameLoadScene + " selIndex=" + index);

        GameObject.FindGameObjectWithTag("Loading").GetComponent<LoadingCtrl>().IsActive(true, nameLoadScene);
    }

    // Save User Data
    // Load UserData...
    private void LoadMainUserData()
    {
        // Both keys are loaded first; the menu types are then read from PlayerPrefsDataControl's
        // fields.
        PlayerPrefsDataControl.LoadPrefsData("MainButtonType");
        PlayerPrefsDataControl.LoadPrefsData("SubButtonType");

        mainButtonType = PlayerPrefsDataControl.mainMenuType;
        subButtonType = PlayerPrefsDataControl.subMenuType;
    }

    // Save...
    private void SaveMainUserData()
    {
        Debug.Log("SaveMainUserData :: Data Saved...");
        PlayerPrefsDataControl.SavePrefsData("MainButtonType", (int)mainButtonType);
        PlayerPrefsDataControl.SavePrefsData("SubButtonType", (int)subButtonType);
    }
}
