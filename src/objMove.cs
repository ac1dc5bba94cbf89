/*
 * A draggable bubble that moves on its own. While it is not held, FixedUpdate pushes its
 * Rigidbody2D along MoveVector × Force each physics step, and wall collisions flip the matching
 * axis so it bounces. Dragging freezes it, records its start position and turns off its collider
 * and raycast blocking so that TouchObj_Drop underneath receives the drop; OnEndDrag restores
 * them. A third tap pops it and removes it from GManager.Touchobj_list, and if it carried the
 * answer, it passes that answer and its sprite to the last remaining bubble.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class objMove : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler,IPointerClickHandler
{
    public GameManager GManager;
    public MonsterFish Fish;
    public TouchObj_Drop TouchObj_DropZone;

    public Rigidbody2D rb;
    public int index;
    /// <summary>
    /// TouchObj_Drop.OnDrop and the tap handler compare this with GManager.AnswerNum.
    /// </summary>
    public int Determine_Answer; //정답확인

    private int MoveX; //이동 X값
    private int MoveY; //이동 Y값

    public float Force;

    public Vector2 MoveVector; // 이동 벡터
    public Vector2 ObjPostion; //원 처음위치
    /// <summary>
    /// Updated on each OnDrag call to the position before that drag step.
    /// </summary>
    public Vector2 CurPostion; //존에서 벗어날 경우 위치
    public Vector2 Objvelocity; // 드래그 전 속도
    public bool Picking; 

    public SoundManager Sound_Manager;


    public int Touch_Count;

    public AudioSource Sound;
    public bool IsSkill; // SkillObj -> 스킬오브젝트
    public bool TouchOn;

    /// <summary>
    /// Touch_Count restarts at 0 on every activation; ordinary bubbles get a new direction and a
    /// pop-in scale, while skill bubbles pulse.
    /// </summary>
    private void OnEnable()
    {
        TouchOn = false;
        StopCoroutine("SkillOn");
        Touch_Count = 0; //활성화 될 때 초기화
        if (IsSkill == false)
        {
            TouchObj_Init();
            StartCoroutine("ActiveEff");
        }
        else
        {
            StartCoroutine("SkillOn");
        }
    }

    /// <summary>
    /// Restarts itself by name every 2 s, so it loops until it is stopped; each 1.5 s tween is
    /// still running when the next one starts 1 s later.
    /// </summary>
    IEnumerator SkillOn()
    {
        iTween.ScaleTo(gameObject, new Vector2(1.0f, 1.0f), 1.5f);
        yield return new WaitForSeconds(1.0f);
        iTween.ScaleTo(gameObject, new Vector2(1.2f, 1.2f), 1.5f);
        yield return new WaitForSeconds(1.0f);
        StartCoroutine("SkillOn");
    }
    private void OnDisable()
    {
        GetComponent<CircleCollider2D>().enabled = true;
        GetComponent<CanvasGroup>().blocksRaycasts = true;
        Picking = false;
        GetComponent<RectTransform>().localScale = new Vector2(1.1f, 1.1f);
        // Removes this bubble from the list; when the triple-tap path disables it, this runs
        // during SetActive(false), before that path's own Remove.
        GManager.Touchobj_list.Remove(gameObject);
    }
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        // Overrides any inspector value of Force.
        Force = 10f;
    }


    void Update()
    {
    }

    private void FixedUpdate()
    {
        //드래그 할 때는 이동 x
        if (Picking == false)
        {
            // The force is applied in the body's local frame on every step, so MoveVector (3, -5)
            // with Force 10 pushes by (30, -50) each step.
            rb.AddRelativeForce(MoveVector * Force);
        }
    }

    public void TouchObj_Init()
    {
        // A direction is chosen only while a round runs; ObjPostion is reset to zero.
        if (GManager.GameStart)
        {
            ObjPostion = Vector2.zero;
            StartCoroutine("RandomMove");
        }
    }

 
    IEnumerator ActiveEff()
    {
        iTween.ScaleTo(gameObject, new Vector2(0.95f, 0.95f), 0.2f);
        yield return new WaitForSeconds(0.2f);
        iTween.ScaleTo(gameObject, new Vector2(1.0f, 1.0f), 0.2f);
        yield return new WaitForSeconds(0.3f);
    }

    IEnumerator TouchAni()
    {

        iTween.ScaleTo(gameObject, new Vector2(0.9f, 0.9f), 0.1f);
        yield return new WaitForSeconds(0.1f);
        iTween.ScaleTo(gameObject, new Vector2(1.0f, 1.0f), 0.2f);
        yield return new WaitForSeconds(0.2f);
    }

    //파공이펙트
    void pung_repostion()
    {
        // Parks this bubble's pop effect off-screen; the triple-tap path invokes it 0.5 s after
        // the pop.
        TouchObj_DropZone.Waterdrop_pung[index].transform.localPosition = new Vector2(2000, 0);

    }
    // 오브젝트 누를 시 
    public void OnPointerClick(PointerEventData eventData)
    {
        Touch_Count++;
        StartCoroutine("TouchAni");

        StartCoroutine(Sound_Manager.Sound_call(0,0.2f));

        // Pops only on exactly the third tap and only while at least two bubbles remain, so the
        // last bubble in the list cannot be popped this way.
        if (Touch_Count.Equals(3) && GManager.Touchobj_list.Count >= 2) //3번 눌렸을 경우
        {
            
            //꾹꾹이벤트
            StartCoroutine(Sound_Manager.Sound_call(1,0.2f));
            gameObject.SetActive(false);
            TouchObj_DropZone.Waterdrop_pung[index].transform.localPosition = transform.localPosition;
            TouchObj_DropZone.pung_Ani[index].SetTrigger("pung");
            Invoke("pung_repostion", 0.5f);

            GManager.Touchobj_list.Remove(gameObject);

            // When the popped bubble held the answer, the last bubble in the list takes over
            // AnswerNum and the sprite from the array chosen by EntireStageNum.
            if (Determine_Answer.Equals(GManager.AnswerNum))
            {
                GManager.Touchobj_list[GManager.Touchobj_list.Count - 1].GetComponent<objMove>().Determine_Answer = GManager.AnswerNum;
                switch (GManager.EntireStageNum)
                {
                    case 0: GManager.Touchobj_list[GManager.Touchobj_list.Count - 1].GetComponent<Image>().sprite =
                                GManager.consonant_Sprite[GManager.AnswerNum];
                        break;
                    case 1: GManager.Touchobj_list[GManager.Touchobj_list.Count - 1].GetComponent<Image>().sprite =
                                GManager.vowel_Sprite[GManager.AnswerNum];
                        break;

                    case 2: GManager.Touchobj_list[GManager.Touchobj_list.Count - 1].GetComponent<Image>().sprite =
                              GManager.consonant_vowel_Sprite[GManager.AnswerNum];
                        break;
                }
            }

        }

    }

    //드래그 시
    public void OnBeginDrag(PointerEventData eventData)
    {
        StartCoroutine(Fish.Animation("Fish_Touch", 0.8f));
        TouchOn = true;
        // Tells the drop zone which bubble is held, so it can re-enable that bubble after the
        // round.
        TouchObj_DropZone.GetComponent<TouchObj_Drop>().Touch_Obj_index = index;

        ObjPostion = transform.localPosition;
        // With the collider and raycast blocking off, pointer events pass through the bubble, and
        // the drop zone beneath receives OnDrop.
        GetComponent<CircleCollider2D>().enabled = false;
        Picking = true;
        Objvelocity = rb.velocity; 
        rb.velocity = new Vector2(0, 0);

        GetComponent<CanvasGroup>().blocksRaycasts = false;
        StartCoroutine(Sound_Manager.Sound_call(3,0.2f));
    }




    public void OnDrag(PointerEventData eventData)
    {
        CurPostion = transform.localPosition;
        // Places the bubble at the pointer's screen position, which lines up with the pointer only
        // where world units equal pixels, as on an overlay canvas.
        transform.position = eventData.position;
     
        //아직 드래그 x == 정답랜덤 추첨 않됐을때
        if (GManager.PlayTime <= 1 || Picking == false)
        {
            //추첨된 버블만 드래그
            eventData.pointerDrag = null;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        TouchOn = false;
        // A release inside x from -478 to 479 and y from -36.6 to 126 keeps the bubble at its
        // previous drag position; a release at (500, 50) falls outside, so it plays sound 2 and
        // snaps back to ObjPostion.
        if (transform.localPosition.x >= -478  &&
            transform.localPosition.y <= 126  &&
            transform.localPosition.x <= 479 &&
            transform.localPosition.y >= -36.6
            )
        {
            transform.localPosition = CurPostion;
            CurPostion = Vector2.zero;
        }
        else
        {
            StartCoroutine(Sound_Manager.Sound_call(2,0.6f));
            transform.localPosition = ObjPostion;
        }
      
          GetComponent<CircleCollider2D>().enabled = true;
        GetComponent<CanvasGroup>().blocksRaycasts = true;
        Picking = false;
        // Clears the drag so that no later event treats this bubble as still held.
        eventData.pointerDrag = null;

    }
    /// <summary>
    /// Integer Random.Range excludes its maximum, so components fall in -10..9 in hard mode and
    /// -7..6 otherwise.
    /// </summary>
    public IEnumerator RandomMove()
    {
        int RanMove_X;
        int RanMove_Y;

        if (GManager.HardMode)
        {
            RanMove_X = Random.Range(-10, 10);
            RanMove_Y = Random.Range(-10, 10);
        }
        else
        {
            RanMove_X = Random.Range(-7, 7);
            RanMove_Y = Random.Range(-7, 7);
        }

        // Rerolls up to five times while either axis is zero; for example (0, 4) is rerolled, but
        // a zero can remain after the fifth try.
        for (int i = 0; i < 5; i++)
        {
            if (RanMove_X == 0 || RanMove_Y == 0)
            {
                if (GManager.HardMode)
                {
                    RanMove_X = Random.Range(-10, 10);
                    RanMove_Y = Random.Range(-10, 10);
                }
                else
                {
                    RanMove_X = Random.Range(-7, 7);
                    RanMove_Y = Random.Range(-7, 7);
                }
            }
        }
        MoveX = RanMove_X;
        MoveY = RanMove_Y;
        MoveVector = new Vector2(MoveX, MoveY);

        yield return null;
    }

    /// <summary>
    /// Each axis flips only while moving toward that wall, so y = 5 hitting Up_Wall becomes -5, and
    /// a repeated contact at -5 does not flip it back.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Up_Wall" && MoveVector.y >= 0)
        {
            MoveVector.y *= -1;
        }
        if (collision.gameObject.tag == "Down_Wall" && MoveVector.y <= 0)
        {
            MoveVector.y *= -1;
        }
        if (collision.gameObject.tag == "Left_Wall" && MoveVector.x <= 0)
        {
            MoveVector.x *= -1;
        }
        if (collision.gameObject.tag == "Right_Wall" && MoveVector.x >= 0)
        {
            MoveVector.x *= -1;
        }
        if(collision.gameObject.tag == "Target_Obj")
        {
            // Plays this bubble's own AudioSource when it touches a Target_Obj.
            Sound.Play();
        }
    }
}
