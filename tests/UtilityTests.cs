// Issue 9, jobs 5 to 8: movers and one-shot helpers, screen fitting, persistent objects and
// utilities, each built as a scene holds it and run by the engine's frames.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Stands for the scene's controller: keeps the messages the components send it.</summary>
public class UtilityTestController : MonoBehaviour
{
    /// <summary>
    /// Message names are kept in arrival order, so exact-array asserts also catch duplicates.
    /// </summary>
    public readonly List<string> received = new List<string>();
    /// <summary>
    /// These methods are private yet still reached, since SendMessage looks a method up by name.
    /// </summary>
    void EndAutoMoveHand() { received.Add("EndAutoMoveHand"); }
    void EndShake() { received.Add("EndShake"); }
    void ShowReward() { received.Add("ShowReward"); }
}

public class MoversAndOneShotHelpers
{
    /// <summary>
    /// DeltaAngle maps eulerAngles' 0..360 onto -180..180, so a swing to 350° reads as -10.
    /// </summary>
    static float SignedZ(Transform t) { return Mathf.DeltaAngle(0, t.eulerAngles.z); }

    [Fact]
    public void ItemsFlyToTheirPointsStaggeredFromActionStartMove()
    {
        UnityHost.Reset();
        MoveToItems mover;
        var items = new GameObject[3];
        var points = new Transform[3];
        using (UnityHost.Build())
        {
            mover = Kit.Add<MoveToItems>("Mover", null);
            for (int i = 0; i < 3; i++)
            {
                items[i] = Kit.Obj("Item" + i, null);
                // Targets at x = 10 with y of 0, 2 and 4, while every item starts at the origin.
                points[i] = Kit.Obj("ItemPoint" + i, null, 10, 2 * i).transform;
            }
            mover.Items = items;
            mover.items_movePoint = points;
            mover.sndMove = Kit.Sound("SndMove", mover.transform);
            mover.moveTime = 0.5f;
            // If item i starts 0.1·i s late, at 0.25 s the items have run 0.25, 0.15 and 0.05 s of
            // 0.5. That gives the x0 > x1 > x2 > 0 order asserted below.
            mover.moveTime_delayGap = 0.1f;
        }
        UnityHost.Step();
        // Items are hidden after the first frame and show only when ActionStartMove is sent.
        Assert.All(items, it => Assert.False(it.activeSelf));

        mover.SendMessage("ActionStartMove");
        Assert.All(items, it => Assert.True(it.activeSelf));
        Assert.Single(mover.sndMove.played);
        UnityHost.Run(0.25f);
        float x0 = items[0].transform.position.x, x1 = items[1].transform.position.x, x2 = items[2].transform.position.x;
        Assert.True(x0 > x1 && x1 > x2 && x2 > 0, x0 + " " + x1 + " " + x2);
        Assert.DoesNotContain(Debug.lines, l => l.Contains("EndMoveItems"));

        // At 0.75 s even the last item (0.2 s late, 0.5 s long) has landed and EndMoveItems has
        // been logged.
        UnityHost.Run(0.5f);
        for (int i = 0; i < 3; i++) Assert.Equal(points[i].position, items[i].transform.position);
        Assert.Contains(Debug.lines, l => l.Contains("EndMoveItems"));
    }

