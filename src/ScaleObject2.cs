/*
 * Pulses an object's scale with iTween, taking the local scale captured on enable as the rest
 * size. Each pulse grows over half of showTime to one of two targets. With isVector set, the
 * target is scaleRate_vector as an absolute scale; otherwise it is scaleRate times the rest size.
 * EndScale then shrinks back and, while pulses remain, chains ActiveScale again. maxCount caps the
 * pulses, with -1 looping forever; disabling stops tweens and restores the rest size.
 */
using UnityEngine;

public class ScaleObject2 : MonoBehaviour
{
    public GameObject objScale;
    public float scaleRate = 1.2f;
    /// <summary>
    /// Absolute target scale, not multiplied by the rest size; with the default of one, an object
    /// resting at scale 2 shrinks toward 1 instead of growing.
    /// </summary>
    public Vector3 scaleRate_vector = Vector3.one;
    public float showTime = 1f;
    public float delayTime;
    public int maxCount = 1;

    public bool isAwakePlay;
    public bool isVector;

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
        if(isVector == true) {
            // delayTime is applied on every chained pulse, not only the first.
            iTween.ScaleTo(objScale, iTween.Hash("scale", scaleRate_vector, "time", showTime / 2f, "delay", delayTime, "easetype", iTween.EaseType.linear,
                                                                   "looptype", iTween.LoopType.none, "oncomplete", "EndScale", "oncompletetarget", gameObject));
        }
        else {
            iTween.ScaleTo(objScale, iTween.Hash("scale", scaleRate_Org * scaleRate, "time", showTime / 2f, "delay", delayTime, "easetype", iTween.EaseType.linear,
                                                                   "looptype", iTween.LoopType.none, "oncomplete", "EndScale", "oncompletetarget", gameObject));
        }
    }

    void EndScale()
    {
        if(maxCount == -1) {
            iTween.ScaleTo(objScale, iTween.Hash("scale", scaleRate_Org, "time", showTime / 2f,
                                                 "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "ActiveScale", "oncompletetarget", gameObject));
            return;
        }

        // Example: with maxCount 2, the first EndScale makes count 1 and starts another pulse; the
        // second makes count 2, shrinks without a completion callback and resets count.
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
