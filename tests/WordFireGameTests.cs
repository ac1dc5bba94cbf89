/*
 * Drives the Game_02 word-fire game through a Unity host that steps frames or runs seconds of game
 * time, presses buttons by object name and reads the controller's public fields. The helpers form
 * one path: Play opens the scene and picks a level and mode, Next waits for the fires to be armed,
 * and Tap waits, checks the spoken answer, then presses the answer fire or another armed one.
 * Popups and Bar check the results. Each fact walks one flow: menu entry, question setup from the
 * CSV, speed and combo scoring with losing on misses, winning, the drift limit, replay and pause.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class WordFireGameTests
{
    /// <summary>
    /// Looked up anew on each use, so a test reads the controller of whatever scene is loaded at
    /// that moment.
    /// </summary>
    static GameCtrl_02 Ctrl { get { return UnityHost.FindAny("GameCtrl").GetComponent<GameCtrl_02>(); } }

    static void Press(string name)
    {
        // The name doubles as the failure message; the step after it lets the click's effects show
        // before the next check.
        Assert.True(UnityHost.PressButton(UnityHost.FindActive(name)), name);
        UnityHost.Step();
    }
    static void Until(Func<bool> done, int frames = 1500)
    {
        // done() is checked again after the loop, so running out of the frame budget (1500 by
        // default) fails the test instead of passing quietly.
        for (int i = 0; i < frames && !done(); i++) UnityHost.Step();
        Assert.True(done());
    }
    /// <summary>FireMove arms the fires' buttons when they start to drift.</summary>
    static bool Launched(GameCtrl_02 c) { return c.Fire[0].GetComponent<Button>().enabled; }
    /// <summary>
    /// Uses the first fire's button as the sign that the next question has launched.
    /// </summary>
    static void Next(GameCtrl_02 c) { Until(() => Launched(c)); }
    /// <summary>
    /// Requires the first result button to be enabled too, so the wait also covers the time after
    /// the plane appears but before its buttons work.
    /// </summary>
    static bool ResultShown(GameCtrl_02 c) { return c.ResultPlane.activeSelf && c.ResultButton[0].GetComponent<Button>().enabled; }

    /// <summary>Game_02 loaded, a level and a mode chosen, and the first fires launched.</summary>
    static GameCtrl_02 Play(int level, int mode)
    {
        Scenes.Open("Game_02");
        Press("Btn_Level_" + level);
        Press("Btn_Mode_" + mode);
        GameCtrl_02 c = Ctrl;
        Next(c);
        return c;
    }

    /// <summary>
    /// Strips the size markup so a fire's word can be compared with the bare answer text.
    /// </summary>
    static string Word(TMPro.TMP_Text t) { return t.text.Replace("<size=+10>", "").Replace("</size>", ""); }
    /// <summary>The question's fires, armed for taps while they drift.</summary>
    static List<int> Armed(GameCtrl_02 c) { return Enumerable.Range(0, c.Fire.Length).Where(i => c.Fire[i].GetComponent<Button>().enabled).ToList(); }

    /// <summary>Taps the fire with the answer word, or another one, after some seconds of drift.</summary>
    static int Tap(GameCtrl_02 c, bool right, float after = 0)
    {
        UnityHost.Run(after);
        // The last clip played by the question source must be named after the answer word.
        Assert.Equal(c.ShowAnswer.text, c.QuestionSound.GetComponent<AudioSource>().played.Last().name);   // the answer spoken
        // Single also asserts that exactly one armed fire shows the answer; a wrong tap needs at
        // least two armed fires.
        int answer = Armed(c).Single(i => Word(c.TMPBend[i]) == c.ShowAnswer.text);
        int fire = right ? answer : Armed(c).First(i => i != answer);
        Assert.True(UnityHost.PressButton(c.Fire[fire]));
        UnityHost.Step();
        return fire;
    }
    static void Popups(GameCtrl_02 c, int fire, string score, string combo)
    {
        // Popups are read 0.8 s after the tap; the combo text stays empty on a first combo.
        UnityHost.Run(0.8f);
        Assert.Equal("<size=+10>" + score + "</size>", c.TMPFireScoreBend[fire].text);
        Assert.Equal(combo, c.TMPComboBend[fire].text);
    }
    static void Bar(GameObject bar, string sprite)
    {
        Assert.True(bar.activeSelf);
        Assert.Equal(sprite, bar.GetComponent<Image>().sprite.name);
        // The bar must be fully filled, to three decimal places.
        Assert.Equal(1f, bar.GetComponent<Image>().fillAmount, 3);
    }
    static int Played(GameObject source, string clip) { return source.GetComponent<AudioSource>().played.Count(a => a.name == clip); }

    [Fact]
    public void MenuOpensTheGameWhereTheRightFireScoresAndBibiShootsWater()
    {
        Scenes.Open("Main");
        UnityHost.Step();
        Press("Btn_Game");
        UnityHost.Run(1);
        Press("Btn_Game_01");
        // The scene switch may take up to 300 frames.
        Until(() => SceneManager.GetActiveScene().name == "Game_02", 300);
        UnityHost.Step();
        GameCtrl_02 c = Ctrl;
        Assert.True(c.SelectLevel.activeInHierarchy);
        Assert.Empty(Armed(c));

        Press("Btn_Level_1");
        Press("Btn_Mode_0");
        Next(c);
        Assert.False(c.SelectLevel.activeSelf);
        Assert.True(c.MonCtrl.Mon_obj.activeSelf && c.BibiCtrl.Bibi_obj.activeSelf);
        Assert.Equal(3, Armed(c).Count);                       // CSV row 10

        List<int> fires = Armed(c);
        int fire = Tap(c, true);
        Popups(c, fire, "+10", "");
        Bar(c.TopScoreObject[0], "ScoreBar_00");
        Assert.True(c.BibiCtrl.WaterEffect.activeSelf);
        // The tapped fire's index picks the water animation: fire 0 Up, 1 Middle, 2 Down.
        Assert.Contains(new[] { "Up", "Middle", "Down" }[fire], c.BibiCtrl.WaterEffect.GetComponent<Animator>().history);
        Assert.All(fires, i => Assert.Contains("Pung", c.Fire[i].GetComponent<Animator>().history));
        UnityHost.Run(0.6f);
        // After 0.6 s every fire of the question is inactive.
        Assert.All(fires, i => Assert.False(c.Fire[i].activeSelf));  // the pop's SetOff event
        Next(c);
        Assert.Equal("2", c.StepTMP.text);
    }

    [Fact]
    public void EachQuestionBreathesItsRowsFireCountWithDistinctWordsOfTheModeUpToTheLast()
    {
        Scenes.Open("Game_02");
        UnityHost.Step();
        GameCtrl_02 c = Ctrl;
        // Rows are indexed as level * 10 + q, so three levels of ten questions read rows 0 to 29.
        List<Dictionary<string, object>> data = CSVParser.Read(c.filename);
        for (int mode = 0; mode < c.ModeString.Length; mode++)
        {
            // A mode's word list is the first ModeTotalNum rows of that mode's column.
            var words = Enumerable.Range(0, c.ModeTotalNum[mode]).Select(r => data[r][c.ModeString[mode]].ToString()).ToList();
            var seen = new HashSet<string>();
            c.ModeNum = mode;
            // Two passes over all 30 questions. The union of shown words must equal the whole
            // list, so every word, the last included, appears at least once.
            for (int round = 0; round < 2; round++)
                for (int level = 0; level < 3; level++)
                    for (int q = 0; q < 10; q++)
                    {
                        // Cleared first, so only texts set by this QuestionSetting call are
                        // counted.
                        foreach (var t in c.TMPBend) t.text = "";
                        c.TotalStageNum = level;
                        c.QuestionSetting(q);
                        var shown = c.TMPBend.Where(t => t.text != "").Select(Word).ToList();
                        Assert.Equal(int.Parse(data[level * 10 + q]["QuestionNum"].ToString()), shown.Count);
                        Assert.Equal(shown.Count, shown.Distinct().Count());
                        Assert.Subset(new HashSet<string>(words), new HashSet<string>(shown));
                        Assert.Contains(c.ShowAnswer.text, shown);
                        seen.UnionWith(shown);
                    }
            Assert.Equal(words.Count, seen.Count);                   // the last word of the mode too
        }
    }

    [Fact]
    public void ScoreGrowsBySpeedAndComboAMissBreaksTheComboAndThreeMissesLose()
    {
        GameCtrl_02 c = Play(0, 1);
        Popups(c, Tap(c, true), "+10", "");                       // under 0.7 s, combo 1: +12
        Next(c);
        Popups(c, Tap(c, true, 1.0f), "+6", "2Combo!");           // +4 +6
        Next(c);
        Popups(c, Tap(c, true, 1.6f), "+3", "3Combo!");           // +6 +3
        Bar(c.TopScoreObject[1], "ScoreBar_01");
        Bar(c.TopScoreObject[2], "ScoreBar_01");
        Next(c);
        // A wrong tap; 0.2 s later the fires are past x 500.
        Tap(c, false);
        UnityHost.Run(0.2f);
        Assert.True(c.Fire[0].transform.localPosition.x > 500);   // the fires flung away
        UnityHost.Run(0.3f);
        // Misses fill the bottom bars in order, with sprites ScoreBar_03, then _04, then _05 on
        // the third.
        Bar(c.BottomScoreObject[0], "ScoreBar_03");
        Assert.Equal(1, c.BibiCtrl.BibiAni.GetInteger("Idle"));    // damaged
        Next(c);
        Popups(c, Tap(c, true), "+10", "");                       // combo 1 again: +12
        Bar(c.TopScoreObject[3], "ScoreBar_01");
        Next(c);
        Tap(c, false);
        Next(c);
        Bar(c.BottomScoreObject[1], "ScoreBar_04");
        Tap(c, false);
        // The third miss ends play, so no new fires are armed after 3 s.
        UnityHost.Run(3);
        Assert.False(Launched(c));
        Bar(c.BottomScoreObject[2], "ScoreBar_05");
        Until(() => ResultShown(c));
        Assert.Contains("Lose", c.BibiCtrl.BibiAni.history);
        Assert.Contains("Win", c.MonCtrl.MonAni.history);
        // 12 + (4 + 6) + (6 + 3) + 12 = 43, the misses adding nothing.
        Assert.Equal("43", c.ResultText.text);
    }

    [Fact]
    public void TenRightAnswersFillTheTopBarWinAndCountTheScore()
    {
        GameCtrl_02 c = Play(2, 2);
        // Mode 2 is played here; level 2 shows five fires.
        Assert.Equal(5, Armed(c).Count);                       // CSV row 20
        for (int i = 0; i < 10; i++)
        {
            Tap(c, true);
            // No Next after the tenth answer, since no question follows.
            if (i < 9) Next(c);
        }
        Until(() => ResultShown(c));
        Bar(c.TopScoreObject[0], "ScoreBar_00");
        // The first top bar uses ScoreBar_00, the middle eight ScoreBar_01, and the tenth
        // ScoreBar_02.
        for (int i = 1; i < 9; i++) Bar(c.TopScoreObject[i], "ScoreBar_01");
        Bar(c.TopScoreObject[9], "ScoreBar_02");
        Assert.False(c.BottomScoreObject[0].activeSelf);
        Assert.Contains("Win", c.BibiCtrl.BibiAni.history);
        Assert.Contains("Lose", c.MonCtrl.MonAni.history);
        // With combos 1 to 10 it is 2 × 55 + 10 × 10 = 210.
        Assert.Equal("210", c.ResultText.text);                     // sum of 2 x combo + 10
        Assert.True(c.VictoryEffect.activeSelf);
        Assert.Equal(1, c.StarParent.transform.childCount);
    }

    [Fact]
    public void AFireLeftToDriftWarnsOnceAtTheDangerPointAndEscapesAtTheLimit()
    {
        GameCtrl_02 c = Play(0, 0);
        // 2.0 s of drift plays the Danger clip once, before the limit check starts.
        UnityHost.Run(2.0f);
        Assert.Equal(1, Played(c.EffectSound, "Danger"));
        Assert.False(c.LimitCtrl.isChecking);
        UnityHost.Run(0.6f);
        // By 2.6 s the limit check is on, and the buttons and colliders are off, so the fire can
        // no longer be tapped.
        Assert.True(c.LimitCtrl.isChecking);
        Assert.False(Launched(c));
        Assert.False(c.Fire[0].GetComponent<BoxCollider>().enabled);
        UnityHost.Run(0.4f);
        // By 3.0 s the escape counts as a miss, like a wrong tap.
        Bar(c.BottomScoreObject[0], "ScoreBar_03");
        Assert.Equal(1, c.BibiCtrl.BibiAni.GetInteger("Idle"));
        Next(c);
        // The count is still 1 after the next launch, and the check is reset.
        Assert.Equal(1, Played(c.EffectSound, "Danger"));
        Assert.Equal("2", c.StepTMP.text);
        Assert.False(c.LimitCtrl.isChecking);
    }

    [Fact]
    public void ReplayAfterTheResultStartsTheSameLevelWithTheCountersReset()
    {
        GameCtrl_02 c = Play(1, 0);
        // One right answer and then three misses, the third of which ends the game.
        for (int i = 0; i < 4; i++)
        {
            Tap(c, i == 0);
            if (i < 3) Next(c);
        }
        Until(() => ResultShown(c));
        Press("Btn_Replay");
        UnityHost.Run(1.1f);
        Assert.False(c.ResultPlane.activeSelf);
        // After the 1.1 s replay transition the score reads 00, the step reads 1, and every bar is
        // hidden and empty.
        Assert.Equal("00", c.ResultText.text);
        Assert.Equal("1", c.StepTMP.text);
        Assert.All(c.TopScoreObject.Concat(c.BottomScoreObject), b => Assert.False(b.activeSelf));
        Assert.All(c.TopScoreObject.Concat(c.BottomScoreObject), b => Assert.Equal(0f, b.GetComponent<Image>().fillAmount));

        Next(c);
        Assert.Equal(3, Armed(c).Count);                       // level 1 again: CSV row 10
        Tap(c, true);
        Next(c);
        // The first right answer after replay fills slot 0 again, so slot 1 stays off.
        Assert.False(c.TopScoreObject[1].activeSelf);                // the first right answer of this game
        Tap(c, false);                                              // and a first miss no longer ends it
        Next(c);
        Assert.False(c.BottomScoreObject[1].activeSelf);
        Assert.Equal("3", c.StepTMP.text);
    }

    [Fact]
    public void PauseFreezesTheFiresAndAsksBeforeGoingHomeOrBack()
    {
        GameCtrl_02 c = Play(0, 0);
        Vector3 at = c.Fire[0].transform.position;
        Press("Btn_PauseHome");
        // Pausing sets the time scale to 0, so a second of running leaves the fire where it was.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(UnityHost.FindActive("PauseText_Home") != null);
        Assert.False(c.TextList[0].activeSelf);
        UnityHost.Run(1);
        Assert.Equal(at, c.Fire[0].transform.position);
        // Answering no restores the time scale and shows the hidden text again.
        Press("Btn_PauseNo");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(c.PausePlane.activeSelf);
        Assert.True(c.TextList[0].activeSelf);

        Press("Btn_PauseBack");
        Assert.True(UnityHost.FindActive("PauseText_Back") != null);
        // Confirming back restores the time scale, stores the Game menu type in PlayerPrefs and
        // returns to Main.
        Press("Btn_PauseYes");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal((int)PlayerPrefsDataControl.MAIN_MENU_TYPE.Game, PlayerPrefs.GetInt("MainButtonType"));
        Until(() => SceneManager.GetActiveScene().name == "Main", 300);
    }
}
