/*
 * Paints a colour onto a runtime copy of a panel texture wherever a guide pen object points, and
 * measures how much of the canvas ends up opaque. SetGuideStart or SetHintStart pick the colour,
 * pen and panel, and raise a start flag; when the panel changes they build the canvas through
 * CreatePaintPanel and BrushInit. While a flag is up, each Update projects the pen through the
 * Camera on this same GameObject, raycasts onto the current panel, and blends one brush stamp at
 * the hit pixel. SetGuideEnd or SetHintEnd raise the end flag; the next Update counts pixels with
 * alpha above 0.6 into _count and clears both flags.
 */
using UnityEngine;

public class AutoPainter : MonoBehaviour {
	public GameObject[]		objectToBePainted;
	public Texture2D[]		baseTexture_Tex;				//the image to be painted
	public Texture2D		baseTexture_Tex_Used;				//the image to be painted
	
	/// <summary>
	/// Scratch buffer with one entry per brush pixel, filled row by row so that the blend and write
	/// loops of PaintBrushCol pair each entry with the same canvas position.
	/// </summary>
	private Color[]			brushUV_Col;
	public Texture2D[]		brushTexture;					//Brush image array
	
	public GameObject[]		GuidePen;
	public GameObject		paintingSound;					// for Painting Sound
	public GameObject		hitPanel;
	
	// Painting character complete image
	public bool				isShowCompleteImage = false;
	public GameObject[]		CompleteImages;
	
	// Painting
	public 	int				panelIndex	= -1; 
	public 	float 			brushOpacity;					// opacity of the brush, higher the stronger
	public	Vector3			GuidePen_GapPosition = new Vector3(0,0,0);
	public	Vector3			GuidePen_BasicAngle = new Vector3(0,0,0);
	public	Vector3			GuidePen_DrawAngle = new Vector3(0,0,0);
	public	Vector3			CompleteImages_GapPosition = new Vector3(0,0,-0.4f);
	public 	int				_count_Max	= 14000;
	public 	int				_count; 	
	private Vector2			pixelUV_Tex; 					//brush uv

	public Color[]			colour;							// array of brush colout
	
	// for later check
	public int				colorIndex;
	
    // for later check
    public int				penIndex;
	public  bool			paintable;	
	// For Guide, Show The Way
	public bool				GuideStart	= false;		// guide image
    public bool				GuideEnd	= false;
	
	// For Hint, Fixed
	public  bool			HintStart 	= false;
    public  bool			HintEnd 	= false;	
	
	private bool			proceed = false;				// true = working
	private bool			areaCheck = false;				// is process completed?
	private bool			isMove = false;
    /// <summary>
    /// Cursors into brushUV_Col for the blend and write passes of PaintBrushCol; both return to 0
    /// when a stamp is done.
    /// </summary>
    private int				i = 0;
    private int				j = 0;
    public Vector2			Offset; 
	   
	void Start ()
	{		
		paintable = false;// 칠하기 막아놓고
		
		GuideStart = false;
		GuideEnd = false;
		
		HintStart = false;
		HintEnd = false;
		isMove = false;
    }