    [Fact]
    public void HandShakerAndTriggerTellTheirController()
    {
        UnityHost.Reset();
        UtilityTestController ctrl;
        MoveTouchHand hand;
        Smooth_Shaker shaker;
        GameObject reward;
        using (UnityHost.Build())
        {
            ctrl = Kit.Add<UtilityTestController>("GameController", null);
            hand = Kit.Add<MoveTouchHand>("Hand", null);
            hand.gameObject.AddComponent<AudioSource>().clip = Kit.Clip("SndHand");
            // These child names are the ones looked up with transform.Find after the first frame.
            Kit.Obj("UI_effhand", hand.transform).AddComponent<Animation>();
            Kit.Obj("UI_effhand_eff_01", hand.transform).SetActive(false);
            hand.GameController = ctrl.gameObject;
            // The hand starts at the origin and flies to (4, 3).
            hand.pointAutoSelected = Kit.Obj("HandPoint", null, 4, 3).transform;
            hand.handMoveTime = 0.5f;
            hand.handHitDelayTime = 0.5f;

            shaker = Kit.Add<Smooth_Shaker>("Shaker", null);
            shaker.GameController = ctrl.gameObject;
            shaker.shaker = shaker.gameObject;
            shaker.rotateValue = 10;
            shaker.cycleTime = 0.2f;
            shaker.Axis = "z";
            shaker.shakeCount = 2;
            shaker.sndShaker = Kit.Sound("SndShake", shaker.transform);

            reward = Kit.Obj("Reward", null);
            reward.SetActive(false);
            var trigger = Kit.Add<ActiveObjectCtrl>("RewardWatch", null);
            trigger.objTrigger = reward;
            trigger.objActive = ctrl.gameObject;
            trigger.msgSend = "ShowReward";
        }
        UnityHost.Step();
        GameObject eff = hand.transform.Find("UI_effhand_eff_01").gameObject;
        var anim = hand.transform.Find("UI_effhand").GetComponent<Animation>();

        // The hint hand: shown at its spot, flies to the point, taps, tells the controller, hides.
        hand.SendMessage("SetTouchHand");
        Assert.True(eff.activeSelf);
        hand.SendMessage("MoveHand");
        Assert.False(eff.activeSelf);
        Assert.False(anim.isPlaying);
        Assert.Single(hand.GetComponent<AudioSource>().played);
        UnityHost.Run(0.25f);
        // A quarter second into the 0.5 s flight, halfway from x 0 to x 4 is 2.
        Assert.InRange(hand.transform.position.x, 1.5f, 2.5f);
        UnityHost.Run(0.3f);
        Assert.Equal(new Vector3(4, 3, 0), hand.transform.position);
        Assert.True(eff.activeSelf);
        Assert.True(anim.isPlaying);
        Assert.Empty(ctrl.received);
        // After the 0.5 s hit delay the controller is told once, and the hand is hidden and
        // returned to the origin.
        UnityHost.Run(0.5f);
        Assert.Equal(new[] { "EndAutoMoveHand" }, ctrl.received);
        Assert.False(hand.gameObject.activeSelf);
        Assert.Equal(Vector3.zero, hand.transform.position);

        // The shaker: shakeCount swings either side, back to its rotation, then EndShake.
        ctrl.received.Clear();
        shaker.SendMessage("ActionStartShaker");
        Assert.Single(shaker.sndShaker.played);
        float min = 0, max = 0;
        // The loop stops at the first message, with 120 frames as a bound if none arrives.
        for (int i = 0; i < 120 && ctrl.received.Count == 0; i++)
        {
            UnityHost.Step();
            min = Mathf.Min(min, SignedZ(shaker.transform));
            max = Mathf.Max(max, SignedZ(shaker.transform));
        }
        Assert.Equal(new[] { "EndShake" }, ctrl.received);
        // Peaks of ±rotateValue, 10 degrees on each side.
        Assert.InRange(max, 9.9f, 10.1f);
        Assert.InRange(min, -10.1f, -9.9f);
        Assert.Equal(0, SignedZ(shaker.transform), 3);
        // A further half second sends no second EndShake.
        UnityHost.Run(0.5f);
        Assert.Single(ctrl.received);

        // The trigger watch: one message when the trigger turns active, again after a re-enable.
        ctrl.received.Clear();
        UnityHost.Step();
        // While the trigger object stays inactive, nothing is sent.
        Assert.Empty(ctrl.received);
        reward.SetActive(true);
        UnityHost.Step(3);
        Assert.Equal(new[] { "ShowReward" }, ctrl.received);
        GameObject watch = UnityHost.FindAny("RewardWatch");
        // Turning the watch off and on again lets it send a second time for the same still-active
        // trigger.
        watch.SetActive(false);
        watch.SetActive(true);
        UnityHost.Step();
        Assert.Equal(2, ctrl.received.Count);
    }

