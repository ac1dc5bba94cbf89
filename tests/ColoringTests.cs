/*
 * Drives the coloring painters through the engine host and checks the pixels they leave. The Paint
 * helpers build one of two setups: the ColoringExercise scene, or a bare camera rig carrying a
 * painter component whose public fields are filled by reflection. They then feed mouse or touch
 * input one frame at a time and read texels back from the texture each panel's material shows.
 * Expected colours come from Over, which blends one stamp of a given weight over white, and Near
 * compares them channel by channel. The picture tests share a static painter, set by Open or by
 * the menu path. The rig tests hold their painter as dynamic, because each painter variant has its
 * own start calls and its own field shapes.
 */
using System;
using System.Reflection;
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Shared by the painter tests: pixel reads, brushes, and a rig of a camera with a painter
/// and its panels for the painters no scene holds.</summary>
static class Paint
{
    /// <summary>
    /// White is also the colour every rig panel starts from, so an unpainted texel reads as exactly
    /// White.
    /// </summary>
    public static readonly Color Red = Color.red, Green = Color.green, White = Color.white;

    /// <summary>The texture the panel's material shows.</summary>
    public static Texture2D Shown(GameObject panel) { return (Texture2D)panel.GetComponent<Renderer>().sharedMaterial.mainTexture; }
    /// <summary>
    /// Reads from the texture the material shows, which in the picture scene is
    /// baseTexture_Tex_Used and not baseTexture_Tex, as the first picture test asserts.
    /// </summary>
    public static Color Px(GameObject panel, int x, int y) { return Shown(panel).GetPixel(x, y); }
    /// <summary>One stamp of weight w (brush alpha times opacity) of colour c over white.</summary>
    public static Color Over(Color c, float w) { return c * w + White * (1 - w); }
    public static void Near(Color want, Color got)
    {
        // Takes the largest difference over r, g, b and a. For example, want (1, 0.1, 0.1, 1)
        // against got (1, 0.101, 0.1, 1) gives d = 0.001.
        float d = Mathf.Max(Mathf.Max(Mathf.Abs(want.r - got.r), Mathf.Abs(want.g - got.g)), Mathf.Max(Mathf.Abs(want.b - got.b), Mathf.Abs(want.a - got.a)));
        // The 0.002 limit is under one 8-bit step (1/255, about 0.0039), so a colour that is off
        // by a whole byte step fails.
        Assert.True(d < 0.002f, "want " + want + ", got " + got);
    }

    /// <summary>A w x w brush whose alpha rises by column, (x+1)/w, so a misplaced pixel shows.</summary>
    public static Texture2D Ramp(int w)
    {
        // Every pixel is white and only alpha varies, so the painted colour comes from the
        // painter's own colour and the brush only supplies weight. For w = 4 the columns carry
        // 0.25, 0.5, 0.75 and 1, the same in every row.
        var tex = new Texture2D(w, w);
        for (int y = 0; y < w; y++)
            for (int x = 0; x < w; x++) tex.SetPixel(x, y, new Color(1, 1, 1, (x + 1f) / w));
        return tex;
    }

    // Rig: an orthographic camera at z -10 (100 screen pixels a unit) and panels of 1.6 units on
    // the z 0 plane, panel p centred at x -5+2p: 80x80 textures, 2 screen pixels a texel.
    public const int Size = 80;
    /// <summary>The screen point over texel (x, y) of rig panel p.</summary>
    public static Vector2 At(int p, int x, int y) { return new Vector2(61 + 200 * p + 2 * x, 321 + 2 * y); }
    /// <summary>The world point on the panels' plane under a screen point.</summary>
    public static Vector3 World(Vector2 s) { return new Vector3((s.x - 640) / 100f, (s.y - 400) / 100f, 0); }
    /// <summary>
    /// Rig gives this to every pen as GuidePen_GapPosition, and the tests expect pens at
    /// World(point) + Gap, so the two uses must stay the same value.
    /// </summary>
    public static readonly Vector3 Gap = new Vector3(0.3f, 0.2f, 0);

