/*
 * Tests the tap mini-game controllers, the dialog-driven game controllers, and the line and
 * wandering mover scripts. Each test builds the objects a scene would hold inside UnityHost.Build,
 * then starts the game with an ActiveObjectCtrl starter or with direct calls. It then steps
 * frames, runs seconds or touches screen points. Dialog arrays follow each controller's SCENE_TYPE
 * order, and a test closes a dialog by deactivating it, after which the controller moves to its
 * next step. Idle timing is shortened through NEXT_WAITTIME and HINT2_WAITTIME, so the reminder
 * dialog, the automatic hint, the hand's move and the pick can each be bracketed by short runs.
 * Mover tests check positions against boundary boxes and against the points that MoveOriginalPos
 * returns them to.
 */
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

// The tap-and-line mini-games: no scene of the app holds them, so each test plays the host. It
// builds what the scripts look up, starts them with the message their scene sends, and touches.
static class MiniGameHost
{
    /// <summary>
    /// A tap here hits an item that sits straight ahead of the camera in use, at the camera's own
    /// x.
    /// </summary>
    public static readonly Vector2 Centre = new Vector2(640, 400);

    /// <summary>An object holding a camera at (x, 0, -10) that looks along +z.</summary>
    public static GameObject CameraAt(string name, float x)
    {
        // With the camera at z = -10, items at z = 0 lie 10 units in front of it.
        GameObject go = Kit.Obj(name, null, x, 0, -10);
        go.AddComponent<Camera>();
        return go;
    }
    /// <summary>A tappable item at world (x, 0, 0), its collider off until the game starts.</summary>
    public static GameObject Item(string name, Transform parent, float x)
    {
        GameObject go = Kit.Obj(name, parent);
        go.transform.position = new Vector3(x, 0, 0);
        // The controller enables the collider, and after a pick the tests expect it to be off
        // again.
        go.AddComponent<BoxCollider>().enabled = false;
        return go;
    }
    /// <summary>A hint hand with the animated hand and its effect, as the controllers find them.</summary>
    public static GameObject Hand(string name, Transform parent)
    {
        GameObject hand = Kit.Obj(name, parent);
        Kit.Add<Animation>("UI_effhand", hand.transform);
        Kit.Obj("UI_effhand_eff_01", hand.transform);
        return hand;
    }
    /// <summary>Hidden dialog objects in SCENE_TYPE order; a null name leaves the slot empty.</summary>
    public static GameObject[] Dialogs(params string[] names)
    {
        return names.Select(n =>
        {
            // A null slot lets a test leave out a step, such as TouchWait, to see how the flow
            // runs without it.
            if (n == null) return null;
            var d = new GameObject(n);
            // Dialogs start hidden, so only the controller turns them on, and a test closes one by
            // hiding it again.
            d.SetActive(false);
            return d;
        }).ToArray();
    }
    /// <summary>The scene's starter: sends the message on its first frame.</summary>
    public static void Starter(GameObject target, string message)
    {
        var start = new GameObject("Starter").AddComponent<ActiveObjectCtrl>();
        // The starter is its own trigger and the game root receives the message.
        start.objTrigger = start.gameObject;
        start.objActive = target;
        start.msgSend = message;
    }
    public static void Touch(Vector2 at, TouchPhase phase = TouchPhase.Began)
    {
        // The touch is set, and then one step runs so that the controller's frame update sees it.
        UnityHost.SetTouches(UnityHost.MakeTouch(phase, at));
        UnityHost.Step();
    }
    /// <summary>The children the one-item controllers find by name, under a camera at the origin.</summary>
    public static GameObject WitchRig(out GameObject item, out GameObject hand)
    {
        GameObject root = CameraAt("Witch", 0);
        item = Item("CheckBox", root.transform, 0);
        hand = Hand("UI_effhand_touch", root.transform);
        Kit.Obj("Dora_Touch_Wait_eff_big", root.transform);
        // The local (2, 0, 10) under a root at (0, 0, -10) gives world (2, 0, 0), which is where
        // the stamp copy is expected.
        Kit.Obj("eff_starstamp_scale", root.transform, 2, 0, 10);
        return root;
    }
    /// <summary>Closes the success dialog and checks the end holds: one effect, no second pick.</summary>
    public static void EndsAfterOnePick(GameObject success, GameObject end, System.Func<bool> ended)
    {
        success.SetActive(false);
        // Two seconds is long enough for a second hint pick to happen if one were going to; the
        // single stamp copy shows there was none.
        UnityHost.Run(2f);
        Assert.True(end.activeSelf && ended());
        Assert.False(success.activeSelf);
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "eff_starstamp_scale(Clone)");
    }
    public static Transform AutoPoint(float x)
    {
        GameObject point = Hand("HandPoint", null);
        point.transform.position = new Vector3(x, 1, 0);
        // The point's children start hidden; the multi-item hint later shows its UI_effhand when
        // the hand arrives.
        foreach (Transform c in point.transform) c.gameObject.SetActive(false);
        return point.transform;
    }
}

