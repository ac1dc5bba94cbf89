/*
 * Paints on a mesh with the mouse. While the left button is held, a ray from this object's camera
 * through the mouse position plus Offset hits a collider. Its texture coordinate is scaled to
 * pixels, and a brush stamp centred there is blended into a copy of baseTexture_Tex. Start puts
 * that copy on objectToBePainted's shared material, and proceed records whether a texture was
 * there, gating all painting and counting.
 */
using UnityEngine;

public class SanPainter : MonoBehaviour
{
    public GameObject objectToBePainted;
    public Texture2D baseTexture_Tex;
    /// <summary>
    /// Blended brush colours, one per brush pixel in row order; sized in BrushInit, so brushTexture
    /// must be assigned before Start.
    /// </summary>
    Color[] brushUV_Col;
    public Texture2D brushTexture;
    public float brushOpacity;
    Vector2 pixelUV_Tex;
    public Color colour;
    public bool paintable;
    bool proceed;
    bool areaCheck;

    int i, j;
    public int _count;
    public int draw_count;
    public Vector2 Offset;

 
    void Start()
    {
        if (baseTexture_Tex != null)
        {
            // Strokes go to this instance, so the texture asset itself is left as it was.
            baseTexture_Tex = Instantiate(baseTexture_Tex, Vector3.zero, Quaternion.identity);
        }
        BrushInit();

        if (baseTexture_Tex != null)
        {
            objectToBePainted.GetComponent<Renderer>().sharedMaterial.mainTexture = baseTexture_Tex;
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
    }
 
    void Update() {
        // Counting runs on release even when paintable is false (not without a texture), and scans
        // every pixel, so a 512x512 texture costs 262144 GetPixel calls in one frame.
        if (Input.GetMouseButtonUp(0) && proceed)
        {
            _count = 0;

            Debug.Log("count = > " + _count);
            for (int y = 0; y < baseTexture_Tex.height; y++)
            {
                for (int x = 0; x < baseTexture_Tex.width; x++)
                {
                    if (baseTexture_Tex.GetPixel(x, y).a > 0.5f)
                    {
                        _count++;
                    }
                }
            }
            Debug.Log("Cal count = > " + _count);
        }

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

        // DetectPaintableTex fills pixelUV_Tex as a side effect; the casts truncate, so UV (0.5,
        // 0.25) on a 256x256 texture stamps at (128, 64).
        if (DetectPaintableTex())
        {

            PaintBrushCol((int)pixelUV_Tex.x, (int)pixelUV_Tex.y, brushTexture);

        }

    }

    /// <summary>
    /// Two passes: each brush pixel is first blended as colour times brush alpha times brushOpacity
    /// plus the base pixel times one minus that weight, then copied back. Alpha blends the same
    /// way: with opacity 0.8 and brush alpha 0.5 the weight is 0.4, so an opaque colour over a
    /// transparent pixel gives alpha 0.4, under the 0.5 count threshold, and a second stamp there
    /// gives 0.4 + 0.6 * 0.4 = 0.64.
    /// </summary>
    void PaintBrushCol(int x, int y, Texture2D texture)
    {
        if (!areaCheck)
        {

            for (int _y = 0; _y < texture.height; _y++)

            {

                for (int _x = 0; _x < texture.width; _x++)

                {
                    brushUV_Col[i] = colour * texture.GetPixel(_x, _y).a * brushOpacity + baseTexture_Tex.GetPixel(x - texture.width / 2 + _x, y - texture.height / 2 + _y) * (1 - texture.GetPixel(_x, _y).a * brushOpacity);

                    i++;

                }

            }

            // Writes only when the whole brush fits strictly inside: with a 32-pixel brush on 512
            // pixels, x must be 17 to 495, otherwise nothing is written.
            if (x > texture.width / 2 && x < baseTexture_Tex.width - texture.width / 2 && y > texture.height / 2 && y < baseTexture_Tex.height - texture.height / 2)

            {
                for (int _y = 0; _y < texture.height; _y++)

                {

                    for (int _x = 0; _x < texture.width; _x++)
                    {
                        baseTexture_Tex.SetPixel((x - texture.width / 2) + _x, y + _y - texture.height / 2, brushUV_Col[j]);

                        j++;
                    }

                }
            }

        }

        areaCheck = false;
        // Apply uploads the SetPixel changes to the GPU and runs even when no pixel was written.
        baseTexture_Tex.Apply();

        i = 0;
        j = 0;

    }

    void PaintBaseTextureAll()
    {

        for (int _y = 0; _y < baseTexture_Tex.height; _y++)

        {

            for (int _x = 0; _x < baseTexture_Tex.width; _x++)
            {

                baseTexture_Tex.SetPixel(_x, _y, colour);
            }

        }
        baseTexture_Tex.Apply();

    }
 
    bool DetectPaintableTex()
    {
        if (!Input.GetMouseButton(0))
        {

            return false;

        }

        // Offset shifts the sampled screen point, so paint lands Offset pixels away from the
        // cursor; GetComponent<Camera> needs this script on a camera.
        Ray _ray = GetComponent<Camera>().ScreenPointToRay(new Vector3(Input.mousePosition.x + Offset.x, Input.mousePosition.y + Offset.y, Input.mousePosition.z));

        RaycastHit _hit;
 
        if (Physics.Raycast(_ray, out _hit))
        {

            Debug.DrawLine(_ray.origin, _hit.point);

            if (baseTexture_Tex == null)
            {

                return false;

            }

            // Unity returns a real textureCoord only for MeshCollider hits; other colliders give
            // zero, which stamps at the corner.
            pixelUV_Tex = (_hit.textureCoord);

            pixelUV_Tex.x *= baseTexture_Tex.width;

            pixelUV_Tex.y *= baseTexture_Tex.height;

            return true;

        }

        else

        {

            return false;

        }

    }

}
