using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Paints onto a runtime copy of one panel's texture, following either the player's drag or a guide
/// pen that is moved elsewhere. When a stroke, guide or hint ends, it counts the opaque pixels as a
/// coverage measure.
/// </summary>
public class SanPainter_035 : MonoBehaviour
{
    public GameObject[] objectToBePainted; //Surface that gets painted on

    public Texture2D[] baseTexture_Tex; //Empty base texture
    public Texture2D baseTexture_Tex_Used; //Empty base texture
    /// <summary>
    /// Scratch buffer holding one blended brush stamp. Its size is always brush width times brush
    /// height of the current panel's brush.
    /// </summary>
    Color[] brushUV_Col; //Base Texture Array

    public Texture2D[] brushTexture; //Give Your Brush A Texture
    public GameObject[] GuidePen;
    public GameObject paintingSound;
    public GameObject hitPanel;
    public float brushOpacity; //How Strong Is Your Brush

    Vector2 pixelUV_Tex; //The Pixel UV On The Texture

    public Color[] colour;

    public int colorIndex;
    public int panelIndex;
    public bool paintable; //Can you paint on the texture?

    public bool GuideStart;
    public bool GuideEnd;
    public bool HintStart;
    public bool HintEnd;
    
    bool proceed;

    bool areaCheck = false;
    bool isMove = false;

    /// <summary>
    /// Added to every ray hit before the guide pen is placed there. DetectGuideStartTex takes it
    /// off the pen position, so the pen sits at that offset from the painted point.
    /// </summary>
    public Vector3 GuidePen_GapPosition = new Vector3(0, 0, 0);
    public Vector3 GuidePen_BasicAngle = new Vector3(0, 0, 0);
    public Vector3 GuidePen_DrawAngle = new Vector3(0, 0, 0);

    /// <summary>
    /// Shared write cursors for brushUV_Col. PaintBrushCol resets both to 0 before it returns, so
    /// each stamp starts at index 0.
    /// </summary>
    int i = 0;
    int j = 0;
    /// <summary>
    /// Number of pixels with alpha above 0.6 on the working texture. It is recomputed at the end of
    /// each stroke, guide or hint and reset to 0 by BrushInit.
    /// </summary>
    public int _count;
    public int _count_Max = 14000;

    Vector3 lastMousePosition = Vector3.zero;
    Vector3 currentMousePosition = Vector3.zero;
    /// <summary>
    /// Screen-pixel shift added to the touch point before casting, so the painted spot can sit away
    /// from the finger.
    /// </summary>
    public Vector2 Offset;

    void Start()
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
            Destroy(baseTexture_Tex_Used);
        panelIndex = panel;
        baseTexture_Tex_Used = null;

        // The asset is copied so painting never writes into the shared source texture. Every
        // renderer that uses the same material shows this copy.
        baseTexture_Tex_Used = Instantiate(baseTexture_Tex[panelIndex], Vector3.zero, Quaternion.identity);


        // Sizes the stamp buffer for this panel's brush. It has to run before any PaintBrushCol
        // call on the new panel.
        BrushInit();

        if (baseTexture_Tex_Used != null)
        {
            // sharedMaterial is changed rather than material, so no per-renderer material copy is
            // made.
            objectToBePainted[panelIndex].GetComponent<Renderer>().sharedMaterial.mainTexture = baseTexture_Tex_Used;
            proceed = true;
        }

