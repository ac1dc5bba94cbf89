/*
 * Lets the player paint onto one of several panels, each with its own base texture, brush and
 * target object chosen by panelIndex, in colour[colorIndex] with GuidePen[colorIndex] as the
 * visible pen. Update runs one of three modes: hint and guide strokes stamp wherever the pen
 * projects on screen, with hint checked first, and free painting stamps along touch drags over the
 * current panel while paintable is set. Callers switch modes through the Set...Start and Set...End
 * methods, and each guide, hint or stroke end makes Update count the clone's pixels with alpha
 * above 0.6 into _count once. The pen is tilted while drawing and placed a fixed gap off the
 * surface, and the painting sound only toggles when its state changes.
 */
using UnityEngine;
using UnityEngine.UI;


public class SanPainter_023 : MonoBehaviour
{
    public GameObject[] objectToBePainted;

    public Texture2D[] baseTexture_Tex;

    public Texture2D baseTexture_Tex_Used;

    private Color[] brushUV_Col;

    public Texture2D[] brushTexture;

    public GameObject[] GuidePen;

    /// <summary>
    /// This small z offset is added to a hit to place the pen, and removed from the pen for the
    /// guide ray.
    /// </summary>
    public Vector3 GuidePen_GapPosition= new Vector3(0,0, -0.046f);
    /// <summary>
    /// Euler angles for the pen at rest; GuidePen_DrawAngle tilts it 45 degrees about x while
    /// drawing, and AcitveGuidePen picks between them.
    /// </summary>
    public Vector3 GuidePen_BasicAngle = new  Vector3(0, 180, 0);
    public Vector3 GuidePen_DrawAngle = new Vector3(-45, 180, 0);
 

    public GameObject paintingSound;

    public float brushOpacity;

    private Vector2 pixelUV_Tex;

    public Color[] colour;
    /// <summary>
    /// Selects colour and pen; ChangeColor bounds it by colour.Length only, so GuidePen needs at
    /// least that many entries.
    /// </summary>
    public int colorIndex;
    /// <summary>
    /// Selects the entry of objectToBePainted, baseTexture_Tex and brushTexture in use; set by
    /// CreatePaintPanel.
    /// </summary>
    public int panelIndex;

    public bool paintable;

    public bool GuideStart;

    public bool GuideEnd;

    public bool HintStart;

    public bool HintEnd;

    private bool proceed;

    private bool areaCheck;

    private bool isMove;

    private int i;

    private int j;

    public int _count_Max = 14000;
    public int _count;

    public Vector2 Offset;

    private Vector3 lastMousePosition = Vector3.zero;

    private Vector3 currentMousePosition = Vector3.zero;

    private void Start()
    {
        paintable = false;
        GuideStart = false;
        GuideEnd = false;

        HintStart = false;
        HintEnd = false;

        isMove = false;

        // Hides the current pen in its rest pose, then builds panel 0 before any Update runs.
        AcitveGuidePen(false, false);

        CreatePaintPanel(0);
    }

    public void CreatePaintPanel(int panel)
    {
        // Rebuilding the same panel destroys its old copy; another panel keeps showing its own.
        if (panel == panelIndex)
        {
            Destroy(baseTexture_Tex_Used);
        }
        // Set before cloning, because Instantiate, BrushInit and the material assignment all read
        // panelIndex.
        panelIndex = panel;

        baseTexture_Tex_Used = null;
        // Painting writes only to this clone, so the base texture asset keeps its original pixels.
        baseTexture_Tex_Used = Instantiate(baseTexture_Tex[panelIndex], Vector3.zero, Quaternion.identity);

        BrushInit();

        if (baseTexture_Tex_Used != null)
        {
            objectToBePainted[panelIndex].GetComponent<Renderer>().sharedMaterial.mainTexture = baseTexture_Tex_Used;
            proceed = true;
        }
        else
        {
            print("The Object That You Wanted To Paint On Does Not Have A Main Texture Applied. Please Add One.");
            proceed = false;

        }
    }

