/*
 * Paints with a guide pen in three modes chosen in Update. Hint and guide passes stamp wherever a
 * ray through GuidePen's screen position hits, so whatever moves GuidePen draws the stroke. Free
 * mode paints under the point TouchControl reports and drags GuidePen along with the touch. Each
 * mode recounts pixels of the working copy whose alpha exceeds 0.6 into _count, and the public
 * Start and End flags, set from outside, decide which mode runs.
 */
using UnityEngine;

public class SanPainter_005 : MonoBehaviour
{
    public GameObject objectToBePainted;
    public Texture2D baseTexture_Tex;
    /// <summary>
    /// Working copy receiving all strokes; each CreatePaintPanel call replaces it.
    /// </summary>
    public Texture2D baseTexture_Tex_Used;
    Color[] brushUV_Col;
    public Texture2D brushTexture;
    /// <summary>
    /// In guide and hint modes its screen position decides where paint goes; in free mode it is
    /// moved to follow the drag.
    /// </summary>
    public GameObject GuidePen;
    public float brushOpacity;
    Vector2 pixelUV_Tex;
    public Color colour;
    public bool paintable;
    /// <summary>
    /// A Start flag keeps its pass stamping every frame; setting its End flag makes the next Update
    /// count pixels, clear both flags and stop.
    /// </summary>
    public bool GuideStart;
    public bool GuideEnd;
    public bool HintStart;
    public bool HintEnd;

    bool proceed;
    bool areaCheck;

    int i, j;
    public int _count;
    public int draw_count;
    public Vector2 Offset;

    /// <summary>
    /// Screen points from the two latest drag frames; their world-space difference moves GuidePen
    /// in DetectPaintableTex.
    /// </summary>
    private Vector3 lastMousePosition = Vector3.zero;
    private Vector3 currentMousePosition = Vector3.zero;

    void Start()
    {
        paintable = false;
        GuideStart = false;
        GuideEnd = false;
        HintStart = false;
        HintEnd = false;

        CreatePaintPanel();
    }

    public void CreatePaintPanel()
    {
        // Each call makes a fresh copy of baseTexture_Tex, so calling it again clears all strokes
        // and resets _count through BrushInit; the previous copy is destroyed.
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

    void BrushInit()
    {
        brushUV_Col = null;
        brushUV_Col = new Color[brushTexture.width * brushTexture.height];
        _count = 0;
    }

    void Update()
    {
        // Hint outranks guide, and both outrank free painting, so the paintable, proceed and
        // brushTexture checks below apply only to free mode.
        if(HintStart)
        {
            // Each finished pass recounts the painted pixels from zero.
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
            // There is no touch check here: every frame the pen's ray hits something a stamp is
            // made, so a still pen keeps blending into one spot and deepens it.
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

            // Both drag points are set to the touch point, so the first drag frame moves the pen
            // by zero and later frames move it by the previous frame's delta; the pen is also
            // snapped to the hit point.
            if (TouchControl.IsTouchDown())
            {
                lastMousePosition = TouchControl.GetScreenPoint();
                currentMousePosition = TouchControl.GetScreenPoint();

                RaycastHit _hit;
                Ray _ray = GetComponent<Camera>().ScreenPointToRay(new Vector3(TouchControl.GetScreenPoint().x + Offset.x, TouchControl.GetScreenPoint().y + Offset.y, TouchControl.GetScreenPoint().z));
                if (Physics.Raycast(_ray, out _hit))
                {
                    GuidePen.transform.position = _hit.point;
                }
            }

            // Each release recounts the whole texture.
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
            }

            if (DetectPaintableTex())
            {

                PaintBrushCol((int)pixelUV_Tex.x, (int)pixelUV_Tex.y, brushTexture);

            }
        }
    }

