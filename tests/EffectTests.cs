// Effect components played as a scene plays them: built with their inspector fields, started by
// the engine or by the message a scene sends, frames stepped, results read off the objects.
using System;
using System.Collections.Generic;
using System.Linq;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Stands for a scene's controller: keeps the messages the effects send it.</summary>
public class EffectSceneController : MonoBehaviour
{
    /// <summary>
    /// Messages are kept in arrival order, so tests compare whole lists to check both how many
    /// arrived and in what order.
    /// </summary>
    public readonly List<string> got = new List<string>();
    /// <summary>
    /// These handlers are private; effects reach them through SendMessage, which finds methods by
    /// name whatever their access.
    /// </summary>
    void EndScaleUIObject(int index) { got.Add("EndScaleUIObject " + index); }
    void EndFadeIn() { got.Add("EndFadeIn"); }
    void EndFadeOut() { got.Add("EndFadeOut"); }
}

static class EffectFrames
{
    /// <summary>Steps frames, reading each value after every frame.</summary>
    public static float[][] Trace(int frames, params Func<float>[] reads)
    {
        // One array per reader, each frames long. r[k][i] holds reader k after i + 1 frames, so
        // index 29 is the value after the 30th frame.
        float[][] r = reads.Select(_ => new float[frames]).ToArray();
        for (int i = 0; i < frames; i++)
        {
            UnityHost.Step();
            for (int k = 0; k < reads.Length; k++) r[k][i] = reads[k]();
        }
        return r;
    }
    /// <summary>How many times the values climb to the level from below it.</summary>
    public static int Rises(float[] xs, float level)
    {
        int n = 0;
        // Counts only upward crossings, so a first value already at or above the level is not a
        // rise. Examples: {1, 2, 1, 2} with level 1.5 gives 2, and {2, 1, 2} gives 1.
        for (int i = 1; i < xs.Length; i++) if (xs[i - 1] < level && xs[i] >= level) n++;
        return n;
    }
    /// <summary>
    /// Steps until the clock reaches the given time. The 1e-4 margin keeps float error in Time.time
    /// from costing an extra frame, and a time already passed takes no step.
    /// </summary>
    public static void At(float seconds) { while (Time.time < seconds - 1e-4f) UnityHost.Step(); }
    public static T Add<T>(GameObject go, Action<T> set) where T : Component
    {
        // The setter runs right after AddComponent, so the inspector-style fields are in place
        // within the caller's Build scope.
        T c = go.AddComponent<T>();
        set(c);
        return c;
    }
}

public class UiEntrancesAndSwings
{
    [Fact]
    public void EntrancesSlideInBounceThenTakeTouches_SwingGoesOutAndBackMoveCountTimes()
    {
        UnityHost.Reset();
        int presses = 0;
        GameObject slide, drop, swing;
        AudioSource snd;
        using (UnityHost.Build())
        {
            Transform canvas = Kit.Canvas();
            Kit.EventSystem();
            snd = Kit.Sound("SndAppear", canvas);
            // Starts 300 to the left of its arrival point at x 0. The handler counts presses, so a
            // swallowed press shows up as a missing count.
            slide = Kit.Button("Slide", canvas, () => presses++, -300, 0).gameObject;   // 100 wide: a 20-unit bounce
            EffectFrames.Add<AppearUIObject>(slide, a => { a.gapMove = 10; a.posArrival = Vector3.zero; a.sndAppear = snd; });
            drop = Kit.Ui("Drop", canvas, 200, 300);
            // Moves along y only, from its start at y 300 down to 0, so its bounce has the
            // opposite sign to the slide's.
            EffectFrames.Add<AppearUIScaleObject>(drop, a => { a.axisType = "y"; a.gapMove = -10; a.posArrival = new Vector3(200, 0, 0); });
            swing = Kit.Ui("Swing", canvas, 0, -200, 200, 100);                          // 200 wide: a 20-unit swing
            EffectFrames.Add<DirectionMovingObject>(swing, s => s.moveCount = 2);
        }
        // Nothing has stepped yet and the slide has not arrived, so the press is expected to be
        // refused.
        Assert.False(UnityHost.PressButton(slide));                                   // sliding in: no touches

        // Four readers: slide x, drop y, swing x, and whether the slide takes raycasts, as 0 or 1.
        float[][] t = EffectFrames.Trace(50, () => slide.transform.localPosition.x, () => drop.transform.localPosition.y,
            () => swing.transform.localPosition.x, () => slide.GetComponent<Image>().raycastTarget ? 1 : 0);

        // Arrives at frame 30, bounces 20 against its approach, settles at frame 34 and turns touchable.
        Assert.Equal(new float[] { 0, -20, 0, 0 }, new[] { t[0][29], t[0][31], t[0][33], t[0][49] });
        // The drop approaches from above, so its bounce goes up by 20, again against the direction
        // it came from.
        Assert.Equal(new float[] { 0, 20, 0, 0 }, new[] { t[1][29], t[1][31], t[1][33], t[1][49] });
        // The slide takes touches from the 34th frame, the frame it settles; at index 32 it still
        // refuses them.
        Assert.Equal(new float[] { 0, 1 }, new[] { t[3][32], t[3][33] });
        // The drop's x stays at 200, the x of its posArrival, while its y moves.
        Assert.Equal(200, drop.transform.localPosition.x);
        Assert.True(UnityHost.PressButton(slide));
        Assert.Equal(1, presses);
        // The appear sound plays once, for the slide only, since the drop has no sound set.
        Assert.Equal(new[] { snd.clip }, snd.played);
        // Out 20 and back in 10 frames each, twice, then it rests on its start.
        Assert.Equal(new float[] { 20, 0, 20, 0 }, new[] { t[2][9], t[2][19], t[2][29], t[2][39] });
        // From index 39 on, the swing stays at x 0 to the end of the trace.
        Assert.All(t[2].Skip(39), x => Assert.Equal(0, x));
    }
}