    /// <summary>The painter on a camera, its fields set as an inspector would (one value, or one
    /// per panel or colour, as the field holds): panels, white textures, the Ramp(4) brush, a pen
    /// per colour, the pen gap, the painting sound, opacity 0.9; then started.</summary>
    public static dynamic Rig(Type type, int panels, params Color[] colours)
    {
        // Clears engine state left by earlier tests before anything is built.
        UnityHost.Reset();
        Component p;
        // Objects and components are made inside the Build scope. The single Step after the scope
        // is the start the summary refers to.
        using (UnityHost.Build())
        {
            var cam = new GameObject("Camera");
            // Orthographic size 4 gives a view 8 units tall. With the screen centre at y 400 that
            // World assumes, this makes the 100 screen pixels a unit that At and World depend on.
            cam.transform.position = new Vector3(0, 0, -10);
            var c = cam.AddComponent<Camera>();
            c.orthographic = true;
            c.orthographicSize = 4;
            // The component is added by Type so that one rig serves every painter class; this is
            // also why the caller gets it back as dynamic.
            p = cam.AddComponent(type);
            // Each panel gets its own white texture and brush. For a painter whose field holds a
            // single value, Set keeps only element 0 of these arrays.
            object[] ps = new object[panels], texs = new object[panels], brushes = new object[panels];
            for (int i = 0; i < panels; i++)
            {
                // Panels sit at x -5, -3, -1 and so on, two units apart. Each panel is 1.6 units
                // wide, so 0.4 units (40 screen pixels) separate neighbours and a screen point is
                // over at most one panel.
                ps[i] = ColoringScene.Panel("Panel" + i, new Vector3(-5 + 2 * i, 0, 0), 1.6f);
                texs[i] = ColoringScene.Blank(Size, Size, White);
                brushes[i] = Ramp(4);
            }
            object[] pens = new object[colours.Length], cs = new object[colours.Length], gaps = new object[colours.Length];
            for (int i = 0; i < colours.Length; i++)
            {
                var pen = new GameObject("Pen" + i);
                Kit.Obj("Mesh", Kit.Obj("Body", pen.transform).transform).AddComponent<MeshRenderer>();
                Kit.Obj("StarTailEffect", pen.transform);
                pens[i] = pen;
                cs[i] = colours[i];
                gaps[i] = Gap;
            }
            // A painter that lacks one of these public fields just goes without it, because Set
            // returns when the field lookup fails.
            Set(p, "objectToBePainted", ps);
            Set(p, "baseTexture_Tex", texs);
            Set(p, "brushTexture", brushes);
            Set(p, "GuidePen", pens);
            Set(p, "colour", cs);
            Set(p, "GuidePen_GapPosition", gaps);
            // The sound object and the 0.9 opacity are passed as one-element arrays. A
            // single-value field takes the one value; an array field becomes a one-element array.
            Set(p, "paintingSound", new object[] { new GameObject("SndPainting") });
            Set(p, "brushOpacity", new object[] { 0.9f });
        }
        UnityHost.Step();
        return p;
    }
    static void Set(Component c, string name, object[] values)
    {
        // GetField(string) searches only public fields, so a private field with the same name is
        // never set.
        FieldInfo f = c.GetType().GetField(name);
        if (f == null) return;
        // For a single-value field the first value wins and the rest are ignored. For example, the
        // rig's panel array given to a painter with a single objectToBePainted leaves it holding
        // Panel0.
        if (!f.FieldType.IsArray) { f.SetValue(c, values[0]); return; }
        // Builds an array of the field's own element type (for example GameObject[] for GuidePen),
        // since an object[] cannot be assigned to such a field. SetValue throws if a value does
        // not fit that element type.
        Array a = Array.CreateInstance(f.FieldType.GetElementType(), values.Length);
        for (int i = 0; i < values.Length; i++) a.SetValue(values[i], i);
        f.SetValue(c, a);
    }

    /// <summary>One finger: down at the first point, moved through the rest, up at the last.</summary>
    public static void Stroke(params Vector2[] points)
    {
        // Each phase gets its own frame, so the painter sees Began, then each Moved, then Ended on
        // separate frames.
        UnityHost.SetTouches(UnityHost.MakeTouch(TouchPhase.Began, points[0]));
        UnityHost.Step();
        for (int i = 1; i < points.Length; i++)
        {
            UnityHost.SetTouches(UnityHost.MakeTouch(TouchPhase.Moved, points[i]));
            UnityHost.Step();
        }
        // Ended repeats the last point without moving. With a single point, the stroke is just
        // Began and Ended at the same place.
        UnityHost.SetTouches(UnityHost.MakeTouch(TouchPhase.Ended, points[points.Length - 1]));
        UnityHost.Step();
    }
}