    /// <summary>
    /// The pose is set even when hiding, so a hidden pen rests at GuidePen_BasicAngle.
    /// </summary>
    public void AcitveGuidePen(bool isDrawing, bool isActive)
    {
        if (isDrawing)
        {
            GuidePen[colorIndex].transform.eulerAngles = GuidePen_DrawAngle;
        }
        else
        {
            GuidePen[colorIndex].transform.eulerAngles = GuidePen_BasicAngle;
        }
        GuidePen[colorIndex].SetActive(isActive);
     
    }

    /// <summary>
    /// Only color 1 rebuilds a panel, using the value as the panel index: panel 1 is cloned afresh,
    /// and its old copy is destroyed only if panel 1 was already current. Any other value keeps the
    /// current panel.
    /// </summary>
    public void SetPainterStart(int color)
    {
        if (color == 1)
        {
            CreatePaintPanel(color);
        }

        AcitveGuidePen(true, true);
        brushOpacity = 0.9f;
        paintable = true;
    }

    public void SetPainterEnd()
    {
        AcitveGuidePen(false, false);
        paintable = false;
        ActivePaintingSound(false);
    }

    public void SetGuideStart()
    {
        // Guides always use colour 0 and GuidePen[0]; GuideEnd is cleared so an end left from an
        // earlier guide cannot end this one on its first frame.
        ChangeColor( 0);
        AcitveGuidePen(true, true);
        brushOpacity = 0.9f;
        GuideStart = true;
        GuideEnd = false;

        ActivePaintingSound(true);
    }

    public void SetGuideEnd()
    {
        AcitveGuidePen(false, false);
        GuideEnd = true;

        ActivePaintingSound(false);

        // Deactivating the panel object also takes its collider out of raycasts.
        objectToBePainted[panelIndex].SetActive(false);
    }


    /// <summary>
    /// Keeps the current colour; a hint overrides a running guide because Update checks HintStart
    /// first.
    /// </summary>
    public void SetHintStart()
    {
        AcitveGuidePen(true, true);
        brushOpacity = 0.9f;
        HintStart = true;
        HintEnd = false;

        ActivePaintingSound(true);
    }

    public void SetHintEnd()
    {
        AcitveGuidePen(false, false);

        HintEnd = true;

        ActivePaintingSound(false);
    }

    /// <summary>
    /// Changes the sound object only when the requested state differs from activeSelf, since
    /// DetectPaintableTex asks for sound on every drag frame that hits the panel.
    /// </summary>
    public void ActivePaintingSound(bool isActive)
    {
        if (paintingSound != null)
        {
            if (isActive)
            {
                if (!paintingSound.activeSelf)
                {
                    paintingSound.SetActive(true);
                }
            }
            else
            {
                if (paintingSound.activeSelf)
                {
                    paintingSound.SetActive(false);
                } 
            }
        }
        else
        {
            Debug.Log("ActivePaintingSound:: PaintSound is Null................");
        }
    }

    /// <summary>
    /// Indices at or past colour.Length fall back to 0, e.g. ChangeColor(4) with three colours
    /// selects colour[0].
    /// </summary>
    public void ChangeColor(int color)
    {
        if (color < colour.Length)
        {
            colorIndex = color;
        }
        else
        {
            Debug.Log("ChangeColor :: No Color....................");
            colorIndex = 0;
        }
    }



    /// <summary>
    /// Must follow the clone, as the log line reads its width and height; the buffer holds brush
    /// width times height colours.
    /// </summary>
    private void BrushInit()
    {
        brushUV_Col = null;
        brushUV_Col = new Color[brushTexture[panelIndex].width * brushTexture[panelIndex].height];

       


        _count = 0;


        Debug.Log("BrushInit :: brushTexture width=" + brushTexture[panelIndex].width + " height=" + brushTexture[panelIndex].height +
            " baseTexture_Tex_Used Width=" + baseTexture_Tex_Used.width + " Height=" + baseTexture_Tex_Used.height);
    }

    




