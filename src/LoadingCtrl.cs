/*
 * Shows a set of loading objects, waits viewTime_LoadingAni seconds, then frees unused assets,
 * forces a garbage collection, keeps the screen from sleeping and loads the scene named in
 * loadSceneName. Awake hides the objects, and only the two-argument IsActive called with true
 * starts the scene change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingCtrl : MonoBehaviour
{
    public GameObject[] objsLoading;

    public string loadSceneName;
    public float viewTime_LoadingAni = 1;

    // Use this for initialization
    void Awake ()
    {
        IsActive(false);
    }

    void Start ()
    {

    }
	
	// Update is called once per frame
	void Update ()
    {

    }

    public void IsActive(bool isActive)
    {
        for (int i = 0; i < objsLoading.Length; i++)
            objsLoading[i].SetActive(isActive);
    }

    public void IsActive(bool isActive, string sceneName)
    {
        for (int i = 0; i < objsLoading.Length; i++)
            objsLoading[i].SetActive(isActive);

        // Passing false only hides the loading objects; no scene is loaded and no coroutine
        // starts.
        if (isActive == true)
        {
            loadSceneName = sceneName;

            StartCoroutine(MoveToScene());
        }
    }

    private IEnumerator MoveToScene()
    {
        // The wait keeps the loading objects on screen first; at the default of 1 the scene loads
        // about one second after the call.
        yield return new WaitForSeconds(viewTime_LoadingAni);

        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        SceneManager.LoadScene(loadSceneName);
    }
}