/// <summary>Job 1: the ColoringExercise scene. Its panel fills screen x 340..940, y 100..700 with
/// a 300x300 white texture, 2 screen pixels a texel; opacity 0.9.</summary>
public class ColoringPictureTests
{
    /// <summary>
    /// Static so the helpers below need no instance. It keeps the previous test's painter until
    /// Open or the menu test sets it again.
    /// </summary>
    static ColoringPainter painter;
    static GameObject Panel { get { return painter.objectToBePainted[0]; } }
    static Color Px(int x, int y) { return Paint.Px(Panel, x, y); }
    /// <summary>
    /// The scene's panel starts at screen (340, 100) with 2 screen pixels a texel, so texel (150,
    /// 150) maps to (641, 401), the middle of that texel.
    /// </summary>
    static Vector2 At(int x, int y) { return new Vector2(341 + 2 * x, 101 + 2 * y); }

    static void Open(int picture)
    {
        // The picture index goes into PlayerPrefs before the load, so the new scene can read it.
        // The preview test opens picture 4 and expects Coloring_04.
        Scenes.Start();
        PlayerPrefs.SetInt("ColoringImageIndex", picture);
        UnityHost.LoadScene("ColoringExercise");
        // One frame lets the scene start before the painter is fetched from the main camera.
        UnityHost.Step();
        painter = Camera.main.GetComponent<ColoringPainter>();
    }
    /// <summary>
    /// A press that is not taken fails the test and names the button. The frame after the press
    /// lets its effect land before the next check.
    /// </summary>
    static void Press(string name) { Assert.True(UnityHost.PressButton(UnityHost.FindActive(name)), name); UnityHost.Step(); }
    /// <summary>The mouse pressed at the first texel, moved through the rest, released at the last.</summary>
    static void Drag(params Vector2[] texels)
    {
        // Each texel gets one frame with the button held. The first frame is the press and each
        // later frame is a move; the release frame repeats the last texel.
        for (int i = 0; i < texels.Length; i++)
        {
            UnityHost.SetMouse(At((int)texels[i].x, (int)texels[i].y), true);
            UnityHost.Step();
        }
        UnityHost.SetMouse(At((int)texels[texels.Length - 1].x, (int)texels[texels.Length - 1].y), false);
        UnityHost.Step();
    }

    [Fact]
    public void FromTheMenuThePictureOpensAndTheDragPaintsTheChosenColourAndSize()
    {
        // Walks the real menu path. The Run waits give the panel change and the scene change time
        // to happen before the asserts that follow.
        Scenes.Open("Main");
        UnityHost.Step();
        Press("Btn_Coloring");
        UnityHost.Run(1);
        Press("Btn_Coloring_03");
        UnityHost.Run(2);
        Assert.Equal("ColoringExercise", SceneManager.GetActiveScene().name);
        UnityHost.Step();
        painter = Camera.main.GetComponent<ColoringPainter>();
        Assert.Equal("OutLine_03", UnityHost.FindActive("Img_OutLine").GetComponent<Image>().sprite.name);
        Assert.Equal("Roo", UnityHost.FindActive("Text_ImageName").GetComponent<TMPro.TMP_Text>().text);
        // Colour 01 starts selected. Once colour 05 is pressed, the check mark leaves colour 01,
        // which the assert below confirms.
        Assert.True(UnityHost.FindActive("Btn_Color_01").transform.Find("Img_Check").gameObject.activeSelf);

        Press("Btn_Color_05");
        Press("Btn_PenSize_02");
        Assert.False(UnityHost.FindAny("Btn_Color_01").transform.Find("Img_Check").gameObject.activeSelf);
        Assert.Equal("PenSize_05", UnityHost.FindActive("Btn_PenSize_02").GetComponent<Image>().sprite.name);
        Drag(new Vector2(100, 150), new Vector2(150, 150), new Vector2(200, 150));

        // Over(blue, 0.9) is (0.1, 0.1, 1, 1): one stamp at the scene's opacity 0.9 over white.
        Color blue = Paint.Over(Color.blue, 0.9f);
        Paint.Near(blue, Px(150, 150));
        Paint.Near(blue, Px(200, 150 + 14));            // the 32-pixel pen reaches 16 texels out
        Paint.Near(Paint.White, Px(200, 150 + 18));
        Paint.Near(Paint.White, Px(100, 150));         // the press itself paints nothing
        // Painting goes onto baseTexture_Tex_Used, while baseTexture_Tex stays white. The Redo
        // test compares the cleared panel against that white base.
        Assert.Same(painter.baseTexture_Tex_Used, Paint.Shown(Panel));
        Paint.Near(Paint.White, painter.baseTexture_Tex.GetPixel(150, 150));
    }

