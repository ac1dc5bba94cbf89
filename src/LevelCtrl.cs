using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Level picker and mode launcher; it only stores the chosen level and hands control to GameCtrl_02
/// after a one second delay.
/// </summary>
public class LevelCtrl : MonoBehaviour
{
    public GameCtrl_02 GameCtrl;
    
    //최종적으로 선택한 레벨 번호
    public int levelNum;
    //레벨 선택한 배경 색상 변경
    public GameObject[] LevelBackground;
    //레벨 스프라이트
    public Sprite[] LevelSprite;
    
    
    // Start is called before the first frame update
    void Start()
    {
    }

    //버튼 클릭시 레벨 선택이벤트
    public void LevelChoice(int num)
    {
        for(int i=0; i<LevelBackground.Length; i++)
        {
            if(i == num)
            {
                // Each level owns two sprites: index i*2 is the normal look and i*2+1 the selected
                // look, so LevelSprite needs twice as many entries as LevelBackground.
                LevelBackground[i].GetComponent<Image>().sprite = LevelSprite[i*2 + 1];
            }
            else
            {
                LevelBackground[i].GetComponent<Image>().sprite = LevelSprite[i*2];
            }
        }
        levelNum = num;
        
        //효과음 플레이
        GameCtrl.EffectPlay(GameCtrl.EffectSound2, "EffectWordS0");
    }
    
    //결과 화면 레벨 선택
    public void ResultLevelChoice(int num)
    {
        levelNum = num;
        
        //효과음 플레이
        GameCtrl.EffectPlay(GameCtrl.EffectSound2, "EffectWordS0");
        // LevelChoice sets levelNum again and plays the same effect sound a second time.
        LevelChoice(num);
    }

    //결과 화면 버튼 비활성화
    //레벨 선택 화면 비활성화
    //이동 코루틴
    public void ModeChoice(int num)
    {
        GameCtrl.ResultButtonActive(false);
        
        // Started by reference rather than by name, so this coroutine cannot be stopped with
        // StopCoroutine("ChoiceEvent").
        StartCoroutine(ChoiceEvent(num));
    }

    
    //다시하기 이벤트
    public void ResultMoceChoice()
    {
        GameCtrl.ResultButtonActive(false);
        
        // Started by name, so the target must stay a method named ResultChoiceEvent on this
        // component.
        StartCoroutine("ResultChoiceEvent");
    }

    
    // 스테이지 선택
    IEnumerator ChoiceEvent(int num)
    {
        GameCtrl.EffectPlay(GameCtrl.EffectSound2, "ui_touch_001");
        //클릭 후 1초 후에 이벤트 실행
        yield return new WaitForSeconds(1f);
        
        //선택한 레벨과 모드 설정
        GameCtrl.TotalStageNum = levelNum;
        GameCtrl.ModeNum = num;
        
        // Stop the previous state before WalkingEvent starts, so the old run does not overlap the
        // new one.
        GameCtrl.IniStop();
        
        GameCtrl.StartCoroutine("WalkingEvent");
        
        //레벨 선택 화면 숨김
        GameCtrl.ResultBackGround.SetActive(false);
    }
    
    //재 시작
    IEnumerator ResultChoiceEvent()
    {
        GameCtrl.EffectPlay(GameCtrl.EffectSound2, "ui_touch_001");

        //클릭 후 1초 후에 이벤트 실행
        yield return new WaitForSeconds(1f);
        
        //고른 레벨로 다시 설정
        GameCtrl.TotalStageNum = levelNum;
        GameCtrl.IniStop();
        // State 0 returns both characters to their hidden or idle state before the countdown,
        // which keeps a replay from starting mid-animation.
        GameCtrl.BibiCtrl.BibiStateSetting(0);
        GameCtrl.MonCtrl.MonStateSetting(0);
        
        GameCtrl.StartCoroutine("CountEvent");

    }
    
   
}
