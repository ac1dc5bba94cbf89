/*
 * Drives the monster's Animator through MonStateSetting, which maps a state code to parameter
 * changes or to a timed coroutine. Code 0 sets Blend and Idle to -1, 1 sets the fire blend, and 2
 * and 3 fire the Win and Lose triggers. Code 4 shows the object and sets the walk blend, and 5
 * plays Dusting and returns to state 0 after 0.7 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MonsterActionCtrl : MonoBehaviour
{
    //몬스터 오브젝터
    public GameObject Mon_obj;
    //몬스터 애니매이션
    public Animator MonAni;
    public GameCtrl_02 GameCtrl;
    
    //몬스터 사라지는 애니메이션
    IEnumerator MonDisAni()
    {
        MonAni.SetTrigger("Dusting");
        MonAni.SetInteger("Idle", 1);
        //잠시 딜레이 후 
        yield return new WaitForSeconds(0.7f);
        
        MonStateSetting(0);
    }

    IEnumerator MonFireAni()
    {
        MonAni.SetFloat("Blend", 1f);
        MonAni.SetInteger("Idle", 1);
        //잠시 딜레이 후
        yield return new WaitForSeconds(0.02f);
    }
    
    IEnumerator MonWalkAni()
    {
        yield return new WaitForSeconds(0.02f);
        Mon_obj.SetActive(true);
        MonAni.SetFloat("Blend", 2f);
        MonAni.SetInteger("Idle", 1);
        yield return new WaitForSeconds(0.2f);
    }
    
    //몬스터 스테이지 시작시 활성화/비활성화 및 염기
    public void MonStateSetting(int num)
    {
        // The coroutines are started by name, so renaming MonFireAni, MonWalkAni or MonDisAni
        // breaks these calls only at run time. Codes outside 0 to 5 do nothing.
        switch (num)
        {
            //비활성화
            case 0:
                MonAni.SetFloat("Blend", -1f);
                MonAni.SetInteger("Idle", -1);
                break;
            //염기
            case 1:
                StartCoroutine("MonFireAni");
                break;
            //승리
            case 2:
                MonAni.SetTrigger("Win");
                MonAni.SetInteger("Idle", 1);  
                break;
            //패배
            case 3:
                MonAni.SetTrigger("Lose");
                MonAni.SetInteger("Idle", 1); 
                break;
            
            //이동
            case 4:
                
                StartCoroutine("MonWalkAni");
                break;
            
            //재실행
            case 5:
                StartCoroutine("MonDisAni");
                break;
            
        }
    }
}