    [Fact]
    public void VictoryStarsFlyTheirPathsAndATappedStarStopsAndPlays()
    {
        UnityHost.Reset();
        StarEffectCtrl stars = null;
        var bends = new GameObject[2];
        var images = new GameObject[2];
        using (UnityHost.Build())
        {
            Kit.EventSystem();
            for (int i = 0; i < 2; i++)
            {
                // The second star mirrors the first below the x axis.
                float dir = i == 0 ? 1 : -1;
                var fly = Kit.Add<iTweenPath>("Path" + i, null);
                // The pathName values "test1" and "test2" are the first legs, rising from y ±2.5
                // to ±5.
                fly.pathName = "test" + (i + 1);
                fly.nodes = new List<Vector3> { new Vector3(0, 2.5f * dir, 0), new Vector3(0, 5 * dir, 0) };
                bends[i] = Kit.Obj("Star" + i, null);
                var free = bends[i].AddComponent<iTweenPath>();
                free.pathName = "free" + i;
                // Each star's own path then runs along y = ±5 from x ±2 to ±4.
                free.nodes = new List<Vector3> { new Vector3(2 * dir, 5 * dir, 0), new Vector3(4 * dir, 5 * dir, 0) };
                bends[i].AddComponent<AudioSource>().clip = Kit.Clip("SndStar" + i);
                // A copy per iteration, since a lambda capturing the shared loop variable i would
                // see its final value 2 for both buttons.
                int n = i;
                images[i] = Kit.Button("StarImage" + i, bends[i].transform, () => stars.StarClick(n)).gameObject;
                // The animator is off until the star is tapped.
                images[i].AddComponent<Animator>().enabled = false;
                bends[i].SetActive(false);
            }
            stars = Kit.Add<StarEffectCtrl>("StarEffect", null);
            stars.StarBend = bends;
            stars.StarImage = images;
            // The effect starts disabled, so enabling it at the start of the test begins the
            // sequence and shows the first star at once.
            stars.gameObject.SetActive(false);
        }
        UnityHost.Step();
        Assert.False(bends[0].activeSelf);

        stars.gameObject.SetActive(true);
        Assert.True(bends[0].activeSelf);
        UnityHost.Run(0.1f);
        Assert.True(bends[1].activeSelf);
        // The second star is mid-flight on its downward first leg, between the path's ends.
        Assert.InRange(bends[1].transform.position.y, -4.9f, -0.1f);
        Assert.True(UnityHost.PressButton(images[1]));
        Vector3 stopped = bends[1].transform.position;
        // A tap disables the button, turns on the animator and plays that star's sound once.
        Assert.False(images[1].GetComponent<Button>().enabled);
        Assert.True(images[1].GetComponent<Animator>().enabled);
        Assert.Single(bends[1].GetComponent<AudioSource>().played);

        UnityHost.Run(0.15f);
        Assert.Equal(5, bends[0].transform.position.y, 3);         // first leg, "test1", done
        Assert.True(bends[0].transform.position.x < 4);
        UnityHost.Run(0.5f);
        Assert.Equal(new Vector3(4, 5, 0), bends[0].transform.position); // then its own path
        // The tapped star stays where it was stopped, while the other goes on.
        Assert.Equal(stopped, bends[1].transform.position);
    }