    [Fact]
    public void PencilBlendsByAlphaAndOpacityEraserPaintsWhiteAndEdgeStampsAreDropped()
    {
        Open(0);
        Drag(new Vector2(50, 50), new Vector2(100, 100));
        Color red = Paint.Over(Paint.Red, 0.9f);
        // Texel (100, 100) is where the drag ends, so the stamp there is one blend at 0.9.
        Paint.Near(red, Px(100, 100));
        Paint.Near(Paint.White, Px(96, 96));           // the 8-pixel round brush's corner has alpha 0
        Drag(new Vector2(50, 50), new Vector2(100, 100));
        // The same stroke again gives 0.99, because the white share shrinks to 0.1 × 0.1 = 0.01.
        // The second stamp therefore blends over the first instead of replacing it.
        Paint.Near(Paint.Over(Paint.Red, 0.99f), Px(100, 100));

        // The press at (50, 50) paints nothing, and the move to (2, 50) is dropped, so texel (2,
        // 50) stays white and a line starting with "Out of Area" is logged.
        Drag(new Vector2(50, 50), new Vector2(2, 50));  // the brush would reach x -2
        Paint.Near(Paint.White, Px(2, 50));
        Assert.Contains(Debug.lines, l => l.StartsWith("Out of Area"));

        Press("Btn_Eraser");
        Assert.True(UnityHost.FindAny("Pen_Eraser").activeSelf);
        Assert.False(UnityHost.FindAny("Pen_Pencil").activeSelf);
        Drag(new Vector2(50, 50), new Vector2(100, 100));
        // The eraser blends white at the same 0.9 weight, so over the 0.99 red at (100, 100) it
        // leaves 0.9 white plus 0.1 of that red.
        Paint.Near(Paint.White * 0.9f + Paint.Over(Paint.Red, 0.99f) * 0.1f, Px(100, 100));
    }

    [Fact]
    public void DirectionFlipsThePenToTheOtherSideOfTheTouch()
    {
        Open(0);
        GameObject pencil = UnityHost.FindAny("Pen_Pencil");
        // touched is the world point under texel (150, 150). The single-point Drag is a press and
        // a release there, which still moves the pencil.
        Vector3 touched = Paint.World(At(150, 150));
        Drag(new Vector2(150, 150));
        Assert.True(pencil.transform.position == touched + new Vector3(0.53f, 0.366f, 0));
        // After Btn_Direction both pens' sprites flip, and the pencil's x offset from the touch
        // changes sign while its y offset of 0.366 stays.
        Press("Btn_Direction");
        Assert.True(pencil.GetComponent<SpriteRenderer>().flipX && UnityHost.FindAny("Pen_Eraser").GetComponent<SpriteRenderer>().flipX);
        Drag(new Vector2(150, 150));
        Assert.True(pencil.transform.position == touched + new Vector3(-0.53f, 0.366f, 0));
    }

    [Fact]
    public void HoldingPreviewShowsTheFinishedPictureAndStopsPainting()
    {
        // Picture 4, so the finished image shown must be Coloring_04. The preview's Animator
        // history records Pressed for the hold and Normal for the release.
        Open(4);
        GameObject preview = UnityHost.FindActive("Btn_Preview");
        Assert.True(UnityHost.PointerDown(preview));
        GameObject finished = UnityHost.FindActive("Img_Coloring");
        Assert.Equal("Coloring_04", finished.GetComponent<Image>().sprite.name);
        Assert.Equal("Pressed", preview.GetComponent<Animator>().history[0]);
        // While the preview is held, a drag leaves the panel white.
        Drag(new Vector2(50, 50), new Vector2(100, 100));
        Paint.Near(Paint.White, Px(100, 100));

        UnityHost.PointerUp(preview);
        Assert.False(finished.activeSelf);
        Assert.Equal("Normal", preview.GetComponent<Animator>().history[1]);
        // After PointerUp the same drag paints, so the block lasts only as long as the hold.
        Drag(new Vector2(50, 50), new Vector2(100, 100));
        Paint.Near(Paint.Over(Paint.Red, 0.9f), Px(100, 100));
    }

