/*
 * Acts as the drop zone tied to the fish: it handles clicks, hovering while a bubble is dragged,
 * and drops of objMove bubbles. A drop compares the bubble's Determine_Answer with
 * GameManager.AnswerNum and runs Answer or NotAnswer, and TimeOver handles an expired timer. Each
 * path blocks input, pops every active bubble with its matching Waterdrop_pung effect, returns the
 * bubbles to Obj_Postion, increments Question_Count and then starts GameManager's Question_Sound,
 * or GameOver once the count passes 10. HeartCount, Combo and Score are kept on GameManager and on
 * this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TouchObj_Drop : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler,IPointerClickHandler
{
    public GameManager GameManager;
    public GameObject[] Touch_Obj;


    /// <summary>
    /// Index of the bubble being dragged; objMove.OnBeginDrag writes it and Init resets it to 0
    /// when a round ends.
    /// </summary>
    public int Touch_Obj_index;
    public Vector2[] Obj_Postion;

    public MonsterFish Fish;
    public SoundManager Sound_Manager;

    public GameObject[] Waterdrop_pung;
    public Animator[] pung_Ani;

    /// <summary>
    /// AniPlay and Anitime form a 0.8 s click cooldown that matches the Fish_Touch animation length
    /// passed on click.
    /// </summary>
    private bool AniPlay;
    private float Anitime;

    public int Nomal_Score;
    public int Combo;
    public GameObject ComboText;

    void Init()
    {
        Touch_Obj_index = 0;
    }
    void Start()
    {
        // Fills pung_Ani from Waterdrop_pung, so Waterdrop_pung must be at least as long as
        // pung_Ani.
        for (int i = 0; i < pung_Ani.Length; i++)
        {
            pung_Ani[i] = Waterdrop_pung[i].GetComponent<Animator>();
        }
    }


    void Update()
    {

    }

    void LateUpdate()
    {
        if (AniPlay)
        {
            Anitime += Time.deltaTime;

            // At 60 fps, about 48 frames pass before another click is accepted.
            if (Anitime >= 0.8f)
            {
                AniPlay = false;
                Anitime = 0;
            }
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (GameManager.GameStart && AniPlay == false)
        {
            AniPlay = true;
            StartCoroutine(Fish.Animation("Fish_Touch", 0.8f));
            // Plays TouchAudio 16 or 17 at random.
            StartCoroutine(Sound_Manager.Sound_call(16, 17, 2.3f, 1.6f));

        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // A non-null pointerDrag means a bubble is being dragged over the zone; objMove.OnDrag
        // clears it for bubbles that may not be dragged, so those do not set the Spraddle pose.
        if (eventData.pointerDrag != null)
        {
            Fish.Ani.SetInteger("Fish_Touch", -1);
            Fish.Ani.SetInteger("Spraddle", 1);
            StartCoroutine(Sound_Manager.Sound_call(14,15,3.6f,2.6f));
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Fish.Ani.SetInteger("Spraddle", -1);

    }
    /// <summary>
    /// When GameStart is false no round logic runs, but the heart sprite below is still refreshed;
    /// the dragged object must carry objMove.
    /// </summary>
    public void OnDrop(PointerEventData eventData)
    {
        //게임 실행 중일 때
        if (GameManager.GetComponent<GameManager>().GameStart)
        {
            //드래그 하는 오브젝트에 적용된 정답 스크립트에 값을 읽어와 정답값과 비교
            //만약 맞다면, 정답
            if (eventData.pointerDrag.GetComponent<objMove>().Determine_Answer.
                Equals(GameManager.GetComponent<GameManager>().AnswerNum))
            {
                // The index is passed by value, so the coroutine keeps this bubble's index even
                // after Init later resets the field.
                StartCoroutine("Answer",Touch_Obj_index);

            }
            //틀리다면, 오답
            else
            {
                StartCoroutine("NotAnswer", Touch_Obj_index);
            }  
            Sound_Manager.TicToc_Sound.Stop();

            if (GameManager.Heart.activeInHierarchy) GameManager.Heart.SetActive(false);
        }

        // Answer and NotAnswer run synchronously up to their first yield, so HeartCount is already
        // updated here; it stays within 0..3, so Grape_Image needs at least four sprites.
        GameManager.Heart_Grape.GetComponent<Image>().sprite = GameManager.Grape_Image[GameManager.HeartCount];
    }

    IEnumerator Answer(int Touch_Obj_index)
    {
        StartCoroutine(Sound_Manager.Sound_call(20, 0.8f));

        // Increments only from 2 or below, so HeartCount never exceeds 3.
        if (GameManager.HeartCount <= 2) GameManager.HeartCount++;

        // PlayTime is truncated, so 4.9 keeps the combo growing while 3.99 resets it to 0.
        if ((int)(GameManager.GetComponent<GameManager>().PlayTime) >= 4)
        {
           
            Combo++;
            if (Combo >= 2)
            {
                ComboText.GetComponent<Text>().text = string.Format("{0} Combo!", Combo);
                ComboText.GetComponent<Animator>().SetTrigger("On");
            }
        }
        else { Combo = 0; }

        // Clearing GameStart blocks further drops and clicks until the next question begins.
        GameManager.GetComponent<GameManager>().GameStart = false;

        // hangul_Word_ArrCount must not exceed the lengths of Touch_Obj, Waterdrop_pung, pung_Ani
        // and Obj_Postion.
        for (int i = 0; i < GameManager.GetComponent<GameManager>().hangul_Word_ArrCount; i++)
        {
            if (Touch_Obj[i].activeInHierarchy)
            {
                // The pop effect is placed at the bubble's current spot before the bubble is sent
                // back to its start position.
                Waterdrop_pung[i].transform.localPosition = Touch_Obj[i].transform.localPosition;
                pung_Ani[i].SetTrigger("pung");
            }
            Touch_Obj[i].GetComponent<objMove>().rb.velocity = new Vector2(0, 0);
            Touch_Obj[i].SetActive(false);
            Touch_Obj[i].transform.localPosition = Obj_Postion[i];
        }
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < GameManager.GetComponent<GameManager>().hangul_Word_ArrCount; i++)
        {
            // Effects are parked off-screen at x = 2000 rather than disabled, so they can be
            // reused.
            Waterdrop_pung[i].transform.localPosition = new Vector2(2000, 0);
        }
        yield return new WaitForSeconds(0.2f);

        StartCoroutine(Fish.Animation("Eat", 1.9f));

        Sound_Manager.PlaySound(9);

        if (Combo >= 2)
        {
            ComboText.GetComponent<Animator>().SetTrigger("On");
        }
        ComboText.transform.localPosition = new Vector2(2000, 0);

        // Below a combo of 3 the score adds Nomal_Score plus the truncated PlayTime; from 3 on it
        // multiplies the base, so Nomal_Score 10, Combo 3 and PlayTime 5.7 add 30 + 5 = 35.
        yield return new WaitForSeconds(0.4f);
        //기본 점수 + 시간당 차감점수
        if (Combo < 3)
            GameManager.GetComponent<GameManager>().Score += Nomal_Score + (int)GameManager.GetComponent<GameManager>().PlayTime;
        else
            GameManager.GetComponent<GameManager>().Score += Combo * Nomal_Score + (int)GameManager.GetComponent<GameManager>().PlayTime;

        GameManager.GetComponent<GameManager>().Score_Text.text = string.Format("{0}", GameManager.GetComponent<GameManager>().Score);
        GameManager.GetComponent<GameManager>().Question_Count++;

        StartCoroutine(Sound_Manager.Sound_call(10, 11, 2.5f, 2f));
        yield return new WaitForSeconds(1.5f);

        // The next question follows while the count is at most 10; otherwise the game ends.
        if (GameManager.Question_Count <= 10) GameManager.StartCoroutine("Question_Sound");
        else
        {
            GameManager.StartCoroutine("GameOver");
        }

        yield return new WaitForSeconds(1);
        // Re-enables only the dragged bubble's collider, raycast blocking and Picking flag, which
        // objMove.OnBeginDrag turned off.
        Touch_Obj[Touch_Obj_index].GetComponent<CircleCollider2D>().enabled = true;
        Touch_Obj[Touch_Obj_index].GetComponent<CanvasGroup>().blocksRaycasts = true;
        Touch_Obj[Touch_Obj_index].GetComponent<objMove>().Picking = false;
        Init();
    }

    IEnumerator NotAnswer(int Touch_Obj_index)
    {
        StartCoroutine(Sound_Manager.Sound_call(21, 0.7f));

        // Decrements only from 1 or above, so HeartCount never goes below 0.
        if (GameManager.HeartCount >= 1) GameManager.HeartCount--;

        Combo = 0;

        GameManager.GetComponent<GameManager>().GameStart = false;

        for (int i = 0; i < GameManager.GetComponent<GameManager>().hangul_Word_ArrCount; i++)
        {
            if (Touch_Obj[i].activeInHierarchy)
            {
                Waterdrop_pung[i].transform.localPosition = Touch_Obj[i].transform.localPosition;
                pung_Ani[i].SetTrigger("pung");
            }

            Touch_Obj[i].GetComponent<objMove>().rb.velocity = new Vector2(0, 0);
            Touch_Obj[i].SetActive(false);
            Touch_Obj[i].transform.localPosition = Obj_Postion[i];
        }

        StartCoroutine(Fish.Animation("NoAnswer", 1.1f));


        yield return new WaitForSeconds(0.5f);

        // Plays TouchAudio 12 or 13 at random; a wrong answer leaves Score unchanged.
        StartCoroutine(Sound_Manager.Sound_call(12, 13, 2f, 3f));

        for (int i = 0; i < GameManager.GetComponent<GameManager>().hangul_Word_ArrCount; i++)
        {
            Waterdrop_pung[i].transform.localPosition = new Vector2(2000, 0);
        }

        GameManager.GetComponent<GameManager>().Question_Count++;


        yield return new WaitForSeconds(1.5f);

        if (GameManager.Question_Count <= 10) GameManager.StartCoroutine("Question_Sound");
        else
        {
            GameManager.StartCoroutine("GameOver");
        }
        yield return new WaitForSeconds(1);
        Touch_Obj[Touch_Obj_index].GetComponent<CircleCollider2D>().enabled = true;
        Touch_Obj[Touch_Obj_index].GetComponent<CanvasGroup>().blocksRaycasts = true;
        Touch_Obj[Touch_Obj_index].GetComponent<objMove>().Picking = false;
        Init();
    }


    //제한시간 경과시
    public IEnumerator TimeOver()
    {
        //하트 -1
        if (GameManager.HeartCount >= 1) GameManager.HeartCount--;
        // A timeout costs a heart and resets the combo, just as a wrong drop does.
        if (GameManager.Heart.activeInHierarchy) GameManager.Heart.SetActive(false);

        Combo = 0;
        GameManager.Heart_Grape.GetComponent<Image>().sprite = GameManager.Grape_Image[GameManager.HeartCount];
        // Blocks input by switching off the EventSystem object instead of clearing GameStart.
        GameManager.EventSystem.SetActive(false);
        Sound_Manager.TicToc_Sound.Stop();
        StartCoroutine(Fish.Animation("TimeOver", 0.8f));
        StartCoroutine(Sound_Manager.Sound_call(12,13, 2f, 3f));

        Touch_Obj[Touch_Obj_index].GetComponent<CircleCollider2D>().enabled = true;
        Touch_Obj[Touch_Obj_index].GetComponent<objMove>().Picking = false;

        for (int i = 0; i < GameManager.GetComponent<GameManager>().hangul_Word_ArrCount; i++)
        {
            if (Touch_Obj[i].activeInHierarchy)
            {
                Waterdrop_pung[i].transform.localPosition = Touch_Obj[i].transform.localPosition;
                pung_Ani[i].SetTrigger("pung");
            }

            Touch_Obj[i].SetActive(false);
            Touch_Obj[i].transform.localPosition = Obj_Postion[i];
        }
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < GameManager.GetComponent<GameManager>().hangul_Word_ArrCount; i++)
        {
            Waterdrop_pung[i].transform.localPosition = new Vector2(2000, 0);
        }

        GameManager.GetComponent<GameManager>().Question_Count++;

        yield return new WaitForSeconds(1.5f);

        if (GameManager.Question_Count <= 10) GameManager.StartCoroutine("Question_Sound");
        // Question_Count is an integer, so only one of these two checks can be true.
        if (GameManager.Question_Count >= 11) GameManager.StartCoroutine("GameOver");


            yield return new WaitForSeconds(1);

        for (int i = 0; i < GameManager.GetComponent<GameManager>().hangul_Word_ArrCount; i++)
        {
            // Asks each bubble for a new direction, which objMove.TouchObj_Init does only while
            // GameStart is true.
            Touch_Obj[i].GetComponent<objMove>().TouchObj_Init();
        }

        Init();
    }
}