public class TapItemGameTests
{
    [Fact]
    public void StartDialogClosesThenTapOnItemPlaysEffectSuccessAndEnd()
    {
        // Clears host state left over from earlier tests, so object lookups by name find only this
        // test's objects.
        UnityHost.Reset();
        GameObject[] dlg;
        GameObject item, hand;
        WitchTouchController game;
        using (UnityHost.Build())
        {
            GameObject root = MiniGameHost.WitchRig(out item, out hand);
            game = root.AddComponent<WitchTouchController>();
            game.DialogData = dlg = MiniGameHost.Dialogs("Start", "Success", "Wait01", "AutoWait01", "GameEnd");
            MiniGameHost.Starter(root, "GameStart");
        }
        GameObject waitEff = UnityHost.FindAny("Dora_Touch_Wait_eff_big");
        // The starter fires on this first step.
        UnityHost.Step();
        Assert.True(dlg[0].activeSelf);
        // Starting the game tags the item as TargetPoint while the hand and wait effect stay
        // hidden.
        Assert.Equal("TargetPoint", item.tag);
        Assert.False(hand.activeSelf || waitEff.activeSelf);

        dlg[0].SetActive(false);
        // Two steps after the start dialog closes, the hand and wait effect are shown.
        UnityHost.Step(2);
        Assert.True(hand.activeSelf && waitEff.activeSelf);

        // One tap on the centre hits the item at x = 0. It disables the collider against repeat
        // picks, hides the hints, and clones the stamp while the template stays hidden.
        MiniGameHost.Touch(MiniGameHost.Centre);
        Assert.Same(item, game.hitObject);
        Assert.False(item.GetComponent<BoxCollider>().enabled);
        Assert.False(hand.activeSelf || waitEff.activeSelf);
        GameObject stamp = UnityHost.FindActive("eff_starstamp_scale(Clone)");
        Assert.Equal(new Vector3(2, 0, 0), stamp.transform.position);
        Assert.False(UnityHost.FindAny("eff_starstamp_scale").activeSelf);

        // The success dialog follows within 0.85 s, and closing it reaches GameEnd within 0.2 s.
        UnityHost.Run(0.85f);
        Assert.True(dlg[1].activeSelf);
        dlg[1].SetActive(false);
        UnityHost.Run(0.2f);
        Assert.True(dlg[4].activeSelf);
        Assert.Equal(WitchTouchController.SCENE_TYPE.GameEnd, game.sceneType);
    }

    static WitchOneTouchController OneTouch(out GameObject[] dlg, out GameObject item, out GameObject hand, params string[] dialogs)
    {
        UnityHost.Reset();
        using (UnityHost.Build())
        {
            GameObject root = MiniGameHost.WitchRig(out item, out hand);
            var game = root.AddComponent<WitchOneTouchController>();
            game.DialogData = dlg = MiniGameHost.Dialogs(dialogs);
            game.pointAutoSelected = MiniGameHost.AutoPoint(0);
            game.sndMoveHand = Kit.Sound("MoveHand", root.transform);
            // A 2 s reminder and a 1 s hint after it make the first pick due about 3 s after the
            // start dialog closes.
            game.NEXT_WAITTIME = 2;
            game.HINT2_WAITTIME = 1;
            MiniGameHost.Starter(root, "GameStart");
            return game;
        }
    }

    [Fact]
    public void OneTouchOpensAfterTouchWaitAndMissedTapsKeepWaiting()
    {
        var game = OneTouch(out GameObject[] dlg, out GameObject item, out GameObject hand,
            "Start", "TouchWait", "Success", "Wait01", "AutoWait01", "GameEnd");
        // The rock has its collider on but is not the target.
        GameObject rock = MiniGameHost.Item("Rock", null, -3);
        rock.GetComponent<BoxCollider>().enabled = true;
        UnityHost.Step();
        dlg[0].SetActive(false);
        // With a TouchWait dialog present, it comes before the hand, and the hand appears only
        // once it is closed.
        UnityHost.Step(3);
        Assert.True(dlg[1].activeSelf);
        Assert.False(hand.activeSelf);
        dlg[1].SetActive(false);
        UnityHost.Step(2);
        Assert.True(hand.activeSelf);

        // This point hits nothing, so hitObject stays null.
        MiniGameHost.Touch(new Vector2(100, 700));
        Assert.Null(game.hitObject);
        // Hitting the rock sets hitObject but changes nothing else: the state stays TouchWait, the
        // hint stays on and no stamp is made.
        MiniGameHost.Touch(game.GameCamera.WorldToScreenPoint(rock.transform.position));
        Assert.Same(rock, game.hitObject);
        Assert.Equal(WitchOneTouchController.SCENE_TYPE.TouchWait, game.sceneType);
        Assert.True(hand.activeSelf && game.isInputUser);
        Assert.Null(UnityHost.FindAny("eff_starstamp_scale(Clone)"));

        MiniGameHost.Touch(MiniGameHost.Centre);
        Assert.Same(item, game.hitObject);
        Assert.Equal(WitchOneTouchController.SCENE_TYPE.Success, game.sceneType);
    }