public class ScalePulses
{
    static GameObject Obj(string name, float scale = 1)
    {
        var go = new GameObject(name);
        // z is kept at 1 whatever x and y scale is given, so asserts on whole vectors compare
        // against (s, s, 1).
        go.transform.localScale = new Vector3(scale, scale, 1);
        return go;
    }

    [Fact]
    public void PulsesRunFromEnableAndFromActionStartAndARowTakesTurnsThroughItsController()
    {
        UnityHost.Reset();
        GameObject badge, heart, zoom, item0, item1;
        ObjectScaleCtrl row;
        AudioSource snd;
        using (UnityHost.Build())
        {
            badge = Obj("Badge");
            // Waits a 0.2 s delay, then scales to the fixed vector (2, 2, 2) instead of by a rate.
            EffectFrames.Add<ScaleObject2>(badge, s => { s.isAwakePlay = true; s.isVector = true; s.scaleRate_vector = new Vector3(2, 2, 2); s.delayTime = 0.2f; });
            heart = Obj("Heart", 0.9f);
            heart.AddComponent<Heart>();
            zoom = Obj("Zoom");
            snd = Kit.Sound("SndZoom", zoom.transform);
            // A linear 0.25 s zoom between 1.5 and 1 that loops and plays its sound on each grow.
            EffectFrames.Add<EffectZoomInOut_Sound>(zoom, z => { z.zoomInRate = 1.5f; z.zoomOutRate = 1; z.playTime = 0.25f; z.easeType = iTween.EaseType.linear; z.bLoop = true; z.sndZoom = snd; });

            Transform canvas = Kit.Canvas();
            // The row's 0.2 s delay and its item list drive the turns. Each item starts disabled
            // and reports to the row by SendMessage with sendIndex, its position in objScales.
            row = Kit.Add<ObjectScaleCtrl>("Row", canvas);
            row.delayTime = 0.2f;
            item0 = Kit.Ui("Item0", row.transform);
            item1 = Kit.Ui("Item1", row.transform);
            row.objScales = new[] { item0, item1 };
            for (int i = 0; i < 2; i++)
                EffectFrames.Add<ScaleUIObject_SendMsg>(row.objScales[i], s => { s.objSend = row.gameObject; s.sendIndex = Array.IndexOf(row.objScales, s.gameObject); s.enabled = false; });
        }
        // One frame lets the components start; then ActionStart arrives by message, as a scene
        // would send it.
        UnityHost.Step();
        zoom.SendMessage("ActionStart");
        float[][] t = EffectFrames.Trace(120, () => badge.transform.localScale.x, () => heart.transform.localScale.x, () => zoom.transform.localScale.x,
            () => item0.transform.localScale.x, () => item1.transform.localScale.x);

        // ScaleObject2 waits its delay, grows to its fixed vector and back once.
        Assert.Equal(1, t[0][9]);
        // Index 9, after 11 frames counting the Step before the trace, still reads 1. That is
        // about 0.18 s at the 1/60 s frame the UV check below pins down, inside the 0.2 s delay.
        // One rise past 1.99 means a single grow.
        Assert.Equal(1, EffectFrames.Rises(t[0], 1.99f));
        // The badge is back at its starting scale by the end of the trace.
        Assert.Equal(Vector3.one, badge.transform.localScale);
        // The heart beats between 0.9 and 1 every 0.6 s.
        Assert.True(EffectFrames.Rises(t[1], 0.99f) >= 3);
        // Over the second half of the trace the heart's low point is 0.9, its starting scale.
        Assert.Equal(0.9f, t[1].Skip(60).Min(), 3);
        // The row's items pulse in turn, each one's EndScaleUIObject starting the next: 0, 1, then 0 again.
        int a1 = Array.IndexOf(t[3], 1.2f), b1 = Array.IndexOf(t[4], 1.2f), a2 = Array.LastIndexOf(t[3], 1.2f);
        Assert.True(a1 > 0 && a1 < b1 && b1 < a2, a1 + " " + b1 + " " + a2);
        Assert.Equal(2, EffectFrames.Rises(t[3], 1.2f));
        Assert.Equal(1, EffectFrames.Rises(t[4], 1.2f));
        Assert.False(item0.GetComponent<ScaleUIObject_SendMsg>().enabled);   // done with its turn, back to its size
        // item0 has finished its second turn and rests at scale one.
        Assert.Equal(Vector3.one, item0.transform.localScale);
        // The zoom grows with its sound each time, until ActionStop leaves it at its small scale.
        Assert.True(EffectFrames.Rises(t[2], 1.49f) >= 3);
        // At least three rises to 1.5 with a sound each.
        Assert.True(snd.played.Count >= 3);
        while (zoom.transform.localScale.x < 1.2f && Time.time < 3) UnityHost.Step();
        zoom.SendMessage("ActionStop");                                     // mid-grow
        // The sound count is taken at the stop. The 60 frames after it must all read zoomOutRate 1
        // and add no sound, even though the zoom was stopped mid-grow.
        int sounds = snd.played.Count;
        Assert.All(EffectFrames.Trace(60, () => zoom.transform.localScale.x)[0], x => Assert.Equal(1, x));
        Assert.Equal(sounds, snd.played.Count);

        heart.SetActive(false);
        // Disabling the heart leaves its scale at 0.9 with z set to 0.
        Assert.Equal(new Vector3(0.9f, 0.9f, 0), heart.transform.localScale);
    }