    [Fact]
    public void TimedAndEndEffectObjectsDestroyThemselves()
    {
        UnityHost.Reset();
        GameObject timed, shake, spring, txt;
        using (UnityHost.Build())
        {
            timed = Kit.Add<DestroyThisTimed>("Timed", null).gameObject;
            timed.GetComponent<DestroyThisTimed>().destroyTime = 1.5f;
            shake = Kit.Add<figure_shake>("FigureShake", null).gameObject;
            spring = Kit.Add<itween_spring>("Spring", null).gameObject;
            txt = Kit.Add<itween_txt>("Txt", null).gameObject;
        }
        UnityHost.Step();
        // The effect's own tween ends on EndEffect; the others are sent it.
        iTween.ScaleTo(shake, iTween.Hash("scale", Vector3.one * 2, "time", 0.2f, "oncomplete", "EndEffect"));
        spring.SendMessage("EndEffect");
        txt.SendMessage("EndEffect");
        UnityHost.Step();
        // Destroyed objects compare equal to null through Unity's == overload, here once the frame
        // has run.
        Assert.True(spring == null && txt == null);
        Assert.False(shake == null);
        UnityHost.Run(0.25f);
        Assert.True(shake == null);

        UnityHost.Run(1.15f);                      // 1.45 s since Start
        Assert.False(timed == null);
        // Passing the 1.5 s destroyTime removes the timed object.
        UnityHost.Run(0.1f);
        Assert.True(timed == null);
    }
}

public class ScreenFitting
{
    /// <summary>
    /// Resets the host, sets the screen size, builds the scene and steps one frame so the fitting
    /// components run.
    /// </summary>
    static void Build(int width, int height)
    {
        UnityHost.Reset();
        UnityHost.SetScreenSize(width, height);
        using (UnityHost.Build())
        {
            GameObject cam = Kit.Add<Camera>("Main Camera", null).gameObject;
            // The tag is what lets CameraRectCtrl find the camera with its Camera array empty.
            cam.tag = "MainCamera";
            Kit.Add<CameraRectCtrl>("CameraRect", null).Camera = new GameObject[0];   // left empty: found by tag
            Kit.Add<ScreenRateObject>("Backdrop", null);

            Transform canvas = Kit.Canvas();
            var bar = Kit.Ui("Bar", canvas, 30, 0).AddComponent<ScreenToMoveObject>();
            bar.objectPosY_16by10 = -300;
            bar.objectPosY_16by9 = -340;
            // Board starts at (0, 7, 9). With isVertical false, only x is moved: to 2 at 16:10 and
            // to 3 at 16:9, with y and z kept.
            var board = Kit.Obj("Board", null, 0, 7, 9).AddComponent<ScreenToMoveObject>();
            board.isLocalPositoin_3D = true;
            board.isVertical = false;
            board.objectPosY_16by10 = 2;
            board.objectPosY_16by9 = 3;
            // Side starts at anchored (0, 50), and only x is rated, so y stays 50.
            var side = Kit.Ui("Side", canvas, 0, 50).AddComponent<ScreenToMoveObject_Rate>();
            side.isVertical = false;
            side.objectPos_16by9 = 100;
            // Floor starts at (5, 0), and only y is rated.
            var floor = Kit.Obj("Floor", null, 5, 0).AddComponent<ScreenToMoveObject_Rate>();
            floor.isLocalPositoin_3D = true;
            floor.objectPos_16by9 = -100;
        }
        UnityHost.Step();
    }
    static Vector2 Anchored(string name) { return ((RectTransform)UnityHost.FindAny(name).transform).anchoredPosition; }
    static Vector3 Local(string name) { return UnityHost.FindAny(name).transform.localPosition; }

