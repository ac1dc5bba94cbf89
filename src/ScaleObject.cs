/*
 * Pulses an object's scale with iTween. Each pulse grows to scaleRate times the scale captured on
 * enable over half of showTime, then shrinks back over the other half. The grow's completion calls
 * EndScale, which either chains another pulse through ActiveScale or runs a final shrink. maxCount
 * sets the number of pulses, and -1 loops forever; disabling stops the tween and restores the
 * captured scale.
 */
using UnityEngine;

public class ScaleObject : MonoBehaviour
{
    public GameObject objScale;
    public float scaleRate = 1.2f;
    public float delayTime;
    public float showTime = 1f;
    public int maxCount = 1;
    public bool isAwakePlay;

    private Vector3 scaleRate_Org;
    private int count;
    // Use this for initialization
    void Start ()
    {
    }

    void OnEnable()
    {
        if(objScale == null) {
            objScale = gameObject;
        }

        // Captured on each enable; OnDisable restores it, so a later enable starts from the rest
        // size rather than a mid-tween one.
        scaleRate_Org = objScale.transform.localScale;
        count = 0;

        if(isAwakePlay == true) {
            ActiveScale();
        }
    }

    void OnDisable()
    {
        if(objScale != null) {
            iTween.Stop(objScale);

            count = 0;
            objScale.transform.localScale = scaleRate_Org;
        }
    }


    // Update is called once per frame
    void Update ()
    {
    }


    public void ActiveScale()
    {
        // delayTime is passed on every call, so each chained pulse also waits before growing.
        iTween.ScaleTo(objScale, iTween.Hash("scale", scaleRate_Org * scaleRate, "time", showTime / 2f, "delay", delayTime,
                                             "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "EndScale", "oncompletetarget", gameObject));
    }

    void EndScale()
    {
        if(maxCount == -1) {
            iTween.ScaleTo(objScale, iTween.Hash("scale", scaleRate_Org, "time", showTime / 2f,
                                                 "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "ActiveScale", "oncompletetarget", gameObject));
            return;
        }

        // Example: with maxCount 3, count values 1 and 2 chain further pulses and 3 ends the
        // cycle; maxCount 0 or 1 ends after the first pulse.
        if((++count) < maxCount) {
            iTween.ScaleTo(objScale, iTween.Hash("scale", scaleRate_Org, "time", showTime / 2f,
                                                 "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "ActiveScale", "oncompletetarget", gameObject));
        }
        else {
            iTween.ScaleTo(objScale, iTween.Hash("scale", scaleRate_Org, "time", showTime / 2f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none));
            count = 0;
        }
    }
}