    private void Update()
    {
        if (HintStart)
        { 
            if (HintEnd)
            {

                _count = 0;
                for (int y = 0; y < baseTexture_Tex_Used.height; y++)
                {
                    for (int x = 0; x < baseTexture_Tex_Used.width; x++)
                    {

                        if (baseTexture_Tex_Used.GetPixel(x, y).a > 0.6f)
                        {
                            _count++;
                        }
                    }
                }

                HintStart = false;
                HintEnd = false;
                return;
            }



            if (DetectGuideStartTex())
            {
                PaintBrushCol((int)pixelUV_Tex.x, (int)pixelUV_Tex.y, brushTexture[panelIndex]);
            }
        }
        else
        {


            if (GuideStart)
            {
                if (GuideEnd)
                {

                    _count = 0;
                    for (int y = 0; y < baseTexture_Tex_Used.height; y++)
                    {
                        for (int x = 0; x < baseTexture_Tex_Used.width; x++)
                        {

                            if (baseTexture_Tex_Used.GetPixel(x, y).a > 0.6f)
                            {
                                _count++;
                            }
                        }
                    }

                    GuideStart = false;
                    GuideEnd = false;
                    return;
                }



                if (DetectGuideStartTex())
                {
                    PaintBrushCol((int)pixelUV_Tex.x, (int)pixelUV_Tex.y, brushTexture[panelIndex]);
                }
            }
            else
            {
                if (!paintable)
                {
                    return;
                }

                if (!proceed)
                {
                    return;
                }

                if (brushTexture[panelIndex] == null)
                {
                    return;
                }



                if (!isMove)
                {
                    // A stroke begins only when the touch-down ray hits the current panel; a hit
                    // on another object leaves isMove false but still logs the pen position.
                    if (TouchControl.IsTouchDown())
                    {
                        lastMousePosition = TouchControl.GetScreenPoint();
                        currentMousePosition = TouchControl.GetScreenPoint();

                        RaycastHit hit;


                        Ray ray = GetComponent<Camera>().ScreenPointToRay(new Vector3(TouchControl.GetScreenPoint().x + Offset.x, TouchControl.GetScreenPoint().y + Offset.y, TouchControl.GetScreenPoint().z));

                        if (Physics.Raycast(ray, out hit, Mathf.Infinity))
                        {
                            if (hit.transform.gameObject == objectToBePainted[panelIndex])
                            {
                                GuidePen[colorIndex].transform.position = SetBrushPoint(true, hit.point);

                                ActivePaintingSound(true);

                                isMove = true;
                            }
                            Debug.Log("DetectPaintableTex :: GuidePen.transform.position = " + GuidePen[colorIndex].transform.position);
                        }
                    }
                }

                if (isMove)
                {
                    // On touch up the whole clone is scanned, e.g. 65,536 reads for a 256 by 256
                    // panel, counting pixels with alpha above 0.6.
                    if (TouchControl.IsTouchUp())
                    {
                       

                        _count = 0;
                        for (int y = 0; y < baseTexture_Tex_Used.height; y++)
                        {
                            for (int x = 0; x < baseTexture_Tex_Used.width; x++)
                            {

                                if (baseTexture_Tex_Used.GetPixel(x, y).a > 0.6f)
                                {
                                    _count++;

                                }

                            }
                        }

                        ActivePaintingSound(false);
                        isMove = false;
                    }
                }

                // Runs every frame of this branch; DetectPaintableTex itself returns false unless
                // the touch is dragging over the panel.
                if (DetectPaintableTex())
                {
                    PaintBrushCol((int)pixelUV_Tex.x, (int)pixelUV_Tex.y, brushTexture[panelIndex]);
                }
            }


        }


    }

    /// <summary>
    /// Adding and then subtracting GuidePen_GapPosition round-trips: a hit at z 1.0 places the pen
    /// at z 0.954, and the guide ray projects 0.954 minus the -0.046 gap back to 1.0.
    /// </summary>
    private Vector3 SetBrushPoint(bool isHitToBrush, Vector3 posPen)
    {
        if(isHitToBrush)
        {
            posPen = posPen + GuidePen_GapPosition;
        }
        else
        {
            posPen = posPen - GuidePen_GapPosition;
        }

        return posPen;
    }



