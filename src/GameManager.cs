/*
 * Runs the timed letter-matching game: a level is picked, a countdown plays, then each stage shows
 * three or five tiles, one holding a target index drawn over arrays loaded from a CSV table, while
 * a clock drains from 9 seconds. Ready_Window starts Question_Sound, which runs Init, Stage_Init,
 * Question_Random and ChangeSprite in turn before the tiles appear. FixedUpdate drains PlayTime
 * and hands a timeout to the drop target's TimeOver coroutine. With no hearts left, the clock runs
 * twice as fast and a heart item may appear that reduces the board to the answer alone. Quit and
 * Pause freeze Time.timeScale, but refuse while any listed tile has TouchOn set, and GameOver
 * counts the score up on the result window.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class GameManager : MonoBehaviour {
    public TouchObj_Drop Drop;
    public SoundManager Sound_Manager;
    public MonsterFish Fish;

    public int AnswerNum; // 무조건 존재해야 하는 답
    public GameObject[] TouchObj;

    public int TotalStageNum; // csv파일에 몇개의 단어가 들어있는지
    public int EntireStageNum; // 총 몇개의 단계가 있는지
    public string filename; // csv파일 불러오기 용도
    public string[] consonant;
    public string[] vowel;
    public string[] consonant_vowel;

    public GameObject EventSystem; 

    public Text Score_Text;
    public int Score; // 스코어 텍스트 출력

    public GameObject Score_obj;

    public Text Time_Text;
    public float PlayTime; // 플레이 시간

    public Text Question_Count_Text;
    public int Question_Count = 1; // 문제 수 출력
    public int hangul_Word_ArrCount = 0; // 문제수 만큼 한글 표기 배열

    public Sprite[] consonant_Sprite;
    public Sprite[] vowel_Sprite;
    public Sprite[] consonant_vowel_Sprite;

    /// <summary>
    /// Lets the ticking sound start once per stage; Update clears it on first play and Stage_Init
    /// sets it again.
    /// </summary>
    bool EmergencyTime = true;
    public bool GameStart; // 게임 시작 true 끝 false

    bool TimeOver; // 라이프 남았는데 타임 오버된 경우
    public bool HardMode;

    bool isGameOver; // 게임 오버 체크

    public GameObject Result_Window; // 결과 창
    public GameObject[] Result_Check; // 선택되어 있는 난이도 
    public Sprite[] Result_Check_Image; // 다음 판으로 넘어갈 수 있는지 체크, nomal, hardmode
    public Text Result_Score;

    public GameObject Level_Window; // 게임 시작 시 난이도 설정창
    public GameObject[] Check_Image; // 시작 시 선택난이도 체크

    public GameObject Ready; // 시작 전 3초간 대기시간
    public GameObject Ready_Count; // 게임 시작 시 준비 이미지
    public Sprite[] ReadyImage;
    public GameObject Quit_Panel;

    /// <summary>
    /// Holds the choice passed to Quit until Quit_Yes acts on it; 0 means no choice is pending.
    /// </summary>
    int Quitnum;

    public GameObject[] Waterdrop;

    public List<GameObject> Touchobj_list; // 스테이지 시작시 이미지 배치

    public GameObject Second_hand; //초침
    /// <summary>
    /// Whole seconds elapsed in the stage, scaled by HungryTime like PlayTime, used only to turn
    /// the second hand.
    /// </summary>
    float Second_Time;

    bool Is_pause; // 일시정지

    public Sprite[] PauseImage; // 일시정지, 계속
    public GameObject PauseObj;

    public GameObject[] Star_eff; // 별가루
    public Animator[] Star_Ani;

    public Vector2[] S_effPos; // 위치 배열

    public bool Hungry; // 배고플 때
    /// <summary>
    /// Multiplier on the clock in FixedUpdate: 1 normally, 2 while hungry.
    /// </summary>
    int HungryTime;

    public Vector2[] HeartPos; // 생성시 지정배열 위치 90의 배수
    public GameObject Heart; // 아이템

    /// <summary>
    /// Used directly as an index into Grape_Image, so starting at 2 needs at least three grape
    /// sprites; at 0 HungryMode turns hunger on.
    /// </summary>
    public int HeartCount;
    public GameObject Heart_Grape;
    public Sprite[] Grape_Image;

    public TextMeshProUGUI Quit_Text;

    /// <summary>
    /// Loads the CSV block before any level is chosen, so StageRead uses EntireStageNum as set at
    /// load; difficulty then runs with isGameOver still false and so only moves the level window's
    /// check marks.
    /// </summary>
    void Awake() {
        Quitnum = 0;
        StageRead();
        StartCoroutine("Water_On");

        if (!Level_Window.activeInHierarchy) {
            Level_Window.SetActive(true);
        }

        difficulty(HardMode);
    }

    void Start() {
        Hungry = false;
        HungryTime = 1;
        HeartCount = 2;
        Question_Count_Text.text = string.Format("{0}", Question_Count);

        Score = 0;
        Score_Text.text = string.Format("{0}", Score);
        PlayTime = 9f;
    }

    void Update() {

        // Once PlayTime is at or below 5 the ticking plays a single time, because EmergencyTime is
        // cleared right after.
        if(GameStart && PlayTime <= 5) {
            if (EmergencyTime)
                Sound_Manager.TicToc_Sound.Play();
            EmergencyTime = false;
        }
    }

    void FixedUpdate() {
        // Time.deltaTime here is the fixed step, and HungryTime scales it, so a hungry stage burns
        // its 9 seconds in about 4.5.
        if(GameStart && PlayTime >= 1) {
            Second_Time += Time.deltaTime * HungryTime;
            PlayTime -= Time.deltaTime * HungryTime;
            Time_Text.text = string.Format("{0}", (int)PlayTime);

            // The hand jumps 45 degrees clockwise per whole elapsed second: Second_Time 3.4 gives
            // -135 degrees.
            Second_hand.transform.localRotation = Quaternion.Euler(0, 0, -45 * (int)Second_Time);
        }
        else if(PlayTime <= 1 && GameStart) {
            // Below 1 second the stage ends; GameStart is cleared so this branch runs once, and
            // the drop target's TimeOver coroutine handles the rest.
            TimeOver = true;
            GameStart = false;
            if (TimeOver)
                Drop.GetComponent<TouchObj_Drop>().StartCoroutine("TimeOver");
            TimeOver = false;
        }
        
    }

    /// <summary>
    /// Hides every tile before the stage is rebuilt, so tiles beyond the visible count stay hidden
    /// for the stage.
    /// </summary>
    void Init() {

        for (int i = 0; i < TouchObj.Length; i++) {
            TouchObj[i].SetActive(false);
        }

        Result_Window.SetActive(false);

        // Visible tile count; Question_Random puts the answer in slot 4 or 2, the last of these 5
        // or 3 tiles.
        if (HardMode)
            hangul_Word_ArrCount = 5;
        else
            hangul_Word_ArrCount = 3;

        Question_Count_Text.text = string.Format("{0}", Question_Count);
        for (int i = 0; i < TouchObj.Length; i++) {
            // Reassigns indices and clears IsSkill, which HeartSkill sets on the visible tiles.
            TouchObj[i].GetComponent<objMove>().index = i;
            TouchObj[i].GetComponent<objMove>().IsSkill = false;
        }

        Stage_Init();
    }

    /// <summary>
    /// Re-arms per-stage state: ticking flag, tile list, clock at 9 seconds and hand at zero, then
    /// draws the question and turns input back on.
    /// </summary>
    public void Stage_Init() {
        EmergencyTime = true;

        //리스트에 오브젝트(Hp)를 추가
        Touchobj_list.Clear();
        // Only the visible tiles enter the list, and Quit and Pause scan it for a tile that is
        // mid-answer.
        for (int i = 0; i < hangul_Word_ArrCount; i++) {
            Touchobj_list.Add(TouchObj[i]);
        }

        // 리스트에 여러개의 오브젝트(Hp)를 랜덤 배열로 섞는 과정
        for (int i = 0; i < Touchobj_list.Count; i++) {
            GameObject temp = Touchobj_list[i];
            // Swaps slot i with a random slot from i to the end (Fisher–Yates), so every order is
            // equally likely; this reorders the list only, not the answer each tile holds.
            int randomIndex = Random.Range(i, Touchobj_list.Count);
            Touchobj_list[i] = Touchobj_list[randomIndex];
            Touchobj_list[randomIndex] = temp;
        }
        PlayTime = 9f; //기존 PlayTime 초기화 코드
        // A tiny positive start still truncates to 0 whole seconds, so the hand begins upright.
        Second_Time = 0.000007f;
        Score_Text.text = string.Format("{0}", Score); // 스코어 초기화
        Question_Random();
        EventSystem.SetActive(true);
    }

    /// <summary>
    /// Copies one block of CSV rows into the three letter arrays: the block starts at row
    /// TotalStageNum * EntireStageNum, so with 20 words and level 2 it starts at row 40, and each
    /// array reads its own column. The table needs rows past that offset for the longest array.
    /// </summary>
    public void StageRead() {
        Result_Window.SetActive(false);

        List<Dictionary<string, object>> data = CSVParser.Read(filename);
        for (int i = 0; i < consonant.Length; i++) {
            consonant[i] = data[TotalStageNum * EntireStageNum + i]["consonant"].ToString();
        }
        for (int i = 0; i < vowel.Length; i++) {
            vowel[i] = data[TotalStageNum * EntireStageNum + i]["vowel"].ToString();
        }
        for (int i = 0; i < consonant_vowel.Length; i++) {
            consonant_vowel[i] = data[TotalStageNum * EntireStageNum + i]["consonant_vowel"].ToString();
        }
    }

    /// <summary>
    /// Draws the answer index from the array of the current level, fills the other visible tiles
    /// with distinct distractors, moves the answer to a random visible slot, then sets the sprites.
    /// </summary>
    void Question_Random() { // 스테이지 시작시 정답을 선언

        if (EntireStageNum.Equals(0))
            AnswerNum = Random.Range(0, consonant.Length);
        if (EntireStageNum.Equals(1))
            AnswerNum = Random.Range(0, vowel.Length);
        if (EntireStageNum.Equals(2))
            AnswerNum = Random.Range(0, consonant_vowel.Length);

        int answernum = 0;
        int answer = 0;
        int answerSlot = 0;

        // answerSlot is the last visible slot (3 tiles in normal, 5 in hard), which receives the
        // answer before the distractors are drawn.
        if (HardMode) {
            answerSlot = 4;
            // Hard mode also raises the drop target's per-answer score from 50 to 70.
            Drop.Nomal_Score = 70;
        }
        else {
            answerSlot = 2;
            Drop.Nomal_Score = 50;
        }

        // 정답에 만들어진 정답 배열의 수를 주기
        TouchObj[answerSlot].GetComponent<objMove>().Determine_Answer = AnswerNum;

        // A draw equal to an earlier distractor or to the answer steps i back, so that slot is
        // drawn again; the level's array needs at least hangul_Word_ArrCount distinct entries or
        // this loop does not end.
        for (int i = 0; i < hangul_Word_ArrCount - 1; i++) {// 임의로 만들어진 오답 단어를 기존에 정답에 만들어진 단어와 비교

            if (EntireStageNum.Equals(0))
                TouchObj[i].GetComponent<objMove>().Determine_Answer = Random.Range(0, consonant.Length);
            else if (EntireStageNum.Equals(1))
                TouchObj[i].GetComponent<objMove>().Determine_Answer = Random.Range(0, vowel.Length);
            else if (EntireStageNum.Equals(2))
                TouchObj[i].GetComponent<objMove>().Determine_Answer = Random.Range(0, consonant_vowel.Length);

            for (int j = 0; j < i; j++) { // 만들어진 오답 단어와 오답 단어(만들어지지 않은)를 비교
                if (TouchObj[i].GetComponent<objMove>().Determine_Answer.Equals(TouchObj[j].GetComponent<objMove>().Determine_Answer)) { // 일치하지 않으면 빠져나감
                    i -= 1;
                }
            }
            if (TouchObj[i].GetComponent<objMove>().Determine_Answer.Equals(TouchObj[answerSlot].GetComponent<objMove>().Determine_Answer))
                i -= 1;
        }

        // Rotates three slots once i reaches answernum (1 to 3), moving the answer from slot 2.
        // With values a0, a1, a2: answernum 1 gives a2, a0, a1, so the answer lands in slot 0;
        // answernum 2 gives a0, a2, a1, so it lands in slot 1; answernum 3 swaps slot 3 with
        // itself and leaves the answer in slot 2. No rotation happens unless TouchObj has more
        // than answernum entries.
        if (!HardMode) {
            answernum = Random.Range(1, 4);
            for (int i = 1; i < TouchObj.Length; i++) {
                if (answernum.Equals(i)) {
                    answer = TouchObj[2].GetComponent<objMove>().Determine_Answer;
                    TouchObj[2].GetComponent<objMove>().Determine_Answer = TouchObj[answernum].GetComponent<objMove>().Determine_Answer;
                    TouchObj[answernum].GetComponent<objMove>().Determine_Answer = TouchObj[answernum-1].GetComponent<objMove>().Determine_Answer;
                    TouchObj[answernum-1].GetComponent<objMove>().Determine_Answer = answer;
                }
            }
        }
        else {
            // Same rotation from slot 4 with answernum 1 to 5; answernum 5 leaves the answer in
            // slot 4 and slot 5 unchanged.
            answernum = Random.Range(1, 6);
            for (int i = 1; i < TouchObj.Length; i++) {
                if (answernum.Equals(i)) {
                    answer = TouchObj[4].GetComponent<objMove>().Determine_Answer;
                    TouchObj[4].GetComponent<objMove>().Determine_Answer = TouchObj[answernum].GetComponent<objMove>().Determine_Answer;
                    TouchObj[answernum].GetComponent<objMove>().Determine_Answer = TouchObj[answernum-1].GetComponent<objMove>().Determine_Answer;
                    TouchObj[answernum-1].GetComponent<objMove>().Determine_Answer = answer;
                }
            }
        }
        ChangeSprite();
    }

    /// <summary>
    /// Each visible tile's Determine_Answer indexes the sprite array of the current level, so each
    /// sprite array must line up with the matching CSV array.
    /// </summary>
    void ChangeSprite() {
        if (EntireStageNum.Equals(0)) {
            for (int i = 0; i < hangul_Word_ArrCount; i++) {
                TouchObj[i].GetComponent<Image>().sprite = consonant_Sprite[TouchObj[i].GetComponent<objMove>().Determine_Answer];
            }
        }
        if (EntireStageNum.Equals(1)) {
            for (int i = 0; i < hangul_Word_ArrCount; i++) {
                TouchObj[i].GetComponent<Image>().sprite = vowel_Sprite[TouchObj[i].GetComponent<objMove>().Determine_Answer];
            }
        }
        if (EntireStageNum.Equals(2)) {
            for (int i = 0; i < hangul_Word_ArrCount; i++) {
                TouchObj[i].GetComponent<Image>().sprite = consonant_vowel_Sprite[TouchObj[i].GetComponent<objMove>().Determine_Answer];
            }
        }
    }

    /// <summary>
    /// Shows each star at its slot in S_effPos 0.3 seconds apart, holds 2.5 seconds, then triggers
    /// each again and parks it off-screen at x 2000 rather than disabling it.
    /// </summary>
    IEnumerator Eff_On() {
        for (int i = 0; i < Star_eff.Length; i++) {
            Star_eff[i].transform.localPosition = S_effPos[i];
            Star_eff[i].SetActive(true);
            Star_Ani[i].SetTrigger("Start");
            yield return new WaitForSeconds(0.3f);
        }
        yield return new WaitForSeconds(2.5f);
        for (int i = 0; i < Star_eff.Length; i++) {
            Star_Ani[i].SetTrigger("Start");
            Star_eff[i].transform.localPosition = new Vector2(2000f, 0f);
        }
    }

    /// <summary>
    /// Turns the water drops on one per second, in array order.
    /// </summary>
    IEnumerator Water_On() { // 물방울 효과
        for (int i = 0; i < Waterdrop.Length; i++) { 
            Waterdrop[i].SetActive(true);
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Builds the stage first, waits 1.3 seconds, plays the word, and after another second starts
    /// the clock only if Question_Count is 10 or less; otherwise GameStart stays false and no tiles
    /// appear.
    /// </summary>
    IEnumerator Question_Sound() {
        Init();
        yield return new WaitForSeconds(1.3f); // 음악 사운드가 끝날때까지 기다려줌
        StartCoroutine(Sound_Manager.WordSound(EntireStageNum, 1.1f));
        yield return new WaitForSeconds(1f); // 문제단어 출력 타임 후 오브젝트 출력
        if(Question_Count <= 10)
            GameStart = true;
        if (GameStart) {
            Question_Count_Text.text = string.Format("{0}", Question_Count);
            for (int i = 0; i < hangul_Word_ArrCount; i++) {
                TouchObj[i].SetActive(true);
                yield return new WaitForSeconds(0.1f);
            }
            // Stops any twinkle left from the last stage; HungryMode starts it again if no hearts
            // remain.
            StopCoroutine("Grape_Twinkle");
            HungryMode();
        }
    }

    /// <summary>
    /// Blocks input through the EventSystem while the result window is set up, marks the selected
    /// difficulty, and counts the score up.
    /// </summary>
    IEnumerator GameOver() {
        EventSystem.SetActive(false);
        if (!HardMode) {
            Result_Check[0].GetComponent<Image>().sprite = Result_Check_Image[1];
            Result_Check[1].GetComponent<Image>().sprite = Result_Check_Image[2];
        }
        else {
            Result_Check[0].GetComponent<Image>().sprite = Result_Check_Image[0];
            Result_Check[1].GetComponent<Image>().sprite = Result_Check_Image[3];
        }

        yield return new WaitForSeconds(1f);

        isGameOver = true;
        Result_Window.SetActive(true);
        Sound_Manager.GetComponent<AudioSource>().loop = true;
        Sound_Manager.PlaySound(18);
        Result_Score.text = string.Empty + 0;
        // The count-up slows near the end. For Score 100, steps 1 to 50 are instant, 51 to 95 take
        // 0.03 seconds each and 96 to 100 take 0.1 seconds each, about 1.85 seconds in all.
        for (int i = 1; i <= Score; i++) {
            if (i > Score - 5) {
                Result_Score.text = string.Empty + i;
                yield return new WaitForSeconds(0.1f);
            }
            else if (i > Score - 50) {
                Result_Score.text = string.Empty + i;
                yield return new WaitForSeconds(0.03f);
            }
            else
                Result_Score.text = string.Empty + i;
        }
        Sound_Manager.GetComponent<AudioSource>().loop = false;

        iTween.ScaleTo(Score_obj, new Vector2(1.2f, 1.2f), 1f);
        StartCoroutine("Eff_On");
        StartCoroutine(Sound_Manager.Sound_call(19, 2f));
        yield return new WaitForSeconds(1f);
        iTween.ScaleTo(Score_obj, new Vector2(1f, 1f), 1f);
        // Picks a closing sound by score band: 0 to 300, 301 to 600, 601 to 1000 and 1001 to 2500,
        // with the two-clip call for anything else, including negative scores.
        if (Score >= 0 && Score <= 300)
            StartCoroutine(Sound_Manager.Sound_call(5, 2.2f));
        else if (Score >= 301 && Score <= 600)
            StartCoroutine(Sound_Manager.Sound_call(6, 2f));
        else if (Score >= 601 && Score <= 1000)
            StartCoroutine(Sound_Manager.Sound_call(7, 1.5f));
        else if (Score >= 1001 && Score <= 2500)
            StartCoroutine(Sound_Manager.Sound_call(8, 2f));
        else
            StartCoroutine(Sound_Manager.Sound_call(22, 23, 1.5f, 1.5f));
        yield return new WaitForSeconds(2f);
        EventSystem.SetActive(true);
    }

    /// <summary>
    /// Shows each ready sprite for one second with a scale pulse, resetting the scale between them,
    /// then sets the fish to angry and starts Question_Sound half a second later.
    /// </summary>
    IEnumerator Ready_Window() {
        Ready.SetActive(true);
        for (int i = 0; i < ReadyImage.Length; i++) {
            iTween.ScaleTo(Ready_Count, new Vector2(1.5f, 1.5f), 0.8f);
            Ready_Count.GetComponent<Image>().sprite = ReadyImage[i];
            yield return new WaitForSeconds(1f);
            Ready_Count.transform.localScale = new Vector2(1f, 1f);
        }
        StartCoroutine(Fish.Animation("Angry", 0.8f));
        StartCoroutine(Sound_Manager.Sound_call(12, 13, 2f, 3f));
        Ready.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        StartCoroutine("Question_Sound");
    }

    /// <summary>
    /// Sets isGameOver so later difficulty calls update the result window marks; Text_Init clears
    /// the counters and the hearts go back to 2.
    /// </summary>
    public void ReStart() {
        StartCoroutine(Sound_Manager.Sound_call(4, 0.6f));
        isGameOver = true;
        StartCoroutine("Ready_Window");
        Result_Window.SetActive(false);
        Text_Init();
        Second_hand.transform.localRotation = Quaternion.Euler(0, 0, 0);
        Drop.Combo = 0;
        HeartCount = 2;
        Heart_Grape.GetComponent<Image>().sprite = Grape_Image[HeartCount];
    }

    /// <summary>
    /// Only 0 to 2 change EntireStageNum; other values keep the current level but still start the
    /// countdown.
    /// </summary>
    public void Level(int difficulty) {
        StartCoroutine(Sound_Manager.Sound_call(4, 0.6f));
        switch (difficulty) {
            case 0:
                EntireStageNum = 0;
                break;
            case 1:
                EntireStageNum = 1;
                break;
            case 2:
                EntireStageNum = 2;
                break;
        }
        StartCoroutine("Ready_Window");
        Level_Window.SetActive(false);
    }

    /// <summary>
    /// Before any restart, this moves the level window's check marks; after one, it plays a click
    /// and swaps the result window sprites. Either way HardMode takes the new value.
    /// </summary>
    public void difficulty(bool gamemode) {
        if (isGameOver) {
            StartCoroutine(Sound_Manager.Sound_call(4, 0.6f));

            if (!gamemode) {
                Result_Check[0].GetComponent<Image>().sprite = Result_Check_Image[1];
                Result_Check[1].GetComponent<Image>().sprite = Result_Check_Image[2];
            }
            else {
                Result_Check[0].GetComponent<Image>().sprite = Result_Check_Image[0];
                Result_Check[1].GetComponent<Image>().sprite = Result_Check_Image[3];
            }
            HardMode = gamemode;
        }
        else {
            if (!gamemode) {
                HardMode = gamemode;
                Check_Image[0].SetActive(true);
                Check_Image[1].SetActive(false);
            }
            else {
                HardMode = gamemode;
                Check_Image[0].SetActive(false);
                Check_Image[1].SetActive(true);
            }
        }
    }

    public void Back() { //이전화면으로
        PlayerPrefsDataControl.GoBack();
    }

    public void goHome() { // 초기화면으로
        PlayerPrefsDataControl.GoHome();
    }

    /// <summary>
    /// Does nothing while any tile in Touchobj_list has TouchOn set, so an answer in progress
    /// cannot be cut off.
    /// </summary>
    public void Quit(int num) { // 1-홈으로, 2-뒤로가기
        for (int i = 0; i < Touchobj_list.Count; i++) {
            if (Touchobj_list[i].GetComponent<objMove>().TouchOn) { // 정답 처리중엔 못 나가게 막기
                return;
            }

        }
        Sound_Manager.TicToc_Sound.Pause();
        StartCoroutine(Sound_Manager.Sound_call(4, 0.6f));
        // A zero timeScale freezes FixedUpdate and every WaitForSeconds until the panel is closed.
        Time.timeScale = 0;
        Quit_Panel.SetActive(true);
        if (num == 1)
            Quit_Text.text = "Do you want to go\nhome?";
        else if (num == 2)
            Quit_Text.text = "Do you want to go\none step back?";
        // Values other than 1 or 2 still open the panel, but Quit_Yes then does nothing except
        // restore the time scale.
        Quitnum = num;
    }

    public void Quit_Yes() { // 나갈 경우
        StartCoroutine(Sound_Manager.Sound_call(4, 0.6f));
        switch (Quitnum) {
            case 1:
                Sound_Manager.TicToc_Sound.Stop();
                goHome();
                break;
            case 2:
                Sound_Manager.TicToc_Sound.Stop();
                Back();
                break;
        }
        Time.timeScale = 1; // 해당씬 열면서 0으로 되는것을 방지
    }
    public void QuitPanel_Off() { // 나가기 눌렀다 취소하는 경우
        StartCoroutine(Sound_Manager.Sound_call(4, 0.6f));
        // The time scale goes back to 1 first, then to 0 again if a pause was on before Quit, so
        // cancelling keeps that pause.
        Time.timeScale = 1;
        Quit_Panel.SetActive(false);
        Quitnum = 0;
        if(!Is_pause) { // 일시정지 중 나가기를 눌렀을 때 바로 재생되던것을 방지
            Time.timeScale = 1;
            Sound_Manager.TicToc_Sound.UnPause();
        }
        else {
            Time.timeScale = 0;
        }
    }

    /// <summary>
    /// Toggles pause, again refusing while a tile has TouchOn set, and switches the button sprite
    /// between PauseImage 0 and 1.
    /// </summary>
    public void Pause() { // 일시정지
        for (int i = 0; i < Touchobj_list.Count; i++) {
            if (Touchobj_list[i].GetComponent<objMove>().TouchOn) { // 정답 처리중엔 못 나가게 막기
                return;
            }

        }
        if (!Is_pause) {
            PauseObj.GetComponent<Image>().sprite = PauseImage[1];
            Time.timeScale = 0;
            Is_pause = true;
            Sound_Manager.TicToc_Sound.Pause();
            Sound_Manager.Sound.Pause();
            Sound_Manager.Word_Sound.Pause();
            // Raycasts are turned off on the drop target and on every tile so taps cannot reach
            // them while time is frozen.
            Drop.GetComponent<Image>().raycastTarget = false;
            for (int i = 0; i < TouchObj.Length; i++) {
                TouchObj[i].GetComponent<Image>().raycastTarget = false;
            }
        }
        else {
            PauseObj.GetComponent<Image>().sprite = PauseImage[0];
            Time.timeScale = 1;
            Is_pause = false;
            Sound_Manager.TicToc_Sound.UnPause();
            Sound_Manager.Sound.UnPause();
            Sound_Manager.Word_Sound.UnPause();
            Drop.GetComponent<Image>().raycastTarget = true;
            for (int i = 0; i < TouchObj.Length; i++) {
                TouchObj[i].GetComponent<Image>().raycastTarget = true;
            }
        }
    }

    /// <summary>
    /// Shows 5 on the timer until the next Stage_Init sets PlayTime back to 9.
    /// </summary>
    void Text_Init() { // 게임 도중 나갔을 경우
        GameStart = false;
        if (Level_Window.activeInHierarchy) {
            Level_Window.SetActive(false);
        }
        Question_Count = 1;
        Question_Count_Text.text = string.Format("{0}", Question_Count);
        Score = 0;
        Score_Text.text = string.Format("{0}", Score);
        PlayTime = 5f;
        Time_Text.text = string.Format("{0}", (int)PlayTime);
    }

    // 하트 체크 
    public IEnumerator Grape_Twinkle() { // 배고프 타이밍 하트 깜박거림
        // Tints the grape pink for 0.2 seconds, then white for 0.2 seconds, giving one 0.4 second
        // blink.
        Heart_Grape.GetComponent<Image>().color = new Color(1f, 0.8f, 0.8f);
        yield return new WaitForSeconds(0.2f);
        Heart_Grape.GetComponent<Image>().color = new Color(1f, 1f, 1f);
        yield return new WaitForSeconds(0.2f);
        // A new copy starts before the check below; StopCoroutine by name stops the copies started
        // by name, which ends the loop once the game is stopped and hearts are back.
        StartCoroutine("Grape_Twinkle");
        if(!GameStart && !HeartCount.Equals(0)) { // 포도가 배고파서 깜.빡.이는 와중 포도를 준 경우.
            StopCoroutine("Grape_Twinkle");
            Heart_Grape.GetComponent<Image>().color = new Color(1f, 1f, 1f);
        }
    }

    /// <summary>
    /// Called as the tiles appear: with zero hearts, the grape blinks, the clock speed doubles, and
    /// half the time a heart item is placed.
    /// </summary>
    void HungryMode() { // 배고프면 시간이 두 배로 빨리 흐름
        if (HeartCount.Equals(0)) {
            Hungry = true;
            StartCoroutine("Grape_Twinkle");
        }
        else {
            Hungry = false;
        }

        if (Hungry) {
            HungryTime = 2;
            if (Random.Range(0,2).Equals(0)) { //배고파도 절반 확률로 딸기가 나옴
                // Random.Range(0, 5) gives 0 to 4, so HeartPos needs at least five positions.
                int HeartNum = Random.Range(0,5);
                Heart.transform.localPosition = HeartPos[HeartNum];
                Heart.SetActive(true);
            }
        }
        else {
            HungryTime = 1;
        }
    }

    /// <summary>
    /// Hides the visible tiles and flags them IsSkill, then puts tile 0 still at the centre holding
    /// the answer and its sprite for the level.
    /// </summary>
    public void HeartSkill() { // 딸기 아이템
        Heart.SetActive(false);
        for (int i = 0; i < hangul_Word_ArrCount; i++) {
            TouchObj[i].SetActive(false);
            TouchObj[i].GetComponent<objMove>().IsSkill = true;
        }
        TouchObj[0].SetActive(true);
        TouchObj[0].transform.localPosition = new Vector2(0f, 0f);
        TouchObj[0].GetComponent<objMove>().MoveVector = new Vector2(0, 0);
        TouchObj[0].GetComponent<objMove>().Determine_Answer = AnswerNum;
        // Tile 0 is appended to the list so Quit and Pause also check it.
        Touchobj_list.Add(TouchObj[0]);
        switch (EntireStageNum) {
            case 0:
                TouchObj[0].GetComponent<Image>().sprite = consonant_Sprite[AnswerNum];
                break;
            case 1:
                TouchObj[0].GetComponent<Image>().sprite = vowel_Sprite[AnswerNum];
                break;
            case 2:
                TouchObj[0].GetComponent<Image>().sprite = consonant_vowel_Sprite[AnswerNum];
                break;

        }
    }
}