    [Fact]
    public void PulsesWithACountEndAfterThatManyAndReportToTheController()
    {
        UnityHost.Reset();
        GameObject star, zoom, label;
        AudioSource snd;
        EffectSceneController ctrl;
        using (UnityHost.Build())
        {
            star = Obj("Star");
            // Starts on its own: three pulses to 1.5 over 0.5 s each.
            EffectFrames.Add<ScaleObject>(star, s => { s.isAwakePlay = true; s.scaleRate = 1.5f; s.showTime = 0.5f; s.maxCount = 3; });
            zoom = Obj("Zoom");
            snd = Kit.Sound("SndZoom", zoom.transform);
            // loopCount 2 ends the loop after two grows, and the zoom then rests at its
            // zoomOutRate of 0.5.
            EffectFrames.Add<EffectZoomInOut_Sound>(zoom, z => { z.zoomInRate = 1.5f; z.zoomOutRate = 0.5f; z.playTime = 0.25f; z.easeType = iTween.EaseType.linear; z.bLoop = true; z.loopCount = 2; z.sndZoom = snd; });
            ctrl = Kit.Add<EffectSceneController>("Controller", null);
            label = Kit.Ui("Label", Kit.Canvas(), 0, 0, 100, 50);
            // Pulses its RectTransform's sizeDelta instead of its scale. After two pulses it sends
            // one message carrying index 3.
            EffectFrames.Add<ScaleUIObject_SendMsg>(label, s => { s.objSend = ctrl.gameObject; s.sendIndex = 3; s.maxCount = 2; s.isAwakePlay = true; s.isSizeDelta = true; });
        }
        UnityHost.Step();
        zoom.SendMessage("ActionStart");
        float[][] t = EffectFrames.Trace(180, () => star.transform.localScale.x, () => zoom.transform.localScale.x,
            () => ((RectTransform)label.transform).sizeDelta.x);

        Assert.Equal(3, EffectFrames.Rises(t[0], 1.49f));
        // Once the three pulses are over, the star rests at scale one and its iTween component is
        // removed.
        Assert.Equal(Vector3.one, star.transform.localScale);
        Assert.Null(star.GetComponent<iTween>());
        Assert.Equal(2, EffectFrames.Rises(t[1], 1.49f));
        Assert.Equal(2, snd.played.Count);
        Assert.Equal(0.5f, zoom.transform.localScale.x);
        // Two pulses of its size, one message with its index, then it turns itself off at its own size.
        Assert.Equal(2, EffectFrames.Rises(t[2], 119.9f));
        Assert.Equal(new[] { "EndScaleUIObject 3" }, ctrl.got);
        Assert.False(label.GetComponent<ScaleUIObject_SendMsg>().enabled);
        Assert.Equal(new Vector2(100, 50), ((RectTransform)label.transform).sizeDelta);
    }

