/*
 * Stamps a brush texture into a working copy of a base texture wherever a ray through a guide pen,
 * cast from this object's camera, hits a collider. CreatePaintPanel must run first: it clones the
 * base texture, sizes the brush buffer and shows the clone on the target's shared material. While
 * GuideStart is set, each Update stamps at the pen's current spot when the ray hits something.
 * Once GuideEnd is also set, one frame counts the clone's pixels with alpha above 0.6 into _count
 * and clears both flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class SanPainter_009 : MonoBehaviour {

    public GameObject objectToBePainted;

    public Texture2D baseTexture_Tex;

    public Texture2D baseTexture_Tex_Used;

    /// <summary>
    /// One blended colour per brush pixel, row by row; BrushInit sizes it to brush width times
    /// height, e.g. 1024 entries for a 32 by 32 brush.
    /// </summary>
    private Color[] brushUV_Col;

    public Texture2D brushTexture;

    public GameObject GuidePen;

    public float brushOpacity;

    private Vector2 pixelUV_Tex;

    public Color colour;

    public bool paintable;

    public bool GuideStart;

    public bool GuideEnd;

    public bool HintStart;

    public bool HintEnd;

    private bool proceed;

    private bool areaCheck;

    /// <summary>
    /// Write cursor into brushUV_Col for the blend pass; j is the matching read cursor for the
    /// write-back pass, and PaintBrushCol returns both to 0.
    /// </summary>
    private int i;

    private int j;

    public int _count;

    public int draw_count;

    public Vector2 Offset;

	private void Start () 
	{ 
        paintable = false;
        GuideStart = false;
        GuideEnd = false;

        HintStart = false;
        HintEnd = false;
    }

    public void CreatePaintPanel()
    {
       

        Destroy(baseTexture_Tex_Used);
        baseTexture_Tex_Used = null;
        // Painting writes only to this clone, so the asset in baseTexture_Tex keeps its pixels;
        // destroying the old clone first stops repeated calls from keeping earlier copies alive.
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


   


    private void BrushInit()
    {
        brushUV_Col = null;
        brushUV_Col = new Color[brushTexture.width * brushTexture.height];

        _count = 0;
    }

    private void Update()
    {
        if (GuideStart)
        {
            if (GuideEnd)
            {

                // Scans every pixel of the clone in one frame, e.g. 262,144 reads for a 512 by 512
                // texture; the return below skips stamping on this frame.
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


    }

   

    private void PaintBrushCol(int x, int y, Texture2D texture)
    {
        if (!areaCheck)
        {

            for (int row = 0; row < texture.height; row++)
            {
                for (int column = 0; column < texture.width; column++)
                {
                    // Brush colour times brush alpha times opacity plus the old pixel times the
                    // remainder: with alpha 1 and opacity 0.9 the result is 90% brush colour, 10%
                    // old colour. Subtracting half the brush size centres the stamp, so a 32-wide
                    // brush at x 100 covers x 84 to 115.
                    brushUV_Col[i] = colour * texture.GetPixel(column, row).a * brushOpacity + baseTexture_Tex_Used.GetPixel(x - texture.width / 2 + column, y - texture.height / 2 + row) * (1.0f - texture.GetPixel(column, row).a * brushOpacity);
                    i++;
                }
            }
            for (int row = 0; row < texture.height; row++)
            {
                for (int column = 0; column < texture.width; column++)
                {

                    // Pixels outside the picture are skipped; j still advances for every brush pixel.
                    int pixelX = x - texture.width / 2 + column, pixelY = y + row - texture.height / 2;
                    if (pixelX >= 0 && pixelX < baseTexture_Tex_Used.width && pixelY >= 0 && pixelY < baseTexture_Tex_Used.height)
                    {
                        baseTexture_Tex_Used.SetPixel(pixelX, pixelY, brushUV_Col[j]);
                    }
                    j++;
                }
            }
        }

        // Apply uploads the SetPixel changes so the renderer shows them.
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
                baseTexture_Tex_Used.SetPixel(x, y, colour);
            }
        }
        baseTexture_Tex_Used.Apply();
    }

   

    private bool DetectGuideStartTex()
    {
        RaycastHit hit;

        Vector3 posPen = GetComponent<Camera>().WorldToScreenPoint(GuidePen.transform.position);
        posPen.z = 0;

        Ray ray = GetComponent<Camera>().ScreenPointToRay(posPen);


        if (Physics.Raycast(ray, out hit, Mathf.Infinity))
        {
            Debug.DrawLine(ray.origin, hit.point);

            if (baseTexture_Tex_Used == null)
            {
                return false;
            }

            // textureCoord is the hit's UV in 0 to 1, valid for mesh colliders; scaling by the
            // clone's size gives pixels, e.g. u 0.25 on a 512-wide texture gives x 128, which
            // Update truncates to an int.
            pixelUV_Tex = hit.textureCoord;
            pixelUV_Tex.x *= baseTexture_Tex_Used.width;
            pixelUV_Tex.y *= baseTexture_Tex_Used.height;

            return true;
        }


        return false;
    }
}