    [Fact]
    public void RedoAsksThenClearsThePanelToTheBaseTexture()
    {
        Open(0);
        Drag(new Vector2(50, 50), new Vector2(100, 100));
        Press("Btn_Redo");
        Assert.True(UnityHost.FindAny("Popup_Redo").activeSelf && UnityHost.FindAny("Dim").activeSelf);
        Assert.False(UnityHost.FindAny("Pen_Pencil").activeSelf);
        // This drag ends on (150, 150), which the first drag never reached, so white there shows
        // that nothing was painted while the popup was open.
        Drag(new Vector2(50, 50), new Vector2(150, 150));
        Paint.Near(Paint.White, Px(150, 150));          // no painting while it asks

        Press("Btn_RedoYes");
        Assert.False(UnityHost.FindAny("Popup_Redo").activeSelf || UnityHost.FindAny("Dim").activeSelf);
        // Every pixel of the shown texture is compared with baseTexture_Tex, so the first drag's
        // red at (100, 100) must be gone as well.
        Assert.Equal(painter.baseTexture_Tex.GetPixels(), Paint.Shown(Panel).GetPixels());
        Drag(new Vector2(50, 50), new Vector2(150, 150));
        Paint.Near(Paint.Over(Paint.Red, 0.9f), Px(150, 150));
    }

    [Fact]
    public void BackAndHomeAskNoReturnsAfterHalfASecondYesLeaves()
    {
        Open(0);
        Press("Btn_Back");
        Press("Btn_BackNo");
        // No closes the popup only after a delay: it is still open at 0.4 s and gone, along with
        // the Dim, by 0.6 s.
        UnityHost.Run(0.4f);
        Assert.True(UnityHost.FindAny("Popup_Back").activeSelf);
        UnityHost.Run(0.2f);
        Assert.False(UnityHost.FindAny("Popup_Back").activeSelf || UnityHost.FindAny("Dim").activeSelf);
        Drag(new Vector2(50, 50), new Vector2(100, 100));
        Paint.Near(Paint.Over(Paint.Red, 0.9f), Px(100, 100));

        Press("Btn_Back");
        Press("Btn_BackYes");
        // Yes reaches Main within 1.5 s. Back lands on the coloring menu panel, while Home lands
        // on the home panel.
        UnityHost.Run(1.5f);
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Assert.NotNull(UnityHost.FindActive("Panel_Coloring"));

        // Reopens the picture scene from Main so the Home path can be tested the same way.
        Open(0);
        Press("Btn_Home");
        Assert.True(UnityHost.FindAny("Popup_Home").activeSelf);
        Press("Btn_HomeYes");
        UnityHost.Run(1.5f);
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Assert.NotNull(UnityHost.FindActive("Panel_Home"));
    }
}

/// <summary>Job 2: touch painting with the painters no scene holds.</summary>
public class TouchPainterTests
{
    [Fact]
    public void SanPainterBlendsTheBrushUnderTheHeldMouseAndDropsStampsThatDoNotFit()
    {
        // Opacity is set after the rig, so 0.8 replaces the rig's 0.9 before anything is painted.
        dynamic p = Paint.Rig(typeof(SanPainter), 1, Color.blue);
        p.paintable = true;
        p.brushOpacity = 0.8f;
        GameObject panel = p.objectToBePainted;
        // With the mouse held at texel (40, 40), the stamp covers texels 38 to 41: its left column
        // lands two texels left of the pointer. Texel 38 gets 0.25 × 0.8 = 0.2 of blue, texel 41
        // gets 0.8, and texel 37 lies outside the stamp.
        UnityHost.SetMouse(Paint.At(0, 40, 40), true);
        UnityHost.Step();
        for (int col = 0; col < 4; col++)                // brush alpha (col+1)/4 times opacity 0.8
            Paint.Near(Paint.Over(Color.blue, (col + 1) / 4f * 0.8f), Paint.Px(panel, 38 + col, 40));
        Paint.Near(Paint.White, Paint.Px(panel, 37, 40));

        // Texel 3 would take the brush's full-alpha column of this stamp, so white there shows the
        // whole stamp was dropped.
        UnityHost.SetMouse(Paint.At(0, 2, 20), true);    // the brush would start at x 0: not inside
        UnityHost.Step();
        UnityHost.SetMouse(Paint.At(0, 2, 20), false);
        UnityHost.Step();
        Paint.Near(Paint.White, Paint.Px(panel, 3, 20));
    }

