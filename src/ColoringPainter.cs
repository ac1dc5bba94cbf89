/*
 * Paints a brush texture onto a runtime copy of a base texture that is shown on one of several
 * panel objects, using touch raycasts from the camera this component sits on. CreatePaintPanel
 * copies the texture onto the panel's material, and BrushInit sizes the stamp buffer. Each frame,
 * Update picks hint, guide or free touch mode. In touch mode, a touch-down on the panel starts a
 * stroke, and each moved frame turns the hit UV into pixels for PaintBrushCol to blend.
 * ColoringTouchControl drives color, brush, pen type and direction through the public setters.
 */
using UnityEngine;

public class ColoringPainter : MonoBehaviour
{
	public GameObject[] objectToBePainted;			// 사물 이름.
	public Texture2D baseTexture_Tex;			// 기본 텍스쳐
	public Texture2D baseTexture_Tex_Used;		// 사용할 텍스쳐
	/// <summary>
	/// Stamp buffer of one brush's width*height colors, filled row by row by PaintBrushCol and
	/// written with SetPixels; BrushInit must resize it whenever brushIndex changes, and it also
	/// resets _count to 0.
	/// </summary>
	Color[] brushUV_Col;

	public Texture2D[] brushTexture;			// 사용될 Brush 텍스쳐
	public GameObject[] DrawPen;
	/// <summary>
	/// Added to the hit UV before scaling to pixels, so the painted spot sits this UV offset away
	/// from the touch; SetDirectionPen negates its x.
	/// </summary>
	public Vector2 posDrawPen_RealXYGap;
	public int penType;
	public GameObject effectDrawPen;
	public GameObject paintingSound;
	public float brushOpacity;
	Vector2 pixelUV_Tex;

	public Color[] paintColor;					// 색
	public int colorIndex;						// 현재 색
	public int panelIndex;						// 현재 sample 사물
	public int brushIndex;						// 현재 Brush

	public bool paintable = false;				// 그리기 시작 가능 상태.
	public bool GuideStart;
	public bool GuideEnd;
	public bool HintStart;
	public bool HintEnd;
	/// <summary>
	/// proceed is set by CreatePaintPanel when a texture copy exists; isMove marks a stroke in
	/// progress, from touch-down on the panel to touch-up.
	/// </summary>
	bool proceed, areaCheck, isMove;		// Bool
	int i, j;
	public int _count;
	public int _count_Max = 14000;		// 색칠해야 할 픽셀의 총 개수

	public Vector3 posGuidePen_Gap = new Vector3(0.53f, 0.366f, 0f);
	/// <summary>
	/// Screen-space shift added only to the touch-down raycast, not to the per-frame raycast in
	/// DetectPaintableTex.
	/// </summary>
	public Vector2 Offset;
	public ColoringTouchControl touchControl;
	public int drawState = -1;

	RaycastHit hit;						// Raycast hit

	private Vector3 lastMousePosition = Vector3.zero;
	private Vector3 currentMousePosition = Vector3.zero;
	public float distanceRaycast = 111f;

	// 픽셀
	int posX, posY;
	bool isOutOfArea;

	#region " Awake "

	void Awake()
	{
		// touchControl stays null when no object carries the TouchUIControl tag; the flags below
		// start Update idle until Start enables painting.
		if (GameObject.FindGameObjectWithTag("TouchUIControl") == null)
        {
			Debug.Log("ColoringPainter :: TouchUIControl not find..........sceneName=" + this.name);
			touchControl = null;
		}
		else
		{
			Debug.Log("ColoringPainter :: TouchUIControl connected..............");
			touchControl = GameObject.FindGameObjectWithTag("TouchUIControl").GetComponent<ColoringTouchControl>();
		}

		paintable = false;
		GuideStart = false;
		GuideEnd = false;
		HintStart = false;
		HintEnd = false;
		isMove = false;
	}

	#endregion

	#region " Start "

	void Start()
	{
		CreatePaintPanel(0);
		SetPainterState(0);
	}

	#endregion

	#region " CreatePaintPanel "