    /// <summary>
    /// Stamps the brush centred on (x, y) by blending colour into the pixels under it into
    /// brushUV_Col, then writing them back. The write pass walks the brush in the same row order as
    /// the blend pass, which is what keeps j aligned with i.
    /// </summary>
    void PaintBrushCol(int x, int y, Texture2D texture)
    {
        if (!areaCheck)
        {
            for (int _y = 0; _y < texture.height; _y++)
            {
                for (int _x = 0; _x < texture.width; _x++)
                {
                    brushUV_Col[i] = colour * texture.GetPixel(_x, _y).a * brushOpacity + baseTexture_Tex_Used.GetPixel(x - texture.width / 2 + _x, y - texture.height / 2 + _y) * (1 - texture.GetPixel(_x, _y).a * brushOpacity);

                    i++;

                }

            }

            {
                // Unlike SanPainter, stamps near the edge are clipped: pixels outside the texture
                // are skipped, while j still advances for every brush pixel.
                for (int _y = 0; _y < texture.height; _y++)

                {

                    for (int _x = 0; _x < texture.width; _x++)
                    {
                        // With a 32-pixel brush at x = 5, pixelX runs from -11 to 20, so the first
                        // 11 columns are skipped and j steps past their blended values.
                        int pixelX = (x - texture.width / 2) + _x, pixelY = y + _y - texture.height / 2;
                        if (pixelX >= 0 && pixelX < baseTexture_Tex_Used.width && pixelY >= 0 && pixelY < baseTexture_Tex_Used.height)
                        {
                            baseTexture_Tex_Used.SetPixel(pixelX, pixelY, brushUV_Col[j]);
                        }

                        j++;
                    }

                }
            }

        }

        areaCheck = false;
        baseTexture_Tex_Used.Apply();

        i = 0;
        j = 0;

    }

    /// <summary>
    /// Floods the copy with colour and uploads once; if colour's alpha is above 0.6, the next count
    /// covers every pixel.
    /// </summary>
    void PaintBaseTextureAll()
    {

        for (int _y = 0; _y < baseTexture_Tex_Used.height; _y++)

        {

            for (int _x = 0; _x < baseTexture_Tex_Used.width; _x++)
            {

                baseTexture_Tex_Used.SetPixel(_x, _y, colour);
            }

        }
        baseTexture_Tex_Used.Apply();

    }

    /// <summary>
    /// Moves GuidePen by the world distance between the last two recorded touch points, then shifts
    /// the pair forward. After that, it casts the ray from the current touch point plus Offset and
    /// returns true on any collider hit, leaving the scaled UV in pixelUV_Tex.
    /// </summary>
    bool DetectPaintableTex()
    {
        if (!TouchControl.IsTouchDrag())
        {
            return false;
        }

        // Both points are unprojected at the pen's own screen depth, so a 10-pixel drag moves the
        // pen the world width of 10 pixels at that depth, keeping its distance from the camera.
        GuidePen.transform.position += (GetComponent<Camera>().ScreenToWorldPoint(new Vector3(currentMousePosition.x, currentMousePosition.y, GetComponent<Camera>().WorldToScreenPoint(GuidePen.transform.position).z))
         - GetComponent<Camera>().ScreenToWorldPoint(new Vector3(lastMousePosition.x, lastMousePosition.y, GetComponent<Camera>().WorldToScreenPoint(GuidePen.transform.position).z)));
        lastMousePosition = currentMousePosition;

        currentMousePosition = TouchControl.GetScreenPoint();


        Ray _ray = GetComponent<Camera>().ScreenPointToRay(new Vector3(TouchControl.GetScreenPoint().x + Offset.x, TouchControl.GetScreenPoint().y + Offset.y, TouchControl.GetScreenPoint().z));
        RaycastHit _hit;


        if (Physics.Raycast(_ray, out _hit))
        {

            Debug.DrawLine(_ray.origin, _hit.point);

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

    /// <summary>
    /// The ray runs from the camera through the pen's screen position with no Offset, so guided
    /// strokes land where the pen appears; ScreenPointToRay ignores z.
    /// </summary>
    bool DetectGuideStartTex()
    {
        RaycastHit _hit;

        Vector3 screenPos = GetComponent<Camera>().WorldToScreenPoint(GuidePen.transform.position);
        screenPos.z = 0;

        Ray _ray = GetComponent<Camera>().ScreenPointToRay(screenPos);

        if (Physics.Raycast(_ray, out _hit))
        {

            Debug.DrawLine(_ray.origin, _hit.point);

            if (baseTexture_Tex_Used == null)
            {

                return false;

            }

            // As on the touch path, only a MeshCollider hit yields a real UV here.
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