    [Fact]
    public void SixteenByTenLetterboxesAndTakesItsPlacesSixteenByNineItsOwn()
    {
        // 1280×800 is 16:10, and the expected camera rect is narrowed vertically.
        Build(1280, 800);
        Assert.Equal(new Rect(0, 0.13f, 1, 0.75f), UnityHost.FindAny("Main Camera").GetComponent<Camera>().rect);
        Assert.Equal(Vector3.one, UnityHost.FindAny("Backdrop").transform.localScale);
        Assert.Equal(new Vector2(30, -300), Anchored("Bar"));
        Assert.Equal(new Vector3(2, 7, 9), Local("Board"));
        Assert.Equal(111.11f, Anchored("Side").x, 2);              // 100 x 16/9 x 10/16
        Assert.Equal(50, Anchored("Side").y);
        Assert.Equal(new Vector3(5, -90, 0), Local("Floor"));        // -100 x 9/16 x 16/10

        // 1920×1080 is 16:9, so each object takes its 16:9 value as is.
        Build(1920, 1080);
        Assert.Equal(new Rect(0, 0, 1, 1), UnityHost.FindAny("Main Camera").GetComponent<Camera>().rect);
        Assert.Equal(new Vector3(10, 5.7f, 1), UnityHost.FindAny("Backdrop").transform.localScale);
        Assert.Equal(new Vector2(30, -340), Anchored("Bar"));
        Assert.Equal(new Vector3(3, 7, 9), Local("Board"));
        Assert.Equal(new Vector2(100, 50), Anchored("Side"));
        Assert.Equal(new Vector3(5, -100, 0), Local("Floor"));
    }
}

public class DistinctRandomPicks
{
    [Fact]
    public async System.Threading.Tasks.Task AnImpossibleRequestEndsWhilePausedAndValidOnesHoldAtALowFrameRate()
    {
        UnityHost.Reset();
        // A fixed seed keeps the picks the same from run to run.
        Random.InitState(18);
        Time.timeScale = 0;                                              // paused: deltaTime is 0
        UnityHost.Step();
        // Run on the thread pool with a 5 s limit, so a call that never returns fails the test
        // instead of blocking it; (0, 2, 3) is treated as impossible and must give null.
        var pick = System.Threading.Tasks.Task.Run(() => SimpleMath.SetRandomValue(0, 2, 3));
        // WhenAny returns whichever task ends first, so Same means the pick finished before the
        // delay.
        Assert.Same(pick, await System.Threading.Tasks.Task.WhenAny(pick, System.Threading.Tasks.Task.Delay(5000)));
        Assert.Null(await pick);
        Time.timeScale = 6;                                              // frames of 0.1 s, as at 10 fps
        UnityHost.Step();
        // Twenty distinct values from a range of twenty is a full permutation; with ?. a null
        // result compares null to 20 and fails.
        for (int i = 0; i < 20; i++) Assert.Equal(20, SimpleMath.SetRandomValue(0, 20, 20)?.Distinct().Count());
    }
}

public class PersistentObjects
{
    /// <summary>
    /// Runs on each load: BagPoint is at (1, 2) with scale 1 in Room and at (5, 6) with scale 2 in
    /// any other scene, and only Room gets the source and finder.
    /// </summary>
    static void BuildScene(Scene scene, LoadSceneMode mode)
    {
        bool room = scene.name == "Room";
        GameObject point = Kit.Obj("BagPoint", null, room ? 1 : 5, room ? 2 : 6);
        point.transform.localScale = room ? Vector3.one : new Vector3(2, 2, 2);
        if (!room) return;
        var check = Kit.Add<Check_DontDestroyObject>("BagSource", null);
        check.DontDestroyObjectName = "Bag";
        check.MovePointName = "BagPoint";
        var finder = Kit.Add<Find_DontDestroyObject>("Finder", null);
        finder.DontDestroyObjectName = "Bag";
        finder.MovePointName = "BagPoint";
    }

