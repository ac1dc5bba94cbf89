// The word-fire game: a Screen Space - Camera canvas (canvas pixels scaled to the camera's world
// units, in which the fires' MoveBy distances are given) holding the monster and Bibi, five word fires with their layouts, the
// danger and limit points, the score bars and texts; the level and mode screen, the result plane and
// the pause plane; wired to GameCtrl_02, LevelCtrl, Game2ButtonCtrl, BibiActionCtrl,
// MonsterActionCtrl and LimitCheck. The words and each question's fire count come from the CSV.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Builds the word-fire scene in code: a camera and a canvas scaled into its view, GameCtrl_02
    /// with its sounds and settings, the monster and Bibi, the fire layouts and five fires, the
    /// danger and limit colliders, the HUD, the button, level and result controllers and the pause
    /// plane. Storage reads the CSV during Build and fills one clip list, words mode by mode and
    /// then effects, so a clip's index depends on ModeCounts and the order of Effects. Fire,
    /// TextList, TMPBend, TMPFireScoreBend and TMPComboBend are parallel, index i for fire i.
    /// Hidden deactivates and returns its object, so creation can be wrapped inline.
    /// </summary>
    public static class Game02Scene
    {
        /// <summary>
        /// The same CSV name goes to ctrl.filename and to Storage.
        /// </summary>
        const string DataFile = "Game02Words";
        /// <summary>
        /// Column names in the CSV, also handed over as ModeString; position n is the mode
        /// ModeChoice(n) selects and the matching ModeCounts entry.
        /// </summary>
        static readonly string[] Modes = { "Consonant", "Vowel", "Word" };
        /// <summary>
        /// Rows read per column: 14 + 10 + 12 = 36 word clips, at soundClip 0 to 35.
        /// </summary>
        static readonly int[] ModeCounts = { 14, 10, 12 };
        const int FireCount = 5;
        /// <summary>Where the fires stand before they drift: one column, top to bottom.</summary>
        static readonly float[][] Layouts = { new float[] { 120, -120 }, new float[] { 200, 0, -200 }, new float[] { 260, 130, 0, -130, -260 } };
        /// <summary>
        /// These 30 clips follow the words, so B-49 is soundClip 36 and water_effect is 65;
        /// inserting or reordering one shifts every later index.
        /// </summary>
        static readonly string[] Effects =
        {
            "B-49", "B-51", "B-53", "B-55", "B-57", "B-68", "Bibi_walksound", "C-07", "C-32", "C-33", "C-37", "C-43",
            "C-49", "C-51", "C-52", "C-54", "Danger", "EffectS5", "EffectWordS0", "Game2_buring", "Game2_fire", "defeat",
            "event_NewEpisode", "event_appear_003", "event_awards_ceremony_1s", "event_firecracker045", "event_magic01",
            "event_sillysound", "ui_touch_001", "water_effect",
        };

        public static void Build()
        {
            var camera = new GameObject("Main Camera").AddComponent<Camera>();
            camera.tag = "MainCamera";
            camera.orthographic = true;
            // A view 10 units tall; CameraCanvas scales the canvas to fit it.
            camera.orthographicSize = 5;
            camera.transform.position = new Vector3(0, 0, -10);
            Transform canvas = CameraCanvas(camera);
            Kit.EventSystem();

            var ctrl = new GameObject("GameCtrl").AddComponent<GameCtrl_02>();
            ctrl.filename = DataFile;
            ctrl.ModeString = Modes;
            ctrl.ModeTotalNum = ModeCounts;
            ctrl.EntireStageNum = 10;
            ctrl.ScoreUp1 = 10;
            ctrl.ScoreUp2 = 6;
            ctrl.ScoreUp3 = 3;
            ctrl.FontSizeUp = 10;
            ctrl.ArrowSpeed = 5;
            ctrl.BressStartSpriteNum = 0;
            ctrl.BressSpriteNum = 8;
            ctrl.EventStartDelay = 1f;   // with CorrectDelay, past the ~1.8 s PungEventStart takes to clear correctNum's popups
            ctrl.FireStartDelay = 0.3f;
            // ScoreMaterial and ComboMaterial are separate copies of TmpMaterial, so changing one
            // leaves the others alone.
            ctrl.TmpMaterial = new Material(Shader.Find("TextMeshPro/Distance Field"));
            ctrl.ScoreMaterial = new Material(ctrl.TmpMaterial);
            ctrl.ComboMaterial = new Material(ctrl.TmpMaterial);
            // Storage reads the CSV here, during Build.
            ctrl.storageObject = Storage(ctrl.transform);

            Transform sounds = Kit.Obj("Sounds", ctrl.transform).transform;
            ctrl.QuestionSound = Kit.Sound("QuestionSound", sounds).gameObject;
            ctrl.EffectSound = Kit.Sound("EffectSound", sounds).gameObject;
            ctrl.EffectSound2 = Kit.Sound("EffectSound2", sounds).gameObject;
            AudioSource bgm = Kit.Sound("BGMSound", sounds, 30f);
            bgm.loop = true;
            // A looping music source; SoundBend later lists it last.
            ctrl.BGMSound = bgm.gameObject;

            // The game area: the monster breathes from the left, Bibi stands behind the limit on the right.
            Transform game = Node("GameComponent", canvas, 0, 0).transform;
            var mon = Kit.Add<MonsterActionCtrl>("MonsterCtrl", game);
            mon.GameCtrl = ctrl;
            mon.Mon_obj = Character("Monster", game, -430, 40);
            mon.MonAni = mon.Mon_obj.GetComponent<Animator>();
            ctrl.MonCtrl = mon;
            var bibi = Kit.Add<BibiActionCtrl>("BibiCtrl", game);
            // One object serves as both bibi.Bibi_obj and ctrl.Bibi.
            bibi.Bibi_obj = ctrl.Bibi = Character("Bibi", game, 520, -40);
            bibi.BibiAni = bibi.Bibi_obj.GetComponent<Animator>();
            // The water effect sits at x 300, between the limit point and Bibi at 520, and starts
            // hidden.
            bibi.WaterEffect = Kit.Add<Animator>("WaterEffect", game).gameObject;
            bibi.WaterEffect.transform.localPosition = new Vector3(300, 0, 0);
            bibi.WaterEffect.SetActive(false);
            ctrl.BibiCtrl = bibi;
            // A shadow under each character, at the same x and 200 below the centre, both hidden.
            ctrl.Shadow = new[] { Hidden(Kit.Ui("Shadow_0", game, -430, -200, 300, 60)), Hidden(Kit.Ui("Shadow_1", game, 520, -200, 200, 60)) };
            ctrl.FireBless = Hidden(Kit.TextUi<TextMeshPro>("FireBreath", game, "", -300, 60).gameObject);

            // Two, three and five fire spots, scaled 1, 0.9 and 0.8 so a fuller column shrinks;
            // Pos5 spots are 130 apart.
            ctrl.Pos2 = Layout("Pos2_", game, Layouts[0], 1f);
            ctrl.Pos3 = Layout("Pos3_", game, Layouts[1], 0.9f);
            ctrl.Pos5 = Layout("Pos5_", game, Layouts[2], 0.8f);
            RectTransform mouth = Node("FireStart", game, -330, 60);
            // The monster's mouth at (-330, 60), scaled 0.3; every fire's FireAniSetActive gets it
            // as PosIni.
            mouth.localScale = new Vector3(0.3f, 0.3f, 1);
            Fires(ctrl, game, mouth);

            // Passed by the fires' column as it drifts right: the danger point first, then the limit.
            Point("DangerPoint", "Game2DangerPoint", game, 280, 100);
            // The danger box spans x 230 to 330 and the limit box 330 to 470, so they meet edge to
            // edge.
            Point("LimitPoint", "Game2limitPoint", game, 400, 140);
            // LimitCheck sits on Fire[0] and moves with it; Fires must already have filled
            // ctrl.Fire.
            ctrl.LimitCtrl = Kit.Add<LimitCheck>("LimitCheck", ctrl.Fire[0].transform);

            Transform hud = Node("Hud", canvas, 0, 0).transform;
            ctrl.ShowAnswer = Kit.TextUi<TextMeshPro>("Answer", hud, "", 0, 330);
            ctrl.StepTMP = Kit.TextUi<TextMeshPro>("Step", hud, "1", -520, 330);
            ctrl.ScoreBarSprite = Kit.Sprites("ScoreBar_", 6);
            // Ten bars along the top and three along the bottom, sharing six bar sprites.
            ctrl.TopScoreObject = Bars("TopBar_", hud, 10, 360);
            ctrl.BottomScoreObject = Bars("BottomBar_", hud, 3, -360);
            GameObject count = Hidden(Kit.Ui("Count", hud, 0, 0, 200, 200));
            count.AddComponent<ScaleObject>();
            ctrl.Count = count;
            // Three count sprites; the count object, with its ScaleObject, starts hidden.
            ctrl.CountImage = Kit.Sprites("Count_", 3);

            var buttons = Kit.Add<Game2ButtonCtrl>("ButtonCtrl", canvas);
            buttons.GameCtrl = ctrl;
            buttons.isTouchButton = true;
            // Order: question, effect, second effect, music.
            buttons.SoundBend = new[] { ctrl.QuestionSound, ctrl.EffectSound, ctrl.EffectSound2, ctrl.BGMSound };
            ctrl.ButtonCtrl = buttons;
            // Back passes 2 and home passes 1 to PauseGo.
            Kit.Button("Btn_PauseBack", hud, () => buttons.PauseGo(2), -580, 340);
            Kit.Button("Btn_PauseHome", hud, () => buttons.PauseGo(1), 580, 340);

            ctrl.ResultBackGround = Kit.Ui("ResultBackGround", canvas, 0, 0, Screen.width, Screen.height);
            var level = Kit.Add<LevelCtrl>("LevelCtrl", canvas);
            level.GameCtrl = ctrl;
            level.LevelSprite = Kit.Sprites("Level_", 6);
            Transform select = Kit.Ui("SelectLevel", canvas, 0, 0, 900, 600).transform;
            ctrl.SelectLevel = select.gameObject;
            level.LevelBackground = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                int n = i;
                level.LevelBackground[i] = Kit.Button("Btn_Level_" + i, select, () => level.LevelChoice(n), -200 + 200 * i, 120).gameObject;
                // LevelSprite holds two sprites a level, 2i and 2i+1; level 0 starts on sprite 1,
                // level 1 on sprite 2 and level 2 on sprite 4.
                level.LevelBackground[i].GetComponent<Image>().sprite = level.LevelSprite[i * 2 + (i == 0 ? 1 : 0)];
                // Mode buttons sit under the level buttons, x -200, 0, 200 at y -120, and pass the
                // same n.
                Kit.Button("Btn_Mode_" + i, select, () => level.ModeChoice(n), -200 + 200 * i, -120);
            }
            Kit.Button("Btn_Back", select, buttons.OnBack, -400, 250);
            Kit.Button("Btn_Home", select, buttons.OnHome, 400, 250);

            Result(ctrl, level, buttons, canvas);

            GameObject pause = Hidden(Kit.Ui("PausePlane", canvas, 0, 0, 700, 400));
            ctrl.PausePlane = pause;
            // Two hidden texts in the pause plane, home first and back second.
            buttons.PauseText = new[] { Hidden(Kit.Ui("PauseText_Home", pause.transform, 0, 80, 500, 80)), Hidden(Kit.Ui("PauseText_Back", pause.transform, 0, 80, 500, 80)) };
            Kit.Button("Btn_PauseYes", pause.transform, buttons.PauseYes, -120, -100);
            Kit.Button("Btn_PauseNo", pause.transform, buttons.PauseNo, 120, -100);

            Kit.Loading(canvas);
        }

        /// <summary>A Screen Space - Camera canvas: canvas units are pixels, scaled into the camera's view.</summary>
        static Transform CameraCanvas(Camera camera)
        {
            // Passing RectTransform to the constructor makes the transform a RectTransform, which
            // the cast below needs.
            var go = new GameObject("Canvas", typeof(RectTransform));
            // World units per canvas pixel: the view's height over the screen's. At
            // orthographicSize 5 and 720 pixels high the scale is 10 / 720, about 0.0139, so a
            // canvas as large as the screen fills the view.
            float scale = 2 * camera.orthographicSize / Screen.height;
            go.transform.localScale = new Vector3(scale, scale, scale);
            ((RectTransform)go.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
            var c = go.AddComponent<Canvas>();
            c.renderMode = RenderMode.ScreenSpaceCamera;
            c.worldCamera = camera;
            go.AddComponent<GraphicRaycaster>();
            return go.transform;
        }

        /// <summary>The spoken word clips, mode after mode as the CSV lists them, then the effects by name.</summary>
        static StorageSoundAndImage Storage(Transform parent)
        {
            // Each row is a dictionary keyed by column name, and the value's text is the clip
            // name. Row r of mode m is read from column Modes[m], so the CSV needs at least 14
            // rows and all three columns; a missing column throws from the dictionary indexer.
            List<Dictionary<string, object>> data = CSVParser.Read(DataFile);
            var clips = new List<AudioClip>();
            for (int m = 0; m < Modes.Length; m++)
                for (int row = 0; row < ModeCounts[m]; row++) clips.Add(Kit.Clip(data[row][Modes[m]].ToString(), 1f));
            // Effects are appended after all word clips.
            foreach (string name in Effects) clips.Add(Kit.Clip(name));
            var storage = Kit.Add<StorageSoundAndImage>("Storage", parent);
            storage.soundClip = clips.ToArray();
            return storage;
        }

        static void Fires(GameCtrl_02 ctrl, Transform game, RectTransform mouth)
        {
            ctrl.Fire = new GameObject[FireCount];
            // The pop clip ends in the animation event that puts the fire away.
            var pung = new AnimationClip { name = "Pung", length = 0.5f };
            pung.AddEvent(new AnimationEvent { time = 0.5f, functionName = "SetOff" });
            // One controller instance serves all five fires.
            var fireAnimations = new RuntimeAnimatorController { animationClips = new[] { pung } };
            ctrl.TextList = new GameObject[FireCount];
            ctrl.TMPBend = new TextMeshPro[FireCount];
            ctrl.TMPFireScoreBend = new TextMeshPro[FireCount];
            ctrl.TMPComboBend = new TextMeshPro[FireCount];
            for (int i = 0; i < FireCount; i++)
            {
                int index = i;
                // All fires are created at the same spot, 120 by 120.
                GameObject fire = Kit.Ui("Fire_" + i, game, 11, 0, 120, 120);
                var button = fire.AddComponent<Button>();
                button.targetGraphic = fire.GetComponent<Image>();
                // index is a per-iteration copy, so fire i reports i to CorrectUmpire.
                button.onClick.AddListener(() => ctrl.CorrectUmpire(index));
                // The button, box collider and ScaleObject start disabled, so a fresh fire cannot
                // be clicked.
                button.enabled = false;
                var box = fire.AddComponent<BoxCollider>();
                // The box matches the fire's 120-by-120 face and is 10 deep.
                box.size = new Vector3(120, 120, 10);
                box.enabled = false;
                fire.AddComponent<Animator>().runtimeAnimatorController = fireAnimations;
                fire.AddComponent<ScaleObject>().enabled = false;
                fire.AddComponent<FireAniSetActive>().PosIni = mouth;
                // The word sits on the fire itself, where SetTextOff finds it once the fire is off.
                ctrl.TMPBend[i] = fire.AddComponent<TextMeshPro>();
                fire.AddComponent<MeshRenderer>();
                // Score at 70 and combo at 110 above each fire, under a child node that TextList
                // holds.
                Transform texts = Node("FireTexts_" + i, fire.transform, 0, 0).transform;
                ctrl.TextList[i] = texts.gameObject;
                ctrl.TMPFireScoreBend[i] = Kit.TextUi<TextMeshPro>("FireScore_" + i, texts, "", 0, 70);
                ctrl.TMPFireScoreBend[i].gameObject.AddComponent<MeshRenderer>();
                ctrl.TMPComboBend[i] = Kit.TextUi<TextMeshPro>("FireCombo_" + i, texts, "", 0, 110);
                ctrl.TMPComboBend[i].gameObject.AddComponent<MeshRenderer>();
                // Stored hidden.
                ctrl.Fire[i] = Hidden(fire);
            }
        }

        static void Result(GameCtrl_02 ctrl, LevelCtrl level, Game2ButtonCtrl buttons, Transform canvas)
        {
            Transform plane = Hidden(Kit.Ui("ResultPlane", canvas, 0, 0, 900, 600)).transform;
            ctrl.ResultPlane = plane.gameObject;
            // Starts at 00, with an Animation component on the text.
            ctrl.ResultText = Kit.TextUi<TextMeshPro>("ResultScore", plane, "00", 0, 180);
            ctrl.ResultText.gameObject.AddComponent<Animation>();
            ctrl.ResultTextObj = ctrl.ResultText.gameObject;
            ctrl.ResultEffect = Hidden(Kit.Ui("ResultEffect", plane, 0, 180, 400, 200));
            ctrl.VictoryEffect = Hidden(Kit.Ui("VictoryEffect", plane, 0, 0, 900, 600));
            ctrl.StarParent = Node("StarParent", plane, 0, 180).gameObject;
            using (UnityHost.Prefabs()) ctrl.StarPrefab = Kit.Ui("Star", null, 0, 0, 80, 80);

            // ResultButton ends up with eight entries: 0 is replay, then the level and mode
            // buttons for each n (1 and 2 for n 0, 3 and 4 for n 1, 5 and 6 for n 2), and 7 is
            // home.
            var result = new List<GameObject> { Kit.Button("Btn_Replay", plane, level.ResultMoceChoice, 0, 40).gameObject };
            for (int i = 0; i < 3; i++)
            {
                int n = i;
                result.Add(Kit.Button("Btn_ResultLevel_" + i, plane, () => level.ResultLevelChoice(n), -200 + 200 * i, -90).gameObject);
                result.Add(Kit.Button("Btn_ResultMode_" + i, plane, () => level.ModeChoice(n), -200 + 200 * i, -210).gameObject);
            }
            result.Add(Kit.Button("Btn_ResultHome", plane, buttons.DirectOnHome, 400, 250).gameObject);
            ctrl.ResultButton = result.ToArray();
        }

        static RectTransform Node(string name, Transform parent, float x, float y)
        {
            var rt = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
            // Parented with worldPositionStays false, so the position below is local to the
            // parent.
            rt.SetParent(parent, false);
            rt.anchoredPosition3D = new Vector3(x, y, 0);
            return rt;
        }
        /// <summary>
        /// One node per y, all at x 0 and scaled alike; Layouts[1] at 0.9 gives Pos3_0 at 200,
        /// Pos3_1 at 0 and Pos3_2 at -200.
        /// </summary>
        static RectTransform[] Layout(string prefix, Transform parent, float[] ys, float scale)
        {
            var list = new RectTransform[ys.Length];
            for (int i = 0; i < ys.Length; i++)
            {
                list[i] = Node(prefix + i, parent, 0, ys[i]);
                list[i].localScale = new Vector3(scale, scale, 1);
            }
            return list;
        }
        /// <summary>
        /// An object with a sprite of the same name and an Animator, returned hidden.
        /// </summary>
        static GameObject Character(string name, Transform parent, float x, float y)
        {
            GameObject go = Kit.Obj(name, parent, x, y);
            go.AddComponent<SpriteRenderer>().sprite = Kit.Sprite(name);
            go.AddComponent<Animator>();
            return Hidden(go);
        }
        /// <summary>A tagged box in front of the fires, so the camera ray through the LimitCheck meets it first.</summary>
        static void Point(string name, string tag, Transform parent, float x, float width)
        {
            GameObject go = Kit.Obj(name, parent, x, 0, -100);
            // The tag must be defined in the project; the box is 700 tall and 10 deep.
            go.tag = tag;
            go.AddComponent<BoxCollider>().size = new Vector3(width, 700, 10);
        }
        /// <summary>
        /// Count equal slots across 600 units, each bar 6 short of its slot. For count 10 the slots
        /// are 60 wide, the bars 54, with centres from -270 to 270; for 3 the bars are 194 wide at
        /// -200, 0 and 200.
        /// </summary>
        static GameObject[] Bars(string prefix, Transform parent, int count, float y)
        {
            var bars = new GameObject[count];
            for (int i = 0; i < count; i++)
            {
                bars[i] = Hidden(Kit.Ui(prefix + i, parent, -300 + 600f / count * (i + 0.5f), y, 600f / count - 6, 30));
                Image image = bars[i].GetComponent<Image>();
                image.type = Image.Type.Filled;
                image.fillMethod = Image.FillMethod.Horizontal;
                // Horizontal fill starting at 0, so bars start empty as well as hidden.
                image.fillAmount = 0;
            }
            return bars;
        }
        /// <summary>
        /// Deactivates go and returns it, for use inline.
        /// </summary>
        static GameObject Hidden(GameObject go)
        {
            go.SetActive(false);
            return go;
        }
    }
}
