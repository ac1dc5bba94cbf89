/*
 * Runs a tracing scene's letter buttons: it collects the child buttons, highlights the chosen one,
 * replaces the current trace object with an instance of the matching prefab after traceWaitTime,
 * and stores the choice per scene through PlayerPrefsDataControl. CompleteTrace plays a random
 * result animation and sound, then moves on to the next prefab, wrapping at the end. Back and Home
 * set isGoMain to block further input and leave after half a second. isTest skips loading, saving
 * and the first automatic OnTouch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class TraceButtonControl : MonoBehaviour
{
    public GameObject[] objButton;
    public Transform pointTrace;
    public GameObject objNowTrace;
    public GameObject[] prefabTrace;
    public int btnNowIndex;
    public string strSceneName;
    public int saveTraceNumber;
    public float traceWaitTime = 0.2f;
    public float resultAniTime = 3;
    public Animator aniResult;
    public AudioSource[] sndsResult;
    public Color colSelect;
    public bool isTest;
    private int sceneIndex;

    public bool isTouchButton;
    public bool isGoMain;

    // Use this for initialization
    void Awake()
    {
        // Every child must be named Btn_ with a two-digit index from 00; any other child makes
        // Find return null and the lookup throw.
        objButton = new GameObject[gameObject.transform.childCount];
        for (int i = 0; i < objButton.Length; i++)
            objButton[i] = gameObject.transform.Find(string.Format("Btn_{0:d2}", i)).gameObject;

        if (isTest == false)
            LoadUserData();
    }

    void Start ()
    {
        isTouchButton = true;
        isGoMain = false;

        if (isTest == false)
            OnTouch(saveTraceNumber);
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void OnTouch(int index)
    {
        if (isTouchButton == false || isGoMain == true)
        {
            Debug.Log("TraceButtonControl :: OnTouch - TouchButton Disable!!!........index=" + index);
            return;
        }

        btnNowIndex = index;

        // An index past the prefab count still becomes btnNowIndex and is saved, but no trace is
        // created.
        if (index < prefabTrace.Length)
        {
            ChangeButtonColor();

            // The old trace goes right away, the new one appears only after traceWaitTime.
            if (objNowTrace != null)
            {
                DestroyObject(objNowTrace);
                objNowTrace = null;
            }

            StartCoroutine(CreateTrace());
        }

        saveTraceNumber = btnNowIndex;

        if (isTest == false)
            SaveUserData();
    }

    private IEnumerator CreateTrace()
    {
        yield return new WaitForSeconds(traceWaitTime);

        // Example: two quick touches both start a coroutine while objNowTrace is null; the first
        // to finish creates the prefab for the last-touched index and the second sees it and
        // skips.
        if(objNowTrace == null)
            objNowTrace = Instantiate(prefabTrace[btnNowIndex], pointTrace);
    }

    private void ChangeButtonColor()
    {
        for (int i = 0; i < objButton.Length; i++)
        {
            if (i == btnNowIndex)
                objButton[i].transform.Find("TextMeshPro Text").GetComponent<TextMeshProUGUI>().color = colSelect;
            else
                objButton[i].transform.Find("TextMeshPro Text").GetComponent<TextMeshProUGUI>().color = Color.white;
        }
    }

    // Load User Data
    private void LoadUserData()
    {
        strSceneName = SceneManager.GetActiveScene().name;
        // Any other scene name keeps sceneIndex at its current value, 0 on a fresh component, and
        // so shares that scene's key.
        switch (strSceneName)
        {
            case "HangulTrace_00":
                sceneIndex = 0;
                break;
            case "HangulTrace_01":
                sceneIndex = 1;
                break;
            case "HangulTrace_02":
                sceneIndex = 2;
                break;
        }

        // Example: scene "HangulTrace_01" reads and writes the key "TraceNumber_01".
        string strSaveUserDataName = string.Format("TraceNumber_{0:d2}", sceneIndex);
        Debug.Log("LoadUserData :: ActiveScene = " + strSceneName + " SaveUserDataName=" + strSaveUserDataName);
        PlayerPrefsDataControl.LoadPrefsData(strSaveUserDataName);
        saveTraceNumber = PlayerPrefsDataControl.traceNumber;
    }

    private void SaveUserData()
    {
        Debug.Log("SaveUserData :: Data Saved...");

        string strSaveUserDataName = string.Format("TraceNumber_{0:d2}", sceneIndex);
        PlayerPrefsDataControl.SavePrefsData(strSaveUserDataName, saveTraceNumber);
    }

    // Active Result
    public void CompleteTrace()
    {
        // The integer Random.Range excludes its upper bound, so the dance state is 0 to 5 and the
        // sound index covers every entry of sndsResult.
        int rndAniValue = Random.Range(0, 6);
        int rndSoundValue = Random.Range(0, sndsResult.Length);

        Debug.Log("CompleteTrace :: btnNowIndex=" + btnNowIndex + " rndAniValue=" + rndAniValue + " rndSoundValue=" + rndSoundValue);

        aniResult.gameObject.SetActive(true);
        StartCoroutine(ActiveResult(rndAniValue, rndSoundValue));
    }

    private IEnumerator ActiveResult(int danceState, int soundState)
    {
        aniResult.SetFloat("DanceState", danceState);
        sndsResult[soundState].PlayOneShot(sndsResult[soundState].clip);

        yield return new WaitForSeconds(resultAniTime);

        aniResult.gameObject.SetActive(false);
        // Example: with 4 prefabs, finishing index 3 wraps to 0.
        if (++btnNowIndex == prefabTrace.Length)
            btnNowIndex = 0;

        isTouchButton = true;
        // If Back or Home was pressed during the animation, isGoMain makes this OnTouch return
        // without creating the next trace.
        OnTouch(btnNowIndex);
    }

    // Back & Home
    public void OnBack()
    {
        isGoMain = true;
        // Setting isGoMain at once blocks OnTouch, OnSound and OnGuide during the half-second
        // before leaving.
        Invoke("GoBack", 0.5f);
    }

    void GoBack()
    {
        PlayerPrefsDataControl.GoBack();
    }

    public void OnHome()
    {
        isGoMain = true;
        Invoke("GoHome", 0.5f);
    }

    void GoHome()
    {
        PlayerPrefsDataControl.GoHome();
    }

    // Button Sound
    public void OnSound()
    {
        if(objNowTrace == null)
        {
            Debug.Log("TraceButtonControl :: OnSound - objNowTrace is null........");
            return;
        }

        if (isTouchButton == false || isGoMain == true)
        {
            Debug.Log("TraceButtonControl :: OnSound - TouchButton Disable!!!");
            return;
        }

        // The trace prefab must carry a TouchUI_MainControl with sndSpeech set.
        objNowTrace.GetComponent<TouchUI_MainControl>().sndSpeech.PlayOneShot(objNowTrace.GetComponent<TouchUI_MainControl>().sndSpeech.clip);
    }

    public void OnGuide()
    {
        if (objNowTrace == null)
        {
            Debug.Log("TraceButtonControl :: OnGuide - objNowTrace is null........");
            return;
        }

        if (isTouchButton == false || isGoMain == true)
        {
            Debug.Log("TraceButtonControl :: OnGuide - TouchButton Disable!!!");
            return;
        }

        objNowTrace.GetComponent<TouchUI_MainControl>().ActiveGuide();
    }
}
