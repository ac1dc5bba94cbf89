/*
 * Lets the player paint onto one of several panels, each with its own base texture, brush and
 * target object chosen by panelIndex, in colour[colorIndex] with GuidePen[colorIndex] as the
 * visible pen. Update runs one of three modes: hint and guide strokes stamp wherever the pen
 * projects on screen, with hint checked first, and free painting stamps along touch drags over the
 * current panel while paintable is set. Start hides the pen and builds panel 0; callers then
 * switch modes through the Set...Start and Set...End methods, and each end makes Update count the
 * clone's pixels into _count once.
 */
using UnityEngine;
using UnityEngine.UI;


public class SanPainter_021 : MonoBehaviour
{
    /// <summary>
    /// objectToBePainted, baseTexture_Tex and brushTexture are all indexed by panelIndex, so each
    /// needs an entry for every panel passed to CreatePaintPanel.
    /// </summary>
    public GameObject[] objectToBePainted;

    public Texture2D[] baseTexture_Tex;

    public Texture2D baseTexture_Tex_Used;

    private Color[] brushUV_Col;

    public Texture2D[] brushTexture;

    /// <summary>
    /// Indexed by colorIndex, like GuidePen_GapPosition; ChangeColor only bounds colorIndex by
    /// colour.Length, so both arrays need at least that many entries.
    /// </summary>
    public GameObject[] GuidePen;

    public Vector3[] GuidePen_GapPosition;

    private Vector3 lastMousePosition = Vector3.zero;

    private Vector3 currentMousePosition = Vector3.zero;

    public GameObject paintingSound;

    public float brushOpacity;

    private Vector2 pixelUV_Tex;

    public Color[] colour;

    public int colorIndex;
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

    public int _count_Max=14000;
    /// <summary>
    /// Set when a stroke ends: guide and hint ends count pixels with alpha above 0.6, a
    /// free-painting touch up counts pixels with alpha below 0.1, and BrushInit resets it to 0.
    /// </summary>
    public int _count;

    /// <summary>
    /// Screen-space shift added to the touch point before its ray is cast, so paint lands offset
    /// from the finger.
    /// </summary>
    public Vector2 Offset;

    private void Start()
    {
        paintable = false;
        GuideStart = false;
        GuideEnd = false;

        HintStart = false;
        HintEnd = false;

        isMove = false;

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
        // panelIndex must change before the clone and BrushInit, since both read it.
        panelIndex = panel;

        baseTexture_Tex_Used = null;
        baseTexture_Tex_Used = Instantiate(baseTexture_Tex[panelIndex], Vector3.zero, Quaternion.identity);

        BrushInit();

        if (baseTexture_Tex_Used != null)
        {
            // Assigning through sharedMaterial changes the material itself, so every renderer
            // using that material shows this clone.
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
    /// Only (true, true) turns the StarTailEffect child on and only (false, false) turns it off;
    /// mixed calls leave it as it was, while the pen object always follows isActive.
    /// </summary>
    public void AcitveGuidePen(bool isDrawing, bool isActive)
    {
        if (isDrawing)
        {
            if (isActive)
            {
                GuidePen[colorIndex].transform.FindChild("StarTailEffect").gameObject.SetActive(true);
            }
        }
        else
        {
            if (!isActive)
            {
                GuidePen[colorIndex].transform.FindChild("StarTailEffect").gameObject.SetActive(false);
            }
        }

        GuidePen[colorIndex].SetActive(isActive);
    }

    /// <summary>
    /// Starts free painting: shows the pen, sets opacity 0.9 and lets the last Update branch run,
    /// provided no hint or guide flag is set.
    /// </summary>
    public void SetPainterStart(int color)
    {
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

    /// <summary>
    /// Forces colour 0, so the guide uses GuidePen[0] and colour[0]; GuideEnd is cleared so an end
    /// left from an earlier guide does not end this one at once.
    /// </summary>
    public void SetGuideStart()
    {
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
    /// Same as a guide start but keeps the current colour; Update checks HintStart before
    /// GuideStart, so a hint runs even while a guide is active.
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

    public void ActivePaintingSound(bool isActive)
    {
        if (paintingSound != null)
        {
            paintingSound.SetActive(isActive);
        }
        else
        {
            Debug.Log("ActivePaintingSound:: PaintSound is Null................");
        }
    }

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
    /// Runs after the clone in CreatePaintPanel because the log reads baseTexture_Tex_Used's size.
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
                // Free painting needs paintable, a built panel and a brush for the current panel.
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
                    // A stroke starts only when the touch-down ray hits the current panel: the pen
                    // jumps to the hit plus its gap, sound starts and isMove is set.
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
                    // This count measures pixels still nearly transparent after the stroke, e.g. a
                    // 256 by 256 panel with 60,000 such pixels gives _count 60000.
                    if (TouchControl.IsTouchUp())
                    {
                       

                        _count = 0;
                        for (int y = 0; y < baseTexture_Tex_Used.height; y++)
                        {
                            for (int x = 0; x < baseTexture_Tex_Used.width; x++)
                            {

                                if (baseTexture_Tex_Used.GetPixel(x, y).a < 0.1f)
                                {
                                    _count++;
                                }
                            }
                        }

                        ActivePaintingSound(false);
                        isMove = false;
                    }
                }

                // Stamping runs on every drag frame that hits the panel, apart from the touch-down
                // branch above.
                if (DetectPaintableTex())
                {
                    PaintBrushCol((int)pixelUV_Tex.x, (int)pixelUV_Tex.y, brushTexture[panelIndex]);
                }
            }


        }


    }

