/*
 * Plays the letter-fish game scene with button presses, taps and drags on the test host, and
 * checks scoring, combos, hearts, hunger, the clock, tile popping, pause and quit, and the result
 * screen. Take caches the GameManager, TouchObj_Drop and SoundManager after a scene opens, and
 * every helper reads through those fields, so Play or Take must run first. NextQuestion waits for
 * the last tile of the question to appear. Shown, Answer and Wrong pick tiles from the active
 * TouchObj entries by comparing each tile's Determine_Answer with AnswerNum.
 */
using System;
using System.Linq;
using Player;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LetterFishGameTests
{
    GameManager gm;
    TouchObj_Drop drop;
    SoundManager sound;

    static GameObject Find(string name) { return UnityHost.FindAny(name); }
    static string TextOf(string name) { return Find(name).GetComponent<Text>().text; }
    /// <summary>
    /// Passes the name as the assertion message, so a failure shows which button could not be
    /// pressed.
    /// </summary>
    static void Press(string name) { Assert.True(UnityHost.PressButton(UnityHost.FindActive(name)), name); }
    static void Tap(GameObject tile) { Assert.True(UnityHost.Click(tile)); }

    /// <summary>
    /// Returns the result instead of asserting, so callers can wrap it in Assert.True or use it as
    /// a condition.
    /// </summary>
    static bool RunUntil(Func<bool> done, float seconds = 20)
    {
        for (int i = 0; i < seconds * 60 && !done(); i++) UnityHost.Step();
        return done();
    }

    void Take()
    {
        gm = UnityEngine.Object.FindObjectOfType<GameManager>();
        drop = UnityEngine.Object.FindObjectOfType<TouchObj_Drop>();
        sound = UnityEngine.Object.FindObjectOfType<SoundManager>();
    }

    /// <summary>Game_01 opened, a mode and a letter set chosen, the first question's tiles shown.</summary>
    void Play(bool hard, string set)
    {
        Scenes.Open("Game_01");
        Take();
        Press(hard ? "Btn_Hard" : "Btn_Normal");
        Press("Btn_" + set);
        Assert.True(NextQuestion());
    }

    /// <summary>Runs until the question's last tile is shown and its hunger settled (0.1 s after it).</summary>
    bool NextQuestion()
    {
        // hangul_Word_ArrCount - 1 indexes the last tile of the question, for example 2 for the
        // three tiles of normal mode and 4 for the five of hard mode.
        bool shown = RunUntil(() => gm.GameStart && gm.TouchObj[gm.hangul_Word_ArrCount - 1].activeSelf);
        // The extra 0.2 s covers the 0.1 s hunger settling that follows the last tile.
        UnityHost.Run(0.2f);
        return shown;
    }
    GameObject[] Shown { get { return gm.TouchObj.Where(t => t.activeSelf).ToArray(); } }
    /// <summary>
    /// Single throws unless exactly one shown tile carries the answer, so reading Answer also
    /// checks that rule.
    /// </summary>
    GameObject Answer { get { return Shown.Single(t => t.GetComponent<objMove>().Determine_Answer == gm.AnswerNum); } }
    GameObject Wrong { get { return Shown.First(t => t.GetComponent<objMove>().Determine_Answer != gm.AnswerNum); } }
    static void DropOnFish(GameObject tile) { Assert.True(UnityHost.Drag(tile, Find("Fish"))); }

    [Fact]
    public void FromTheMenuALevelIsChosenAndTheSpokenLetterDroppedOnTheFishScores()
    {
        Scenes.Open("Main");
        UnityHost.Step();
        Press("Btn_Game");
        // One second lets the game panel open before its level button is pressed.
        UnityHost.Run(1);
        Press("Btn_Game_00");
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "Game_01"));
        Take();
        Assert.True(Find("Level_Window").activeSelf);

        Press("Btn_Normal");
        Press("Btn_consonant");
        Assert.False(Find("Level_Window").activeSelf);
        Assert.True(Find("Ready").activeSelf);
        Assert.True(NextQuestion());

        Assert.Equal(3, Shown.Length);
        GameObject answer = Answer;
        // The last spoken word must be the answer's consonant sound, so the spoken letter and the
        // tile match.
        Assert.Equal(sound.consonant_Sound[gm.AnswerNum], sound.Word_Sound.played.Last());
        Assert.Equal(gm.consonant_Sprite[gm.AnswerNum], answer.GetComponent<Image>().sprite);
        Vector3 from = answer.transform.position;
        UnityHost.Run(0.5f);
        Assert.NotEqual(from, answer.transform.position);

        // The score adds the whole seconds left, truncated by the cast. With 7.8 s left, a normal
        // answer gives 50 + 7 = 57.
        int left = (int)gm.PlayTime;
        DropOnFish(answer);
        Assert.False(gm.GameStart);
        Assert.Empty(Shown);
        // The score is checked only after 1.2 s, once the drop has been resolved.
        UnityHost.Run(1.2f);
        Assert.Equal(50 + left, gm.Score);
        Assert.Equal((50 + left).ToString(), TextOf("ScoreText"));
        Assert.Equal(3, gm.HeartCount);
        Assert.Equal(gm.Grape_Image[3], Find("Grape").GetComponent<Image>().sprite);
        Assert.True(NextQuestion());
        Assert.Equal("2", TextOf("QuestionText"));
    }

    [Fact]
    public void QuickAnswersBuildACombo_FromTheThirdTheBaseIsMultiplied_ASlowOneResetsIt()
    {
        Play(false, "vowel");
        int expected = 0;
        for (int q = 1; q <= 3; q++)
        {
            int left = (int)gm.PlayTime;
            DropOnFish(Answer);
            // The third quick answer in a row triples the base. With 8 s left it earns 3 * 50 + 8
            // = 158 instead of 58.
            expected += (q < 3 ? 50 : 3 * 50) + left;
            Assert.True(NextQuestion());
            Assert.Equal(expected, gm.Score);
        }
        Assert.Equal("3 Combo!", TextOf("ComboText"));

        // Waiting until under 4 s makes the next answer slow, which resets Combo to 0 and scores
        // only the plain base plus the seconds left.
        Assert.True(RunUntil(() => gm.PlayTime < 4));
        int slow = (int)gm.PlayTime;
        DropOnFish(Answer);
        Assert.Equal(0, drop.Combo);
        Assert.True(NextQuestion());
        Assert.Equal(expected + 50 + slow, gm.Score);
    }

    [Fact]
    public void WrongTilesCostHearts_NoHeartsMakeTheFishHungry_TheHeartItemLeavesTheAnswerAlone()
    {
        // Hard mode with both letter sets shows five tiles and uses a base of 70.
        Play(true, "consonant_vowel");
        Assert.Equal(5, Shown.Length);
        Assert.NotNull(Answer);
        Assert.Equal(70, drop.Nomal_Score);

        // Two wrong drops take the hearts down to 1 and then 0, with the grape sprite following
        // each count and no points scored.
        for (int hearts = 1; hearts >= 0; hearts--)
        {
            DropOnFish(Wrong);
            Assert.Equal(hearts, gm.HeartCount);
            Assert.Equal(gm.Grape_Image[hearts], Find("Grape").GetComponent<Image>().sprite);
            Assert.Equal(0, gm.Score);
            Assert.True(NextQuestion());
        }
        Assert.Equal(3, gm.Question_Count);
        Assert.True(gm.Hungry);
        float before = gm.PlayTime;
        UnityHost.Run(1);
        // While hungry, the clock loses about two seconds per second of play, checked within 1.9
        // to 2.1.
        Assert.InRange(before - gm.PlayTime, 1.9f, 2.1f);

        // The heart item shows on half of the hungry questions.
        while (!gm.Heart.activeSelf && gm.Question_Count < 10)
        {
            DropOnFish(Wrong);
            Assert.True(NextQuestion());
        }
        // Using the heart item hides every tile except TouchObj[0], which is centred and shows the
        // answer's sprite.
        Press("Heart");
        Assert.False(gm.Heart.activeSelf);
        GameObject alone = Assert.Single(Shown);
        Assert.Same(gm.TouchObj[0], alone);
        Assert.Equal(Vector3.zero, alone.transform.localPosition);
        Assert.Equal(gm.consonant_vowel_Sprite[gm.AnswerNum], alone.GetComponent<Image>().sprite);

        int score = gm.Score, left = (int)gm.PlayTime;
        DropOnFish(alone);
        Assert.Equal(1, gm.HeartCount);
        Assert.True(NextQuestion());
        // Answering after the heart item scores the hard base of 70 plus the seconds left and ends
        // hunger.
        Assert.Equal(score + 70 + left, gm.Score);
        Assert.False(gm.Hungry);
    }

    [Fact]
    public void TilesBounceBetweenTheWalls_TheClockTicksFromFiveAndTimeOverUsesUpTheQuestion()
    {
        Play(false, "consonant");
        GameObject[] tiles = Shown;
        Vector2[] moves = tiles.Select(t => t.GetComponent<objMove>().MoveVector).ToArray();
        bool bounced = false;
        // Steps frame by frame until the question ends on its own, checking every tile each frame.
        while (gm.GameStart)
        {
            UnityHost.Step();
            for (int i = 0; i < tiles.Length; i++)
            {
                Vector3 p = tiles[i].transform.localPosition;
                Assert.InRange(p.x, -540f, 540f);
                Assert.InRange(p.y, -100f, 190f);
                Vector2 m = tiles[i].GetComponent<objMove>().MoveVector;
                // A bounce is counted when either velocity component has flipped sign from its
                // starting value and is not zero.
                bounced |= m.x == -moves[i].x && m.x != 0 || m.y == -moves[i].y && m.y != 0;
            }
            // No tick may sound above 5.1 s. Between 4.5 and 4.6 s exactly one has sounded and the
            // second hand is at -180 degrees.
            if (gm.PlayTime > 5.1f) Assert.Empty(sound.TicToc_Sound.played);
            if (gm.PlayTime > 4.5f && gm.PlayTime < 4.6f)
            {
                Assert.Single(sound.TicToc_Sound.played);
                Assert.True(Quaternion.Angle(Quaternion.Euler(0, 0, -180), gm.Second_hand.transform.localRotation) < 0.1f);
            }
        }
        Assert.True(bounced);
        Assert.Single(sound.TicToc_Sound.played);

        // When time runs out, every tile is gone, the EventSystem is off while the fish's TimeOver
        // animation plays, and input returns with the next question.
        Assert.True(gm.PlayTime <= 1);
        Assert.Equal(1, gm.HeartCount);
        Assert.Empty(Shown);
        Assert.False(Find("EventSystem").activeSelf);
        Assert.Equal(1, Find("Fish").GetComponent<Animator>().GetInteger("TimeOver"));
        Assert.True(NextQuestion());
        // A timeout uses up the question, so the counter moves on to 2 with no points scored.
        Assert.Equal(2, gm.Question_Count);
        Assert.True(Find("EventSystem").activeSelf);
        Assert.Equal(0, gm.Score);
    }

    [Fact]
    public void ThreeTapsPopATile_TheAnswerMovesToARemainingTile_TheLastTileStays()
    {
        Play(false, "consonant");
        // Each third tap pops the answer tile. The answer then moves to the last tile of
        // Touchobj_list, which takes on the answer's sprite.
        for (int popped = 1; popped <= 2; popped++)
        {
            GameObject answer = Answer;
            Tap(answer);
            Tap(answer);
            Assert.True(answer.activeSelf);
            Tap(answer);
            Assert.False(answer.activeSelf);
            Assert.Equal(3 - popped, gm.Touchobj_list.Count);
            Assert.Same(gm.Touchobj_list.Last(), Answer);
            Assert.Equal(gm.consonant_Sprite[gm.AnswerNum], Answer.GetComponent<Image>().sprite);
        }
        GameObject last = Answer;
        // Once only one tile remains, three taps no longer pop it.
        for (int i = 0; i < 3; i++) Tap(last);
        Assert.True(last.activeSelf);
    }

    [Fact]
    public void PauseFreezesTheGame_QuitAsksFirst_BothAreRefusedWhileAShownTileIsDragged()
    {
        Play(false, "consonant");
        Press("Btn_Pause");
        float time = gm.PlayTime;
        // Records a tile's position so the freeze can be checked on movement as well as on the
        // clock.
        Vector3 at = gm.TouchObj[1].transform.position;
        UnityHost.Run(1);
        Assert.Equal(time, gm.PlayTime);
        Assert.Equal(at, gm.TouchObj[1].transform.position);
        Assert.Equal(gm.PauseImage[1], Find("Btn_Pause").GetComponent<Image>().sprite);
        Assert.False(UnityHost.Drag(gm.TouchObj[1], Find("Fish")));

        Press("Btn_Home");
        Assert.Equal("Do you want to go\nhome?", Find("QuitText").GetComponent<TMPro.TMP_Text>().text);
        // Declining the quit keeps timeScale at 0, because the game is still paused. Only Pause
        // resumes it.
        Press("Btn_QuitNo");
        Assert.Equal(0, Time.timeScale);
        Press("Btn_Pause");
        Assert.Equal(1, Time.timeScale);
        UnityHost.Run(0.5f);
        Assert.True(gm.PlayTime < time);

        // A popped tile shortens the list; the dragged tile 2 must still be seen.
        for (int i = 0; i < 3; i++) Tap(gm.TouchObj[0]);
        // Tile 0 has just been popped, so tile 2 is still shown and is the one dragged.
        GameObject dragged = gm.TouchObj[2];
        Assert.True(UnityHost.PointerDown(dragged));
        ExecuteEvents.Execute<IBeginDragHandler>(dragged, h => h.OnBeginDrag(UnityHost.Pointer));
        // While a shown tile is being dragged, Pause leaves timeScale at 1 and Back opens no quit
        // panel.
        Press("Btn_Pause");
        Assert.Equal(1, Time.timeScale);
        Press("Btn_Back");
        Assert.False(Find("Quit_Panel").activeSelf);
        ExecuteEvents.Execute<IEndDragHandler>(dragged, h => h.OnEndDrag(UnityHost.Pointer));

        // Once the drag has ended, Back opens the quit panel and stops time. QuitYes returns to
        // Main and stores Game as the main menu type.
        Press("Btn_Back");
        Assert.True(Find("Quit_Panel").activeSelf);
        Assert.Equal(0, Time.timeScale);
        Press("Btn_QuitYes");
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "Main"));
        Assert.Equal((int)PlayerPrefsDataControl.MAIN_MENU_TYPE.Game, PlayerPrefs.GetInt("MainButtonType"));
    }

    [Fact]
    public void AfterTheTenthQuestionTheResultCountsUpAndPraises_ReStartPlaysAgainInTheChosenMode()
    {
        Play(false, "consonant");
        for (int q = 1; q <= 10; q++)
        {
            DropOnFish(Answer);
            if (q < 10) Assert.True(NextQuestion());
        }
        Assert.True(RunUntil(() => Find("Result_Window").activeSelf));
        Assert.False(gm.GameStart);
        Assert.False(Find("EventSystem").activeSelf);
        // Ten quick answers with combos push the score past 2500, well above ten plain answers.
        Assert.True(gm.Score > 2500);
        Assert.True(RunUntil(() => TextOf("ResultScore") == gm.Score.ToString()));
        Assert.True(RunUntil(() => Find("EventSystem").activeSelf));
        // The last sound must be one of the two praise clips, TouchAudio 22 or 23.
        Assert.Contains(sound.Sound.played.Last(), new[] { sound.TouchAudio[22], sound.TouchAudio[23] });
        Assert.Equal(11, gm.Question_Count);

        // Choosing hard on the result screen switches its button to the checked sprite. ReStart
        // then plays hard mode: score 0, two hearts, question 1 and five tiles.
        Press("Btn_ResultHard");
        Assert.Equal(gm.Result_Check_Image[3], Find("Btn_ResultHard").GetComponent<Image>().sprite);
        Press("Btn_ReStart");
        Assert.False(Find("Result_Window").activeSelf);
        Assert.Equal("0", TextOf("ScoreText"));
        Assert.Equal(2, gm.HeartCount);
        Assert.True(NextQuestion());
        Assert.Equal(1, gm.Question_Count);
        Assert.Equal(5, Shown.Length);
    }
}
