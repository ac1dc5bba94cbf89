// The colouring scene: the main camera (orthographic, 100 screen pixels a unit) with ColoringPainter
// looking at the painted panel, a quad with a MeshCollider that fills screen x 340..940, y 100..700;
// the pencil and eraser pens; the canvas with ColoringTouchControl's picture, palette, pen sizes and
// buttons, SubPanelControl's dim layer and its redo, back and home panels; the Loading object.
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Builds the colouring scene entirely in code. Build makes the camera and its ColoringPainter,
    /// generates the blank base picture and one round brush per entry of BrushSizes, then creates
    /// ColoringTouchControl with its picture, palette and pen-size buttons, and SubPanelControl
    /// with its three confirmation panels. The painter's colour list and the palette buttons share
    /// one numbering: slot 0 is the eraser white and slot i+1 is Palette[i], and the button for
    /// Palette[i] passes i+1. BrushSizes likewise sets the length of the brush textures, the
    /// pen-size buttons and their sounds, so those arrays stay parallel.
    /// </summary>
    public static class ColoringScene
    {
        /// <summary>
        /// Side of the square base picture in texels.
        /// </summary>
        public const int TextureSize = 300;
        /// <summary>
        /// Brush diameters in texels, smallest first; a brush's position here is the index its
        /// pen-size button passes and the slot of its texture in brushTexture.
        /// </summary>
        public static readonly int[] BrushSizes = { 8, 16, 32 };
        /// <summary>
        /// The same white fills the blank base picture, so painting with it restores the
        /// background.
        /// </summary>
        public static readonly Color Eraser = Color.white;
        /// <summary>
        /// Palette[i] becomes paint colour i+1 and the colour of button Btn_Color_ numbered i+1.
        /// </summary>
        public static readonly Color[] Palette =
        {
            Color.red, new Color(1f, 0.5f, 0f, 1f), Color.yellow, Color.green, Color.blue, new Color(0.5f, 0f, 1f, 1f),
        };

        /// <summary>A texture of one colour, as a blank picture or base texture.</summary>
        public static Texture2D Blank(int width, int height, Color color)
        {
            var tex = new Texture2D(width, height) { name = "Blank" };
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++) tex.SetPixel(x, y, color);
            // Apply uploads the SetPixel changes; without it the texture would not show them.
            tex.Apply();
            return tex;
        }

        /// <summary>A round brush: alpha 1 inside the circle, 0 outside.</summary>
        public static Texture2D Brush(int size)
        {
            var tex = new Texture2D(size, size) { name = "Brush_" + size };
            // Each texel is tested at its centre against a circle of radius size/2. For size 8, r
            // = 4: texel (0,0) has centre offset (-3.5, -3.5), and 24.5 > 16 gives alpha 0; texel
            // (3,3) has offset (-0.5, -0.5), and 0.5 ≤ 16 gives alpha 1. There is no soft edge.
            float r = size / 2f;
            for (int y = 0; y < size; y++)
                for (int x = 0; x < size; x++)
                {
                    float dx = x + 0.5f - r, dy = y + 0.5f - r;
                    tex.SetPixel(x, y, new Color(1, 1, 1, dx * dx + dy * dy <= r * r ? 1 : 0));
                }
            tex.Apply();
            return tex;
        }

        /// <summary>A quad that can be painted: renderer with its material, MeshCollider.</summary>
        public static GameObject Panel(string name, Vector3 position, float size)
        {
            var go = new GameObject(name);
            go.transform.position = position;
            // Scaling by size makes the quad size world units square.
            go.transform.localScale = new Vector3(size, size, 1);
            go.AddComponent<MeshFilter>();
            // A transparent unlit material, one new instance per panel, named after the panel.
            go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Transparent")) { name = name };
            go.AddComponent<MeshCollider>();
            return go;
        }

        static GameObject Pen(string name)
        {
            var go = new GameObject(name);
            go.AddComponent<SpriteRenderer>().sprite = Kit.Sprite(name);
            // Pens start inactive.
            go.SetActive(false);
            return go;
        }

        /// <summary>
        /// Order matters where one step reads another's result: the panel and textures exist before
        /// the painter receives them, ctrl exists before the button callbacks capture it, and sub
        /// is assigned to ctrl.subControl before its panels are filled.
        /// </summary>
        public static void Build()
        {
            var camGo = new GameObject("Main Camera") { tag = "MainCamera" };
            camGo.transform.position = new Vector3(0, 0, -10);
            var cam = camGo.AddComponent<Camera>();
            cam.orthographic = true;
            // orthographicSize is half the view height in world units, so dividing the screen
            // height by 200 gives 100 pixels a unit. At 800 pixels high the size is 4, the view is
            // 8 units tall, and the 6-unit panel covers 600 pixels.
            cam.orthographicSize = Screen.height / 200f;
            var painter = camGo.AddComponent<ColoringPainter>();
            painter.objectToBePainted = new[] { Panel("PaintPanel", Vector3.zero, 6) };
            painter.baseTexture_Tex = Blank(TextureSize, TextureSize, Eraser);
            painter.brushTexture = new Texture2D[BrushSizes.Length];
            for (int i = 0; i < BrushSizes.Length; i++) painter.brushTexture[i] = Brush(BrushSizes[i]);
            painter.DrawPen = new[] { Pen("Pen_Pencil"), Pen("Pen_Eraser") };
            // Seven colours: the eraser in slot 0, then the six palette colours copied from slot
            // 1.
            painter.paintColor = new Color[Palette.Length + 1];
            painter.paintColor[0] = Eraser;
            Palette.CopyTo(painter.paintColor, 1);
            painter.brushOpacity = 0.9f;
            painter.effectDrawPen = Kit.Obj("Eff_DrawPen", null);
            painter.effectDrawPen.SetActive(false);
            var painting = Kit.Sound("Snd_Painting", null);
            painting.loop = true;
            // With playOnAwake set, activating the object later starts the looping sound.
            painting.playOnAwake = true;
            painter.paintingSound = painting.gameObject;
            painter.paintingSound.SetActive(false);

            Transform canvas = Kit.Canvas();
            Kit.EventSystem();
            var ctrlGo = new GameObject("TouchUIControl") { tag = "TouchUIControl" };
            var ctrl = ctrlGo.AddComponent<ColoringTouchControl>();
            Transform sounds = Kit.Obj("Sounds", ctrlGo.transform).transform;

            ctrl.imgColoring = Kit.Ui("Img_Coloring", canvas, 0, 0, 600, 600).GetComponent<Image>();
            // Not a raycast target, so this image takes no pointer events.
            ctrl.imgColoring.raycastTarget = false;
            ctrl.imgColoring.gameObject.SetActive(false);
            ctrl.imgOutLine = Kit.Ui("Img_OutLine", canvas, 0, 0, 600, 600).GetComponent<Image>();
            ctrl.imgOutLine.raycastTarget = false;
            ctrl.spriteOutLines = Kit.Sprites("OutLine_", 6);
            ctrl.spriteColoring = Kit.Sprites("Coloring_", 6);
            ctrl.textPro_ImageName = Kit.TextUi<TMPro.TextMeshProUGUI>("Text_ImageName", canvas, "", 0, 340);

            ctrl.objPalettes = new GameObject[Palette.Length];
            for (int i = 0; i < Palette.Length; i++)
            {
                // A per-iteration copy, so each lambda keeps its own number rather than the loop
                // variable. Buttons are named Btn_Color_01 to Btn_Color_06, pass 1 to 6, and stand
                // at x 400, from y 300 down to -150 in steps of 90.
                int index = i + 1;
                Button b = Kit.Button("Btn_Color_" + index.ToString("d2"), canvas, () => ctrl.OnSelect_Color(index), 400, 300 - 90 * i);
                b.GetComponent<Image>().color = Palette[i];
                // A hidden check mark on each colour button.
                Kit.Ui("Img_Check", b.transform, 0, 0, 60, 60).SetActive(false);
                ctrl.objPalettes[i] = b.gameObject;
            }
            ctrl.objPenSizes = new GameObject[BrushSizes.Length];
            ctrl.sndBrushesTouch = new AudioSource[BrushSizes.Length];
            for (int i = 0; i < BrushSizes.Length; i++)
            {
                // Same per-iteration copy; pen-size buttons pass 0 to 2 and stand at x -500, y
                // 200, 80 and -40.
                int index = i;
                ctrl.objPenSizes[i] = Kit.Button("Btn_PenSize_" + i.ToString("d2"), canvas, () => ctrl.OnSelect_PenSize(index), -500, 200 - 120 * i).gameObject;
                ctrl.sndBrushesTouch[i] = Kit.Sound("SndBrush_" + i, sounds);
            }
            // Two sprites for each pen size, six in all.
            ctrl.spritePenSizes = Kit.Sprites("PenSize_", BrushSizes.Length * 2);
            Kit.Button("Btn_Eraser", canvas, ctrl.OnTouch_Eraser, -500, -200);
            ctrl.btnDirection = Kit.Button("Btn_Direction", canvas, ctrl.OnTouch_Direction, -500, -320).gameObject;
            Kit.Button("Btn_Redo", canvas, ctrl.OnTouch_Redo, 550, 330);
            Kit.Button("Btn_Back", canvas, ctrl.OnTouch_Back, -550, 330);
            Kit.Button("Btn_Home", canvas, ctrl.OnTouch_Home, -420, 330);
            GameObject preview = Kit.Ui("Btn_Preview", canvas, 550, -330);
            // The preview button's TouchUIObject_UpDown gets the controller's object, and its
            // Animator becomes the controller's aniColorPreview.
            var upDown = preview.AddComponent<TouchUIObject_UpDown>();
            upDown.objControl = ctrlGo;
            ctrl.aniColorPreview = preview.AddComponent<Animator>();
            ctrl.sndButtonTouch = Kit.Sound("SndButtonTouch", sounds);
            ctrl.sndColorTouch = Kit.Sound("SndColorTouch", sounds);
            ctrl.sndColorPreview = Kit.Sound("SndColorPreview", sounds);

            var sub = Kit.Obj("SubPanelControl", canvas).AddComponent<SubPanelControl>();
            ctrl.subControl = sub;
            // The dim layer covers the whole screen.
            sub.objDim = Kit.Ui("Dim", canvas, 0, 0, Screen.width, Screen.height);
            // Panels are stored in this order, Redo, Back, Home; every Yes button calls sub.OnYes
            // and every No button calls sub.OnNo.
            string[] names = { "Redo", "Back", "Home" };
            sub.objPanels = new GameObject[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                GameObject p = Kit.Ui("Popup_" + names[i], canvas, 0, 0, 600, 400);
                Kit.Button("Btn_" + names[i] + "Yes", p.transform, sub.OnYes, -120, -100);
                Kit.Button("Btn_" + names[i] + "No", p.transform, sub.OnNo, 120, -100);
                sub.objPanels[i] = p;
            }

            Kit.Loading(canvas);
        }
    }
}