	/// <summary>
	/// Instantiate makes a new texture object, so painting works on the copy and not on
	/// baseTexture_Tex; assigning it through sharedMaterial makes every renderer using that
	/// material show it.
	/// </summary>
	public void CreatePaintPanel(int panel)
	{
		// Rebuilding the same panel destroys its old copy; another panel keeps showing its own.
		if (panel == panelIndex)
			Destroy(baseTexture_Tex_Used);
		panelIndex = panel;
		baseTexture_Tex_Used = null;
		baseTexture_Tex_Used = Instantiate(baseTexture_Tex, Vector3.zero, Quaternion.identity);

		// BrushInit runs before the null check, so the stamp buffer matches the current brush
		// either way; proceed=false then blocks Update's touch painting.
		BrushInit();

		if(baseTexture_Tex_Used != null)
        {
			objectToBePainted[panelIndex].GetComponent<Renderer>().sharedMaterial.mainTexture = baseTexture_Tex_Used;
			proceed = true;
		}
		else
        {
			proceed = false;
			return;
		}
	}

	#endregion

	#region " SetPainterState "

	/// <summary>
	/// 0 enables painting, 2 disables it, 1 only records the state; any other value changes
	/// nothing.
	/// </summary>
	public void SetPainterState(int paintState)
    {
		switch(paintState)
        {
			case 0: paintable = true; drawState = paintState; break;
			case 1: drawState = paintState; break;
			case 2: paintable = false; drawState = paintState; break;
		}
    }

	/// <summary>
	/// Setting isMove here makes Update treat the following frames as a stroke without the
	/// touch-down raycast.
	/// </summary>
	public void SetPainterStateDrag(int paintState, bool isCollider)
    {
		Debug.Log("ColoringPainter::SetPainterState:: paintState=" + paintState);
		drawState = paintState;
		isMove = isCollider;
    }

	public void SetPainterEnd()
    {
		paintable = false;
	}

	public void SetGuideStart()
    {
		Debug.Log("ColoringPainter::SetGuideStart....................");
		brushOpacity = 0.9f;
		GuideStart = true;
		GuideEnd = false;
		ActivePaintingSound(true);
	}

	public void SetGuideEnd()
    {
		Debug.Log("ColoringPainter::SetGuideEnd....................");
		GuideEnd = true;
		ActivePaintingSound(false);
	}

	public void SetHintStart()
    {
		brushOpacity = 0.9f;
		HintStart = true;
		HintEnd = false;
		ActivePaintingSound(true);
	}

	public void SetHintEnd()
    {
		HintEnd = true;
		ActivePaintingSound(false);
	}

	public void ActivePaintingSound(bool isActive)
    {
		if(paintingSound != null)
        {
			paintingSound.SetActive(isActive);
		}

		if (effectDrawPen != null)
		{
			effectDrawPen.SetActive(isActive);
		}
	}

	#endregion

	#region " ChangeColor & Brush "

	/// <summary>
	/// Indexes at or beyond paintColor.Length fall back to color 0.
	/// </summary>
	public void ChangeColor(int color)
	{
		if (color < paintColor.Length)
		{
			colorIndex = color;
		}
		else
		{
			Debug.Log("ChangeColor :: No Color....................");
			colorIndex = 0;
		}
	}

	public void ChangeBrush(int index)
    {
		brushIndex = index;
		BrushInit();
	}

	void BrushInit()
    {
		brushUV_Col = null;
		brushUV_Col = new Color[brushTexture[brushIndex].width * brushTexture[brushIndex].height];
		_count = 0;
	}

	#endregion

	#region " GetPixelCount "

	/// <summary>
	/// Counts pixels of the copy whose alpha exceeds 0.6 with one GetPixel per pixel; a 256x256
	/// copy means 65,536 reads.
	/// </summary>
	void GetPixelCount()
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

	#endregion

	#region " Paint "