    [Fact]
    public void PulsesWithCountMinusOneRepeatForever()
    {
        UnityHost.Reset();
        GameObject star, label;
        EffectSceneController ctrl;
        using (UnityHost.Build())
        {
            star = Obj("Star");
            // maxCount -1 on both effects, so neither should stop.
            EffectFrames.Add<ScaleObject2>(star, s => { s.isAwakePlay = true; s.scaleRate = 1.5f; s.showTime = 0.5f; s.maxCount = -1; });
            ctrl = Kit.Add<EffectSceneController>("Controller", null);
            label = Kit.Ui("Label", Kit.Canvas());
            EffectFrames.Add<ScaleUIObject_SendMsg>(label, s => { s.objSend = ctrl.gameObject; s.maxCount = -1; s.isAwakePlay = true; });
        }
        // Ten seconds are run before tracing, well past what a few finite pulses would take, then
        // two more seconds are traced.
        UnityHost.Run(10);
        float[][] t = EffectFrames.Trace(120, () => star.transform.localScale.x, () => label.transform.localScale.x);

        Assert.True(EffectFrames.Rises(t[0], 1.49f) >= 3);
        Assert.True(EffectFrames.Rises(t[1], 1.19f) >= 4);
        // A repeating pulse sends no end message and keeps itself enabled.
        Assert.Empty(ctrl.got);
        Assert.True(label.GetComponent<ScaleUIObject_SendMsg>().enabled);
    }
}

public class BlinksFadesAndSwaps
{
    /// <summary>
    /// A root object with a MeshRenderer; the checks read its material.
    /// </summary>
    static Renderer Rend(string name) { return Kit.Add<MeshRenderer>(name, null); }

