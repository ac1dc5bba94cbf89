/*
 * Same painter as SanPainter_005, driven through public start and end methods and painting from a
 * palette chosen by colorIndex. Free mode begins a stroke only when the ray hits
 * objectToBePainted, and isMove pairs that stroke with its release. GuidePen sits above the hit,
 * shifted by half its mesh bounds, and SetBrushPoint undoes that shift when guided passes aim
 * their ray. Ending a free stroke, guide pass or hint pass advances the colour, and _count is
 * recomputed from pixels above 0.6 alpha.
 */
using UnityEngine;

public class SanPainter_008 : MonoBehaviour
{
    public GameObject objectToBePainted;
    public Texture2D baseTexture_Tex;
    public Texture2D baseTexture_Tex_Used;
    Color[] brushUV_Col;
    public Texture2D brushTexture;
    public GameObject GuidePen;
    public float brushOpacity;
    Vector2 pixelUV_Tex;
    /// <summary>
    /// Palette; colorIndex picks the entry every stamp uses and must start below colour.Length.
    /// </summary>
    public Color[] colour;
    public int colorIndex;
    public bool paintable;
    public bool GuideStart;
    public bool GuideEnd;
    public bool HintStart;
    public bool HintEnd;

    bool proceed;
    bool areaCheck;
    /// <summary>
    /// Set by an accepted touch down or a drag hit on the object, and cleared on release. It stops
    /// a new touch down from re-placing the pen mid-stroke and limits counting to real strokes.
    /// </summary>
    bool isMove;

    int i, j;
    public int _count;
    public int draw_count;
    public Vector2 Offset;

    private Vector3 lastMousePosition = Vector3.zero;
    private Vector3 currentMousePosition = Vector3.zero;

    void Start()
    {
        paintable = false;
        GuideStart = false;
        GuideEnd = false;
        HintStart = false;
        HintEnd = false;
        isMove = false;

        CreatePaintPanel();
    }

    public void CreatePaintPanel()
    {
        Destroy(baseTexture_Tex_Used);
        baseTexture_Tex_Used = null;
        baseTexture_Tex_Used = Instantiate(baseTexture_Tex, Vector3.zero, Quaternion.identity);
        BrushInit();

        if (baseTexture_Tex_Used != null)
        {
            objectToBePainted.GetComponent<Renderer>().sharedMaterial.mainTexture = baseTexture_Tex_Used;
            proceed = true;
        }
        else
        {
            print("The Object That You Wanted To Paint On Does Not Have A Main Texture Applied. Please Add One.");
            proceed = false;
        }
    }

    public void SetPainterStart()
    {
        // At 0.9, an opaque palette colour over a transparent pixel reaches alpha 0.9 in one
        // stamp, past the 0.6 count threshold.
        brushOpacity = 0.9f;
        paintable = true;
    }

    public void SetPainterEnd()
    {
        paintable = false;
    }

    /// <summary>
    /// When isChangeColor is true, the palette advances before the pass, so the guide stroke starts
    /// in the next colour.
    /// </summary>
    public void SetGuideStart(bool isChangeColor)
    {
        if(isChangeColor)
        {
            ChangeColor();
        }

        brushOpacity = 0.9f;
        GuideStart = true;
        GuideEnd = false;
    }

    public void SetGuideEnd()
    {
        // The colour changes now; Update counts pixels and clears the flags on the next frame,
        // painting nothing more.
        GuideEnd = true;
        ChangeColor();
    }

    public void SetHintStart()
    {
        brushOpacity = 0.9f;
        HintStart = true;
        HintEnd = false;
    }

    public void SetHintEnd()
    {
        HintEnd = true;
        ChangeColor();
    }

    /// <summary>
    /// Wraps only on exact equality: with 3 colours, index 2 becomes 0, so colorIndex must start
    /// below colour.Length for the wrap to occur.
    /// </summary>
    public void ChangeColor()
    {
        if ((++colorIndex) == colour.Length) {
            colorIndex = 0;
        }
    }