	public void CreatePaintPanel(int panel)
	{
		// Make Texture
		// Rebuilding the same panel destroys its old copy; another panel keeps showing its own.
		if (panel == panelIndex)
			Destroy(baseTexture_Tex_Used);
		panelIndex = panel;
		baseTexture_Tex_Used = null;
		// The canvas is a clone, so SetPixel calls paint the copy and leave the source texture in
		// baseTexture_Tex as it was.
		baseTexture_Tex_Used = Instantiate(baseTexture_Tex[panelIndex], Vector3.zero, Quaternion.identity);
        // Initialize Brush Texture
        BrushInit();


		// Flag
        if (baseTexture_Tex_Used != null)
        {
            // Assigning through sharedMaterial changes the shared material itself, so every
            // renderer using that material shows the canvas.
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
	/// Uses penIndex, so it acts on whichever pen the last SetGuideStart or SetHintStart selected.
	/// </summary>
	public void AcitveGuidePen(bool isDrawing, bool isActive)
	{
		if (true == isDrawing)
		{
			GuidePen[penIndex].transform.eulerAngles = GuidePen_DrawAngle;
		}
		else
			GuidePen[penIndex].transform.eulerAngles = GuidePen_BasicAngle;
		
		GuidePen[penIndex].SetActive(isActive);
	}

	public void SetGuideStart(int pen, int panel, int color)
	{
		ChangeColor(color);
		
		penIndex = pen; //Kit : Pencil
		
		// The canvas is only rebuilt when the panel changes; restarting on the same panel keeps
		// the pixels already painted.
		if (panelIndex != panel)
		{
			CreatePaintPanel(panel);
		}	

		// Set the Complete Image
		if (isShowCompleteImage && CompleteImages != null)// 폭죽 터지는거 
		{
			for (int cnt = 0; cnt < CompleteImages.Length; cnt++)
			{
				// Only the complete image whose index equals the pen index stays visible.
				if (cnt == pen)
				{
					CompleteImages[cnt].SetActive(true);
				}
				else
				{
					CompleteImages[cnt].SetActive(false);
				}
			}
		}
		
		// Guide
		brushOpacity = 0.9f;
		
		GuideStart = true;
		GuideEnd = false;
		ActivePaintingSound(true);	
	}	

	public void SetGuideEnd(bool isActviePanel)
	{
		GuideEnd = true;
		ActivePaintingSound(false);
		
		// Set the Complete Image
		if (isShowCompleteImage)
		{
			// The offset is added on every call, so ending twice moves the image twice; with the
			// default it moves 0.4 further along negative z each time.
			CompleteImages[penIndex].transform.position += CompleteImages_GapPosition;
		}	
		
		objectToBePainted[panelIndex].SetActive(isActviePanel);
	}	

	public void SetHintStart(int pen, int panel, int color)
	{
		ChangeColor(color);
		
		penIndex = pen; //Kit : Pencil
		
		if (panelIndex != panel)
		{
			CreatePaintPanel(panel);
		}	
		
        // Hint
		brushOpacity = 0.9f;
		
       	HintStart = true;
        HintEnd = false;
		ActivePaintingSound(true);	
	}	

	public void SetHintEnd(bool isActviePanel)
	{
        HintEnd = true;
		ActivePaintingSound(false);
		
		objectToBePainted[panelIndex].SetActive(isActviePanel);
	}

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
	
	public void ChangeColor(int color)
	{
		// An out-of-range index falls back to 0: with three colours, color 5 selects colour[0].
		if (color<colour.Length)
		{
			colorIndex = color;	
		}
		else
		{
			Debug.Log("ChangeColor :: No Color....................");
			colorIndex = 0;
		}	
	}

    // Initialize Brush texture
    private void BrushInit()
    {
		/* Initialize */
		brushUV_Col = null;
		
		// Sized to the current panel's brush, which is the same texture Update passes to
		// PaintBrushCol, so a full stamp fits the buffer.
		brushUV_Col	= new Color[(brushTexture[panelIndex].width * brushTexture[panelIndex].height)];
		
		_count = 0;
		
		// Reads the canvas size, so BrushInit has to run after CreatePaintPanel assigns
		// baseTexture_Tex_Used.
		Debug.Log("BrushInit :: brushTexture width=" + brushTexture[panelIndex].width + " height=" + brushTexture[panelIndex].height + " baseTexture_Tex_Used Width=" + baseTexture_Tex_Used.width + " Height=" + baseTexture_Tex_Used.height);
    }
	
	void Update()
	{		
		// The hint branch returns before the guide branch, so a guide session does nothing while
		// HintStart is set.
		if (HintStart)
		{
			if (HintEnd)
			{
				_count = 0;
				// Coverage pass over the whole canvas in a single frame: a 256 by 256 canvas costs
				// 65,536 GetPixel calls.
				for (int y = 0; y < baseTexture_Tex_Used.height; y++)
				{
					for (int x = 0; x < baseTexture_Tex_Used.width; x++)
					{
						if (baseTexture_Tex_Used.GetPixel(x, y).a > 0.6f)// For alpha application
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
             		// pixelUV_Tex was just set to the hit pixel by DetectGuideStartTex; the casts
             		// truncate, so 120.7 stamps at column 120.
             		PaintBrushCol((int)pixelUV_Tex.x, (int)pixelUV_Tex.y, brushTexture[panelIndex]);
            	}
			return;
		}	
		
		
	    if (GuideStart)
		{	
			if (GuideEnd)
			{
				// Same coverage count as the hint branch, run once when the guide ends.
				_count = 0;
				for (int y = 0; y < baseTexture_Tex_Used.height; y++)
				{
					for (int x = 0; x < baseTexture_Tex_Used.width; x++)
					{
						if (baseTexture_Tex_Used.GetPixel(x, y).a > 0.6f)// For alpha application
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
    } 
	
	/// <summary>
	/// Shifts a pen position by GuidePen_GapPosition, adding it when the flag is true and
	/// subtracting it otherwise.
	/// </summary>
	private Vector3 SetBrushPoint(bool isHitToBrush, Vector3 posPen)
	{
		if (isHitToBrush)
		{
			posPen += GuidePen_GapPosition;
		}
		else
			posPen -= GuidePen_GapPosition;	
		
		return posPen;
	}
	
	// Painting
	private void PaintBrushCol(int x, int y, Texture2D texture)
	{
		if (areaCheck == false)
        {
            // TEXTURE - Brush
            for (int height = 0; height < texture.height; height++)
            {
                for (int width = 0; width < texture.width; width++)
                {
					// Alpha blend weighted by brush alpha times opacity: with alpha 0.5 and
					// opacity 0.9 the weight is 0.45, giving 0.45 of the colour plus 0.55 of the
					// current canvas pixel.
					brushUV_Col[i] = colour[colorIndex] * texture.GetPixel(width, height).a * brushOpacity + baseTexture_Tex_Used.GetPixel(x - texture.width / 2 + width, y - texture.height / 2 + height) * (1.0f - texture.GetPixel(width, height).a * brushOpacity);

                    i++;
                }
            }

            // TEXTURE - Used  
            int setx, sety;
            // j advances for every brush pixel, as i did, so each buffer entry pairs with its own
            // canvas position; pixels outside the canvas are skipped.
            for (int height = 0; height < texture.height; height++)
            {
                for (int width = 0; width < texture.width; width++)
                {
                    // The stamp is centred on (x, y) by integer halving: a 32-pixel brush at x =
                    // 100 covers columns 84 to 115.
                    setx = x - texture.width / 2 + width;
                    sety = y + height - texture.height / 2;
                    if (setx >= 0 && setx < baseTexture_Tex_Used.width && sety >= 0 && sety < baseTexture_Tex_Used.height)
                    {
                        baseTexture_Tex_Used.SetPixel(setx, sety, brushUV_Col[j]);
                    }
                    j++;
                }
            }			
        }

		// TEXTURE - Used
        baseTexture_Tex_Used.Apply(); 
        areaCheck = false;
        // Resetting the cursors lets the next stamp start at the first buffer entry.
        i = 0;
        j = 0;		
	}

	
	private bool DetectGuideStartTex()
	{
		RaycastHit hitInfo;	
		// The pen position minus its gap offset is projected to screen; z is zeroed so the ray
		// starts at the near plane.
		Vector3 posPenScreen = GetComponent<Camera>().WorldToScreenPoint(SetBrushPoint(false, GuidePen[penIndex].transform.position)); 
        posPenScreen.z = 0.0f;
		
		Ray ray = GetComponent<Camera>().ScreenPointToRay(posPenScreen);
		
		
		if (Physics.Raycast(ray, out hitInfo, 
			Mathf.Infinity))
		{
			// Hits on any other collider are ignored, so only the current panel can be painted.
			if (hitInfo.transform.gameObject == objectToBePainted[panelIndex])
			{
				hitPanel = hitInfo.collider.gameObject;
				Debug.DrawLine(ray.origin, hitInfo.point);
				
				if (baseTexture_Tex_Used == null)
					return false;
				
				// textureCoord carries a meaningful UV only when the panel uses a MeshCollider;
				// scaling turns it into pixels, so UV (0.5, 0.25) on a 512 by 512 canvas gives
				// (256, 128).
				pixelUV_Tex = hitInfo.textureCoord;
	        	pixelUV_Tex.x *= baseTexture_Tex_Used.width;
	        	pixelUV_Tex.y *= baseTexture_Tex_Used.height;
	        	return true;	
			}
		}		
		
		return false; // penetrating the baseTexture_Tex_Used (black screen), execute false
	}	
}
