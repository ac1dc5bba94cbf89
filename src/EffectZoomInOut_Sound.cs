using UnityEngine;

/// <summary>
/// Pulses localScale between zoomInRate and zoomOutRate of the starting scale, optionally looping
/// with a sound on each grow.
/// </summary>
public class EffectZoomInOut_Sound : MonoBehaviour
{

    public float zoomInRate; //확대율
    public float zoomOutRate;//축소할 비율
    public float playTime;  // 시간
    public iTween.EaseType easeType;
    public bool bLoop;          //true 반복 false 한번 확대하고 끝나기
    public int loopCount;        //bLoop 가 true 일때 반복할 횟수 0 무한반복
    public AudioSource sndZoom; // 효과음
    public bool isPlayCheck;
    private Vector3 maxScale;
    private Vector3 minScale;
    private int effectPlayCount;

    // Use this for initialization
    void Start()
    {
        // Both scales come from the scale at Start: a scale of 2 with rates 1.2 and 0.8 gives 2.4
        // and 1.6.
        maxScale = transform.localScale * zoomInRate;
        minScale = transform.localScale * zoomOutRate;
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void ActionStart()
    {
        // The count restarts on every ActionStart, so loopCount limits each run separately.
        effectPlayCount = 0;
        PlayZoomInEffect();
    }

    private void ActionStop()
    {
        iTween.Stop(gameObject);
        // Snaps to the small scale so a stop in mid-tween does not leave the object part-scaled.
        gameObject.transform.localScale = minScale;
    }

    //확대
    private void PlayZoomInEffect()
    {
        if (bLoop)
        {
            //사운드관련 발생할수 있는 오류를 처리한다.
            if (sndZoom != null)
            {
                // With isPlayCheck a sound still playing is not restarted; otherwise PlayOneShot
                // overlaps a new copy on each pulse.
                if (isPlayCheck)
                {
                    if (!sndZoom.isPlaying)
                        sndZoom.Play();
                }
                else
                {
                    sndZoom.PlayOneShot(sndZoom.clip);
                }
            }

            iTween.ScaleTo(gameObject, iTween.Hash(
                "scale", maxScale,	//확대율
                "time", playTime,	//시간
                 "easetype", easeType,

                 "oncomplete", "PlayZoomOutEffect",			//끝날때 호출함수
                 "oncompletetarget", gameObject						//끝날때 파일이 붙어있는 게임오브젝트

                 ));
        }
        else
        {
            iTween.ScaleTo(gameObject, iTween.Hash(
                 "scale", maxScale,	//확대율
                 "time", playTime,	//시간
                 "easetype", easeType

                 ));
        }

        // Counted after each grow; the shrink step compares against it.
        effectPlayCount++;
    }

    //축소
    private void PlayZoomOutEffect()
    {
        if (bLoop)
        {
            // loopCount 0 loops forever; with loopCount 3 the third shrink ends without a
            // callback, so it grows three times.
            if (loopCount == 0 || loopCount > effectPlayCount)
            {

                iTween.ScaleTo(gameObject, iTween.Hash(

                     "scale", minScale,	//확대율
                     "time", playTime,	//시간
                     "easetype", easeType,

                     "oncomplete", "PlayZoomInEffect",			//끝날때 호출함수
                     "oncompletetarget", gameObject						//끝날때 파일이 붙어있는 게임오브젝트

                     ));
            }
            else
            {
                iTween.ScaleTo(gameObject, iTween.Hash(

                     "scale", minScale,	//확대율
                     "time", playTime,	//시간
                     "easetype", easeType
                     ));
            }
        }
        else
        {

            iTween.ScaleTo(gameObject, iTween.Hash(
                "scale", minScale,	//확대율
                "time", playTime,	//시간
                "easetype", easeType

                ));
        }
    }
}
