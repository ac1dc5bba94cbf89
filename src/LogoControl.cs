/*
 * Plays a logo sequence: a sound plays, the title pulses between scaleTitle and normal size
 * through chained iTween callbacks, and after delayTime_Train the train object is told to move.
 * Update polls the train's isAbleToTouch flag, then fades a black overlay in by gapColorAlpha each
 * frame and calls PlayerPrefsDataControl.GoHome once alpha passes 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LogoControl : MonoBehaviour
{
    public GameObject objTrain;
    public GameObject objTitle;
    public AudioSource sndDaldalHangul;

    public float scaleTime_Title = 1;
    public Vector3 scaleTitle;
    public int maxCount_Title = 2;

    public float delayTime_Train = 1;

    public GameObject objFadeOut;
    public float gapColorAlpha = 0.01f;
    private Color colorFadeOut = new Color(0, 0, 0, 0);
    private bool isCheck = true;
    private bool isFadeOut = false;

    private int count;

    // Use this for initialization
    void Start ()
    {
        count = 0;

        StartCoroutine(AcitveLogo());
    }
	
    void OnDisable ()
    {

    }

	// Update is called once per frame
	void Update ()
    {
		if(isCheck == true && objTrain.GetComponent<AppearUIObject>().isAbleToTouch == true)
        {
            // Clearing isCheck makes the fade start only once, even though isAbleToTouch stays
            // true on later frames.
            isCheck = false;

            ActiveFadeOut();
        }

        if(isFadeOut == true)
        {
            // The step is per frame, not per second, so at 0.01 the fade takes about 100 frames
            // and runs faster at higher frame rates.
            colorFadeOut.a += gapColorAlpha;
            if (colorFadeOut.a <= 1)
                objFadeOut.GetComponent<UnityEngine.UI.Image>().color = colorFadeOut;
            else
            {
                isFadeOut = false;
                PlayerPrefsDataControl.GoHome();
            }
        }
	}

    private IEnumerator AcitveLogo()
    {
        sndDaldalHangul.PlayOneShot(sndDaldalHangul.clip);

        ActiveScaleTitle(scaleTitle);

        yield return new WaitForSeconds(delayTime_Train);

        objTrain.GetComponent<AppearUIObject>().MoveObject();
    }

    private void ActiveScaleTitle(Vector3 scale)
    {
        iTween.ScaleTo(objTitle, iTween.Hash("scale", scale, "time", scaleTime_Title / 2f, "loopType", iTween.LoopType.none, "easetype", iTween.EaseType.linear, "oncomplete", "EndScaleTitle", "oncompletetarget", gameObject));
    }

    private void EndScaleTitle()
    {
        // Each tween is half a pulse. With maxCount_Title 2, count 1 and 3 shrink back to one,
        // count 2 grows again, and at count 4 the scale is snapped to one, giving two pulses in
        // all.
        if (++count < (maxCount_Title * 2))
        {
            if (count % 2 == 0)
                ActiveScaleTitle(scaleTitle);
            else
                ActiveScaleTitle(Vector3.one);
        }
        else
            objTitle.transform.localScale = Vector3.one;
    }

    private void ActiveFadeOut()
    {
        isFadeOut = true;
    }
}