    [Fact]
    public void FlickerBlinksOnItsMessage_SpritesSwapCountTimes_StarFadesAndRestarts_ShaderSwaps_UvsScroll()
    {
        UnityHost.Reset();
        GameObject blink, on, off;
        Image letter;
        Sprite basic = Kit.Sprite("Basic"), change = Kit.Sprite("Change");
        ChangeSprite swap;
        Renderer star, water, r1, r2;
        // The additive particles shader, found by name, is what ChangeShader switches both fish
        // to.
        Shader glow = Shader.Find("Particles/Additive");
        using (UnityHost.Build())
        {
            blink = new GameObject("Blink");
            on = Kit.Obj("On", blink.transform);
            off = Kit.Obj("Off", blink.transform);
            // Off starts hidden, so before the message the state is On shown and Off hidden.
            off.SetActive(false);
            EffectFrames.Add<FlickeringObject>(blink, f => { f.Item = new[] { on, off }; f.ActionCount = 3; });
            letter = Kit.Ui("Letter", Kit.Canvas()).GetComponent<Image>();
            letter.sprite = basic;
            // Swaps the letter between the basic and change sprites every 0.1 s, three times.
            swap = EffectFrames.Add<ChangeSprite>(letter.gameObject, c => { c.imageBasic = new[] { letter }; c.spriteBasic = new[] { basic }; c.spriteChange = new[] { change }; c.changeTime = 0.1f; c.changeCount = 3; });
            star = Rend("Star");
            star.gameObject.AddComponent<StarApearScript>();
            r1 = Rend("Fish1");
            r2 = Rend("Fish2");
            // One separate object changes the shader on both fish renderers.
            EffectFrames.Add<ChangeShader>(new GameObject("Shaders"), c => { c.objs = new[] { r1.gameObject, r2.gameObject }; c.shaderChange = glow; c.isChange = true; });
            water = Rend("Water");
            EffectFrames.Add<ScrollingUVs>(water.gameObject, s => s.uvAnimationSpeed = new Vector2(1, 0.5f));
        }
        var sprites = new List<Sprite>();
        // The sprite is added only when it differs from the last one kept, so the list records the
        // sequence of swaps. LastOrDefault is null at first, so basic goes in on the first frame.
        float[] alpha = EffectFrames.Trace(44, () =>
        {
            if (letter.sprite != sprites.LastOrDefault()) sprites.Add(letter.sprite);
            return star.material.GetColor("_Color").a;
        })[0];

        // The star's alpha decays from 255 each frame and starts over once under 0.1.
        Assert.Equal(255 * 0.832f, alpha[0], 2);
        // alpha[0], read after one frame, is already 255 × 0.832. alpha[43] holds that same value
        // again, one frame after the restart.
        Assert.True(alpha[42] <= 0.1f);
        Assert.Equal(255 * 0.832f, alpha[43], 2);
        Assert.Equal(glow, r1.material.shader);
        Assert.Equal(glow, r2.material.shader);
        Vector2 uv = water.material.GetTextureOffset("_MainTex");
        // A speed of (1, 0.5) a second over 44 frames gives 44/60 and 22/60, so each frame is 1/60
        // s.
        Assert.Equal(44 / 60f, uv.x, 3);
        Assert.Equal(22 / 60f, uv.y, 3);
        // Thirty frames with the renderer disabled must leave the offset unchanged.
        water.enabled = false;
        UnityHost.Step(30);
        Assert.Equal(uv, water.material.GetTextureOffset("_MainTex"));   // hidden: left where it was

        // Nothing blinks before the scene's message; then three toggles, and all shown at the end.
        Assert.True(on.activeSelf && !off.activeSelf);
        // Blinking starts only with this message, the one a scene sends.
        blink.SendMessage("ActionStart_Flickering");
        float start = Time.time;
        // Each wait counts from the message's time. At 0.3 s the pair has swapped once, at 0.5 s
        // it has swapped back, and by 1.5 s the blinking has ended with both shown.
        EffectFrames.At(start + 0.3f);
        Assert.True(!on.activeSelf && off.activeSelf);
        EffectFrames.At(start + 0.5f);
        Assert.True(on.activeSelf && !off.activeSelf);
        EffectFrames.At(start + 1.5f);
        Assert.True(on.activeSelf && off.activeSelf);

        // From basic: change, basic, change, and then the swapper turns itself off.
        if (letter.sprite != sprites.Last()) sprites.Add(letter.sprite);
        // The final sprite is added if it changed after the trace. Basic, change, basic, change is
        // three swaps from basic, matching changeCount 3.
        Assert.Equal(new[] { basic, change, basic, change }, sprites);
        Assert.False(swap.enabled);
    }