    [Fact]
    public void OneKeptCopyGoesToTheNamedPointAfterEachLoad()
    {
        UnityHost.Reset();
        SceneManager.sceneLoaded += BuildScene;
        UnityHost.LoadScene("Room");
        UnityHost.Step();
        var finder = UnityHost.FindAny("Finder").GetComponent<Find_DontDestroyObject>();
        // No kept object exists before the first creation.
        Assert.True(finder.DonDestroyObject == null);

        // The source object is passed as the message argument.
        finder.SendMessage("CreateDonDestroyObject", UnityHost.FindAny("BagSource"));
        UnityHost.Step();
        GameObject bag = UnityHost.FindActive("Bag");
        // The source is hidden and exactly one object carries the DontDestroyObject tag.
        Assert.False(UnityHost.FindAny("BagSource").activeSelf);
        Assert.Single(GameObject.FindGameObjectsWithTag("DontDestroyObject"));

        UnityHost.LoadScene("Hall");
        UnityHost.Step();
        // The same instance survives the load into Hall.
        Assert.Same(bag, UnityHost.FindActive("Bag"));
        Assert.Equal(new Vector3(5, 6, 0), bag.transform.position);   // moved by its Check_DontDestroyObject
        Assert.Equal(new Vector3(2, 2, 2), bag.transform.localScale);

        UnityHost.LoadScene("Room");
        UnityHost.Step();
        finder = UnityHost.FindAny("Finder").GetComponent<Find_DontDestroyObject>();
        Assert.Same(bag, finder.DonDestroyObject);                      // found by name, not copied again
        Assert.Equal(new Vector3(1, 2, 0), bag.transform.position);
        Assert.Equal(Vector3.one, bag.transform.localScale);
        Assert.Single(GameObject.FindGameObjectsWithTag("DontDestroyObject"));
    }
}

public class Utilities
{
    /// <summary>
    /// Reads a non-public instance field by reflection; if the name is missing, GetField returns
    /// null and the call throws.
    /// </summary>
    internal static object Private(object owner, string field)
    {
        return owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
    }

    [Fact]
    public void MemoryPoolHandsOutItsFixedClonesUntilExhausted()
    {
        UnityHost.Reset();
        GameObject prefab;
        using (UnityHost.Prefabs()) prefab = Kit.Obj("Coin", null);
        var pool = new MemoryPool();
        // Before Create the pool has nothing to give.
        Assert.Null(pool.NewItem());
        pool.Create(prefab, 2);
        // Enumerating the pool yields only handed-out items, so it is empty right after Create.
        Assert.Empty(pool);
        GameObject a = pool.NewItem(), b = pool.NewItem();
        Assert.True(a.activeSelf && b.activeSelf && a != b);
        // Both clones of the pool of two are out.
        Assert.Null(pool.NewItem());

        // Returning a clone deactivates it and drops it from the handed-out list, and the next
        // NewItem hands back that same clone.
        pool.RemoveItem(a);
        Assert.False(a.activeSelf);
        Assert.Equal(new object[] { b }, pool.Cast<object>());
        Assert.Same(a, pool.NewItem());
        // ClearItem takes back every handed-out clone and deactivates it.
        pool.ClearItem();
        Assert.Empty(pool);
        Assert.False(b.activeSelf);

        pool.Create(prefab, 1);                    // a new pool disposes the old clones
        GameObject c = pool.NewItem();
        // Destruction happens at frame end, so the old clones read as null only after a step.
        UnityHost.Step();
        Assert.True(a == null && b == null);
        pool.Dispose();
        UnityHost.Step();
        Assert.True(c == null);
        Assert.Empty(pool);
        Assert.Null(pool.NewItem());
    }

