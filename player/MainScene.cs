// The main menu: Home with the Trace, Game, Coloring and Guide buttons and the store links, a
// sub-menu panel for each activity, the Guide pages and the Quit panel, all wired to
// MainTouchControl's handlers.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class MainScene
    {
        /// <summary>
        /// This order is the panel index used throughout: 0 Home, 1 Trace, 2 Game, 3 Coloring, 4
        /// Guide, 5 Quit; the background sprites Bk_00 to Bk_05 follow it too.
        /// </summary>
        public static readonly string[] PanelNames = { "Panel_Home", "Panel_Trace", "Panel_Game", "Panel_Coloring", "Panel_Guide", "Panel_Quit" };

        public static void Build()
        {
            Transform canvas = Kit.Canvas();
            var eventSystem = Kit.EventSystem();
            // The controller exists before any button, so the button handlers can capture it.
            var ctrl = new GameObject("MainTouchControl").AddComponent<MainTouchControl>();
            Transform sounds = Kit.Obj("Sounds", ctrl.transform).transform;

            GameObject bk = Kit.Ui("PanelBk", canvas, 0, 0, Screen.width, Screen.height);
            ctrl.imgPanel = bk.GetComponent<Image>();
            ctrl.spritesPanel_Bk = Kit.Sprites("Bk_", PanelNames.Length);
            // DimBk is made before the panels, so every panel is a later sibling of it.
            ctrl.subPanel_DimBk = Kit.Ui("DimBk", canvas, 0, 0, Screen.width, Screen.height);

            ctrl.panel = new GameObject[PanelNames.Length];
            // Built in PanelNames order, so panel[i] is named PanelNames[i]; every panel covers
            // the whole screen.
            for (int i = 0; i < PanelNames.Length; i++)
                ctrl.panel[i] = Kit.Ui(PanelNames[i], canvas, 0, 0, Screen.width, Screen.height);

            Transform home = ctrl.panel[0].transform;
            // OnTouch_Main gets 1 to 4, the same numbers as the indices of the Trace, Game,
            // Coloring and Guide panels.
            Kit.Button("Btn_Trace", home, () => ctrl.OnTouch_Main(1), -300, 0);
            Kit.Button("Btn_Game", home, () => ctrl.OnTouch_Main(2), -100, 0);
            Kit.Button("Btn_Coloring", home, () => ctrl.OnTouch_Main(3), 100, 0);
            Kit.Button("Btn_Guide", home, () => ctrl.OnTouch_Main(4), 300, 0);
            for (int i = 0; i < 3; i++)
            {
                // A copy per pass: a for loop's variable is shared by all passes, so without it
                // every handler would read 3 once the loop ends.
                int index = i;
                // Gives Btn_Town_00 to Btn_Town_02 at x -200, 0 and 200, below the four main
                // buttons.
                Kit.Button("Btn_Town_" + i.ToString("d2"), home, () => ctrl.OnTouch_SubTown(index), -200 + 200 * i, -250);
            }

            // The counts 3, 2 and 6 must match subCounts below, which sizes each sub-menu's sound
            // array.
            AddSubMenu(ctrl.panel[1].transform, "Btn_Trace_", 3, ctrl.OnTouch_SubHangulTrace, ctrl);
            AddSubMenu(ctrl.panel[2].transform, "Btn_Game_", 2, ctrl.OnTouch_SubGame, ctrl);
            AddSubMenu(ctrl.panel[3].transform, "Btn_Coloring_", 6, ctrl.OnTouch_SubColoring, ctrl);

            Transform guide = ctrl.panel[4].transform;
            // The guide controller sits on the Guide panel itself and gets three page sprites,
            // Guide_00 to Guide_02, with its own left, right and touch-sound objects.
            var guideCtrl = ctrl.panel[4].AddComponent<SubGuideControl>();
            guideCtrl.imgGuide = Kit.Ui("ImgGuide", guide, 0, 0, 800, 500).GetComponent<Image>();
            guideCtrl.spritesGuide = Kit.Sprites("Guide_", 3);
            guideCtrl.btnLeft = Kit.Button("Btn_Left", guide, guideCtrl.OnTouchLeft, -500, 0).gameObject;
            guideCtrl.btnRight = Kit.Button("Btn_Right", guide, guideCtrl.ONTouchRight, 500, 0).gameObject;
            guideCtrl.sndButtonTouch = Kit.Sound("SndGuideTouch", guide);
            Kit.Button("Btn_Back", guide, ctrl.OnBack, -550, 330);

            Transform quit = ctrl.panel[5].transform;
            Kit.Button("Btn_QuitYes", quit, ctrl.OnQuitYes, -150, -100);
            Kit.Button("Btn_QuitNo", quit, ctrl.OnQuitNo, 150, -100);

            ctrl.sndButtonTouch = Kit.Sound("SndButtonTouch", sounds);
            ctrl.sndButtonFail = Kit.Sound("SndButtonFail", sounds);
            // One sound per activity, in the order of panels 1 to 3.
            ctrl.sndsMainMenu = new[] { Kit.Sound("SndTrace", sounds), Kit.Sound("SndGame", sounds), Kit.Sound("SndColoring", sounds) };
            ctrl.sndsSubMenu = new SecondStepArray_AudioSource[3];
            int[] subCounts = { 3, 2, 6 };
            for (int m = 0; m < 3; m++)
            {
                ctrl.sndsSubMenu[m] = new SecondStepArray_AudioSource { sound = new AudioSource[subCounts[m]] };
                for (int i = 0; i < subCounts[m]; i++) ctrl.sndsSubMenu[m].sound[i] = Kit.Sound("SndSub_" + m + "_" + i, sounds);
            }
            ctrl.delayPanelTime = 0.51f;
            ctrl.eventSystem = eventSystem;

            Kit.Loading(canvas);
        }

        /// <summary>
        /// Buttons are named prefix plus two digits and placed 160 apart from x = -400, so the six
        /// Coloring buttons span -400 to 400; onTouch gets the 0-based index, and each panel also
        /// gets a Back button wired to OnBack.
        /// </summary>
        static void AddSubMenu(Transform panel, string prefix, int count, Action<int> onTouch, MainTouchControl ctrl)
        {
            for (int i = 0; i < count; i++)
            {
                int index = i;
                Kit.Button(prefix + i.ToString("d2"), panel, () => onTouch(index), -400 + 160 * i, 0);
            }
            Kit.Button("Btn_Back", panel, ctrl.OnBack, -550, 330);
        }
    }
}