	/// <summary>
	/// Hint mode takes precedence over guide mode; both skip the paintable and proceed checks and
	/// ignore touch input.
	/// </summary>
	void Update()
	{
		if(HintStart)
        {
			if(HintEnd)
            {
				HintStart = false;
				HintEnd = false;
			}

			// Hint still paints on the frame its end is seen, because the flags are cleared
			// without returning.
			if (DetectGuideStartTex())
			{
				PaintBrushCol((int)pixelUV_Tex.x, (int)pixelUV_Tex.y, brushTexture[brushIndex]);
			}
		}
		else
        {
		if(GuideStart)
		{
			if(GuideEnd)
            {
				GuideStart = false;
				GuideEnd = false;
			}

			// Once GuideEnd has cleared both flags this is true, so the guide's ending frame
			// paints nothing.
			if(!GuideStart && !GuideEnd)
            {
				Debug.Log("TracePainter:: Guide Skip...");
				return;
			}

			if(DetectGuideStartTex())
			{
				PaintBrushCol((int)pixelUV_Tex.x, (int)pixelUV_Tex.y, brushTexture[brushIndex]);
			}
		}
		else
        {
			if (!paintable)
				return;

			if (!proceed)
				return;

			if (brushTexture[brushIndex] == null)
				return;


			if (!isMove)
            {
				// A stroke starts only when the touch-down ray, shifted by Offset, hits the active
				// panel; both stored positions are equal, so DetectPaintableTex paints nothing
				// until the touch moves.
				if (OneTouchControl.IsTouchDown())
				{
					lastMousePosition = OneTouchControl.GetScreenPoint();
					currentMousePosition = OneTouchControl.GetScreenPoint();

					Ray ray = GetComponent<Camera>().ScreenPointToRay(new Vector3(OneTouchControl.GetScreenPoint().x + Offset.x, OneTouchControl.GetScreenPoint().y + Offset.y, OneTouchControl.GetScreenPoint().z));
					if (Physics.Raycast(ray, out hit, distanceRaycast))
					{
						if (hit.transform.gameObject == objectToBePainted[panelIndex])
						{
							SetDrawPen(0, SetBrushPoint(true, hit.point));
							ActivePaintingSound(true);
							isMove = true;
						}
					}
				}
			}

			// Touch-up is checked before painting, so the release frame does not stamp; the pen
			// stays visible because SetDrawPen case 2 does nothing.
			if (isMove)
			{
				if (OneTouchControl.IsTouchUp())
				{
					ActivePaintingSound(false);
					SetDrawPen(2, Vector3.zero);
					isMove = false;
				}
			}

			if (isMove)
			{
				if (DetectPaintableTex())
				{
					PaintBrushCol((int)pixelUV_Tex.x, (int)pixelUV_Tex.y, brushTexture[brushIndex]);
				}
			}
		}

        }
	}
	#endregion

	#region " SetDrawPen "

	void SetDrawPen(int drawType, Vector3 drawPos)
    {
		switch(drawType)
        {
			case 0://Down
				DrawPen[penType].SetActive(true);
				DrawPen[penType].transform.position = drawPos;
				break;
			case 1://Move
				DrawPen[penType].transform.position = drawPos;
				break;
			case 2://Up
				break;
		}
    }

	/// <summary>
	/// The old penType's position is read before penType changes, so the newly shown pen appears
	/// where the previous one was.
	/// </summary>
	public void SetPenType(int penIndex)
	{
		for(int i=0;i< DrawPen.Length;i++)
        {
			if(i == penIndex)
			{
				DrawPen[i].transform.position = DrawPen[penType].transform.position;
				DrawPen[i].SetActive(true);
			}
			else
            {
				DrawPen[i].SetActive(false);
			}
        }

		penType = penIndex;
	}

	public void IsActivePen(bool isActive)
    {
		paintable = isActive;
		DrawPen[penType].SetActive(isActive);
    }

	/// <summary>
	/// Each call negates the x of both offsets whatever isRight is; OnTouch_Direction toggles
	/// isRight on every call, so the sprite flip and the offset sign change together.
	/// </summary>
	public void SetDirectionPen(bool isRight)
    {
		for (int i = 0; i < DrawPen.Length; i++)
		{
			DrawPen[i].GetComponent<SpriteRenderer>().flipX = isRight;
		}

		posDrawPen_RealXYGap.x = -posDrawPen_RealXYGap.x;
		posGuidePen_Gap.x = -posGuidePen_Gap.x;
	}

	/// <summary>
	/// true goes from a hit point to the pen position by adding posGuidePen_Gap; false subtracts
	/// it.
	/// </summary>
	public Vector3 SetBrushPoint(bool isHitToBrush, Vector3 posPen)
	{
		if(isHitToBrush)
        {
			posPen += posGuidePen_Gap;
		}
		else
        {
			posPen -= posGuidePen_Gap;
		}

		return posPen;
	}

	#endregion

	#region " PaintBrushCol "

