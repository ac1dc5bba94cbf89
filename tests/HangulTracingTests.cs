/*
 * Drives the Hangul tracing scenes through the player's text commands and checks, frame by frame,
 * how the demo, the point sprites, the sounds, the saved letter index and the navigation buttons
 * respond. The helpers look up the trace and button controllers again on every call, because a
 * letter change replaces the trace object with a new clone. RunUntil steps the host at 60 frames a
 * second. Armed must pass before each Drag, since input stays off during the demo and between
 * targets. A second class builds a bare TraceTouchControl by hand and feeds it raw touches instead
 * of commands.
 */
using System;
using System.Collections.Generic;
using Player;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class HangulTracingTests
{
    // The player's own commands, so the tests reach the points the way `down Img_00` does.
    static void Cmd(string line) { Program.Run(line.Split(' ')); }
    /// <summary>
    /// Returns the sprite's name rather than the sprite, so assertions compare against names such
    /// as Point_Ready, Point_Lit and Point_Blank.
    /// </summary>
    static string Sprite(string name) { return UnityHost.FindActive(name).GetComponent<Image>().sprite.name; }
    /// <summary>
    /// Counts the recorded plays of the AudioSource on the named object, and looks the object up
    /// with FindAny rather than FindActive.
    /// </summary>
    static int Plays(string name) { return UnityHost.FindAny(name).GetComponent<AudioSource>().played.Count; }
    /// <summary>
    /// Searched fresh each time because finishing a letter swaps the clone, for example
    /// Trace_A(Clone) for Trace_Ya(Clone), so a cached reference would go stale.
    /// </summary>
    static TouchUI_MainControl Trace() { return UnityEngine.Object.FindObjectOfType<TouchUI_MainControl>(); }
    static TraceButtonControl Buttons() { return UnityEngine.Object.FindObjectOfType<TraceButtonControl>(); }
    static Color TextColor(string button) { return UnityHost.FindActive(button).GetComponentInChildren<TextMeshProUGUI>().color; }

    static void RunUntil(Func<bool> done, float seconds = 20)
    {
        // The default 20 seconds allows up to 1200 steps, and the loop stops as soon as the
        // condition holds.
        for (int i = 0; i < seconds * 60 && !done(); i++) UnityHost.Step();
        // Asserts the condition again after the loop, so running out of frames fails the test
        // instead of passing silently.
        Assert.True(done());
    }
    /// <summary>
    /// The null check comes first and short-circuits, because no trace object may exist between
    /// letters.
    /// </summary>
    static void Armed() { RunUntil(() => Trace() != null && Trace().isInputUser && Buttons().isTouchButton); }

    /// <summary>Presses point 0, drags through the target's points in order and releases.</summary>
    static void Drag(int from, int count)
    {
        // Only a chain started at point 0 presses down. Any other `from` continues a drag already
        // in progress, so `Math.Max` keeps point 0 from being entered again. Drag(2, 4) enters
        // Img_02 and Img_03 and releases on Img_03.
        if (from == 0) Cmd("down Img_00");
        for (int p = Math.Max(from, 1); p < count; p++) Cmd("enter Img_" + p.ToString("d2"));
        Cmd("up Img_" + (count - 1).ToString("d2"));
    }
    static void TraceLetter()
    {
        // The first target has four points and the second has three, seven in all. The second
        // Armed waits for the next target to take input.
        Armed();
        Drag(0, 4);
        Armed();
        Drag(0, 3);
    }

    [Fact]
    public void MenuOpensTracingAndAFullTraceMovesToTheNextLetter()
    {
        Scenes.Open("Main");
        UnityHost.Step();
        Cmd("press Btn_Trace");
        // One second lets the trace panel open before its letter button is pressed.
        UnityHost.Run(1);
        Cmd("press Btn_Trace_01");
        RunUntil(() => SceneManager.GetActiveScene().name == "HangulTrace_01");
        RunUntil(() => Trace() != null);
        Assert.Equal("Trace_A(Clone)", Trace().name);
        Assert.Equal(Buttons().colSelect, TextColor("Btn_00"));

        var letters = new HashSet<string>();
        // Gathers every sprite the letter shows while the demo runs, so a brief blink is caught
        // even though it does not last.
        RunUntil(() => { letters.Add(Sprite("Letter")); return Trace().isInputUser; });
        Assert.Contains("Letter_A_Lit", letters);                          // ChangeSprite blinked the letter
        // the demo lit the visible points of both targets, each with its sound
        Assert.Equal(new[] { 2, 0, 2, 1 }, new[] { Plays("Active_00"), Plays("Active_01"), Plays("Active_02"), Plays("Active_03") });
        Assert.Single(Trace().sndSpeech.played);
        Assert.Equal("Point_Ready", Sprite("Img_00"));
        Assert.True(Buttons().isTouchButton);

        // Done by hand instead of with Drag, so the sprites can be checked mid-chain. Drag(2, 4)
        // below then finishes the same chain.
        Cmd("down Img_00");
        Cmd("enter Img_01");
        Assert.Equal("Point_Lit", Sprite("Img_00"));
        Assert.Equal("Point_Blank", Sprite("Img_01"));                     // the path point stays unseen
        Drag(2, 4);
        Assert.False(Trace().isInputUser);                                 // target 0 done, target 1 not armed yet
        Armed();
        Assert.Equal(1, Trace().targetIndex);
        Drag(0, 3);
        // Both targets are done, so CompleteOne has sounded once per target and CompleteAll once.
        RunUntil(() => Plays("CompleteAll") == 1);
        Assert.Equal(2, Plays("CompleteOne"));
        // Keeps only the Img_ images. The seven points are the four of target 0 plus the three of
        // target 1.
        Image[] points = Array.FindAll(Trace().GetComponentsInChildren<Image>(), i => i.name.StartsWith("Img_"));
        Assert.Equal(7, points.Length);
        Assert.All(points, i => Assert.False(i.enabled));
        Assert.All(points, i => Assert.Equal("EffectComplete(Clone)", i.transform.GetChild(0).name));
        RunUntil(() => Buttons().aniResult.gameObject.activeSelf);
        Assert.Equal(2, Trace().sndSpeech.played.Count);
        Assert.Single(Array.FindAll(Buttons().sndsResult, s => s.played.Count == 1));

        // The next letter loads by itself. The saved index advances to 1 and the button highlight
        // moves from Btn_00 to Btn_01.
        RunUntil(() => Trace() != null && Trace().name == "Trace_Ya(Clone)");
        Assert.False(Buttons().aniResult.gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("TraceNumber_01"));
        Assert.Equal(Buttons().colSelect, TextColor("Btn_01"));
        Assert.Equal(Color.white, TextColor("Btn_00"));
    }

    [Fact]
    public void SkippingMovingOffOrNotStartingOnPointZeroBreaksTheChain()
    {
        Scenes.Open("HangulTrace_00");
        Armed();

        Cmd("down Img_00");
        Cmd("enter Img_02");                                               // skips Img_01
        Assert.Equal("Point_Ready", Sprite("Img_00"));
        Assert.False(Trace().isMove);
        // After the skipped point, a later in-order enter must not revive the chain, so dragIndex
        // stays at 0.
        Cmd("enter Img_01");                                               // the broken chain takes no steps
        Assert.Equal(0, Trace().dragIndex);

        Cmd("down Img_00");
        Cmd("enter Img_01");
        Cmd("enter Img_02");
        Assert.Equal("Point_Lit", Sprite("Img_02"));
        Cmd("enter OffPoints");                                            // index -1
        // Resetting puts the visible points back to Point_Ready, while the untagged path point
        // keeps Point_Blank.
        Assert.Equal(new[] { "Point_Ready", "Point_Blank", "Point_Ready" }, new[] { Sprite("Img_00"), Sprite("Img_01"), Sprite("Img_02") });
        Assert.False(Trace().isMove);
        Assert.True(Buttons().isTouchButton);

        // A press that starts anywhere but point 0 never begins a move, so entering the next point
        // changes nothing.
        Cmd("down Img_02");                                                // not on point 0
        Cmd("enter Img_03");
        Assert.False(Trace().isMove);
        Assert.Equal("Point_Ready", Sprite("Img_02"));
        Assert.Equal("Point_Ready", Sprite("Img_03"));
    }

    [Fact]
    public void EarlyReleaseRestoresReadyOnVisiblePointsOnly()
    {
        Scenes.Open("HangulTrace_00");
        Armed();

        Cmd("down Img_00");
        Cmd("enter Img_01");                                               // held on the untagged path point
        Cmd("up Img_01");
        Assert.Equal("Point_Ready", Sprite("Img_00"));
        Assert.Equal("Point_Blank", Sprite("Img_01"));

        Cmd("down Img_00");
        Cmd("enter Img_01");
        Cmd("enter Img_02");
        Cmd("up Img_02");
        Assert.Equal(new[] { "Point_Ready", "Point_Blank", "Point_Ready", "Point_Ready" },
            new[] { Sprite("Img_00"), Sprite("Img_01"), Sprite("Img_02"), Sprite("Img_03") });
        Assert.False(Trace().isMove);
        Assert.True(Buttons().isTouchButton);
        // An early release never counts as completing the target.
        Assert.Equal(0, Plays("CompleteOne"));
    }

    [Fact]
    public void EachSceneOpensItsSavedLetterAndTheLastLetterWrapsToTheFirst()
    {
        // The saved indices are written before the scenes load, so each scene reads its own key.
        // TraceNumber_00 = 1 opens the second letter, Nieun.
        Scenes.Start();
        PlayerPrefs.SetInt("TraceNumber_00", 1);
        PlayerPrefs.SetInt("TraceNumber_02", 2);
        UnityHost.LoadScene("HangulTrace_00");
        RunUntil(() => Trace() != null);
        Assert.Equal("Trace_Nieun(Clone)", Trace().name);
        Assert.Equal(Buttons().colSelect, TextColor("Btn_01"));

        UnityHost.LoadScene("HangulTrace_02");
        RunUntil(() => Trace() != null);
        Assert.Equal("Trace_Da(Clone)", Trace().name);
        // Completing the last letter of HangulTrace_02, saved index 2, wraps the index back to 0
        // (Ga). The other scene's saved value stays untouched.
        TraceLetter();
        RunUntil(() => Trace() != null && Trace().name == "Trace_Ga(Clone)");
        Assert.Equal(0, PlayerPrefs.GetInt("TraceNumber_02"));
        Assert.Equal(1, PlayerPrefs.GetInt("TraceNumber_00"));
        Assert.Equal(Buttons().colSelect, TextColor("Btn_00"));
    }

    [Fact]
    public void LetterSoundAndGuideButtonsWorkOnlyWhileButtonsAreEnabled()
    {
        Scenes.Open("HangulTrace_00");
        // Waits until the demo has switched the buttons off, so the presses below land while input
        // is blocked.
        RunUntil(() => Trace() != null && !Buttons().isTouchButton);
        Cmd("press Btn_01");                                               // during the demo: dropped
        Cmd("press Btn_Sound");
        UnityHost.Run(0.5f);
        Assert.Equal("Trace_Giyeok(Clone)", Trace().name);
        Assert.Equal(0, PlayerPrefs.GetInt("TraceNumber_00"));

        Armed();
        // Counts relative to the current number of plays, since the demo has already spoken.
        int speech = Trace().sndSpeech.played.Count;
        Cmd("press Btn_Sound");
        Assert.Equal(speech + 1, Trace().sndSpeech.played.Count);

        // The guide restarts the demo: buttons go off and point 0 lights again, with one more play
        // of its sound.
        Cmd("press Btn_Guide");
        Assert.False(Buttons().isTouchButton);
        Assert.Equal("Point_Lit", Sprite("Img_00"));                       // the demo lights point 0 again
        Assert.Equal(3, Plays("Active_00"));
        Armed();

        Cmd("press Btn_01");
        // The letter switch must happen within one second. The single remaining controller shows
        // that the old trace was replaced, not added to.
        RunUntil(() => Trace() != null && Trace().name == "Trace_Nieun(Clone)", 1);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<TouchUI_MainControl>());
        Assert.Equal(1, PlayerPrefs.GetInt("TraceNumber_00"));
    }

    [Fact]
    public void BackReopensTheTracePanelAndHomeTheHomePanelAfterHalfASecond()
    {
        // Each pair reopens HangulTrace_01, so Back and Home are checked from the same starting
        // state.
        foreach (var (button, panel) in new[] { ("Btn_Back", "Panel_Trace"), ("Btn_Home", "Panel_Home") })
        {
            Scenes.Open("HangulTrace_01");
            Armed();
            Cmd("press " + button);
            Cmd("press Btn_01");                                           // leaving: letters are blocked
            // The loading screen must still be hidden at 0.45 s and shown by 0.55 s, which
            // brackets the half-second delay.
            UnityHost.Run(0.45f);
            Assert.False(UnityHost.FindAny("LoadingBk").activeSelf);
            UnityHost.Run(0.1f);
            Assert.True(UnityHost.FindAny("LoadingBk").activeSelf);
            Assert.Equal("Trace_A(Clone)", Trace().name);
            RunUntil(() => SceneManager.GetActiveScene().name == "Main", 2);
            // One more frame lets Main switch on the panel the button asked for.
            UnityHost.Step();
            Assert.True(UnityHost.FindAny(panel).activeSelf);
        }
    }
}