    [Fact]
    public void LeftIdleOneTouchRemindsThenTheHintMovesTheHandAndPicksTheItem()
    {
        var game = OneTouch(out GameObject[] dlg, out GameObject item, out GameObject hand,
            "Start", null, "Success", "Wait01", null, "GameEnd");
        UnityHost.Step();
        dlg[0].SetActive(false);
        // With NEXT_WAITTIME at 2, the reminder (dlg[3]) appears between 1.9 and 2.1 s after the
        // start dialog closes.
        UnityHost.Run(1.9f);
        Assert.True(hand.activeSelf);
        Assert.False(dlg[3].activeSelf);
        UnityHost.Run(0.2f);
        Assert.True(dlg[3].activeSelf);
        Assert.Equal(WitchOneTouchController.SCENE_TYPE.TouchWait, game.sceneType);

        // By 3.1 s, after the reminder plus the 1 s HINT2_WAITTIME, the hint has played the move
        // sound once and added one tween to the hand.
        UnityHost.Run(1.0f);
        Assert.Single(game.sndMoveHand.played);
        Assert.Single(hand.GetComponents<iTween>());
        Assert.Null(UnityHost.FindAny("eff_starstamp_scale(Clone)"));      // the pick waits for the hand
        // The pick lands within the next 2 s and disables the item's collider.
        UnityHost.Run(2.0f);
        Assert.NotNull(UnityHost.FindActive("eff_starstamp_scale(Clone)"));
        Assert.False(item.GetComponent<BoxCollider>().enabled);
        UnityHost.Run(0.85f);
        Assert.True(dlg[2].activeSelf);
        MiniGameHost.EndsAfterOnePick(dlg[2], dlg[5], () => game.sceneType == WitchOneTouchController.SCENE_TYPE.GameEnd);
    }

    [Fact]
    public void LeftIdleTheTouchGameHintMovesTheHandAndPicksTheItemOnce()
    {
        UnityHost.Reset();
        GameObject[] dlg;
        WitchTouchController game;
        using (UnityHost.Build())
        {
            GameObject root = MiniGameHost.WitchRig(out _, out _);
            game = root.AddComponent<WitchTouchController>();
            game.DialogData = dlg = MiniGameHost.Dialogs("Start", "Success", "Wait01", null, "GameEnd");
            game.pointAutoSelected = MiniGameHost.AutoPoint(0);
            game.NEXT_WAITTIME = 2;
            game.HINT2_WAITTIME = 1;
            MiniGameHost.Starter(root, "GameStart");
        }
        UnityHost.Step();
        dlg[0].SetActive(false);
        // In this controller the reminder is dlg[2] (Wait01), and the hint tween runs on
        // EffHandTouch at 2 + 1 = 3 s.
        UnityHost.Run(3.1f);
        Assert.True(dlg[2].activeSelf);
        Assert.Single(game.EffHandTouch.GetComponents<iTween>());
        Assert.Null(UnityHost.FindAny("eff_starstamp_scale(Clone)"));
        // The success dialog is up by 5.95 s after the start dialog closes.
        UnityHost.Run(2.85f);
        Assert.True(dlg[1].activeSelf);
        MiniGameHost.EndsAfterOnePick(dlg[1], dlg[4], () => game.sceneType == WitchTouchController.SCENE_TYPE.GameEnd);
    }

    static WitchMultiTouchController Multi(out GameObject[] dlg, out GameObject[] items, out Camera[] cams, params string[] dialogs)
    {
        UnityHost.Reset();
        using (UnityHost.Build())
        {
            // Camera A at x = 0 and camera B at x = 10 each look straight at one of the items
            // below.
            cams = new[] { MiniGameHost.CameraAt("CamA", 0).GetComponent<Camera>(), MiniGameHost.CameraAt("CamB", 10).GetComponent<Camera>() };
            var root = new GameObject("WitchMulti");
            items = new GameObject[2];
            for (int i = 0; i < 2; i++)
            {
                // The items sit at x = 0 and x = 10, and each holds its own wait effect and stamp.
                items[i] = MiniGameHost.Item("CheckBox_" + i, root.transform, 10 * i);
                Kit.Obj("Dora_Touch_Wait_eff_scale", items[i].transform);
                Kit.Obj("eff_starstamp_scale", items[i].transform);
            }
            MiniGameHost.Hand("UI_effhand_touch", root.transform);
            var game = root.AddComponent<WitchMultiTouchController>();
            game.GameCamera = cams;
            game.DialogData = dlg = MiniGameHost.Dialogs(dialogs);
            game.SuccessDialog = MiniGameHost.Dialogs("Success_0", "Success_1");
            game.WaitDialog = MiniGameHost.Dialogs("Wait_0");
            // The hint point is at x = 10, in front of camera B.
            game.pointAutoSelected = MiniGameHost.AutoPoint(10);
            game.NEXT_WAITTIME = 3;
            game.HINT2_WAITTIME = 3;
            MiniGameHost.Starter(root, "GameStart");
            return game;
        }
    }