	/// <summary>
	/// Stamps a brush centered on (x, y): a 32x32 brush at x=100 covers columns 84 to 115. Each
	/// pixel becomes paint*(a*opacity)+old*(1-a*opacity), so brush alpha 1 with opacity 0.9 gives
	/// 90% paint and 10% old color.
	/// </summary>
	void PaintBrushCol(int x, int y, Texture2D texture)
	{
		if (!areaCheck)
		{
			posX = posY = j = 0;

			for (int colY = 0; colY < texture.height; colY++)
			{
				for (int colX = 0; colX < texture.width; colX++)
				{
					posX = x - (texture.width / 2) + colX;
					posY = y - (texture.height / 2) + colY;

					// If any brush pixel falls outside the copy, the whole stamp is dropped before
					// SetPixels, so a stamp whose center is within half a brush of an edge paints
					// nothing.
					if ((posX >= 0 && posX < baseTexture_Tex_Used.width) && (posY >= 0 && posY < baseTexture_Tex_Used.height))
					{
						brushUV_Col[j] = paintColor[colorIndex] * (texture.GetPixel(colX, colY).a * brushOpacity) + baseTexture_Tex_Used.GetPixel(posX, posY) * (1f - (texture.GetPixel(colX, colY).a * brushOpacity));
						// j fills the buffer in the same row-major order in which SetPixels reads
						// the block.
						j++;
					}
					else
					{
						Debug.Log("Out of Area...........posX=" + posX + " posY=" + posY);
						return;
					}
				}
			}

			baseTexture_Tex_Used.SetPixels(x - (texture.width / 2), y - (texture.height / 2), texture.width, texture.height, brushUV_Col);
			// Apply uploads the changed pixels; without it the renderer keeps showing the old
			// texture.
			baseTexture_Tex_Used.Apply();
		}
		areaCheck = false;
		i = 0; j = 0;
	}

	#endregion

	#region " PaintBaseTextureAll "

	void PaintBaseTextureAll()
	{
		for (int y = 0; y < baseTexture_Tex_Used.height; y++)
		{
			for (int x = 0; x < baseTexture_Tex_Used.width; x++)
			{
				baseTexture_Tex_Used.SetPixel(x, y, paintColor[colorIndex]);
			}
		}

		baseTexture_Tex_Used.Apply();
	}

	#endregion

	#region " Raycast - Detect "

	/// <summary>
	/// Returns true only when the touch moved since the last successful paint and the ray hits the
	/// active panel, so a still finger does not restamp the same spot.
	/// </summary>
	bool DetectPaintableTex()
    {
		currentMousePosition = OneTouchControl.GetScreenPoint();
		if (Vector3.Distance(currentMousePosition, lastMousePosition) != 0)
		{
			Ray ray = GetComponent<Camera>().ScreenPointToRay(OneTouchControl.GetScreenPoint());
			if (Physics.Raycast(ray, out hit, distanceRaycast))
			{
				if(hit.collider.gameObject == objectToBePainted[panelIndex])
                {
					Debug.DrawLine(ray.origin, hit.point);

					SetDrawPen(1, SetBrushPoint(true, hit.point));

					if (baseTexture_Tex_Used == null)
					{
						Debug.Log("ColoringPainter::DetectPaintableTex- baseTexture_Tex_Used is Null...");
						return false;
					}

					// Unity fills textureCoord only for mesh colliders. With UV (0.5, 0.5) and gap
					// (0.02, -0.01) on a 512x512 copy, the result is (266.24, 250.88), which
					// Update truncates to (266, 250).
					pixelUV_Tex = hit.textureCoord;
					pixelUV_Tex += posDrawPen_RealXYGap;
					pixelUV_Tex.x *= baseTexture_Tex_Used.width;
					pixelUV_Tex.y *= baseTexture_Tex_Used.height;
					// lastMousePosition advances only on a successful paint, so a move that hits
					// another object is compared again against the same earlier point.
					lastMousePosition = currentMousePosition;

					return true;
				}
				else
                {
					Debug.Log("ColoringPainter::DetectPaintableTex- Other gameobject = " + hit.transform.gameObject);
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Casts from screen point (0,0), the bottom-left corner, accepts any object it hits and does
	/// not add posDrawPen_RealXYGap.
	/// </summary>
	bool DetectGuideStartTex()
	{
		Ray ray = GetComponent<Camera>().ScreenPointToRay(Vector3.zero);
		if (Physics.Raycast(ray, out hit, distanceRaycast))
		{
			Debug.DrawLine(ray.origin, hit.point);

			if (baseTexture_Tex_Used == null)
			{
				Debug.Log("ColoringPainter::DetectGuideStartTex- baseTexture_Tex_Used is Null...");
				return false;
			}

			pixelUV_Tex = hit.textureCoord;
			pixelUV_Tex.x *= baseTexture_Tex_Used.width;
			pixelUV_Tex.y *= baseTexture_Tex_Used.height;

			return true;
		}

		return false;
	}

	#endregion
}