    [Fact]
    public void LoadingTextCyclesUntilANetworkErrorAndTheFrameReadoutSettles()
    {
        UnityHost.Reset();
        ChangeTimeText loading;
        FPSTest fps;
        using (UnityHost.Build())
        {
            Transform canvas = Kit.Canvas();
            loading = Kit.TextUi<Text>("LoadingText", canvas, "").gameObject.AddComponent<ChangeTimeText>();
            loading.aryChangeTexts = new[] { "Loading", "Loading.", "Loading.." };
            // The text advances every 0.5 s through the three strings.
            loading.changeTime = 0.5f;
            loading.isAwakePlay = true;
            fps = Kit.Add<FPSTest>("Fps", canvas);
            fps.TTT = Kit.TextUi<Text>("FpsText", canvas, "");
        }
        Text text = loading.GetComponent<Text>();
        Assert.Equal("Loading", text.text);
        // With 1/60 s frames, 45 frames is 0.75 s, so the text is on its second string.
        UnityHost.Step(45);
        Assert.Equal("Loading.", text.text);
        Assert.NotEqual("16.7 ms (60 fps)", fps.TTT.text);
        // 100 frames total is about 1.67 s, three changes in, which wraps to the first string; by
        // then the frame readout shows a steady 60 fps.
        UnityHost.Step(55);
        Assert.Equal("Loading", text.text);         // wrapped after the third
        Assert.Equal("16.7 ms (60 fps)", fps.TTT.text);

        loading.SendMessage("SetNetworkError", 1);
        Assert.Equal("네트워크 오류", text.text);
        // After the error, two more seconds leave the text unchanged, so cycling has stopped.
        UnityHost.Run(2);
        Assert.Equal("네트워크 오류", text.text);
    }

    [Fact]
    public void TouchDragsATargetOntoItsZoneAndTouchObjectTakesItsCanvasRaycaster()
    {
        UnityHost.Reset();
        TouchTest touch;
        TouchObject touchObject;
        Camera cam;
        GameObject target, zone;
        using (UnityHost.Build())
        {
            cam = Kit.Add<Camera>("GameCamera", null);
            cam.transform.position = new Vector3(0, 0, -10);
            target = Kit.Obj("Target", null, -2, 0);
            target.AddComponent<BoxCollider>();
            target.tag = "TargetPoint";
            GameObject other = Kit.Obj("OtherZone", null, 0, 3, -1);
            zone = Kit.Obj("Zone", null, 2, 0, -1);
            // Both zones carry the SuccessZone tag; successObject lists OtherZone first, so a drop
            // on Zone is index 1.
            foreach (GameObject z in new[] { other, zone }) { z.AddComponent<BoxCollider>(); z.tag = "SuccessZone"; }
            touch = Kit.Add<TouchTest>("TouchTest", null);
            touch.isInputUser = true;
            touch.GameCamera = cam;
            touch.targetObject = new[] { target };
            touch.successObject = new[] { other, zone };

            touchObject = Kit.Add<TouchObject>("TouchObject", null);
            touchObject.macanvas = Kit.Canvas().GetComponent<Canvas>();
        }
        UnityHost.Step();
        // Its private gr field is expected to hold the canvas's own GraphicRaycaster.
        Assert.Same(touchObject.macanvas.GetComponent<GraphicRaycaster>(), Private(touchObject, "gr"));

        Vector2 from = cam.WorldToScreenPoint(target.transform.position), to = cam.WorldToScreenPoint(zone.transform.position);
        UnityHost.SetTouches(UnityHost.MakeTouch(TouchPhase.Began, from));
        UnityHost.Step();
        // Five Moved touches step from the target's screen point to the zone's, the last one
        // exactly on the zone.
        for (int i = 1; i <= 5; i++)
        {
            UnityHost.SetTouches(UnityHost.MakeTouch(TouchPhase.Moved, Vector2.Lerp(from, to, i / 5f)));
            UnityHost.Step();
        }
        UnityHost.SetTouches(UnityHost.MakeTouch(TouchPhase.Ended, to));
        UnityHost.Step();

        Vector2 now = cam.WorldToScreenPoint(target.transform.position);
        // The target ends within one pixel of the zone on screen.
        Assert.True((now - to).magnitude < 1, now + " " + to);
        Assert.Equal(1, Private(touch, "successIndex"));
        // No line in the captured log may start with "Exception".
        Assert.DoesNotContain(Debug.lines, l => l.StartsWith("Exception"));
    }
}