    [Fact]
    public void MultiUsesOneCameraPerRoundAndEndsOnlyAfterEveryItem()
    {
        var game = Multi(out GameObject[] dlg, out GameObject[] items, out Camera[] cams,
            "Start", "TouchWait", null, null, null, "GameEnd");
        UnityHost.Step();
        dlg[0].SetActive(false);
        UnityHost.Step();
        dlg[1].SetActive(false);
        UnityHost.Step(2);
        GameObject[] waits = game.EffTouchWait;
        // In the first round both items' wait effects are shown.
        Assert.True(waits[0].activeSelf && waits[1].activeSelf);
        UnityHost.Run(3.1f);
        // With NEXT_WAITTIME at 3, the reminder is up by 3.1 s.
        Assert.True(game.WaitDialog[0].activeSelf);                     // a tap during the hint
        game.WaitDialog[0].SetActive(false);

        // This round uses camera A, so the centre hits item 0.
        MiniGameHost.Touch(MiniGameHost.Centre);
        Assert.True(game.isTouched[0] && !game.isTouched[1]);
        UnityHost.Run(0.85f);
        Assert.True(game.SuccessDialog[0].activeSelf);
        game.SuccessDialog[0].SetActive(false);
        UnityHost.Run(0.2f);
        // The first success does not end the game; TouchWait opens again for the next round.
        Assert.False(dlg[5].activeSelf);
        Assert.True(dlg[1].activeSelf);
        dlg[1].SetActive(false);
        UnityHost.Step(2);
        // The second round shows the wait effect only on the item that has not been touched.
        Assert.True(waits[1].activeSelf && !waits[0].activeSelf);
        UnityHost.Run(3.1f);
        Assert.True(game.WaitDialog[0].activeSelf);                     // the next round hints again
        // At 3.1 s there is no hint tween yet, since HINT2_WAITTIME adds 3 s more after the
        // reminder.
        Assert.Empty(game.EffHandTouch.GetComponents<iTween>());

        // Through camera B, item 0 is still hit, but because it was already touched the state
        // stays TouchWait.
        MiniGameHost.Touch(cams[1].WorldToScreenPoint(items[0].transform.position));
        Assert.Same(items[0], game.hitObject);
        Assert.Equal(WitchMultiTouchController.SCENE_TYPE.TouchWait, game.sceneType);
        // The centre of camera B is now item 1 at x = 10.
        MiniGameHost.Touch(MiniGameHost.Centre);
        Assert.Same(items[1], game.hitObject);
        UnityHost.Run(0.85f);
        Assert.True(game.SuccessDialog[1].activeSelf);
        game.SuccessDialog[1].SetActive(false);
        UnityHost.Run(0.2f);
        Assert.True(dlg[5].activeSelf);
        // The game ends only after both items, with successCount at 2.
        Assert.Equal(2, game.successCount);
    }

    [Fact]
    public void MultiIdleHintMovesTheHandToItsPointPicksOneAndTheLastIsTappedInTheNextRound()
    {
        var game = Multi(out GameObject[] dlg, out GameObject[] items, out Camera[] cams, "Start", null, null, null, null, "GameEnd");
        GameObject hand = game.EffHandTouch;
        Transform point = game.pointAutoSelected;
        UnityHost.Step();
        dlg[0].SetActive(false);
        UnityHost.Run(3.1f);
        Assert.True(game.WaitDialog[0].activeSelf);
        // At 6.1 s, 3 s after the reminder, the hand is moving and nothing has been picked yet.
        UnityHost.Run(3.0f);
        Assert.False(game.isTouched[0] || game.isTouched[1]);        // the pick waits for the hand
        Assert.Single(hand.GetComponents<iTween>());

        UnityHost.Run(1.1f);
        // By 7.2 s the hand has reached the point at (10, 1, 0); it hides, and the point's own
        // hand animation shows.
        Assert.True(point.position == hand.transform.position);
        Assert.False(hand.activeSelf);
        Assert.True(point.Find("UI_effhand").gameObject.activeSelf);
        UnityHost.Run(1.0f);
        Assert.False(point.gameObject.activeSelf);
        // Which item the hint picks is read from selectIndex rather than assumed, and the other
        // item is tapped below.
        int first = game.selectIndex;
        Assert.Equal(1, game.isTouched.Count(t => t));
        UnityHost.Run(0.85f);
        game.SuccessDialog[first].SetActive(false);
        UnityHost.Run(0.2f);
        // After the first success closes, the hand shows again for the next round and the game has
        // not ended.
        Assert.True(hand.activeSelf);
        Assert.False(dlg[5].activeSelf);

        // The remaining item is tapped through camera B, and the game ends after its success
        // dialog closes.
        MiniGameHost.Touch(cams[1].WorldToScreenPoint(items[1 - first].transform.position));
        Assert.True(game.isTouched[1 - first]);
        UnityHost.Run(0.85f);
        game.SuccessDialog[1 - first].SetActive(false);
        UnityHost.Run(0.2f);
        Assert.True(dlg[5].activeSelf);
    }
}