    /// <summary>
    /// Adding then subtracting the same gap round-trips: a hit at h puts the pen at h + gap, and
    /// the guide ray projects pen - gap back to h.
    /// </summary>
    private Vector3 SetBrushPoint(bool isHitToBrush, Vector3 posPen)
    {
        if(isHitToBrush)
        {
            posPen = posPen + GuidePen_GapPosition[colorIndex];
        }
        else
        {
            posPen = posPen - GuidePen_GapPosition[colorIndex];
        }

        return posPen;
    }



    /// <summary>
    /// Blends the brush into brushUV_Col, then writes that buffer back centred on (x, y); both
    /// passes walk rows in the same order, so j picks the colour blended at the same i.
    /// </summary>
    private void PaintBrushCol(int x, int y, Texture2D texture)
    {
        if (!areaCheck)
        {
            for (int h = 0; h < texture.height; h++)
            {
                for (int w = 0; w < texture.width; w++)
                {
                    // With brush alpha 0.5 and opacity 0.9 the brush colour gets weight 0.45 and
                    // the old pixel 0.55.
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

                    // Out-of-range pixels are skipped, but j still advances so later pixels stay
                    // aligned.
                    if(px>=0 && px < baseTexture_Tex_Used.width && py>=0 && py < baseTexture_Tex_Used.height)
                    {
                        baseTexture_Tex_Used.SetPixel(px, py, brushUV_Col[j]);
                    }
                    j++;
                }
            }
        }

        // Apply uploads the SetPixel changes; the cursor resets let the next stamp start at index
        // 0.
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

    /// <summary>
    /// Acts only while the touch drags; the previous current point moves into lastMousePosition
    /// before the new one is read.
    /// </summary>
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


        if (Physics.Raycast(ray, out hit, Mathf.Infinity) && hit.transform.gameObject == objectToBePainted[panelIndex])
        {
            Debug.DrawLine(ray.origin, hit.point);
            GuidePen[colorIndex].transform.position = SetBrushPoint(true, hit.point);
            // A drag that enters the panel without a touch-down hit still sets isMove, so a later
            // touch up runs the count.
            if (!isMove)
            {
                isMove = true;
            }

            if (baseTexture_Tex_Used == null)
            {
                return false;
            }

            // UV of the hit scaled to pixels, e.g. v 0.5 on a 256-high texture gives y 128.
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

        // The pen's gap offset is removed before projecting, so the painted spot matches where the
        // pen was placed from a hit.
        Vector3 posPen =  GetComponent<Camera>().WorldToScreenPoint( SetBrushPoint(false, GuidePen[colorIndex].transform.position));
        posPen.z = 0;

        Ray ray = GetComponent<Camera>().ScreenPointToRay(posPen);


        // Any collider hit counts here, not only the panel, and its texture coordinates are scaled
        // to the clone's size.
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