    void BrushInit()
    {
        brushUV_Col = null;
        brushUV_Col = new Color[brushTexture.width * brushTexture.height];
        _count = 0;

        // The log reads baseTexture_Tex_Used, so BrushInit must run after the copy is made, as
        // CreatePaintPanel orders it.
        Debug.Log("BrushInit :: brushTexture width=" + brushTexture.width + " height=" + brushTexture.height + " baseTexture_Tex_Used Width=" + baseTexture_Tex_Used.width + " Height=" + baseTexture_Tex_Used.height);
    }

    void Update()
    {
        // Hint outranks guide, and both skip the free-mode gates; guided passes stamp every frame
        // the pen's ray hits something, touch or not.
        if(HintStart)
        {
            if (HintEnd)
            {
                _count = 0;
                for (int y = 0; y < baseTexture_Tex_Used.height; y++)
                {
                    for (int x = 0; x < baseTexture_Tex_Used.width; x++)
                    {
                        if (baseTexture_Tex_Used.GetPixel(x, y).a > 0.6f) {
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
                PaintBrushCol((int)pixelUV_Tex.x, (int)pixelUV_Tex.y, brushTexture);
            }
        }
        else if (GuideStart)
        {
            if(GuideEnd)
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
                PaintBrushCol((int)pixelUV_Tex.x, (int)pixelUV_Tex.y, brushTexture);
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

            if (brushTexture == null)
            {
                return;
            }

            if (!isMove && TouchControl.IsTouchDown())
            {
                lastMousePosition = TouchControl.GetScreenPoint();
                currentMousePosition = TouchControl.GetScreenPoint();

                RaycastHit _hit;
                Ray _ray = GetComponent<Camera>().ScreenPointToRay(new Vector3(TouchControl.GetScreenPoint().x + Offset.x, TouchControl.GetScreenPoint().y + Offset.y, TouchControl.GetScreenPoint().z));
                // Only a hit on objectToBePainted starts a stroke; a touch elsewhere leaves isMove
                // false, so its release is neither counted nor changes colour unless a later drag
                // reaches the object.
                if (Physics.Raycast(_ray, out _hit) && _hit.transform.gameObject == objectToBePainted)
                {
                    GuidePen.transform.position = SetBrushPoint(true, _hit.point);
                    isMove = true;
                }
            }

            // Counting and the colour change happen once per stroke, so consecutive strokes walk
            // through the palette.
            if (isMove && TouchControl.IsTouchUp())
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

                // colorIndex change to next color
                ChangeColor();
                
                isMove = false;
            }

            if (DetectPaintableTex())
            {
                PaintBrushCol((int)pixelUV_Tex.x, (int)pixelUV_Tex.y, brushTexture);
            }
        }
    }

    /// <summary>
    /// Shifts a point by half the bounds of the renderer on GuidePen's first child's first child.
    /// True raises y and lowers z; false reverses it exactly while the bounds stay the same. With
    /// bounds 0.4 high and 0.2 deep, true moves (0, 0, 0) to (0, 0.2, -0.1).
    /// </summary>
    Vector3 SetBrushPoint(bool isHitToBrush, Vector3 posPen)
    {
        if (isHitToBrush)
        {
            posPen.y += GuidePen.transform.GetChild(0).GetChild(0).GetComponent<Renderer>().bounds.size.y / 2.0f;
            posPen.z -= GuidePen.transform.GetChild(0).GetChild(0).GetComponent<Renderer>().bounds.size.z / 2.0f;
        }
        else
        {
            posPen.y -= GuidePen.transform.GetChild(0).GetChild(0).GetComponent<Renderer>().bounds.size.y / 2.0f;
            posPen.z += GuidePen.transform.GetChild(0).GetChild(0).GetComponent<Renderer>().bounds.size.z / 2.0f;
        }

        return posPen;
    }

    void PaintBrushCol(int x, int y, Texture2D texture)
    {
        if (!areaCheck)
        {
            for (int _y = 0; _y < texture.height; _y++)
            {
                for (int _x = 0; _x < texture.width; _x++)
                {
                    // Each stamp blends with the palette entry current at that moment, so a colour
                    // change takes effect on the next stamp.
                    brushUV_Col[i] = colour[colorIndex] * texture.GetPixel(_x, _y).a * brushOpacity + baseTexture_Tex_Used.GetPixel(x - texture.width / 2 + _x, y - texture.height / 2 + _y) * (1 - texture.GetPixel(_x, _y).a * brushOpacity);

                    i++;

                }

            }

            for (int _y = 0; _y < texture.height; _y++)
            {
                for (int _x = 0; _x < texture.width; _x++)
                {
                    int pixelX = (x - texture.width / 2) + _x;
                    int pixelY = y + _y - texture.height / 2;

                    // Pixels outside the copy are skipped, but j still advances so brushUV_Col
                    // stays aligned with the brush grid.
                    if (pixelX >= 0 && pixelX < baseTexture_Tex_Used.width && pixelY >= 0 && pixelY < baseTexture_Tex_Used.height)
                    {
                        baseTexture_Tex_Used.SetPixel(pixelX, pixelY, brushUV_Col[j]);
                    }
                    j++;
                }
            }
        }

        areaCheck = false;
        baseTexture_Tex_Used.Apply();

        i = 0;
        j = 0;
    }

    /// <summary>
    /// Floods the copy with the current palette colour and uploads once.
    /// </summary>
    void PaintBaseTextureAll()
    {

        for (int _y = 0; _y < baseTexture_Tex_Used.height; _y++)

        {

            for (int _x = 0; _x < baseTexture_Tex_Used.width; _x++)
            {

                baseTexture_Tex_Used.SetPixel(_x, _y, colour[colorIndex]);
            }

        }
        baseTexture_Tex_Used.Apply();

    }

    /// <summary>
    /// Unlike SanPainter_005, the pen jumps to the offset hit point instead of following the drag
    /// delta, and only hits on objectToBePainted paint. A drag hit also sets isMove, so a stroke
    /// that starts off the object and slides onto it still counts on release.
    /// </summary>
    bool DetectPaintableTex()
    {
        if (!TouchControl.IsTouchDrag())
        {
            return false;
        }

        lastMousePosition = currentMousePosition;
        currentMousePosition = TouchControl.GetScreenPoint();

        Ray _ray = GetComponent<Camera>().ScreenPointToRay(new Vector3(TouchControl.GetScreenPoint().x + Offset.x, TouchControl.GetScreenPoint().y + Offset.y, TouchControl.GetScreenPoint().z));
        RaycastHit _hit;

        if (Physics.Raycast(_ray, out _hit) && _hit.transform.gameObject == objectToBePainted)
        {

            Debug.DrawLine(_ray.origin, _hit.point);

            GuidePen.transform.position = SetBrushPoint(true, _hit.point);

            if (isMove == false)
            {
                isMove = true;
            }

            if (baseTexture_Tex_Used == null)
            {

                return false;

            }

            pixelUV_Tex = (_hit.textureCoord);

            pixelUV_Tex.x *= baseTexture_Tex_Used.width;

            pixelUV_Tex.y *= baseTexture_Tex_Used.height;

            return true;

        }

        else

        {

            return false;

        }
    }

    bool DetectGuideStartTex()
    {
        RaycastHit _hit;

        // SetBrushPoint(false) removes the lift added when the pen was placed, so the ray aims at
        // the surface point the pen was positioned from rather than at the raised pen.
        Vector3 screenPos = GetComponent<Camera>().WorldToScreenPoint(SetBrushPoint(false, GuidePen.transform.position));
        screenPos.z = 0;

        Ray _ray = GetComponent<Camera>().ScreenPointToRay(screenPos);

        if (Physics.Raycast(_ray, out _hit))
        {

            Debug.DrawLine(_ray.origin, _hit.point);

            if (baseTexture_Tex_Used == null)
            {

                return false;

            }

            // Only a MeshCollider hit gives a real UV; this ray does not require
            // objectToBePainted, so any collider under the pen can yield coordinates.
            pixelUV_Tex = (_hit.textureCoord);

            pixelUV_Tex.x *= baseTexture_Tex_Used.width;

            pixelUV_Tex.y *= baseTexture_Tex_Used.height;

            return true;

        }

        else

        {

            return false;

        }
    }
}