    [Fact]
    public void TintFadesOrBlinks_ParticleCapStepsAndReportsItsEndsToTheController()
    {
        UnityHost.Reset();
        Renderer glow, blink;
        ParticleSystem sparks;
        ParticleFadeOut fade;
        EffectSceneController ctrl;
        using (UnityHost.Build())
        {
            glow = Rend("Glow");
            // The tint starts at alpha 0.8. The fade only changes alpha, so r, g and b are checked
            // unchanged afterwards.
            glow.material.SetColor("_TintColor", new Color(1, 0.5f, 0.25f, 0.8f));
            EffectFrames.Add<EffectFadeInOutParticle>(glow.gameObject, f => { f.minAlphaValue = 0.2f; f.speed = 2; });
            blink = Rend("Blink");
            // Blink mode switches every 0.25 s, which is 15 frames. The checked indices 16, 31, 46
            // and 61 are 15 apart, so consecutive samples fall in alternate phases.
            EffectFrames.Add<EffectFadeInOutParticle>(blink.gameObject, f => { f.bBlinkEffectMode = true; f.speed = 0.25f; });
            ctrl = Kit.Add<EffectSceneController>("Controller", null);
            sparks = Kit.Add<ParticleSystem>("Sparks", null);
            ParticleSystem.MainModule main = sparks.main;
            main.maxParticles = 5;
            // The cap's maximum is 5. The fade reaches the controller through the name
            // "Controller", which is why ctrl is built with that name, and it steps the cap by
            // fadeCount 2 a frame.
            fade = EffectFrames.Add<ParticleFadeOut>(sparks.gameObject, p => { p.controllerName = "Controller"; p.fadeCount = 2; });
        }
        Func<Renderer, float> tint = r => r.material.GetColor("_TintColor").a;

        // The particle cap climbs from 0 by 2 a frame, stops at its maximum and tells the controller.
        UnityHost.Step(2);
        Assert.Equal(4, sparks.main.maxParticles);
        Assert.Empty(ctrl.got);
        UnityHost.Step();
        Assert.Equal(5, sparks.main.maxParticles);
        Assert.Equal(new[] { "EndFadeIn" }, ctrl.got);
        // FadeOut from 5 at 2 a frame goes 3, 1, then 0 within three frames, and then reports its
        // end.
        sparks.SendMessage("FadeOut");
        UnityHost.Step(3);
        Assert.Equal(0, sparks.main.maxParticles);
        Assert.Equal(new[] { "EndFadeIn", "EndFadeOut" }, ctrl.got);
        // FadeOut while the fade-in of a new enable runs: the cap goes down and the end is told.
        fade.enabled = false;
        fade.enabled = true;
        UnityHost.Step(2);
        sparks.SendMessage("FadeOut");
        UnityHost.Step(2);
        Assert.Equal(0, sparks.main.maxParticles);
        Assert.Equal(new[] { "EndFadeIn", "EndFadeOut", "EndFadeOut" }, ctrl.got);

        // At 2 a second, a trip between 0.2 and 1 takes 0.4 s, or 24 frames. The 75-frame trace
        // (1.25 s) therefore holds two climbs past 0.95 and reaches the 0.2 floor.
        float[][] t = EffectFrames.Trace(75, () => tint(glow), () => tint(blink));
        // Fades up to 1 and down to 0.2 at 2 a second, over and over, keeping its tint.
        Assert.Equal(2, EffectFrames.Rises(t[0], 0.95f));
        // The lowest value is exactly minAlphaValue, so the fade stops at 0.2 and does not
        // overshoot it.
        Assert.Equal(0.2f, t[0].Min(), 4);
        Assert.True(t[0].Max() > 0.95f);
        Color c = glow.material.GetColor("_TintColor");
        Assert.Equal(new[] { 1, 0.5f, 0.25f }, new[] { c.r, c.g, c.b });
        // Blink mode jumps between 0 and 1 every 0.25 s.
        Assert.Equal(new float[] { 1, 0, 1, 0 }, new[] { t[1][16], t[1][31], t[1][46], t[1][61] });
    }
}

public class CameraFacingEmotes
{
    static Camera cam;
    static Transform stage;