public class DialogFlowGameTests
{
    [Fact]
    public void C1DialogsStepOnAsEachClosesThenTheHandAndIdleHintsCome()
    {
        UnityHost.Reset();
        GameObject[] dlg;
        GameObject hand;
        GameController_000_c1_game1 game;
        using (UnityHost.Build())
        {
            GameObject root = MiniGameHost.CameraAt("Game1", 0);
            game = root.AddComponent<GameController_000_c1_game1>();
            // The controller uses a single camera here, but EffHandTouch is an array of hands.
            game.GameCamera = root.GetComponent<Camera>();
            game.DialogData = dlg = MiniGameHost.Dialogs("Start01", "Question01", "Success01", "Success02", "fail01", "fail02",
                "Wait01", "AutoWait01", "Clear", "GameEnd", "TheEnd");
            game.EffHandTouch = new[] { hand = Kit.Obj("Hand_0", null) };
            hand.SetActive(false);
            game.NEXT_WAITTIME = 1;
            // Reminder at 1 s, then the automatic hint 0.5 s later.
            game.HINT2_WAITTIME = 0.5f;
            MiniGameHost.Starter(root, "GameStart");
        }
        UnityHost.Step(8);
        Assert.True(dlg[0].activeSelf);
        UnityHost.Run(2f);
        // Two idle seconds with the start dialog open bring no reminder, because idle time is
        // counted only once the question is asked.
        Assert.False(dlg[6].activeSelf);            // idle only counts once the question is asked
        dlg[0].SetActive(false);
        UnityHost.Step();
        Assert.True(dlg[1].activeSelf);
        dlg[1].SetActive(false);
        // Closing the question dialog shows the hand within two steps.
        UnityHost.Step(2);
        Assert.True(hand.activeSelf);

        UnityHost.Run(1.05f);
        Assert.True(dlg[6].activeSelf);
        Assert.Equal(GameController_000_c1_game1.SCENE_TYPE.Question01, game.sceneType);
        // At 1.55 s AutoWait01 replaces the reminder, hides the hand and becomes the state.
        UnityHost.Run(0.5f);
        Assert.True(dlg[7].activeSelf);
        Assert.False(hand.activeSelf);
        Assert.Equal(GameController_000_c1_game1.SCENE_TYPE.AutoWait01, game.sceneType);
    }

    [Fact]
    public void C1ClearsAfterTheThirdSuccessAndEnds()
    {
        UnityHost.Reset();
        GameObject[] dlg;
        GameController_000_c1_game1 game;
        using (UnityHost.Build())
        {
            // No starter is built, so the game runs only through the ActiveDialog calls below.
            game = new GameObject("Game1").AddComponent<GameController_000_c1_game1>();
            game.DialogData = dlg = MiniGameHost.Dialogs("Start01", "Question01", "Success01", "Success02", "fail01", "fail02",
                "Wait01", "AutoWait01", "Clear", "GameEnd", "TheEnd");
            game.EffHandTouch = new GameObject[1];
        }
        UnityHost.Step();
        for (int i = 0; i < 3; i++)
        {
            // Each success returns to Question01 once its dialog closes, except the third, which
            // opens Clear (dlg[8]) instead.
            game.ActiveDialog(GameController_000_c1_game1.SCENE_TYPE.Success01);
            dlg[2].SetActive(false);
            UnityHost.Step();
            Assert.Equal(i < 2, dlg[1].activeSelf);
            dlg[1].SetActive(false);
        }
        Assert.True(dlg[8].activeSelf);
        dlg[8].SetActive(false);
        UnityHost.Step();
        // Closing Clear shows dlg[9], and the state then reads TheEnd.
        Assert.True(dlg[9].activeSelf);
        Assert.Equal(GameController_000_c1_game1.SCENE_TYPE.TheEnd, game.sceneType);
    }