// TraceTouchControl: no scene holds it, so the test plays the host and touches its points.
public class TraceTouchControlTests
{
    [Fact]
    public void DraggingThroughEveryPointInOrderCompletesOnTheLastPoint()
    {
        // Clears the host so this hand-built scene shares nothing with the earlier scenes.
        UnityHost.Reset();
        TraceTouchControl trace;
        GameObject[] points = new GameObject[4];
        using (UnityHost.Build())
        {
            trace = MiniGameHost.CameraAt("Trace", 0).AddComponent<TraceTouchControl>();
            trace.GameCamera = trace.GetComponent<Camera>();
            Transform target = Kit.Obj("Target_00", null).transform;
            for (int i = 0; i < points.Length; i++)
            {
                // Sets x to 2i-3, which places the four points at -3, -1, 1 and 3, apart along one
                // line in front of the camera.
                points[i] = Kit.Obj("Img_" + i.ToString("d2"), target, 2 * i - 3, 0);
                points[i].AddComponent<BoxCollider>();
                points[i].tag = "TargetInPoint";
            }
            trace.pointTarget = new[] { target };
            // Input is switched on directly, since no demo runs here to arm it.
            trace.isInputUser = true;
        }
        UnityHost.Step();
        Camera cam = trace.GameCamera;
        // The first touch uses the default phase to press point 0. Each later touch is Moved, so
        // the chain runs through the points in order.
        MiniGameHost.Touch(cam.WorldToScreenPoint(points[0].transform.position));
        for (int i = 1; i < points.Length; i++)
            MiniGameHost.Touch(cam.WorldToScreenPoint(points[i].transform.position), TouchPhase.Moved);
        // Reads the private counter by reflection. It equals 4 only if every point was reached in
        // order.
        Assert.Equal(points.Length, Utilities.Private(trace, "successIndex"));
    }
}
