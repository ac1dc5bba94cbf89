// The three tracing scenes, a letter set each: the letter buttons under the object tagged
// "MainControl" (TraceButtonControl), the point the trace prefabs open at, Back/Home/Sound/Guide,
// the result dance, the "SoundStorage" sounds and the Loading object. Each letter is a prefab
// built the same way: a root with TouchUI_MainControl and the speech, the letter image that
// blinks (ChangeSprite), the area off the points (a TouchUIObject with index -1), and two targets
// Touch_00/Touch_01 of points Img_00.., where Img_01 is an untagged path point.
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Builds one tracing scene per call; Scenes registers it under three names, passing set 0, 1
    /// or 2.
    /// </summary>
    public static class TraceScene
    {
        /// <summary>
        /// Parallel to Glyphs: row set, column i is the same letter, spelled as a name for the
        /// prefab, sprite and clip names, and as the glyph shown on button i. A set outside 0..2
        /// throws IndexOutOfRangeException.
        /// </summary>
        static readonly string[][] Letters =
        {
            new[] { "Giyeok", "Nieun", "Digeut" },
            new[] { "A", "Ya", "Eo" },
            new[] { "Ga", "Na", "Da" },
        };
        static readonly string[][] Glyphs =
        {
            new[] { "ㄱ", "ㄴ", "ㄷ" },
            new[] { "ㅏ", "ㅑ", "ㅓ" },
            new[] { "가", "나", "다" },
        };
        /// <summary>Each target's points (x, y); the second point of each is an untagged path point.</summary>
        static readonly Vector2[][] Strokes =
        {
            new[] { new Vector2(-150, 100), new Vector2(-75, 100), new Vector2(0, 100), new Vector2(75, 100) },
            new[] { new Vector2(100, 50), new Vector2(100, -25), new Vector2(100, -100) },
        };

        public static void Build(int set)
        {
            Transform canvas = Kit.Canvas();
            Kit.EventSystem();

            var buttons = Kit.Obj("LetterButtons", canvas, -500, 0);
            buttons.tag = "MainControl";
            var ctrl = buttons.AddComponent<TraceButtonControl>();
            // Each set has three letters, so the loop makes Btn_00..Btn_02.
            for (int i = 0; i < Letters[set].Length; i++)
            {
                // A fresh copy per pass, because a for loop's variable is one shared variable;
                // without it, every lambda would call OnTouch(3) once the loop ends.
                int index = i;
                // The last argument steps by -150, giving 200, 50 and -100 for i = 0, 1, 2.
                Transform b = Kit.Button("Btn_" + i.ToString("d2"), buttons.transform, () => ctrl.OnTouch(index), 0, 200 - 150 * i).transform;
                Kit.TextUi<TMPro.TextMeshProUGUI>("TextMeshPro Text", b, Glyphs[set][i]);
            }
            ctrl.pointTrace = Kit.Obj("PointTrace", canvas, 100, 0).transform;
            // An orange RGB colour (1, 0.6, 0).
            ctrl.colSelect = new Color(1f, 0.6f, 0f);
            ctrl.aniResult = Kit.Ui("Result", canvas, 0, 0, 400, 400).AddComponent<Animator>();
            ctrl.aniResult.gameObject.SetActive(false);
            Transform sounds = Kit.Obj("ResultSounds", canvas).transform;
            ctrl.sndsResult = new[] { Kit.Sound("SndGood", sounds), Kit.Sound("SndGreat", sounds), Kit.Sound("SndWell", sounds) };
            Kit.Button("Btn_Back", canvas, ctrl.OnBack, -550, 330);
            Kit.Button("Btn_Home", canvas, ctrl.OnHome, 550, 330);
            Kit.Button("Btn_Sound", canvas, ctrl.OnSound, 550, -330);
            Kit.Button("Btn_Guide", canvas, ctrl.OnGuide, 400, -330);

            // The null parent puts the sound holder at the scene root, outside the canvas.
            Transform storage = Kit.Obj("SoundStorage", null).transform;
            storage.gameObject.tag = "SoundStorage";
            Kit.Sound("Basic", storage);
            // Format "d2" pads to two digits, giving twelve sounds Active_00 to Active_11.
            for (int i = 0; i < 12; i++) Kit.Sound("Active_" + i.ToString("d2"), storage);
            Kit.Sound("CompleteOne", storage);
            Kit.Sound("CompleteAll", storage);

            // Everything made inside this block is a prefab with no lifecycle, so the shared
            // effect and the trace roots don't wake in the scene.
            using (UnityHost.Prefabs())
            {
                GameObject effect = Kit.Ui("EffectComplete", null);
                effect.GetComponent<Image>().raycastTarget = false;
                // One sprite array is shared by every prefab of the set.
                Sprite[] touchAni = { Kit.Sprite("Point_Ready"), Kit.Sprite("Point_Lit"), Kit.Sprite("Point_Done"), Kit.Sprite("Point_Blank") };
                // One prefab per letter, in the same order as the buttons.
                ctrl.prefabTrace = new GameObject[Letters[set].Length];
                for (int i = 0; i < ctrl.prefabTrace.Length; i++)
                    ctrl.prefabTrace[i] = TracePrefab(Letters[set][i], touchAni, effect);
            }

            Kit.Loading(canvas);
        }

        static GameObject TracePrefab(string letter, Sprite[] touchAni, GameObject effect)
        {
            // The RectTransform lets the root sit as UI under the canvas.
            var root = new GameObject("Trace_" + letter, typeof(RectTransform));
            var speech = root.AddComponent<AudioSource>();
            speech.clip = Kit.Clip("Speech_" + letter, 1f);
            // Without this, an AudioSource plays its clip on Awake.
            speech.playOnAwake = false;
            var trace = root.AddComponent<TouchUI_MainControl>();
            trace.imgTouchAni = touchAni;
            trace.effectComplete = effect;

            // Off the points: the area's image takes the touch, its parent's TouchUIObject sends -1.
            GameObject outArea = Kit.Ui("TouchOutArea", root.transform, 0, 0, 600, 500);
            var outTouch = outArea.AddComponent<TouchUIObject>();
            outTouch.index = -1;
            outTouch.mainControl = trace;
            Kit.Ui("OffPoints", outArea.transform, 0, 0, 600, 500);
            trace.objTouchOutArea = outArea;

            GameObject shape = Kit.Ui("Letter", root.transform, 0, 0, 400, 400);
            Image image = shape.GetComponent<Image>();
            // Touches pass through the letter to the TouchOutArea made before it, because a
            // Graphic without raycastTarget is not reached by pointer events.
            image.raycastTarget = false;
            var blink = shape.AddComponent<ChangeSprite>();
            blink.imageBasic = new[] { image };
            // The assignment inside the initializer sets the shown sprite and records it as the
            // basic one, with a single lookup.
            blink.spriteBasic = new[] { image.sprite = Kit.Sprite("Letter_" + letter) };
            blink.spriteChange = new[] { Kit.Sprite("Letter_" + letter + "_Lit") };
            blink.enabled = false;
            trace.objTouchInArea = shape;

            Transform area = Kit.Obj("TouchArea", root.transform).transform;
            // One clip, 0.3 s long, is shared by every point of this prefab.
            var clip = new AnimationClip { name = "PointPulse", length = 0.3f };
            for (int t = 0; t < Strokes.Length; t++)
            {
                // t = 0 and 1 give Touch_00 and Touch_01.
                GameObject target = Kit.Obj("Touch_" + t.ToString("d2"), area);
                target.tag = "TargetPoint";
                for (int p = 0; p < Strokes[t].Length; p++)
                {
                    // Each point is 60 by 60, placed at its stroke coordinates under its target.
                    GameObject point = Kit.Ui("Img_" + p.ToString("d2"), target.transform, Strokes[t][p].x, Strokes[t][p].y, 60, 60);
                    // Skipping p == 1 leaves the second point of each stroke untagged.
                    if (p != 1) point.tag = "TargetInPoint";
                    point.AddComponent<Animation>().clip = clip;
                    // The index is the point's place in its own stroke (0..3, then 0..2), so both
                    // targets reuse the same indices; only the off-points area sends -1.
                    point.AddComponent<TouchUIObject>().index = p;
                }
            }
            return root;
        }
    }
}