    [Fact]
    public void E000CountsIdleOnlyInItsStartDialogThenHintsAndDropsTheHand()
    {
        UnityHost.Reset();
        GameObject[] dlg;
        GameObject hand;
        GameController_e000_w1_game1 game;
        using (UnityHost.Build())
        {
            game = MiniGameHost.CameraAt("Game1", 0).AddComponent<GameController_e000_w1_game1>();
            game.DialogData = dlg = MiniGameHost.Dialogs("Start01", "Question01", "Question02", "Success01", "Success02", "Success03",
                "Fail01", "Fail02", "Wait01", "AutoWait", "GameEnd", "TheEnd");
            game.EffHandTouch = hand = Kit.Obj("Hand", null);
            hand.SetActive(false);
            game.NEXT_WAITTIME = 1;
            game.HINT2_WAITTIME = 0.5f;
        }
        UnityHost.Step();
        // This controller is started by direct calls: the start dialog is opened, and the touch
        // wait is turned on to show the hand.
        game.ActiveDialog(GameController_e000_w1_game1.SCENE_TYPE.Start01);
        game.IsActiveTouchWait(true);
        UnityHost.Step(2);
        Assert.True(dlg[0].activeSelf && hand.activeSelf);
        // Idle time is counted while Start01 is open: Wait01 (dlg[8]) at 1.05 s, then AutoWait
        // (dlg[9]) at 1.55 s with the hand hidden.
        UnityHost.Run(1.05f);
        Assert.True(dlg[8].activeSelf);
        UnityHost.Run(0.5f);
        Assert.True(dlg[9].activeSelf);
        Assert.False(hand.activeSelf);

        dlg[8].SetActive(false);
        game.ActiveDialog(GameController_e000_w1_game1.SCENE_TYPE.Question01);
        // Under Question01 two idle seconds bring no reminder and leave the state unchanged.
        UnityHost.Run(2f);
        Assert.False(dlg[8].activeSelf);
        Assert.Equal(GameController_e000_w1_game1.SCENE_TYPE.Question01, game.sceneType);
    }
}

public class LineGameTests
{
    [Fact]
    public void PiecesAppearOneByOneSwayWhileTheRingTurnsThriceThenGoHomeAndTheLineFadesIn()
    {
        UnityHost.Reset();
        LineMoveController_008_c2_game game;
        GameObject[] pieces = new GameObject[3];
        Transform[] ends = new Transform[3];
        SpriteRenderer line;
        using (UnityHost.Build())
        {
            GameObject ring = Kit.Obj("LineCycle", null);
            for (int i = 0; i < 3; i++)
            {
                // The pieces start at local x -2, 0 and 2, y = 1 on the ring, and each has a
                // hidden trail child.
                pieces[i] = Kit.Obj("Piece_" + i, ring.transform, 2 * i - 2, 1);
                pieces[i].AddComponent<LineMove_008>();
                Kit.Obj("Trail", pieces[i].transform).SetActive(false);
                // End point i is at (i, -3, 0).
                ends[i] = Kit.Obj("End_" + i, null, i, -3).transform;
            }
            line = Kit.Add<SpriteRenderer>("CompleteLine", null);
            line.color = new Color(1, 1, 1, 0);
            line.gameObject.SetActive(false);
            game = new GameObject("LineGame").AddComponent<LineMoveController_008_c2_game>();
            game.lineCycle = ring;
            game.MoveObjects = pieces;
            game.MoveObject_EndPoints = ends;
            game.completeLine = line.gameObject;
            game.sndComplete = Kit.Sound("Complete", null);
            game.moveObject_MoveTime = 3;
            game.moveObject_StopTime = 0.5f;
        }
        UnityHost.Run(0.15f);
        // At 0.15 s only the first piece is shown; by 0.35 s all three are shown with their trails
        // on.
        Assert.True(pieces[0].activeSelf);
        Assert.False(pieces[1].activeSelf || pieces[2].activeSelf);
        UnityHost.Run(0.2f);
        Assert.All(pieces, p => Assert.True(p.activeSelf && p.transform.GetChild(0).gameObject.activeSelf));
        Vector3 before = pieces[1].transform.localPosition;
        UnityHost.Run(0.3f);
        // By 0.65 s a piece has moved along its local z and the ring has turned.
        Assert.NotEqual(before.z, pieces[1].transform.localPosition.z);
        Assert.NotEqual(0f, game.lineCycle.transform.eulerAngles.z);

        UnityHost.Run(2.8f);
        // The ring's third cycle has ended by 3.45 s, but the complete line is still hidden.
        Assert.Contains("CycleEnd :: cycleCount=3", Debug.lines);
        Assert.False(game.completeLine.activeSelf);
        // By 6.05 s the complete sound has played once and the line is shown; about 1 s later it
        // has faded in to full alpha.
        UnityHost.Run(2.6f);
        Assert.Single(game.sndComplete.played);
        Assert.True(line.gameObject.activeSelf);
        UnityHost.Run(1.05f);
        Assert.Equal(1f, line.color.a);
        for (int i = 0; i < 3; i++)
        {
            // Each piece ends on its own end point with its trail off.
            Assert.True(pieces[i].transform.position == ends[i].position);
            Assert.False(pieces[i].transform.GetChild(0).gameObject.activeSelf);
        }
    }