        else
        {
            print("The Object That You Wanted To Paint On Does Not Have A Main Texture Applied. Please Add One.");
            proceed = false;
            return;
        }


    }


    /// <summary>
    /// Always acts on the pen for the current colorIndex, so the colour must be chosen before this
    /// call.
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

    public void SetPainterStart(int color)
    {
        // Colour 1 rebuilds the working texture from panel 1. Any earlier painting on the previous
        // copy is no longer shown.
        if (color == 1)
        {
            CreatePaintPanel(color);
        }

        AcitveGuidePen(true, true);
        brushOpacity = 0.9f;
        paintable = true; //게임전체에서 그릴 수 있는지 선언합니다. true일때 그림.
    }
    public void SetPainterEnd()
    {
        AcitveGuidePen(false, false);
        paintable = false; //게임전체에서 그릴 수 있는지 선언합니다. true일때 그림.

        ActivePaintingSound(false);
    }

    //provides a pattern that can be working out painting work
    public void SetGuideStart()
    {
        // Colour 0 is set before the pen is activated, so the guide always uses pen 0.
        ChangeColor(0);
        AcitveGuidePen(true, true);
        brushOpacity = 0.9f;
        GuideStart = true;
        GuideEnd = false;
        ActivePaintingSound(true);
    }
    public void SetGuideEnd(bool isActivePen, bool isActviePanel)
    {
        AcitveGuidePen(false, isActivePen);
        GuideEnd = true;
        ActivePaintingSound(false);
        // The panel can be hidden here. Update still finishes the coverage count on the next
        // frame, because it reads the texture, not the object.
        objectToBePainted[panelIndex].SetActive(isActviePanel);
    }
    public void SetHintStart()
    {
        AcitveGuidePen(true, true);
        brushOpacity = 0.9f;
        HintStart = true;
        HintEnd = false;
        ActivePaintingSound(true);
    }
    public void SetHintEnd(bool isActivePen)
    {
        AcitveGuidePen(false, isActivePen);
        HintEnd = true;
        ActivePaintingSound(false);
    }
    //============================

    public void ActivePaintingSound(bool isActive)
    {
        // activeSelf is checked so the sound object is only toggled on a real change and is not
        // restarted while it is already playing.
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


    public void ChangeColor(int color)
    {
        // Any value at or above colour.Length falls back to colour 0 instead of leaving colorIndex
        // unchanged.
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

    void BrushInit()
    {


        brushUV_Col = null;

        brushUV_Col = new Color[brushTexture[panelIndex].width * brushTexture[panelIndex].height];

        _count = 0;

        Debug.Log("BrushInit :: brushTexture width=" + brushTexture[panelIndex].width + " height=" + brushTexture[panelIndex].height + " baseTexture_Tex_Used Width=" + baseTexture_Tex_Used.width + " Height=" + baseTexture_Tex_Used.height);
    }


    void Update()
    {
        // Hint takes priority over guide and free painting. The return at the end keeps the other
        // modes out of the same frame.
        if (HintStart)
        {
            // Runs once, in the first frame after SetHintEnd. A 512x512 texture costs 262,144
            // GetPixel calls in that one frame.
            if (HintEnd)
            {
                _count = 0;
                for (int y = 0; y < baseTexture_Tex_Used.height; y++)
                {
                    for (int x = 0; x < baseTexture_Tex_Used.width; x++)
                    {
                        if (baseTexture_Tex_Used.GetPixel(x, y).a > 0.6f)
                        {
                            _count += 1;

                        }
                    }
                }

                HintStart = false;
                HintEnd = false;
                return;
            }

            //Send Out The Raycast
            if (DetectGuideStartTex() == true)
            {
                //Paint The Texture
                PaintBrushCol((int)pixelUV_Tex.x, (int)pixelUV_Tex.y, brushTexture[panelIndex]);
            }

            return;
        }

        if (GuideStart)
        {
            // Same one-frame coverage count as the hint branch, triggered by SetGuideEnd.
            if (GuideEnd)
            {
                _count = 0;
                for (int y = 0; y < baseTexture_Tex_Used.height; y++)
                {
                    for (int x = 0; x < baseTexture_Tex_Used.width; x++)
                    {
                        if (baseTexture_Tex_Used.GetPixel(x, y).a > 0.6f)
                        {
                            _count += 1;

                        }
                    }
                }

                GuideStart = false;
                GuideEnd = false;
                return;
            }

            //Send Out The Raycast
            if (DetectGuideStartTex() == true)
            {
                //Paint The Texture
                PaintBrushCol((int)pixelUV_Tex.x, (int)pixelUV_Tex.y, brushTexture[panelIndex]);
            }
        }

        else
        {
            //If the object can be painted on, Continue

            if (paintable == false)
                return;

            //Is the Objects Texture null?

            if (proceed == false)
                return;

            //If there isn't a Brush Texture For Painting, Return
            if (brushTexture[panelIndex] == null)
                return;

            // A stroke starts only on touch-down over the current panel. isMove then stays true
            // until touch-up.
            if (isMove == false)
            {
                if (TouchControl.IsTouchDown())
                {
                    lastMousePosition = TouchControl.GetScreenPoint();
                    currentMousePosition = TouchControl.GetScreenPoint();

                    //Detect 3D 캐릭터 Click And move to paint point

                    //Create a Ray from the mouse.
                    RaycastHit hit;
                    // The finger point is shifted by Offset in screen pixels before the ray is
                    // cast.
                    Ray ray = GetComponent<Camera>().ScreenPointToRay(new Vector3(TouchControl.GetScreenPoint().x + Offset.x, TouchControl.GetScreenPoint().y + Offset.y, TouchControl.GetScreenPoint().z));
                    if (Physics.Raycast(ray, out hit, Mathf.Infinity)) //this is mouse to 3d random object
                    {
                        //if the raycast has hit our one of our Paintable Object to Be Painted On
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
                // At the end of a stroke, opaque pixels are counted. The 0.6 cutoff means a pixel
                // painted once at opacity 0.9 over a transparent base (alpha 0.9) is counted.
                if (TouchControl.IsTouchUp())
                {
                    _count = 0;
                    for (int y = 0; y < baseTexture_Tex_Used.height; y++)
                    {
                        for (int x = 0; x < baseTexture_Tex_Used.width; x++)
                        {
                            if (baseTexture_Tex_Used.GetPixel(x, y).a > 0.6f)
                            {
                                _count += 1;

                            }
                        }
                    }

                    ActivePaintingSound(false);
                    isMove = false;
                }
            }


            //Send Out The Raycast

            if (DetectPaintableTex() == true)
            {
                //Paint The Texture
                PaintBrushCol((int)pixelUV_Tex.x, (int)pixelUV_Tex.y, brushTexture[panelIndex]);

            }
        }
    }
    /// <summary>
    /// A hit plus the offset places the pen; the pen minus it is the point it paints.
    /// </summary>
    Vector3 SetBrushPoint(bool isHitToBrush, Vector3 posPen)
    {
        if (isHitToBrush)
        {
            posPen += GuidePen_GapPosition;
        }
        else
        {
            posPen -= GuidePen_GapPosition;
        }

        return posPen;
    }

    /// <summary>
    /// Stamps the brush centred on pixel (x, y). A brush w wide starts at x - w/2; for w = 32 and x
    /// = 100 that is columns 84 to 115.
    /// </summary>
    void PaintBrushCol(int x, int y, Texture2D texture)
    {

        if (areaCheck == false)
        {
            //Draw The Part Of The Texture To The BrushUV. This Is The 'Brush'.
            for (int row = 0; row < texture.height; row++)
            {
                for (int column = 0; column < texture.width; column++)
                {
                    // 色 = 아이템의 색 * 파렛트 텍스츠의 상지점에 그려지게 되는 픽셀의 알파값  * 드래그에 의한 알파값  + 아이템의 픽셀 * (1.0f - 파렛트 텍스츠의 상지점에 그려지게 되는 픽셀의 알파값  * 드래그에 의한 알파값 )

                    brushUV_Col[i] = colour[colorIndex] * texture.GetPixel(column, row).a * brushOpacity + baseTexture_Tex_Used.GetPixel(x - texture.width / 2 + column, y - texture.height / 2 + row) * (1.0f - (texture.GetPixel(column, row).a * brushOpacity)); //Send out the part of the brush texture, the texture to be painted and the brush colour
                    i++;

                }

            }
            //Send out the part of the brush texture, and paint in to the UV Map
            int pixelX;
            int pixelY;
            //Go through The UV Texture and apply the set colour.
            //Instead of having to set the pixels around the brush created,
            //this is way quicker. This is because the color data is already
            //created, we just need to set it.
            for (int row = 0; row < texture.height; row++)
            {
                for (int column = 0; column < texture.width; column++)
                {
                    pixelX = x - texture.width / 2 + column;
                    pixelY = y + row - texture.height / 2;

                    // Pixels outside the texture are skipped, so a stamp near an edge is clipped
                    // rather than wrapped; j still advances for every brush pixel.
                    if (pixelX >= 0 && pixelX < baseTexture_Tex_Used.width)
                    {
                        if (pixelY >= 0 && pixelY < baseTexture_Tex_Used.height)
                        {
                            baseTexture_Tex_Used.SetPixel(pixelX, pixelY, brushUV_Col[j]); //Set the pixel to the new texture
                        }
                    }
                    j++;

                }
            }
        }
        //Apply.
        baseTexture_Tex_Used.Apply();
        areaCheck = false;
        i = 0;
        j = 0;

    }

    //Color Base Texture All
    void PaintBaseTextureAll()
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

    //공통함수_스마트폰 (터치/드레그)를 체크 
    bool DetectPaintableTex()
    {
        // Only drag frames paint. A plain touch-down only positions the pen in Update.
        if (TouchControl.IsTouchDrag() == false)
        {
            return false;
        }

        lastMousePosition = currentMousePosition;
        currentMousePosition = TouchControl.GetScreenPoint();

        //Send Out The Raycast
        RaycastHit hit;
        Ray ray = GetComponent<Camera>().ScreenPointToRay(new Vector3(TouchControl.GetScreenPoint().x + Offset.x, TouchControl.GetScreenPoint().y + Offset.y, TouchControl.GetScreenPoint().z));


        if (Physics.Raycast(ray, out hit, Mathf.Infinity))
        {
            if (hit.transform.gameObject == objectToBePainted[panelIndex])
            {
                ActivePaintingSound(true);

                Debug.DrawLine(ray.origin, hit.point);

                GuidePen[colorIndex].transform.position = SetBrushPoint(true, hit.point);

                if (isMove == false)
                {
                    isMove = true;
                }


                //Is the Objects Texture null?

                if (baseTexture_Tex_Used == null)
                    return false;
                //If it is, return.

                //Grab the Pixel UV co-ordinates from the raycast.
                pixelUV_Tex = hit.textureCoord;

                //Set They pixelUV to be a whole number.
                //We times the UV by the texture width
                //(lets say the UV was at 0.75, if our texture was 512 x 512
                // that would then make the UV in pixels 384 x 384)
                pixelUV_Tex.x *= baseTexture_Tex_Used.width;
                // UV is scaled to pixels; UV 0.25 on a 1024-wide texture gives x = 256. Update
                // truncates the result to an int.
                pixelUV_Tex.y *= baseTexture_Tex_Used.height;

                return true;
            }

        }

        return false;

    }
    bool DetectGuideStartTex()
    {
        //Send Out The Raycast
        RaycastHit hit;

        // Casts through the guide pen's own screen position, so the pen's movement drives the
        // painting in guide and hint modes.
        Vector3 pos = GetComponent<Camera>().WorldToScreenPoint(SetBrushPoint(false, GuidePen[colorIndex].transform.position));
        pos.z = 0;
        Ray ray = GetComponent<Camera>().ScreenPointToRay(pos);

        if (Physics.Raycast(ray, out hit, Mathf.Infinity))
        {
            if (hit.transform.gameObject == objectToBePainted[panelIndex])
            {
                // Records the collider that the guide ray last struck on the current panel.
                hitPanel = hit.collider.gameObject;

                Debug.DrawLine(ray.origin, hit.point);



                //Is the Objects Texture null?
                if (baseTexture_Tex_Used == null)
                    return false;
                //If it is, return.

                //Grab the Pixel UV co-ordinates from the raycast.
                pixelUV_Tex = hit.textureCoord;

                //Set They pixelUV to be a whole number.
                //We times the UV by the texture width
                //(lets say the UV was at 0.75, if our texture was 512 x 512
                // that would then make the UV in pixels 384 x 384)
                pixelUV_Tex.x *= baseTexture_Tex_Used.width;
                pixelUV_Tex.y *= baseTexture_Tex_Used.height;

                return true;
            }

        }

        return false;

    }

}