    [Theory]
    [InlineData(typeof(SanPainter_005))]
    [InlineData(typeof(SanPainter_008))]
    [InlineData(typeof(SanPainter_021))]
    [InlineData(typeof(SanPainter_023))]
    [InlineData(typeof(SanPainter_031))]
    [InlineData(typeof(SanPainter_034))]
    [InlineData(typeof(SanPainter_035))]
    public void TouchPaintersPaintWhereTheFingerDragsAndClipEdgeStamps(Type type)
    {
        // SanPainter_005 and _008 hold their panel in a single field, while the other variants
        // hold an array. The rig therefore builds one or six panels, and the panel to read is
        // picked to match.
        dynamic p = Paint.Rig(type, type == typeof(SanPainter_005) || type == typeof(SanPainter_008) ? 1 : 6, Paint.Red, Paint.Green);
        GameObject panel = type == typeof(SanPainter_005) || type == typeof(SanPainter_008) ? p.objectToBePainted : p.objectToBePainted[0];
        // Each variant starts painting its own way: setting the paintable flag, calling
        // SetPainterStart(), or calling SetPainterStart(0).
        if (type == typeof(SanPainter_005)) p.paintable = true;
        else if (type == typeof(SanPainter_008)) p.SetPainterStart();
        else p.SetPainterStart(0);

        // Began at (40, 60), moved to (60, 60) and then to (0, 20), ended at (0, 20).
        Paint.Stroke(Paint.At(0, 40, 60), Paint.At(0, 60, 60), Paint.At(0, 0, 20));
        // Texel 41 is where the full-alpha column of a stamp at (40, 60) would fall.
        Paint.Near(Paint.White, Paint.Px(panel, 41, 60));   // the touch-down paints nothing
        // The stamp at (60, 60) covers texels 58 to 61, and texel 61 takes the full-alpha column,
        // giving 0.9.
        Paint.Near(Paint.Over(Paint.Red, 0.9f), Paint.Px(panel, 61, 60));
        // At x 0 the brush's columns 2 and 3 (alpha 0.75 and 1) land on texels 0 and 1.
        Paint.Near(Paint.Over(Paint.Red, 0.675f), Paint.Px(panel, 0, 20));
        // The point (0, 20) is both the last move and the release, yet texel 0 shows a single
        // blend at 0.675. A second stamp there would give 1 - 0.325 × 0.325 ≈ 0.894.
        Paint.Near(Paint.Over(Paint.Red, 0.9f), Paint.Px(panel, 1, 20));
    }

    [Fact]
    public void SanPainter005RecountsTheOpaquePanelOnEachReleaseAndPassEnd()
    {
        dynamic p = Paint.Rig(typeof(SanPainter_005), 1, Paint.Red);
        p.paintable = true;
        Paint.Stroke(Paint.At(0, 20, 40), Paint.At(0, 22, 40));
        Paint.Stroke(Paint.At(0, 40, 40), Paint.At(0, 42, 40));
        // The count must equal all 80 × 80 = 6400 texels of the opaque white panel. Reading 6400
        // again after a second stroke shows the count is rebuilt each time, not added to, which
        // would give 12800.
        Assert.Equal(Paint.Size * Paint.Size, (int)p._count);
        // Both flags are set together, so the start and the end of the guide pass are handled
        // within the one Step that follows.
        p.GuideStart = p.GuideEnd = true;
        UnityHost.Step();
        Assert.Equal(Paint.Size * Paint.Size, (int)p._count);
        p.HintStart = p.HintEnd = true;
        UnityHost.Step();
        Assert.Equal(Paint.Size * Paint.Size, (int)p._count);
    }

    [Fact]
    public void SanPainter008TakesTheNextPaletteColourForEachStroke()
    {
        dynamic p = Paint.Rig(typeof(SanPainter_008), 1, Paint.Red, Paint.Green);
        GameObject panel = p.objectToBePainted;
        p.SetPainterStart();
        // With two palette colours, the strokes come out red, green, then red again, so the
        // palette wraps after its last colour. Texel 23 is the full-alpha column of the stamp at
        // the end point 22.
        Paint.Stroke(Paint.At(0, 20, 40), Paint.At(0, 22, 40));
        Paint.Stroke(Paint.At(0, 40, 40), Paint.At(0, 42, 40));
        Paint.Stroke(Paint.At(0, 60, 40), Paint.At(0, 62, 40));
        Paint.Near(Paint.Over(Paint.Red, 0.9f), Paint.Px(panel, 23, 40));
        Paint.Near(Paint.Over(Paint.Green, 0.9f), Paint.Px(panel, 43, 40));
        Paint.Near(Paint.Over(Paint.Red, 0.9f), Paint.Px(panel, 63, 40));
        Assert.Equal(Paint.Size * Paint.Size, (int)p._count);   // each release recounts the opaque panel

        // After red, green, red, the next palette colour is green. The hint dab paints in green
        // over the stroke's red: 0.9 green plus 0.1 of what was there.
        p.SetHintStart();                                       // the pen is still over texel (62, 40)
        UnityHost.Step();
        Color hinted = Paint.Green * 0.9f + Paint.Over(Paint.Red, 0.9f) * 0.1f;
        Paint.Near(hinted, Paint.Px(panel, 63, 40));
        p.SetHintEnd();                                         // the palette moves on to red
        UnityHost.Step();
        Paint.Near(hinted, Paint.Px(panel, 63, 40));            // no dab in the next colour
        Assert.Equal(Paint.Size * Paint.Size, (int)p._count);
        // The guide's dab uses red, the colour the hint's end moved the palette on to, and it is
        // read only after SetGuideEnd.
        p.SetGuideStart(false);
        UnityHost.Step();
        Color guided = Paint.Red * 0.9f + hinted * 0.1f;
        p.SetGuideEnd();
        UnityHost.Step();
        Paint.Near(guided, Paint.Px(panel, 63, 40));
        Assert.Equal(Paint.Size * Paint.Size, (int)p._count);
    }