    [Fact]
    public void BackVersionBuildsRingsOfCopiesThatWanderInTurnThenGoHome()
    {
        UnityHost.Reset();
        LineMoveController_008_c2_game_back game;
        GameObject main;
        Transform[] ends = { Kit.Obj("End_0", null, -4, -3).transform, Kit.Obj("End_1", null, 4, -3).transform };
        using (UnityHost.Build())
        {
            main = Kit.Obj("MainCycle", null);
            GameObject bounds = Kit.Add<MeshRenderer>("Boundary", null).gameObject;
            bounds.transform.localScale = new Vector3(12, 8, 1);
            game = new GameObject("LineGame").AddComponent<LineMoveController_008_c2_game_back>();
            game.MoveObjects = new[] { Kit.Obj("Line_A", null), Kit.Obj("Line_B", null) };
            // Two templates give rings of 4 and 6 copies with radii 1 and 2.
            game.cycleLines_MaxCount = new[] { 4, 6 };
            game.cycleLines_Radius = new[] { 1f, 2f };
            game.cycleLines_StartPoint = new[] { Kit.Obj("StartPoint", null).transform };
            game.cycleLines = new[] { new SecondStepArray2 { Obj = new GameObject[4] }, new SecondStepArray2 { Obj = new GameObject[6] } };
            game.mainCycle = main;
            game.boundary = bounds;
            game.MoveObject_EndPoints = ends;
            game.moveObject_CreateTime = 0.5f;
            game.moveObject_MoveTime = 3;
            game.moveObject_StopTime = 0.5f;
        }
        UnityHost.Step();
        Transform a = main.transform.Find("Cycle_01"), b = main.transform.Find("Cycle_02");
        // After one step Cycle_02 holds its 6 copies. Copy 1 sits at 60° on radius 2, which is (2
        // cos 60°, 2 sin 60°) = (1, √3), and it is turned 60° about z.
        Assert.Equal(6, b.childCount);
        Assert.True(b.GetChild(1).position == new Vector3(1, Mathf.Sqrt(3), 0));
        Assert.Equal(60f, b.GetChild(1).eulerAngles.z, 3);
        // Both rings start hidden and carry CycleMove_008.
        Assert.False(a.gameObject.activeSelf || b.gameObject.activeSelf);
        Assert.NotNull(b.GetComponent<CycleMove_008>());

        // With moveObject_CreateTime at 0.5, the first ring shows by 0.55 s and the second by 1.05
        // s; by then the first has left the origin.
        UnityHost.Run(0.55f);
        Assert.True(a.gameObject.activeSelf);
        Assert.False(b.gameObject.activeSelf);
        UnityHost.Run(0.5f);
        Assert.True(b.gameObject.activeSelf);
        Assert.NotEqual(Vector3.zero, a.position);

        // By 5.65 s each ring sits on its end point, the first unrotated with its first copy off,
        // and the second is blocked again.
        UnityHost.Run(4.6f);
        Assert.True(a.position == ends[0].position);
        Assert.True(a.eulerAngles == Vector3.zero);
        Assert.False(a.GetChild(0).gameObject.activeSelf);
        Assert.True(b.position == ends[1].position);
        Assert.True(b.GetComponent<CycleMove_008>().isProcessBlock);
    }
}

