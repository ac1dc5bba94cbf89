/*
 * Runs a timed word-matching round: each question shows two, three or five flying fires, each
 * labelled with a word from CSV data, and the player must touch the one whose word is in
 * ShowAnswer. Control passes through chained coroutines started by name: WalkingEvent → CountEvent
 * → StartDelay (picks the question and plays its sound) → FireBressing → FireMove, then
 * CorrectUmpire or limitActive, then CorrectDelay or FastFire, which loop back to StartDelay or
 * end in ResultAnimation, GameFinish and ScoreEvent. QuestionNum, correctNum, CurrentNum,
 * InCorrectNum, Combo and CurScore are shared by all of these steps. IniStop clears that state
 * before a new round.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Renaming any coroutine here breaks its callers silently, because they are started with
/// StartCoroutine("Name") strings rather than method references.
/// </summary>
public class GameCtrl_02 : MonoBehaviour
{
    /// <summary>
    /// Fire objects by slot; slot i uses TMPBend[i], TMPFireScoreBend[i], TMPComboBend[i] and
    /// Pos2/Pos3/Pos5[i], so all of these need at least as many entries as the largest QuestionNum.
    /// </summary>
    public GameObject[] Fire;
    public GameObject[] TextList;

    public TextMeshPro[] TMPBend;
    public TextMeshPro[] TMPFireScoreBend;
    public TextMeshPro[] TMPComboBend;

    public Material TmpMaterial;
    public Material ScoreMaterial;
    public Material ComboMaterial;

    public GameObject FireBless;
    TextMeshPro BlessingSprite;
    public int BlessingSpriteNum;
    public GameObject Bibi;
    bool isArrow = false;

    int correctNum;
    public string filename;
    /// <summary>
    /// Rows parsed from the CSV in Awake; word rows are indexed directly by the random values, and
    /// the per-question count is read from a row found from the stage fields.
    /// </summary>
    public List<Dictionary<string, object>> data;

    /// <summary>
    /// Number of fires in the current question, read per question in QuestionSetting; Update,
    /// FirePosSetting and BibiShootEvent only handle 2, 3 and 5.
    /// </summary>
    int QuestionNum;
    public int TotalStageNum;
    public int EntireStageNum;
    public int ModeNum;
    public int CurrentNum;

    /// <summary>
    /// correctNum is the winning slot among the fires, while CorrectIndex is the data row of that
    /// word, used to pick the question sound.
    /// </summary>
    string CurrentAnswer;
    public TextMeshPro ShowAnswer;
    int CorrectIndex;
    /// <summary>
    /// Word counts per mode, used as the exclusive random limit for the active mode and summed to
    /// offset question sounds of later modes.
    /// </summary>
    public int[] ModeTotalNum;
    /// <summary>
    /// Column key per mode used to read the word text from a data row.
    /// </summary>
    public string[] ModeString;

    /// <summary>
    /// Set when the current question is answered wrong, so limitActive does not count the same
    /// question a second time; cleared in QuestionCreate.
    /// </summary>
    bool Notclear;
    int InCorrectNum;
    int TotalCorrectNum;
    public int FontSizeUp;
    /// <summary>
    /// TextMeshPro rich-text size prefix built in CountEvent and paired with sizeClose around fire
    /// and score labels.
    /// </summary>
    string sizeUp;
    string sizeClose = "</size>";

    /// <summary>
    /// Layout slots for 2-, 3- and 5-fire questions; Update eases fires toward them and
    /// FirePosSetting snaps fires onto them.
    /// </summary>
    public RectTransform[] Pos2;
    public RectTransform[] Pos3;
    public RectTransform[] Pos5;

    public TextMeshPro StepTMP;
    public GameObject ResultBackGround;
    public GameObject ResultPlane;
    public TextMeshPro ResultText;
    public GameObject ResultTextObj;
    public GameObject ResultEffect;
    public Game2ButtonCtrl ButtonCtrl;

    public Sprite[] ScoreBarSprite;
    public GameObject[] TopScoreObject;
    public GameObject[] BottomScoreObject;
    public GameObject PausePlane;

    /// <summary>
    /// While isQuestion is true, Update adds frame time to QuestionTime, which CorrectActive turns
    /// into a speed bonus.
    /// </summary>
    bool isQuestion = false;
    float QuestionTime = 0;

    /// <summary>
    /// CurScore accumulates across the round and is counted up on the result screen; Combo counts
    /// consecutive correct answers and is reset by FastFire.
    /// </summary>
    int CurScore;
    int Combo;
    public int ScoreUp1;
    public int ScoreUp2;
    public int ScoreUp3;

    public BibiActionCtrl BibiCtrl;
    public MonsterActionCtrl MonCtrl;
    public LimitCheck LimitCtrl;
    public GameObject SelectLevel;

    //SFX
    public GameObject QuestionSound;
    public GameObject EffectSound;
    public GameObject EffectSound2;
    public GameObject BGMSound;
    public StorageSoundAndImage storageObject;

    public GameObject Count;
    public Sprite[] CountImage;

    public float ArrowSpeed;

    /// <summary>
    /// First sprite index and frame count for the breath animation played in FireBressing.
    /// </summary>
    public int BressSpriteNum;
    public int BressStartSpriteNum;

    public int PungSpriteNum;
    public int PungStartSpriteNum;

    public float EventStartDelay;
    public float FireStartDelay;

    public TMP_SpriteAsset FireTMPSprite;
    public GameObject VictoryEffect;
    public GameObject[] ResultButton;
    public GameObject[] Shadow;
    public GameObject StarPrefab;
    public GameObject StarParent;

    /// <summary>
    /// Ratio of the long screen side to the short side, so it is at least 1 whatever the
    /// orientation.
    /// </summary>
    public float screenRate;
    /// <summary>
    /// CSV data is loaded here, before Start and before any question reads it.
    /// </summary>
    void Awake()
    {
        data = CSVParser.Read(filename);

        // Example: a 1080x2340 portrait screen gives 2340/1080 ≈ 2.17, which passes the 1.9 checks
        // in Start and StartTweenpath.
        if (Screen.height > Screen.width)
        {
            screenRate = (float)Screen.height / Screen.width;
        }
        else if (Screen.height < Screen.width)
        {
            screenRate = (float)Screen.width / Screen.height;
        }
        else
        {
            Debug.Log("SceneCtrl::Awake CameraSetting - Width = Height.........Same");
            screenRate = 1.0f;
        }
    }
    // Start is called before the first frame update
    void Start()
    {

        // The loop length comes from TextList, so the three label arrays need at least
        // TextList.Length entries each.
        for (int i = 0; i < TextList.Length; i++)
        {
            TMPBend[i].GetComponent<MeshRenderer>().GetComponent<Renderer>().material = TmpMaterial;
            TMPFireScoreBend[i].GetComponent<MeshRenderer>().GetComponent<Renderer>().material = ScoreMaterial;
            TMPComboBend[i].GetComponent<MeshRenderer>().GetComponent<Renderer>().material = ComboMaterial;
        }

        BlessingSprite = FireBless.GetComponent<TextMeshPro>();

        // Tall screens shift the whole game panel up to 196 on y; StartTweenpath uses the same 1.9
        // threshold to lengthen the fire path.
        if (screenRate >= 1.9f)
        {
            GameObject.Find("GameComponent").GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 196);
        }
    }

    // Update is called once per frame
    void FixedUpdate()
    {

    }

    void Update()
    {
        // Each frame, a fraction ArrowSpeed*deltaTime of the remaining gap to the slot is covered,
        // so fires ease in and slow near the target. Example: ArrowSpeed 5 at 0.02 s per frame
        // closes 10% of the remaining distance each frame. FireBressing turns isArrow on and off.
        if (isArrow)
        {
            switch (QuestionNum)
            {
                case 2:
                    for (int i = 0; i < QuestionNum; i++)
                    {
                        Fire[i].SetActive(true);
                        Fire[i].GetComponent<RectTransform>().anchoredPosition = Vector3.Lerp(Fire[i].GetComponent<RectTransform>().anchoredPosition, Pos2[i].anchoredPosition, ArrowSpeed * Time.deltaTime);
                        Fire[i].GetComponent<RectTransform>().localScale = Vector3.Lerp(Fire[i].GetComponent<RectTransform>().localScale, Pos2[i].localScale, ArrowSpeed * Time.deltaTime);
                    }
                    break;
                case 3:
                    for (int i = 0; i < QuestionNum; i++)
                    {
                        Fire[i].SetActive(true);
                        Fire[i].GetComponent<RectTransform>().anchoredPosition = Vector3.Lerp(Fire[i].GetComponent<RectTransform>().anchoredPosition, Pos3[i].anchoredPosition, ArrowSpeed * Time.deltaTime);
                        Fire[i].GetComponent<RectTransform>().localScale = Vector3.Lerp(Fire[i].GetComponent<RectTransform>().localScale, Pos3[i].localScale, ArrowSpeed * Time.deltaTime);
                    }
                    break;
                case 5:
                    for (int i = 0; i < QuestionNum; i++)
                    {
                        Fire[i].SetActive(true);
                        Fire[i].GetComponent<RectTransform>().anchoredPosition = Vector3.Lerp(Fire[i].GetComponent<RectTransform>().anchoredPosition, Pos5[i].anchoredPosition, ArrowSpeed * Time.deltaTime);
                        Fire[i].GetComponent<RectTransform>().localScale = Vector3.Lerp(Fire[i].GetComponent<RectTransform>().localScale, Pos5[i].localScale, ArrowSpeed * Time.deltaTime);
                    }
                    break;
                default:
                    break;
            }
        }

        // QuestionTime runs from FireMove until CorrectActive or FastFire resets it to 0.
        if (isQuestion)
        {
            QuestionTime += Time.deltaTime;
        }
        
    }

    /// <summary>
    /// Starts the breath animation that releases the fires; StartDelay calls it after the question
    /// is set and its sound has had time to play.
    /// </summary>
    public void EventStart()
    {
        StartCoroutine("FireBressing");
    }

    //FireBressing Bless 세팅 종료 후 불 날아감
    IEnumerator StartDelay()
    {
        // The question sound index adds the word counts of earlier modes to CorrectIndex. Example:
        // ModeTotalNum {20, 30, ...}, ModeNum 2, CorrectIndex 5 gives clip 55. This works only if
        // soundClip holds the question clips first, grouped by mode in that order.
        yield return new WaitForSeconds(EventStartDelay);
        QuestionSetting(CurrentNum);
        if (ModeNum.Equals(0))
        {
            QuestionSoundPlay(CorrectIndex);
        }
        else if (ModeNum.Equals(1))
        {
            QuestionSoundPlay(ModeTotalNum[0] + CorrectIndex);
        }
        else
        {
            QuestionSoundPlay(ModeTotalNum[0] + ModeTotalNum[1] + CorrectIndex);
        }

        yield return new WaitForSeconds(1.3f);
        EffectPlay(EffectSound, "C-52");
        EventStart();
    }
    /// <summary>
    /// FireMove is called for each fire at the end of FireBressing; it turns touch back on and
    /// starts the answer timer after AllFireActiveFalse turned touch off.
    /// </summary>
    void FireMove(int i)
    {
        EffectPlay(EffectSound2, "Game2_buring");
        StartTweenpath(Fire[i]);
        Fire[i].GetComponent<Button>().enabled = true;
        Fire[i].GetComponent<BoxCollider>().enabled = true;
        ButtonCtrl.isFireTouch = true;
        isQuestion = true;
    }
    public void QuestionSoundPlay(int num)
    {
        // Index into storageObject.soundClip; the caller adds the mode offset.
        QuestionSound.GetComponent<AudioSource>().clip = storageObject.soundClip[num];
        QuestionSound.GetComponent<AudioSource>().Play();
    }
    public void EffectPlay(GameObject obj, string nameFile)
    {
        // First clip whose name equals nameFile is played on obj's AudioSource, replacing whatever
        // clip that source was playing; a missing name only logs.
        int SoundIndex = -1;
        for (int i = 0; i < storageObject.soundClip.Length; i++)
        {
            if (storageObject.soundClip[i].name.Equals(nameFile))
            {
                Debug.Log("SceneCtrl::LoadObject:: " + nameFile + " is there.... storageObject.soundClip[" + i + "].name=" + storageObject.soundClip[i].name);
                obj.GetComponent<AudioSource>().clip = storageObject.soundClip[i];
                obj.GetComponent<AudioSource>().Play();
                SoundIndex = i;
                return;
            }
        }
        if (SoundIndex.Equals(-1))
        {
            Debug.Log("SceneCtrl::LoadObject:: Sound - " + nameFile + " is not there....");
        }
    }
    /// <summary>
    /// iTween.MoveBy is a relative move, so each call slides the fire by x from where it is now,
    /// over 3 s at constant speed; wider screens get 6 instead of 5.
    /// </summary>
    public void StartTweenpath(GameObject fire)
    {
        if (screenRate < 1.9f)
        {
            iTween.MoveBy(fire, iTween.Hash("x", 5, "easeType", "linear", "time", 3f));
        }
        else
        {
            iTween.MoveBy(fire, iTween.Hash("x", 6, "easeType", "linear", "time", 3f));
        }
    }

    /// <summary>
    /// values[i] is a data row index; slot i gets that row's word from the active mode's column,
    /// wrapped in the size tags.
    /// </summary>
    void FireTextSetting(int[] values)
    {
        for (int i = 0; i < QuestionNum; i++)
        {
            TMPBend[i].text = sizeUp + data[values[i]][ModeString[ModeNum]].ToString() + sizeClose;
        }
    }

    /// <summary>
    /// Runs from StartDelay; the first loop still uses the previous QuestionNum, so it disables and
    /// stops the fires of the last question before the count is replaced below.
    /// </summary>
    public void QuestionSetting(int currentQuestionNum)
    {
        Debug.Log("QuestionSetting On");

        for (int i = 0; i < QuestionNum; i++)
        {
            Fire[i].GetComponent<Button>().enabled = false;
            iTween.Stop(Fire[i]);
        }
        // Both LimitCtrl flags are cleared so no limit check runs while the new question is being
        // set up.
        LimitCtrl.isDangerChecking = false;
        LimitCtrl.isChecking = false;

        // Row index combines stage fields and question number. Example: TotalStageNum 10,
        // EntireStageNum 2, question 3 reads row 23.
        QuestionNum = int.Parse(data[TotalStageNum * EntireStageNum + currentQuestionNum]["QuestionNum"].ToString());

        //중복없이 난수 생성
        int[] values = SimpleMath.SetRandomValue(0, ModeTotalNum[ModeNum], QuestionNum);
        // The max is exclusive, so the values are distinct word rows in 0..ModeTotalNum[ModeNum]-1,
        // the last word included, and no two fires show the same word.
        QuestionCreate(values);
    }
    /// <summary>
    /// Picks the winning slot, reads its word into ShowAnswer, and fills every fire label from the
    /// same values array so the answer is among them.
    /// </summary>
    void QuestionCreate(int[] array)
    {
        // Random.Range with ints excludes the max, so RandomRange(0, 3) yields slot 0, 1 or 2.
        correctNum = RandomRange(0, QuestionNum);
        CurrentAnswer = data[array[correctNum]][ModeString[ModeNum]].ToString();
        ShowAnswer.text = CurrentAnswer;
        CorrectIndex = array[correctNum];
        Notclear = false;
        FireTextSetting(array);
        // CurrentNum is zero-based, so the step label shows 1 for the first question.
        StepTMP.text = "" + (CurrentNum + 1);
    }
    /// <summary>
    /// Places fires on their slot at once, unlike Update's gradual easing; a num other than 2, 3 or
    /// 5 leaves them unchanged.
    /// </summary>
    void FirePosSetting(int num)
    {
        switch (num)
        {
            case 2:
                for (int i = 0; i < QuestionNum; i++)
                {
                    Fire[i].GetComponent<RectTransform>().anchoredPosition = Pos2[i].anchoredPosition;
                    Fire[i].GetComponent<RectTransform>().localScale = Pos2[i].localScale;
                }
                break;
            case 3:

                for (int i = 0; i < QuestionNum; i++)
                {
                    Fire[i].GetComponent<RectTransform>().anchoredPosition = Pos3[i].anchoredPosition;
                    Fire[i].GetComponent<RectTransform>().localScale = Pos3[i].localScale;
                }
                break;
            case 5:
                for (int i = 0; i < QuestionNum; i++)
                {
                    Fire[i].GetComponent<RectTransform>().anchoredPosition = Pos5[i].anchoredPosition;
                    Fire[i].GetComponent<RectTransform>().localScale = Pos5[i].localScale;
                }
                break;
        }
    }
    /// <summary>
    /// i is the touched fire's slot, compared with correctNum. Both branches advance CurrentNum, so
    /// each question counts toward the round limit whether right or wrong.
    /// </summary>
    public void CorrectUmpire(int i)
    {
        if (i.Equals(correctNum))
        {
            AllFireActiveFalse();
            Debug.Log("Correct");
            // TotalCorrectNum must be incremented before TopScoreBar, which treats it as the
            // 1-based number of the bar segment to show.
            CurrentNum++;
            TotalCorrectNum++;
            Combo++;
            TopScoreBar(TotalCorrectNum);
            CorrectActive();
        }
        else
        {
            AllFireActiveFalse();
            Debug.Log("Oh no.....");
            CurrentNum++;
            // Misses are counted later in FastFire, started through InCorrectActive, not here.
            Notclear = true;
            InCorrectActive();
        }
    }

    /// <summary>
    /// Shows segment num-1 of the top bar; segment 1 uses sprite 0, segments 2 to 9 sprite 1, and
    /// 10 or more sprite 2.
    /// </summary>
    void TopScoreBar(int num)
    {
        TopScoreObject[num - 1].SetActive(true);
        if (num == 1)
        {
            TopScoreObject[num - 1].GetComponent<Image>().sprite = ScoreBarSprite[0];
            StartCoroutine("Topfillmount", TopScoreObject[num - 1]);
        }
        else if (num >= 2 && num < 10)
        {
            TopScoreObject[num - 1].GetComponent<Image>().sprite = ScoreBarSprite[1];
            StartCoroutine("Topfillmount", TopScoreObject[num - 1]);
        }
        else
        {
            TopScoreObject[num - 1].GetComponent<Image>().sprite = ScoreBarSprite[2];
            StartCoroutine("Topfillmount", TopScoreObject[num - 1]);
        }
    }
    /// <summary>
    /// Shows miss segment num-1; misses 1 and 2 use sprites 3 and 4, any later one sprite 5.
    /// </summary>
    void BottomScoreBar(int num)
    {
        BottomScoreObject[num - 1].SetActive(true);
        if (num == 1)
        {
            BottomScoreObject[num - 1].GetComponent<Image>().sprite = ScoreBarSprite[3];
            StartCoroutine("Topfillmount", BottomScoreObject[num - 1]);
        }
        else if (num == 2)
        {
            BottomScoreObject[num - 1].GetComponent<Image>().sprite = ScoreBarSprite[4];
            StartCoroutine("Topfillmount", BottomScoreObject[num - 1]);
        }
        else
        {
            BottomScoreObject[num - 1].GetComponent<Image>().sprite = ScoreBarSprite[5];
            StartCoroutine("Topfillmount", BottomScoreObject[num - 1]);
        }
    }
    /// <summary>
    /// Ten steps of 0.1 at 0.03 s intervals take a segment from the 0 set by ScoreBarIni to full in
    /// about 0.3 s.
    /// </summary>
    IEnumerator Topfillmount(GameObject obj)
    {
        for (int i = 0; i < 10; i++)
        {
            obj.GetComponent<Image>().fillAmount += 0.1f;
            yield return new WaitForSeconds(0.03f);
        }
    }

    /// <summary>
    /// Maps the correct slot to one of three shot lanes, 0, 1 or 2. With five fires, slots 0–1 map
    /// to lane 0, slot 2 to lane 1, and slots 3–4 to lane 2.
    /// </summary>
    void BibiShootEvent(int i)
    {
        switch (QuestionNum)
        {
            case 2:
                if (i.Equals(0))
                {
                    Debug.Log("up");
                    BibiCtrl.StartCoroutine("BibiShoot", 0);
                }
                else if (i.Equals(1))
                {
                    Debug.Log("Down");
                    BibiCtrl.StartCoroutine("BibiShoot", 2);
                }
                break;
            case 3:
                if (i.Equals(0))
                {
                    Debug.Log("up");
                    BibiCtrl.StartCoroutine("BibiShoot", 0);
                }
                else if (i.Equals(1))
                {
                    Debug.Log("Mid");
                    BibiCtrl.StartCoroutine("BibiShoot", 1);
                }
                else
                {
                    Debug.Log("Down");
                    BibiCtrl.StartCoroutine("BibiShoot", 2);
                }
                break;
            case 5:
                if (i.Equals(0) || i.Equals(1))
                {
                    BibiCtrl.StartCoroutine("BibiShoot", 0);
                    Debug.Log("up");
                }
                else if (i.Equals(2))
                {
                    Debug.Log("Mid");
                    BibiCtrl.StartCoroutine("BibiShoot", 1);
                }
                else if (i.Equals(3) || i.Equals(4))
                {
                    Debug.Log("down");
                    BibiCtrl.StartCoroutine("BibiShoot", 2);
                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Returns min directly when the range is empty; otherwise the max is exclusive.
    /// </summary>
    public static int RandomRange(int min, int max)
    {
        if (min.Equals(max))
        {
            return min;
        }
        return Random.Range(min, max);
    }

    /// <summary>
    /// Answer speed picks the bonus: under 0.7 s gives ScoreUp1, about 0.7–1.5 s ScoreUp2, about
    /// 1.5–3 s ScoreUp3. Example: answering after 1.0 s adds ScoreUp2.
    /// </summary>
    void CorrectActive()
    {
        Debug.Log(QuestionTime);
        if (QuestionTime < 0.7f)
        {
            PlusScore(ScoreUp1);
        }
        else if (QuestionTime > 0.7f && QuestionTime < 1.5f)
        {
            PlusScore(ScoreUp2);
        }
        else if (QuestionTime > 1.5f && QuestionTime < 3.0f)
        {
            PlusScore(ScoreUp3);
        }
        isQuestion = false;
        QuestionTime = 0;
        StartCoroutine("CorrectDelay");
    }

    /// <summary>
    /// After 1 s, the round ends once ten questions have passed or more than two misses exist;
    /// otherwise the next question starts.
    /// </summary>
    IEnumerator CorrectDelay()
    {
        yield return new WaitForSeconds(1f);
        if (CurrentNum >= 10 || InCorrectNum > 2)
        {
            StartCoroutine("ResultAnimation", InCorrectNum);
        }
        else
        {
            StartCoroutine("StartDelay");
        }
    }
    void InCorrectActive()
    {
        AllFireActiveFalse();
        StartCoroutine("FastFire");
    }

    /// <summary>
    /// Combo is already incremented by CorrectUmpire, so ScoreUp1 of 10 on a third straight hit
    /// adds 3*2+10 = 16, while the popup in PungEventStart shows only "+10".
    /// </summary>
    void PlusScore(int num)
    {
        CurScore += Combo * 2 + num;
        StartCoroutine("PungEventStart", num);
    }
    /// <summary>
    /// Plays the hit sequence: all fire buttons off, the correct fire scales, the other fires pop
    /// 0.05 s apart, the shot fires, the score popup shows, and the correct fire pops last.
    /// </summary>
    IEnumerator PungEventStart(int num)
    {
        for (int i = 0; i < QuestionNum; i++)
        {
            Fire[i].GetComponent<Button>().enabled = false;
        }
        Fire[correctNum].GetComponent<ScaleObject>().enabled = true;
        Fire[correctNum].GetComponent<ScaleObject>().ActiveScale();
        yield return new WaitForSeconds(0.07f);
        for (int i = 0; i < QuestionNum; i++)
        {
            if (!i.Equals(correctNum))
            {
                PungAnimation(i);
                yield return new WaitForSeconds(0.05f);
            }
        }
        yield return new WaitForSeconds(0.4f);
        BibiShootEvent(correctNum);
        yield return new WaitForSeconds(0.1f);
        TMPFireScoreBend[correctNum].text = sizeUp + "+" + num + sizeClose;
        // The combo label appears only from the second consecutive hit on.
        if (Combo >= 2)
        {
            TMPComboBend[correctNum].text = Combo + "Combo!";
        }
        
        PungAnimation(correctNum);
        Fire[correctNum].GetComponent<ScaleObject>().enabled = false;

        EffectPlay(EffectSound2, "water_effect");
        // Combo 1 stops EffectSound; combos 2 to 5 each get their own clip, and 6 or more reuse
        // the default clip.
        switch (Combo)
        {
            case 1:
                EffectSound.GetComponent<AudioSource>().Stop();
                break;
            case 2:
                EffectPlay(EffectSound, "B-49");
                break;
            case 3:
                EffectPlay(EffectSound, "B-57");
                break;
            case 4:
                EffectPlay(EffectSound, "B-53");
                break;
            case 5:
                EffectPlay(EffectSound, "B-55");
                break;
            default:
                EffectPlay(EffectSound, "B-51");
                break;
        }
        // After 1 s the popups are cleared and the character is returned to state 0.
        yield return new WaitForSeconds(1f);
        BibiCtrl.BibiStateSetting(0);
        TMPFireScoreBend[correctNum].text = "";
        TMPComboBend[correctNum].text = "";
    }
    /// <summary>
    /// Counts an unanswered question as a miss, unless it was already answered wrong; fire buttons
    /// and colliders are turned off so no late touch is judged.
    /// </summary>
    public void limitActive()
    {
        if (!Notclear)
        {
            CurrentNum++;
            StartCoroutine("FastFire");
            for (int i = 0; i < QuestionNum; i++)
            {
                Fire[i].GetComponent<Button>().enabled = false;
                Fire[i].GetComponent<BoxCollider>().enabled = false;
            }
        }
    }
    /// <summary>
    /// Wrong or timed-out questions end here. Combo resets, and each fire is sent 36 units off in 1
    /// s, launched 0.05 s apart. Then the miss count and bar rise and the same end-of-round test as
    /// CorrectDelay decides what follows.
    /// </summary>
    IEnumerator FastFire()
    {
        Combo = 0;
        for (int i = 0; i < QuestionNum; i++)
        {
            iTween.MoveBy(Fire[i], iTween.Hash("x", 36, "easeType", "linear", "time", 1f));
            yield return new WaitForSeconds(0.05f);
        }
        InCorrectNum++;
        BottomScoreBar(InCorrectNum);
        EffectPlay(EffectSound2, "event_firecracker045");
        isQuestion = false;
        QuestionTime = 0;
        EffectPlay(EffectSound, "C-33");
        BibiCtrl.StartCoroutine("BibiDamage", InCorrectNum);
        yield return new WaitForSeconds(0.2f);
        if (CurrentNum >= 10 || InCorrectNum > 2)
        {
            StartCoroutine("ResultAnimation", InCorrectNum);
        }
        else
        {
            for (int i = 0; i < QuestionNum; i++)
            {
                // Fire animations and labels are turned off before the next StartDelay, but only
                // when the round continues.
                Fire[i].GetComponent<FireAniSetActive>().SetOff();
                Fire[i].GetComponent<FireAniSetActive>().SetTextOff();
            }
            StartCoroutine("StartDelay");
        }
    }
    /// <summary>
    /// The tween is stopped first so the fire does not keep sliding while its Pung animation plays.
    /// </summary>
    void PungAnimation(int num)
    {
        iTween.Stop(Fire[num]);
        Fire[num].GetComponent<Animator>().SetTrigger("Pung");
    }
    /// <summary>
    /// misses above 2 take the defeat branch, otherwise the win branch; both take 2 + 1.5 + 2 + 3 =
    /// 8.5 s before GameFinish shows the result screen.
    /// </summary>
    IEnumerator ResultAnimation(int misses)
    {
        yield return new WaitForSeconds(2f);
        BGMSound.GetComponent<AudioSource>().Stop();
        EffectPlay(EffectSound, "event_awards_ceremony_1s");
        yield return new WaitForSeconds(1.5f);
        if (misses > 2)
        {
            EffectPlay(EffectSound2, "C-37");
            EffectPlay(EffectSound, "defeat");
            BibiCtrl.BibiStateSetting(2);
            yield return new WaitForSeconds(2f);
            MonCtrl.MonStateSetting(2);
            EffectPlay(EffectSound2, "C-43");

        }
        else
        {
            MonCtrl.MonStateSetting(3);
            EffectPlay(EffectSound2, "C-51");
            yield return new WaitForSeconds(2f);
            BibiCtrl.BibiStateSetting(1);
            EffectPlay(EffectSound, "event_NewEpisode");
            EffectPlay(EffectSound2, "C-32");
        }

        yield return new WaitForSeconds(3f);
        GameFinish();
    }

    void GameFinish()
    {
        ResultPlane.SetActive(true);
        ResultBackGround.SetActive(true);
        StartCoroutine("ScoreEvent", CurScore);
    }
    /// <summary>
    /// Counts the result up from 1 to score: the last ten values step every 0.1 s and earlier ones
    /// every 0.01 s. Example: score 25 races through 1–15, then ticks 16–25. A score of 0 skips the
    /// loop.
    /// </summary>
    IEnumerator ScoreEvent(int score)
    {
        StepTMP.text = "";
        BGMSound.GetComponent<AudioSource>().Stop();
        EffectPlay(EffectSound2, "event_magic01");
        // Looping the magic clip lets it cover the whole count, however long; it is turned off
        // once counting ends.
        EffectSound2.GetComponent<AudioSource>().loop = true;
        for (int i = 1; i <= score; i++)
        {
            if (i > score - 10)
            {
                ResultText.text = "" + i;
                yield return new WaitForSeconds(0.1f);
            }
            else if (i > score - 3)
            {
                ResultText.text = "" + i;
                yield return new WaitForSeconds(0.8f);
            }
            else
            {
                ResultText.text = "" + i;
                yield return new WaitForSeconds(0.01f);
            }
        }
        ButtonCtrl.isTouchButton = false;
        ResultEffect.SetActive(true);
        EffectSound2.GetComponent<AudioSource>().loop = false;
        
        ResultTextObj.GetComponent<Animation>().Play();
        // Score bands ≤50, 51–120 and above 120 only change which clips play; every band shows
        // VictoryEffect and spawns one star.
        if (score <= 50)
        {
            EffectPlay(EffectSound2, "event_sillysound");
            VictoryEffect.SetActive(true);
            CreatePrefab(StarPrefab, StarParent);
            yield return new WaitForSeconds(1f);
            EffectPlay(EffectSound2, "B-68");
        }
        else if (score > 50 && score <= 120)
        {
            EffectPlay(EffectSound2, "event_appear_003");
            VictoryEffect.SetActive(true);
            CreatePrefab(StarPrefab, StarParent);
            yield return new WaitForSeconds(1f);
            EffectPlay(EffectSound2, "B-53");
        }
        else
        {
            EffectPlay(EffectSound2, "event_appear_003");
            VictoryEffect.SetActive(true);
            CreatePrefab(StarPrefab, StarParent);
            yield return new WaitForSeconds(1f);
            EffectPlay(EffectSound2, "B-51");
        }
        yield return new WaitForSeconds(1f);
        ResultButtonActive(true);
        BGMSound.GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Fill amounts go back to 0 so Topfillmount can animate segments from empty in the next round.
    /// </summary>
    void ScoreBarIni()
    {
        for (int i = 0; i < TopScoreObject.Length; i++)
        {
            TopScoreObject[i].SetActive(false);
            TopScoreObject[i].GetComponent<Image>().fillAmount = 0;
        }
        for (int i = 0; i < BottomScoreObject.Length; i++)
        {
            BottomScoreObject[i].SetActive(false);
            BottomScoreObject[i].GetComponent<Image>().fillAmount = 0;
        }
    }


    /// <summary>
    /// Resets objects and counters before a round: each fire is hidden, moved back to x 11 with its
    /// y kept, stopped and set to Idle, and the score, combo and counts return to 0.
    /// </summary>
    public void IniStop()
    {
        for (int i = 0; i < Fire.Length; i++)
        {
            Fire[i].SetActive(false);
            Fire[i].GetComponent<RectTransform>().anchoredPosition = new Vector3(11, Fire[i].GetComponent<RectTransform>().anchoredPosition.y);
            iTween.Stop(Fire[i]);
            Fire[i].GetComponent<Animator>().SetTrigger("Idle");
        }
        ScoreBarIni();
        ResultButtonActive(false);
        ResultPlane.SetActive(false);
        SelectLevel.SetActive(false);
        VictoryEffect.SetActive(false);
        isArrow = false;

        InCorrectNum = 0;
        TotalCorrectNum = 0;
        CurrentNum = 0;
        QuestionNum = 0;
        CurScore = 0;
        Combo = 0;
        ResultText.text = "00";
        StepTMP.text = "1";

        
    }
    /// <summary>
    /// Runs the breath sprite frames BressStartSpriteNum up to
    /// BressStartSpriteNum+BressSpriteNum-1, 0.1 s each. Example: start 3, count 4 shows 3, 4, 5, 6
    /// over 0.4 s. Easing toward slots starts after the first frame.
    /// </summary>
    IEnumerator FireBressing()
    {
        MonCtrl.MonStateSetting(1);
        yield return new WaitForSeconds(0.4f);
        EffectPlay(EffectSound2, "Game2_fire");
        yield return new WaitForSeconds(0.2f);
        FireBless.SetActive(true);
        for (int i = 0; i < QuestionNum; i++)
        {
            Fire[i].SetActive(true);
        }
        for (int i = BressStartSpriteNum; i < BressStartSpriteNum + BressSpriteNum; i++)
        {
            BlessingSprite.text = "<sprite=\"game2_3dep_fire\" index=" + i + ">";
            yield return new WaitForSeconds(0.1f);
            if (i.Equals(BressStartSpriteNum))
            {
                isArrow = true;
            }
            // On the last frame the breath is hidden and the monster's fire coroutine stopped;
            // questions 0, 2 and 6 (zero-based) set monster state 5, all others state 0.
            if (i.Equals(BressStartSpriteNum + BressSpriteNum - 1))
            {
                FireBless.SetActive(false);
                MonCtrl.StopCoroutine("MonFireAni");
                if (CurrentNum.Equals(0) || CurrentNum.Equals(2) || CurrentNum.Equals(6))
                {
                    MonCtrl.MonStateSetting(5);
                }
                else
                {
                    MonCtrl.MonStateSetting(0);
                }
                
            }
        }
        
        // Fires keep easing for FireStartDelay, then the easing stops so FireMove's tweens are not
        // fought by Update.
        yield return new WaitForSeconds(FireStartDelay);
        isArrow = false;
        for (int i = 0; i < QuestionNum; i++)
        {
            FireMove(i);
        }
    }
    /// <summary>
    /// Intro sequence of monster and character actions, shadows and sounds, ending by starting the
    /// countdown.
    /// </summary>
    IEnumerator WalkingEvent()
    {
        EffectPlay(EffectSound2, "C-49");
        yield return new WaitForSeconds(0.7f);
        MonCtrl.MonStateSetting(4);
        yield return new WaitForSeconds(1.5f);

        EffectPlay(EffectSound2, "C-54");
        Shadow[0].SetActive(true);
        yield return new WaitForSeconds(1.12f);
        MonCtrl.MonStateSetting(0);

        yield return new WaitForSeconds(0.7f);
        BibiCtrl.StartCoroutine("BibiWalking");
        yield return new WaitForSeconds(0.3f);
        EffectPlay(EffectSound2, "EffectS5");
        yield return new WaitForSeconds(0.2f);
        EffectPlay(EffectSound, "Bibi_walksound");
        yield return new WaitForSeconds(0.8f);
        Shadow[1].SetActive(true);
        yield return new WaitForSeconds(0.6f);
        BibiCtrl.BibiStateSetting(0);

        StartCoroutine("CountEvent");
    }

    IEnumerator CountEvent()
    {
        EffectPlay(EffectSound2, "C-07");
        BibiCtrl.WaterEffect.SetActive(false);
        ResultBackGround.SetActive(false);
        Count.SetActive(true);
        // Each countdown image stays for 1 s and gets a scale pop.
        for (int i = 0; i < CountImage.Length; i++)
        {
            Count.GetComponent<ScaleObject>().ActiveScale();
            Count.GetComponent<Image>().sprite = CountImage[i];
            yield return new WaitForSeconds(1f);
        }
        Count.SetActive(false);
        // StartDelay waits EventStartDelay before its first step, so the fire reset and sizeUp
        // below are done before the first question is built.
        StartCoroutine("StartDelay");
        for (int i = 0; i < Fire.Length; i++)
        {
            Fire[i].GetComponent<FireAniSetActive>().SetOff();
            Fire[i].GetComponent<FireAniSetActive>().SetTextOff();
            Fire[i].SetActive(false);
        }
        // Example: FontSizeUp 4 gives "<size=+4>", making fire and score text 4 units larger than
        // the base size.
        sizeUp = "<size=+" + FontSizeUp +">";
        ButtonCtrl.isTouchButton = true;
    }

    /// <summary>
    /// Disables touch and tweens for the current question's fires and clears
    /// ButtonCtrl.isFireTouch, which FireMove sets again for the next question.
    /// </summary>
    void AllFireActiveFalse()
    {
        for (int i = 0; i < QuestionNum; i++)
        {
            Fire[i].GetComponent<Button>().enabled = false;
            Fire[i].GetComponent<BoxCollider>().enabled = false;
            iTween.Stop(Fire[i]);
        }
        ButtonCtrl.isFireTouch = false;
    }

    /// <summary>
    /// Only the Button components are toggled; the result button objects stay visible either way.
    /// </summary>
    public void ResultButtonActive(bool active)
    {
        for (int i = 0; i < ResultButton.Length; i++)
        {
            ResultButton[i].GetComponent<Button>().enabled = active;
        }
    }

    /// <summary>
    /// Assigning transform.parent keeps the world pose, so the local position, rotation and scale
    /// are reset afterwards to put the instance at the parent's origin.
    /// </summary>
    public void CreatePrefab(GameObject prefab, GameObject parent)
    {
        GameObject instance = Instantiate(prefab);
        instance.transform.parent = parent.transform;
        instance.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        instance.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
        instance.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }
}