    [Theory]
    [InlineData(typeof(SanPainter_021), 0)]
    [InlineData(typeof(SanPainter_023), 1)]
    [InlineData(typeof(SanPainter_031), 1)]
    [InlineData(typeof(SanPainter_034), 0)]
    [InlineData(typeof(SanPainter_035), 1)]
    public void StartingWithColourOnePicksEachVariantsPanelAndTheColoursPen(Type type, int panelAfter)
    {
        dynamic p = Paint.Rig(type, 6, Paint.Red, Paint.Green);
        GameObject[] panels = p.objectToBePainted;
        // Panels 3 to 5 are hidden first, so the test can see which variant turns them back on;
        // only SanPainter_034 does.
        for (int i = 3; i < 6; i++) panels[i].SetActive(false);
        p.ChangeColor(1);
        p.SetPainterStart(1);
        // Starting with colour 1 lands each variant on a different panelIndex, 0 or 1 as listed in
        // the data.
        Assert.Equal(panelAfter, (int)p.panelIndex);
        for (int i = 3; i < 6; i++) Assert.Equal(type == typeof(SanPainter_034), panels[i].activeSelf);

        // The stroke is made on panelAfter, whose screen points sit 200 pixels further right per
        // index, and it paints green, colour 1. Only pen 1 moves, to the last point plus the gap;
        // pen 0 stays at the origin where new GameObjects start.
        Paint.Stroke(Paint.At(panelAfter, 40, 40), Paint.At(panelAfter, 50, 40));
        Paint.Near(Paint.Over(Paint.Green, 0.9f), Paint.Px(panels[panelAfter], 51, 40));
        GameObject[] pens = p.GuidePen;
        Assert.True(pens[1].transform.position == Paint.World(Paint.At(panelAfter, 50, 40)) + Paint.Gap);
        Assert.True(pens[0].transform.position == Vector3.zero);
    }
}

/// <summary>Job 3: guided painting, where a pen the test moves paints where it projects.</summary>
public class GuidedPainterTests
{
    /// <summary>Puts the pen where a touch at that screen point puts it: the gap away from the point.</summary>
    static void PenAt(GameObject pen, Vector2 screen, Vector3 gap) { pen.transform.position = Paint.World(screen) + gap; }

    [Fact]
    public void AutoPainterPaintsUnderThePenKeepsStrokesOnItsPanelAndShowsTheCompleteImage()
    {
        dynamic p = Paint.Rig(typeof(AutoPainter), 2, Paint.Red, Paint.Green);
        var images = new[] { new GameObject("Complete0"), new GameObject("Complete1") };
        // Complete images are set here through the dynamic painter, since Rig does not fill them.
        p.isShowCompleteImage = true;
        p.CompleteImages = images;
        GameObject[] pens = p.GuidePen, panels = p.objectToBePainted;

        // The last argument picks the colour in the rig's order: 0 paints red here, and 1 in the
        // guide below paints green. With the pen over texel (20, 20) of panel 1 plus the gap, the
        // stamp's full-alpha column is texel 21.
        p.SetHintStart(1, 1, 0);
        PenAt(pens[1], Paint.At(1, 20, 20), Paint.Gap);
        UnityHost.Step();
        Paint.Near(Paint.Over(Paint.Red, 0.9f), Paint.Px(panels[1], 21, 20));
        p.SetHintEnd(true);
        UnityHost.Step(2);

        p.SetGuideStart(1, 1, 1);
        // Starting the guide on panel 1 shows complete image 1 only.
        Assert.True(images[1].activeSelf);
        Assert.False(images[0].activeSelf);
        PenAt(pens[1], Paint.At(1, 0, 50), Paint.Gap);
        UnityHost.Step();
        Paint.Near(Paint.Over(Paint.Green, 0.675f), Paint.Px(panels[1], 0, 50));   // edge stamp, brush columns 2 and 3
        Paint.Near(Paint.Over(Paint.Green, 0.9f), Paint.Px(panels[1], 1, 50));
        Paint.Near(Paint.Over(Paint.Red, 0.9f), Paint.Px(panels[1], 21, 20));       // the hint's stroke, kept
        // SetGuideEnd(false) acts at once, before any frame runs: panel 1 is hidden and its
        // complete image moves to z -0.4.
        p.SetGuideEnd(false);
        Assert.False(panels[1].activeSelf);
        Assert.Equal(new Vector3(0, 0, -0.4f), images[1].transform.position);
        // GuideStart reads false only after the following frame.
        UnityHost.Step();
        Assert.False((bool)p.GuideStart);
    }