public class WanderingMoverTests
{
    [Fact]
    public void WanderersStartWhenUnblockedTurnAtTheEdgeStayInsideAndGoHome()
    {
        UnityHost.Reset();
        GameObject[] movers = new GameObject[3];
        GameObject bounds;
        using (UnityHost.Build())
        {
            bounds = Kit.Add<MeshRenderer>("Boundary", null).gameObject;
            // The boundary's renderer bounds give the box that every position is checked against.
            bounds.transform.localScale = new Vector3(6, 4, 1);
            for (int i = 0; i < 3; i++)
            {
                // The movers start at x -1, 2.4 and 1, all at y = 0.
                movers[i] = Kit.Obj("Mover_" + i, null, new[] { -1f, 2.4f, 1f }[i], 0);
                movers[i].transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                movers[i].AddComponent<BoxCollider>();
                Kit.Obj("Glow", movers[i].transform);
            }
            var dot8 = movers[0].AddComponent<DotMove_008>();
            dot8.boundary = bounds;
            dot8.dotAxis = DotMove_008.DotAxis.z;
            dot8.speed = 6;
            movers[1].transform.rotation = Quaternion.Euler(0, 0, -90);          // heading for the right edge
            var dot9 = movers[1].AddComponent<DotMove_009>();
            dot9.boundary = bounds;
            dot9.speed = 3;
            var cycle = movers[2].AddComponent<CycleMove_008>();
            cycle.boundary = bounds;
            cycle.speed = 6;
        }
        // Ten steps leave every y at 0, since the movers start blocked.
        UnityHost.Step(10);
        Assert.All(movers, m => Assert.Equal(0f, m.transform.position.y));
        movers[0].GetComponent<DotMove_008>().isProcessBlock = false;
        movers[1].GetComponent<DotMove_009>().isProcessBlock = false;
        movers[2].GetComponent<CycleMove_008>().isProcessBlock = false;

        // ToArray copies the Vector3 values, so updating last never changes start.
        Vector3[] start = movers.Select(m => m.transform.position).ToArray(), last = start.ToArray();
        int[] moves = new int[3], turns = new int[3];
        Bounds box = bounds.GetComponent<Renderer>().bounds;
        // Holds the rotation from the previous frame, so each frame's turn can be measured.
        Quaternion spin = movers[1].transform.rotation;
        for (int f = 0; f < 900; f++)
        {
            UnityHost.Step();
            for (int i = 0; i < 3; i++)
            {
                Vector3 p = movers[i].transform.position;
                Assert.True(box.Contains(p), movers[i].name + " left the boundary at " + p);
                // A frame where a mover stands still is counted as a turn at the edge.
                if (p == last[i]) turns[i]++; else moves[i]++;   // a turn at the edge stands still
                last[i] = p;
            }
            // DotMove_009 spins a steady 5 degrees (moveAngleZ) a frame until its first turn at the edge.
            if (turns[1] == 0) Assert.Equal(5f, Quaternion.Angle(spin, movers[1].transform.rotation), 2);
            spin = movers[1].transform.rotation;
        }
        // Over 900 frames each mover must move on more than half of them and turn at least once;
        // on failure the counts are shown.
        Assert.True(moves.All(n => n > 450) && turns.All(n => n > 0), string.Join(",", moves.Concat(turns)));

        movers[0].GetComponent<DotMove_008>().MoveOriginalPos();
        movers[1].GetComponent<DotMove_009>().MoveOriginalPos();
        // CycleMove_008 goes to the point it is given; the other two return to their start.
        movers[2].GetComponent<CycleMove_008>().MoveOriginalPos(new Vector3(2, 1, 0));
        UnityHost.Run(1.05f);
        Assert.True(movers[0].transform.position == start[0] && movers[1].transform.position == start[1]);
        Assert.True(movers[2].transform.position == new Vector3(2, 1, 0));
        Assert.All(movers, m => Assert.False(m.transform.GetChild(0).gameObject.activeSelf));
        // After returning home DotMove_009 is blocked again, and every glow child is off.
        Assert.True(movers[1].GetComponent<DotMove_009>().isProcessBlock);
    }

    [Fact]
    public void SwayersRockBackAndForthOnTheirAxisThenGoHome()
    {
        UnityHost.Reset();
        LineMove_008 line;
        LineCycleMove_008 cycle;
        using (UnityHost.Build())
        {
            line = Kit.Add<LineMove_008>("Line", null);
            cycle = Kit.Add<LineCycleMove_008>("LineCycle", null);
            cycle.transform.position = new Vector3(1, 2, 0);
            Kit.Obj("Glow", line.transform);
        }
        UnityHost.Step();
        // Both start blocked, and they begin moving only once unblocked.
        line.isProcessBlock = cycle.isProcessBlock = false;
        UnityHost.Step(50);
        Assert.Equal(3f * 50 / 60, line.transform.localPosition.z, 3);
        Assert.Equal(1f + 15f * 50 / 60, cycle.transform.localPosition.x, 3);
        UnityHost.Step(50);
        // After 100 frames both are back where they started.
        Assert.True(line.transform.localPosition == Vector3.zero);
        Assert.True(cycle.transform.localPosition == new Vector3(1, 2, 0));

        UnityHost.Step(20);
        // Given a point, the line goes there; without one, the cycle returns to its own start.
        // Both arrive within 1.05 s, the line's glow goes off and both are blocked again.
        line.MoveOriginalPos(new Vector3(0, -2, 0));
        cycle.MoveOriginalPos();
        UnityHost.Run(1.05f);
        Assert.True(line.transform.position == new Vector3(0, -2, 0));
        Assert.True(cycle.transform.position == new Vector3(1, 2, 0));
        Assert.False(line.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(line.isProcessBlock && cycle.isProcessBlock);
    }
}
