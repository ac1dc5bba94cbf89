// The letter-fish game: the level window picks normal or hard and a letter set; each question
// speaks a letter and shows 3 (hard: 5) of the six tiles drifting in the pond between four
// walls, and the answer is dragged onto the fish. HUD, result, quit and pause as GameManager
// looks them up; the letters come from Resources/letters.csv.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Builds the letter-fish scene in code and wires its components to one another. Build creates
    /// GameManager, SoundManager, the fish with its drop zone, the four walls and six physics
    /// tiles, then the HUD, level, ready, result and quit windows, and hands each controller
    /// references to the others. The tiles, their start positions and their pop effects are
    /// parallel arrays indexed 0 to 5, and each tile's objMove gets the same index. SetSizes fixes
    /// the length of every per-set array, whether clips, sprites or strings, so sets 0, 1 and 2
    /// line up across SoundManager and GameManager.
    /// </summary>
    public static class Game01Scene
    {
        /// <summary>
        /// Number of tiles, start positions and pop effects built below.
        /// </summary>
        public const int Tiles = 6;
        /// <summary>Letters per set: basic consonants, basic vowels, consonant-plus-ㅏ syllables.</summary>
        public static readonly int[] SetSizes = { 14, 10, 14 };
        /// <summary>
        /// Button names for the three sets; position i here is the set number its button passes to
        /// gm.Level.
        /// </summary>
        static readonly string[] SetNames = { "consonant", "vowel", "consonant_vowel" };

        public static void Build()
        {
            Transform canvas = Kit.Canvas();
            var eventSystem = Kit.EventSystem();
            // A full-screen backdrop made first, so later children draw over it; raycastTarget off
            // keeps it out of pointer events.
            Kit.Ui("Background", canvas, 0, 0, Screen.width, Screen.height).GetComponent<Image>().raycastTarget = false;

            var gm = new GameObject("GameManager").AddComponent<GameManager>();
            var sound = new GameObject("SoundManager").AddComponent<SoundManager>();
            // The fish carries MonsterFish, its Animator and the TouchObj_Drop, so the drop zone
            // is the fish's own rectangle at (0, -280), 300 by 180.
            GameObject fishGo = Kit.Ui("Fish", canvas, 0, -280, 300, 180);
            var fish = fishGo.AddComponent<MonsterFish>();
            fish.Ani = fishGo.AddComponent<Animator>();
            var drop = fishGo.AddComponent<TouchObj_Drop>();

            // Sounds: effects, the spoken letters, the ticking.
            sound.GameManager = gm;
            // The manager's own source for effects, kept silent until played.
            sound.Sound = sound.gameObject.AddComponent<AudioSource>();
            sound.Sound.playOnAwake = false;
            sound.Word_Sound = Kit.Sound("Word_Sound", sound.transform);
            sound.TicToc_Sound = Kit.Sound("TicToc_Sound", sound.transform, 5f);
            // Clips loads prefix plus a two-digit index, so this is Effect_00 to Effect_23.
            sound.TouchAudio = Clips("Effect_", 24);
            sound.consonant_Sound = Clips("consonant_", SetSizes[0]);
            sound.vowel_Sound = Clips("vowel_", SetSizes[1]);
            sound.consonant_vowel_Sound = Clips("consonant_vowel_", SetSizes[2]);

            // Walls around the pond: the tiles' centres stay about inside objMove's play area
            // (x -478..479, y -36.6..126).
            Wall("Up_Wall", canvas, 0, 276, 1400, 200);
            // Worked from the sizes: the left wall's inner edge is -628 + 100 = -528 and the
            // right's 629 - 100 = 529, the ceiling's 276 - 100 = 176 and the floor's -187 + 100 =
            // -87; less the tiles' radius of 50 this leaves the ranges given above.
            Wall("Down_Wall", canvas, 0, -187, 1400, 200);
            Wall("Left_Wall", canvas, -628, 45, 200, 700);
            Wall("Right_Wall", canvas, 629, 45, 200, 700);

            var tiles = new GameObject[Tiles];
            var starts = new Vector2[Tiles];
            var pungs = new GameObject[Tiles];
            var pungAni = new Animator[Tiles];
            for (int i = 0; i < Tiles; i++)
            {
                // Start positions run x = -400, -240, -80, 80, 240, 400 at y 45, inside the walled
                // area.
                starts[i] = new Vector2(-400 + 160 * i, 45);
                GameObject tile = Kit.Ui("Tile_" + i.ToString("d2"), canvas, starts[i].x, starts[i].y);
                tile.tag = "Target_Obj";
                // No gravity, so tiles float in the pond; drag 1 slows their drift.
                var rb = tile.AddComponent<Rigidbody2D>();
                rb.gravityScale = 0;
                rb.drag = 1;
                // Radius 50 is the margin the wall positions above are worked from.
                tile.AddComponent<CircleCollider2D>().radius = 50;
                tile.AddComponent<CanvasGroup>();
                var move = tile.AddComponent<objMove>();
                move.GManager = gm;
                move.Fish = fish;
                move.TouchObj_DropZone = drop;
                move.Sound_Manager = sound;
                // The tile's slot in the parallel arrays handed to drop and gm below.
                move.index = i;
                move.Sound = tile.AddComponent<AudioSource>();
                move.Sound.clip = Kit.Clip("Bump");
                move.Sound.playOnAwake = false;
                // Tiles start inactive.
                tile.SetActive(false);
                tiles[i] = tile;

                // Pop effects are parked at x 2000, away from the visible canvas, and take no
                // pointer events.
                pungs[i] = Kit.Ui("Pung_" + i.ToString("d2"), canvas, 2000, 0);
                pungs[i].GetComponent<Image>().raycastTarget = false;
                pungAni[i] = pungs[i].AddComponent<Animator>();
            }

            drop.GameManager = gm;
            drop.Touch_Obj = tiles;
            drop.Obj_Postion = starts;
            drop.Fish = fish;
            drop.Sound_Manager = sound;
            drop.Waterdrop_pung = pungs;
            drop.pung_Ani = pungAni;
            drop.Nomal_Score = 50;
            // Like the pops, the combo text waits at x 2000.
            drop.ComboText = Kit.TextUi<Text>("ComboText", canvas, "", 2000, 0).gameObject;
            drop.ComboText.AddComponent<Animator>();

            gm.Drop = drop;
            gm.Sound_Manager = sound;
            gm.Fish = fish;
            gm.TouchObj = tiles;
            // Starts empty.
            gm.Touchobj_list = new List<GameObject>();
            gm.filename = "letters";
            // Allocated at the set sizes and left empty here.
            gm.consonant = new string[SetSizes[0]];
            gm.vowel = new string[SetSizes[1]];
            gm.consonant_vowel = new string[SetSizes[2]];
            gm.consonant_Sprite = Kit.Sprites("consonant_", SetSizes[0]);
            gm.vowel_Sprite = Kit.Sprites("vowel_", SetSizes[1]);
            gm.consonant_vowel_Sprite = Kit.Sprites("consonant_vowel_", SetSizes[2]);
            gm.EventSystem = eventSystem.gameObject;

            // The HUD: leave, step back, pause; clock, question, score, hearts.
            Kit.Button("Btn_Home", canvas, () => gm.Quit(1), -580, 350);
            // Home passes 1 and back passes 2, the same codes as the result window's buttons.
            Kit.Button("Btn_Back", canvas, () => gm.Quit(2), -460, 350);
            gm.PauseObj = Kit.Button("Btn_Pause", canvas, gm.Pause, 580, 350).gameObject;
            // Two pause sprites; the button starts on the first.
            gm.PauseImage = Kit.Sprites("Pause_", 2);
            gm.PauseObj.GetComponent<Image>().sprite = gm.PauseImage[0];
            Transform clock = Kit.Ui("Clock", canvas, -200, 330).transform;
            gm.Second_hand = Kit.Ui("SecondHand", clock, 0, 0, 10, 80);
            // The clock's time text starts at 9, beside a 10-by-80 second hand in the same clock.
            gm.Time_Text = Kit.TextUi<Text>("TimeText", clock, "9");
            gm.Question_Count_Text = Kit.TextUi<Text>("QuestionText", canvas, "1", 0, 330);
            gm.Score_Text = Kit.TextUi<Text>("ScoreText", canvas, "0", 200, 330);
            gm.Grape_Image = Kit.Sprites("Grape_", 4);
            gm.Heart_Grape = Kit.Ui("Grape", canvas, 400, 330);
            // Starts on the third of the four grape sprites.
            gm.Heart_Grape.GetComponent<Image>().sprite = gm.Grape_Image[2];

            gm.Heart = Kit.Button("Heart", canvas, gm.HeartSkill).gameObject;
            gm.Heart.AddComponent<Heart>();
            // The heart button, which calls gm.HeartSkill, starts hidden; HeartPos holds five
            // spots alternating between y 90 and y 0.
            gm.Heart.SetActive(false);
            gm.HeartPos = new[] { new Vector2(-360, 90), new Vector2(-180, 0), new Vector2(0, 90), new Vector2(180, 0), new Vector2(360, 90) };

            gm.Waterdrop = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                // Three hidden drops at x -500, 0 and 500, y 200, 40 by 40.
                gm.Waterdrop[i] = Kit.Ui("WaterDrop_" + i.ToString("d2"), canvas, -500 + 500 * i, 200, 40, 40);
                gm.Waterdrop[i].SetActive(false);
            }

            // The level window: mode checks and the three letter sets.
            gm.Level_Window = Kit.Ui("Level_Window", canvas, 0, 0, Screen.width, Screen.height);
            Transform level = gm.Level_Window.transform;
            // Normal passes false and hard true; each mode's check mark sits 70 above its button.
            Kit.Button("Btn_Normal", level, () => gm.difficulty(false), -150, 150);
            Kit.Button("Btn_Hard", level, () => gm.difficulty(true), 150, 150);
            gm.Check_Image = new[] { Kit.Ui("Check_Normal", level, -150, 220, 40, 40), Kit.Ui("Check_Hard", level, 150, 220, 40, 40) };
            for (int i = 0; i < 3; i++)
            {
                // A copy so each button keeps its own set number: 0 to 2 at x -250, 0 and 250.
                int set = i;
                Kit.Button("Btn_" + SetNames[i], level, () => gm.Level(set), -250 + 250 * i, -100);
            }

            gm.Ready = Kit.Ui("Ready", canvas, 0, 0, Screen.width, Screen.height);
            gm.Ready_Count = Kit.Ui("Ready_Count", gm.Ready.transform, 0, 0, 200, 200);
            // Three sprites for the ready count; the ready screen starts hidden.
            gm.ReadyImage = Kit.Sprites("Ready_", 3);
            gm.Ready.SetActive(false);

            gm.Star_eff = new GameObject[3];
            gm.Star_Ani = new Animator[3];
            gm.S_effPos = new[] { new Vector2(-300, 150), new Vector2(0, 200), new Vector2(300, 150) };
            for (int i = 0; i < 3; i++)
            {
                // Star effects also wait at x 2000, hidden; S_effPos holds three spots for them.
                gm.Star_eff[i] = Kit.Ui("Star_" + i.ToString("d2"), canvas, 2000, 0);
                gm.Star_eff[i].GetComponent<Image>().raycastTarget = false;
                gm.Star_Ani[i] = gm.Star_eff[i].AddComponent<Animator>();
                gm.Star_eff[i].SetActive(false);
            }

            // The result window: the score count, the mode for the next game, again, home, back.
            gm.Result_Window = Kit.Ui("Result_Window", canvas, 0, 0, Screen.width, Screen.height);
            Transform result = gm.Result_Window.transform;
            gm.Result_Score = Kit.TextUi<Text>("ResultScore", result, "0", 0, 100);
            gm.Score_obj = gm.Result_Score.gameObject;
            gm.Result_Check_Image = Kit.Sprites("ResultCheck_", 4);
            // The result window's mode buttons call the same gm.difficulty as the level window's.
            gm.Result_Check = new[]
            {
                Kit.Button("Btn_ResultNormal", result, () => gm.difficulty(false), -150, -50).gameObject,
                Kit.Button("Btn_ResultHard", result, () => gm.difficulty(true), 150, -50).gameObject,
            };
            Kit.Button("Btn_ReStart", result, gm.ReStart, 0, -200);
            Kit.Button("Btn_ResultHome", result, () => gm.Quit(1), -250, -200);
            Kit.Button("Btn_ResultBack", result, () => gm.Quit(2), 250, -200);

            gm.Quit_Panel = Kit.Ui("Quit_Panel", canvas, 0, 0, 600, 400);
            gm.Quit_Text = Kit.TextUi<TextMeshProUGUI>("QuitText", gm.Quit_Panel.transform, "", 0, 80);
            Kit.Button("Btn_QuitYes", gm.Quit_Panel.transform, gm.Quit_Yes, -120, -100);
            Kit.Button("Btn_QuitNo", gm.Quit_Panel.transform, gm.QuitPanel_Off, 120, -100);
            // The quit panel starts hidden; Yes calls gm.Quit_Yes and No calls gm.QuitPanel_Off.
            gm.Quit_Panel.SetActive(false);

            Kit.Loading(canvas);
        }

        /// <summary>
        /// Builds an array of count clips named prefix00, prefix01 and on; Clips("vowel_", 10)
        /// loads vowel_00 to vowel_09.
        /// </summary>
        static AudioClip[] Clips(string prefix, int count)
        {
            var clips = new AudioClip[count];
            for (int i = 0; i < count; i++) clips[i] = Kit.Clip(prefix + i.ToString("d2"));
            return clips;
        }

        static void Wall(string tag, Transform parent, float x, float y, float w, float h)
        {
            GameObject wall = Kit.Obj(tag, parent, x, y);
            // The tag is the wall's name, so each of the four names must be a tag defined in the
            // project, as Unity refuses undefined tags.
            wall.tag = tag;
            // A BoxCollider2D with no Rigidbody2D, so the wall is a static collider.
            wall.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
        }
    }
}