    [Fact]
    public void SanPainter009PaintsUnderThePenAfterCreatePaintPanelUntilTheGuideEnds()
    {
        dynamic p = Paint.Rig(typeof(SanPainter_009), 1, Color.blue);
        GameObject pen = p.GuidePen, panel = p.objectToBePainted;
        p.CreatePaintPanel();
        // On this variant GuideStart and GuideEnd are plain fields set directly, not methods.
        p.GuideStart = true;
        // With zero offset the pen's world point is texel (30, 30) itself, and the stamp's
        // full-alpha column lands on 31. This variant therefore paints straight under the pen's
        // position.
        PenAt(pen, Paint.At(0, 30, 30), Vector3.zero);
        UnityHost.Step();
        Paint.Near(Paint.Over(Color.blue, 0.9f), Paint.Px(panel, 31, 30));
        p.GuideEnd = true;
        UnityHost.Step();
        Assert.Equal(Paint.Size * Paint.Size, (int)p._count);   // the white panel is opaque throughout
        // Once GuideEnd has run, moving the pen paints nothing at texel 61.
        PenAt(pen, Paint.At(0, 60, 30), Vector3.zero);
        UnityHost.Step();
        Paint.Near(Paint.White, Paint.Px(panel, 61, 30));
        // Start and end fall in one frame, and the count still comes out as 6400, not 12800.
        p.GuideStart = true;                                    // a second guide recounts from zero
        p.GuideEnd = true;
        UnityHost.Step();
        Assert.Equal(Paint.Size * Paint.Size, (int)p._count);
    }

    [Theory]
    [InlineData(typeof(SanPainter_021))]
    [InlineData(typeof(SanPainter_023))]
    [InlineData(typeof(SanPainter_031))]
    [InlineData(typeof(SanPainter_034))]
    [InlineData(typeof(SanPainter_035))]
    public void HintAndGuidePaintUnderTheMovingPenUntilTheyEnd(Type type)
    {
        dynamic p = Paint.Rig(type, 6, Paint.Red, Paint.Green);
        GameObject[] pens = p.GuidePen, panels = p.objectToBePainted;
        bool v034 = type == typeof(SanPainter_034) || type == typeof(SanPainter_035);   // their ends take the pen and panel states

        // Each time, the pen is moved after the start call and before the frame, so the first
        // frame of the hint and of the guide already sees the pen over its texel.
        p.SetHintStart();
        PenAt(pens[0], Paint.At(0, 20, 20), Paint.Gap);
        UnityHost.Step();
        Paint.Near(Paint.Over(Paint.Red, 0.9f), Paint.Px(panels[0], 21, 20));
        if (v034) p.SetHintEnd(true); else p.SetHintEnd();
        UnityHost.Step();

        p.SetGuideStart();
        PenAt(pens[0], Paint.At(0, 50, 50), Paint.Gap);
        UnityHost.Step();
        Paint.Near(Paint.Over(Paint.Red, 0.9f), Paint.Px(panels[0], 51, 50));
        if (v034) p.SetGuideEnd(false, false); else p.SetGuideEnd();
        // The end call hides panel 0 straight away, before a frame runs.
        Assert.False(panels[0].activeSelf);
        UnityHost.Step();
        PenAt(pens[0], Paint.At(0, 70, 70), Paint.Gap);
        UnityHost.Step();
        // Moving the pen after the end leaves the panel untouched.
        Paint.Near(Paint.White, Paint.Px(panels[0], 71, 70));
        Paint.Near(Paint.Over(Paint.Red, 0.9f), Paint.Px(panels[0], 21, 20));    // no stamp on the closing frame
    }
}