    static void Scene()
    {
        UnityHost.Reset();
        // Tagged MainCamera so that Camera.main finds it. It is raised and turned so that facing
        // the camera differs from facing along the world axes.
        cam = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        cam.transform.position = new Vector3(0, 1, -10);
        cam.transform.rotation = Quaternion.Euler(20, 30, 0);
        stage = new GameObject("Stage").transform;
    }
    static GameObject Emote(string name, params string[] parts)
    {
        GameObject go = Kit.Obj(name, stage);
        // Child i gets i - 1 as its third Kit.Obj argument; the checks below find the clap's part
        // 0 at (-1, 0, 0) and the laugh's parts near x -1 and 0.
        for (int i = 0; i < parts.Length; i++) Kit.Obj(parts[i], go.transform, i - 1).AddComponent<MeshRenderer>();
        return go;
    }
    static GameObject Part(GameObject go, int i) { return go.transform.GetChild(i).gameObject; }
    static ClapEffScript Clap(GameObject go)
    {
        return EffectFrames.Add<ClapEffScript>(go, c => { c.Clapset1 = Part(go, 0); c.Clapset2 = Part(go, 1); c.Clapset3 = Part(go, 2); c.Clapset4 = Part(go, 3); });
    }
    static void Knock(GameObject go, bool third)
    {
        // Each knock part gets an emitter switched off, so Emits shows which parts the script has
        // switched on.
        foreach (Transform part in go.transform) part.gameObject.AddComponent<ParticleEmitter>().emit = false;
        // knock_3 is left null for a knock with only two parts.
        EffectFrames.Add<KnockScript>(go, k => { k.isTest = true; k.knock_1 = Part(go, 0); k.knock_2 = Part(go, 1); k.knock_3 = third ? Part(go, 2) : null; });
    }
    static bool Emits(GameObject knock, int i) { return Part(knock, i).GetComponent<ParticleEmitter>().emit; }
    /// <summary>
    /// Counts direct children of the stage named the way Instantiate names copies, so spawned
    /// circles and waves are expected to sit under the stage.
    /// </summary>
    static int Clones(string name) { return stage.Cast<Transform>().Count(c => c.name == name + "(Clone)"); }
    /// <summary>
    /// Distance under 1e-4, for directions and positions that pass through rotations.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 1e-4f, expected + " / " + actual); }

    [Fact]
    public void EmotesFaceTheCameraGrowSpawnAndMoveOnTheirTimers()
    {
        Scene();
        GameObject clap, dora, hearing, laugh, knock, surprise, drop, board, looker;
        using (UnityHost.Build())
        {
            GameObject circle, wave;
            // Circle and wave are built inside the Prefabs scope and handed to Dora and Hearing,
            // which spawn copies of them.
            using (UnityHost.Prefabs()) { circle = new GameObject("Circle"); wave = new GameObject("Wave"); }
            clap = Emote("Clap", "C1", "C2", "C3", "C4");
            // Clap parts start at scale 0.1, so growth above it shows.
            foreach (Transform c in clap.transform) c.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            Clap(clap);
            dora = Emote("Dora");
            EffectFrames.Add<DoraMoveEff_moveScript>(dora, d => d.circle = circle);
            hearing = Emote("Hearing");
            EffectFrames.Add<HearingScript>(hearing, h => h.hearing_1 = wave);
            laugh = Emote("Laugh", "Left", "Right");
            EffectFrames.Add<LaughterScript>(laugh, l => { l.laught_left = Part(laugh, 0); l.laught_right = Part(laugh, 1); });
            knock = Emote("Knock", "K1", "K2", "K3");
            Knock(knock, true);
            surprise = Emote("Surprise", "Square", "Mark");
            EffectFrames.Add<SurpriseScript>(surprise, s => { s.square = Part(surprise, 0); s.exclamation = Part(surprise, 1); });
            drop = Emote("DropBox", "Motion", "Cloud");
            EffectFrames.Add<DropBoxScript>(drop, d => { d.bigmotion = Part(drop, 0); d.bigcloud = Part(drop, 1); });
            board = Emote("Board");
            EffectFrames.Add<CameraFacingBillboard>(board, b => b.m_Camera = cam);
            // The looker is placed at (3, 0, 5), off the camera's line, so its forward must turn
            // to reach the camera.
            looker = Kit.Obj("Looker", stage, 3, 0, 5);
            EffectFrames.Add<LookatCamera>(looker, l => l.LookAtpos = cam.gameObject);
        }
        GameObject c1 = Part(clap, 0);

        // By 0.05 s these emotes face the camera: each one's forward is the camera's back
        // direction and its up is the camera's up.
        EffectFrames.At(0.05f);
        foreach (GameObject e in new[] { clap, dora, laugh, surprise, drop })       // their front turned to the camera
        {
            Near(cam.transform.rotation * Vector3.back, e.transform.forward);
            Near(cam.transform.up, e.transform.up);
        }
        // The billboard instead shares the camera's forward, and the looker points its forward at
        // the camera's position.
        Near(cam.transform.forward, board.transform.forward);
        Near((cam.transform.position - looker.transform.position).normalized, looker.transform.forward);
        // The first clap part has grown past 0.1, more in z than in x, and has moved up.
        Assert.True(c1.transform.localScale.x > 0.1f && c1.transform.localScale.z > c1.transform.localScale.x && c1.transform.localPosition.y > 0);
        // Knock part 1 is the first to emit; parts 0 and 2 are still off.
        Assert.True(Emits(knock, 1) && !Emits(knock, 0) && !Emits(knock, 2));
        Assert.Equal(1, Clones("Circle"));
        // The DropBox motion part is hidden this early.
        Assert.False(Part(drop, 0).activeSelf);

        // At 0.2 s every clap part is hidden. The loop below waits up to 0.5 s for part 0 to come
        // back at its starting scale and position.
        EffectFrames.At(0.2f);
        Assert.All(clap.transform.Cast<Transform>(), c => Assert.False(c.gameObject.activeSelf));   // the pause between claps
        while (!c1.activeSelf && Time.time < 0.5f) UnityHost.Step();
        Assert.Equal(new Vector3(0.1f, 0.1f, 0.1f), c1.transform.localScale);                        // the next clap from the start
        Assert.Equal(new Vector3(-1, 0, 0), c1.transform.localPosition);

        EffectFrames.At(0.3f);
        // At 0.3 s the laugh parts have each moved 0.02 toward the other and 0.04 up, and knock
        // part 0 now emits.
        Near(new Vector3(-0.98f, 0.04f, 0), Part(laugh, 0).transform.localPosition);
        Near(new Vector3(-0.02f, 0.04f, 0), Part(laugh, 1).transform.localPosition);
        Assert.True(Emits(knock, 0) && !Emits(knock, 2));
        // By 0.5 s the left laugh part is back at its start, the third knock part emits, and the
        // exclamation's alpha is partway down.
        EffectFrames.At(0.5f);
        Near(new Vector3(-1, 0, 0), Part(laugh, 0).transform.localPosition);
        Assert.True(Emits(knock, 2));
        float a = Part(surprise, 1).GetComponent<Renderer>().material.GetColor("_Color").a;
        Assert.True(a > 0 && a < 1, "surprise fading: " + a);

        EffectFrames.At(1.0f);
        // No wave exists at 1.0 s, and the DropBox cloud has grown past scale 1.
        Assert.Equal(0, Clones("Wave"));
        Assert.True(Part(drop, 1).transform.localScale.x > 1.01f);
        EffectFrames.At(1.5f);
        // By 1.5 s a second circle and the first wave have been spawned.
        Assert.Equal(2, Clones("Circle"));
        Assert.Equal(1, Clones("Wave"));
    }

