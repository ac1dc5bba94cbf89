/*
 * Drives a character's Animator and a water-effect object through timed coroutines. The damage and
 * shoot coroutines set the Animator's "Idle" integer and "Blend" float, wait, and then call
 * BibiStateSetting(0), which writes -1 to both so the character returns to its base state. The
 * nested coroutines BibiSpark and WaterShoot are started by string name, so they must stay on this
 * same component. The water effect is enabled, given a direction trigger and disabled again within
 * half a second, before the character's own reset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BibiActionCtrl : MonoBehaviour
{

    public GameObject Bibi_obj;
    public Animator BibiAni;
    public GameObject WaterEffect;

    public IEnumerator BibiDamage(int incorrectNum)
    {
        // BibiSpark runs alongside this coroutine: 10 passes of 0.05 s + 0.05 s take 1 s, which
        // matches the wait below, so the flicker ends about when the state resets.
        StartCoroutine("BibiSpark");
        BibiAni.SetInteger("Idle", 1);
        BibiAni.SetFloat("Blend", 1);

        yield return new WaitForSeconds(1);
        BibiStateSetting(0); // 0은 기본 1은 승리 2는 패배
    }

    IEnumerator BibiSpark()
    {
        // Each pass drops alpha to 0.1 and then restores it to 1, so the sprite always ends fully
        // opaque.
        for (int i = 0; i < 10; i++)
        {
            
            Bibi_obj.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.1f);
            yield return new WaitForSeconds(0.05f);
            Bibi_obj.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
            yield return new WaitForSeconds(0.05f);

        }
    }

    /// <summary>
    /// Win and Lose are one-shot triggers with Idle set to 1, case 0 writes -1 to both parameters,
    /// and any other value changes nothing.
    /// </summary>
    public void BibiStateSetting(int num) // 0은 기본 1은 승리 2는 패배
    {
        switch (num)
        {
            case 0:
                BibiAni.SetFloat("Blend", -1); 
                BibiAni.SetInteger("Idle", -1);
                break;
            case 1:
                BibiAni.SetTrigger("Win");
                BibiAni.SetInteger("Idle", 1);
                break;
            case 2:
                BibiAni.SetTrigger("Lose");
                BibiAni.SetInteger("Idle", 1);
                break;
            default:
                break;
        }
    }
    #region
    /// <summary>
    /// num 0, 1 or 2 selects Blend 3, 4 or 5 and the matching Up, Middle or Down water trigger; any
    /// other value leaves Blend unchanged but still resets to idle after 0.9 s.
    /// </summary>
    public IEnumerator BibiShoot(int num) // count 값 적용 max = 3 (상중하)
    {
        StartCoroutine("WaterShoot", num);
        switch (num)
        {
            case 0:
                BibiAni.SetInteger("Idle", 1);
                BibiAni.SetFloat("Blend", 3); 
                break;
            case 1:
                BibiAni.SetInteger("Idle", 1);
                BibiAni.SetFloat("Blend", 4);
                break;
            case 2:
                BibiAni.SetInteger("Idle", 1);
                BibiAni.SetFloat("Blend", 5);
                break;
        }
        yield return new WaitForSeconds(0.9f);
        BibiStateSetting(0); //idle로 변경
    }
    
    IEnumerator WaterShoot(int num)
    {

        switch (num)
        {
            case 0:
                WaterEffect.SetActive(true);
                WaterEffect.GetComponent<Animator>().SetTrigger("Up");
                yield return new WaitForSeconds(0.5f);
                WaterEffect.SetActive(false);
                break;
            case 1:
                WaterEffect.SetActive(true);
                WaterEffect.GetComponent<Animator>().SetTrigger("Middle");
                Debug.Log("Center");
                yield return new WaitForSeconds(0.5f);
                WaterEffect.SetActive(false);
                break;
            case 2:
                WaterEffect.SetActive(true);
                WaterEffect.GetComponent<Animator>().SetTrigger("Down");
                yield return new WaitForSeconds(0.5f);
                WaterEffect.SetActive(false);
                break;
        }
    }
    /// <summary>
    /// Sets Blend to 2 with no reset afterwards, so the walking state holds until BibiStateSetting
    /// is called.
    /// </summary>
    public IEnumerator BibiWalking()
    {
        yield return new WaitForSeconds(0.02f);
        Bibi_obj.SetActive(true);
        BibiAni.SetFloat("Blend", 2);
    }
    #endregion
}