    /// <summary>
    /// Two passes over the brush, row by row: the first blends colour[colorIndex] over the clone's
    /// pixels into brushUV_Col using brush alpha times opacity, the second writes the buffer back
    /// around (x, y), subtracting half the brush size to centre it.
    /// </summary>
    private void PaintBrushCol(int x, int y, Texture2D texture)
    {
        if (!areaCheck)
        {
            for (int h = 0; h < texture.height; h++)
            {
                for (int w = 0; w < texture.width; w++)
                {
                    // With alpha 1 and opacity 0.9 the brush colour has weight 0.9 and the old
                    // pixel 0.1; with alpha 0 the pixel keeps its old colour.
                    brushUV_Col[i] = colour[colorIndex] * texture.GetPixel(w, h).a * brushOpacity + baseTexture_Tex_Used.GetPixel(x - texture.width / 2 + w, y - texture.height / 2 + h) * (1.0f - texture.GetPixel(w, h).a * brushOpacity);

                    i++;
                }
            }

            int px, py;
            for (int h = 0; h < texture.height; h++)
            {
                for (int w = 0; w < texture.width; w++)
                {
                    px = x - texture.width / 2 + w;
                    py = y + h - texture.height / 2;

                    // Stamp pixels outside the clone are skipped, but j still advances so it keeps
                    // matching the order of the first pass.
                    if (px >= 0 && px < baseTexture_Tex_Used.width && py >= 0 && py < baseTexture_Tex_Used.height)
                    {
                        baseTexture_Tex_Used.SetPixel(px, py, brushUV_Col[j]);
                    }
                    j++;
                }
            }
        }

        // Apply uploads the changes; the cursors go back to 0 for the next stamp.
        baseTexture_Tex_Used.Apply();
        areaCheck = false;
        i = 0;
        j = 0;
    }

    private void PaintBaseTextureAll()
    {
        for (int y = 0; y < baseTexture_Tex_Used.height; y++)
        {
            for (int x = 0; x < baseTexture_Tex_Used.width; x++)
            {
                baseTexture_Tex_Used.SetPixel(x, y, colour[colorIndex]);
            }
        }
        baseTexture_Tex_Used.Apply();
    }

    private bool DetectPaintableTex()
    {
        if (!TouchControl.IsTouchDrag())
        {
            return false;
        }

        lastMousePosition = currentMousePosition;
        currentMousePosition = TouchControl.GetScreenPoint();

        RaycastHit hit;

        Ray ray = GetComponent<Camera>().ScreenPointToRay(new Vector3(TouchControl.GetScreenPoint().x + Offset.x, TouchControl.GetScreenPoint().y + Offset.y, TouchControl.GetScreenPoint().z));


        // Only a drag whose ray hits the current panel counts; it keeps the sound on, moves the
        // pen and marks a stroke so a later touch up counts pixels.
        if (Physics.Raycast(ray, out hit, Mathf.Infinity) && hit.transform.gameObject == objectToBePainted[panelIndex])
        {
            ActivePaintingSound(true);

            Debug.DrawLine(ray.origin, hit.point);
            GuidePen[colorIndex].transform.position = SetBrushPoint(true, hit.point);
            if (!isMove)
            {
                isMove = true;
            }

            if (baseTexture_Tex_Used == null)
            {
                return false;
            }

            // The hit's UV, valid for mesh colliders, becomes pixel coordinates, e.g. u 0.5 on a
            // 256-wide clone gives x 128.
            pixelUV_Tex = hit.textureCoord;
            pixelUV_Tex.x *= baseTexture_Tex_Used.width;
            pixelUV_Tex.y *= baseTexture_Tex_Used.height;

            return true;
        }

        return false;
    }

    private bool DetectGuideStartTex()
    {
        RaycastHit hit;

        // The guide ray is cast through the pen after removing GuidePen_GapPosition, undoing the
        // offset applied when the pen is placed.
        Vector3 posPen =  GetComponent<Camera>().WorldToScreenPoint( SetBrushPoint(false, GuidePen[colorIndex].transform.position));
        posPen.z = 0;

        Ray ray = GetComponent<Camera>().ScreenPointToRay(posPen);


        // Any collider the ray hits is used here, not only the panel.
        if (Physics.Raycast(ray, out hit, Mathf.Infinity))
        {
            Debug.DrawLine(ray.origin, hit.point);

            if (baseTexture_Tex_Used == null)
            {
                return false;
            }

            pixelUV_Tex = hit.textureCoord;
            pixelUV_Tex.x *= baseTexture_Tex_Used.width;
            pixelUV_Tex.y *= baseTexture_Tex_Used.height;

            return true;
        }


        return false;
    }
}