    [Fact]
    public void EmotesDestroyThemselvesAfterTheirDelay()
    {
        Scene();
        using (UnityHost.Build())
        {
            GameObject clap = Emote("Clap", "C1", "C2", "C3", "C4");
            // isLive is set on the ClapEffScript that Clap returns.
            Clap(clap).isLive = true;
            // A knock with no third part, whose knock_3 is null.
            Knock(Emote("Knock", "K1", "K2"), false);
            GameObject surprise = Emote("Surprise", "Square", "Mark");
            EffectFrames.Add<SurpriseScript>(surprise, s => { s.square = Part(surprise, 0); s.exclamation = Part(surprise, 1); });
            GameObject drop = Emote("DropBox", "Motion", "Cloud");
            EffectFrames.Add<DropBoxScript>(drop, d => { d.bigmotion = Part(drop, 0); d.bigcloud = Part(drop, 1); });
        }
        var alive = new List<string>();
        // Lists the stage's child names at each time. Clap goes between 0.25 and 0.35 s, Knock by
        // 0.45 s, Surprise between 0.75 and 0.9 s, and DropBox between 1.45 and 1.6 s.
        foreach (float t in new[] { 0.25f, 0.35f, 0.45f, 0.75f, 0.9f, 1.45f, 1.6f })
        {
            EffectFrames.At(t);
            alive.Add(string.Join(" ", stage.Cast<Transform>().Select(c => c.name)));
        }
        Assert.Equal(new[] { "Clap Knock Surprise DropBox", "Knock Surprise DropBox", "Surprise DropBox", "Surprise DropBox",
            "DropBox", "DropBox", "" }, alive);
        // The two-part knock, with its null knock_3, runs to its end without an exception
        // appearing in the log.
        Assert.DoesNotContain(Debug.lines, l => l.Contains("Exception"));
    }
}
