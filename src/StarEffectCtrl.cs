using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StarEffectCtrl : MonoBehaviour
{
    //별 오브젝터 및 클릭했을 때 리액션 용도 오브젝터
    public GameObject[] StarBend;
    public GameObject[] StarImage;

    /// <summary>
    /// Plays the victory run again each time the object is enabled.
    /// </summary>
    private void OnEnable()
    {
        //코루틴 스타트
        StartCoroutine("VictoryEvent");
    }

    IEnumerator VictoryEvent()
    {
        /*이펙트 생성후 iTween을 통하여 오브젝터 이동*/
        Debug.Log("VictoryEvent");
        
        for (int i = 0; i < StarBend.Length; i++)
        {
            StarBend[i].SetActive(true);
            // Star i follows the iTweenPath named "test" + (i+1). StarBend[0] uses "test1", so a
            // matching path must exist for every star.
            iTween.MoveTo(StarBend[i], iTween.Hash("path", iTweenPath.GetPath("test" + (i+1)), "speed",25, 
                "orienttopath", false, "oncomplete", "StarFree", "oncompleteparams", StarBend[i], 
                "oncompletetarget", this.gameObject, "easetype", iTween.EaseType.linear));
            
            //첫 오브젝터가 날라가면 다음 오브젝터가 출발
            if (i == 5)
            {
                yield return new WaitForSeconds(1f);
            }
            else
            {
                yield return new WaitForSeconds(0.02f);
            }
        }
    }
    
    //별 클릭시 이동을 멈추고 리액션 애니메이션 및 사운드 재생
    public void StarClick(int num)
    {
        // Disables the button first so a second tap cannot restart the reaction.
        StarImage[num].GetComponent<Button>().enabled = false;
        iTween.Stop(StarBend[num]);
        StarImage[num].GetComponent<Animator>().enabled = true;
        StarBend[num].GetComponent<AudioSource>().Play();
    }
    
    //별 오브젝터 활성화 후 특정 수치로 이동
    public void StarFree(GameObject obj)
    {
        // Second leg: each star then follows the path named on its own iTweenPath component at the
        // slower speed of 10.
        iTween.MoveTo(obj, iTween.Hash("path", iTweenPath.GetPath(obj.GetComponent<iTweenPath>().pathName), "speed", 10, "orienttopath", false,"easetype", iTween.EaseType.linear));
    }
}
