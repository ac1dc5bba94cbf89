/*
 * Binds the coloring screen's buttons to the ColoringPainter on the MainCamera-tagged object and
 * to the SubPanelControl confirmation panels. Home, redo and back first hide the pen and open
 * panel 2, 0 or 1; that panel's Yes then calls ActiveHome, ActiveRedo or ActiveBack. Color and
 * pen-size choices update the UI marks and pass the choice to the painter. IsTouchDown, reached by
 * SendMessage from TouchUIObject_UpDown, pauses painting while the preview is held.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ColoringTouchControl : MonoBehaviour
{
	public ColoringPainter painter;
	public SubPanelControl subControl;

	public Image imgOutLine;
	public Image imgColoring;
	public Sprite[] spriteOutLines;
	public Sprite[] spriteColoring;

	public Animator aniColorPreview;

	public GameObject btnDirection;
	public bool isRight;

	public GameObject[] objPalettes;
	public int colorIndex;

	public GameObject[] objPenSizes;
	public Sprite[] spritePenSizes;

	public TextMeshProUGUI textPro_ImageName;
	public AudioSource sndButtonTouch;
	public AudioSource sndColorTouch;
	public AudioSource sndColorPreview;

	public AudioSource[] sndBrushesTouch;

	public string[] nameImages = { "Bibi", "Ahri", "Dooba", "Roo", "Denny", "Tony" };


	#region " Unity Methods "

	void Awake()
	{
		// Loaded here because Awake runs before OnEnable, which indexes the sprite and name arrays
		// with the loaded image index.
		PlayerPrefsDataControl.LoadPrefsData("ColoringImageIndex");

		if (GameObject.FindGameObjectWithTag("MainCamera") == null)
		{
			Debug.Log("ColoringTouchControl :: ColoringPainter not find..........sceneName=" + this.name);
			painter = null;
			return;
		}

		Debug.Log("ColoringTouchControl :: ColoringPainter connected..............");
		painter = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<ColoringPainter>();
	}

	void OnEnable()
    {
		imgOutLine.sprite = spriteOutLines[PlayerPrefsDataControl.coloringImageIndex];
		imgColoring.sprite = spriteColoring[PlayerPrefsDataControl.coloringImageIndex];
		textPro_ImageName.text = nameImages[PlayerPrefsDataControl.coloringImageIndex];
		SetPenSize(0);
		SetColor(1);
	}

		// Use this for initialization
		void Start()
	{
		isRight = false;
	}

	// Update is called once per frame
	void Update()
	{
	}

	#endregion


	#region " Raw Button "

	// Raw Button
	public void OnTouch_Home()
    {
		painter.IsActivePen(false);
		sndButtonTouch.PlayOneShot(sndButtonTouch.clip);
		subControl.AcitvePanel(2);
	}
	public void ActiveHome()
	{
		PlayerPrefsDataControl.GoHome();
	}

	public void OnTouch_Redo()
	{
		painter.IsActivePen(false);
		sndButtonTouch.PlayOneShot(sndButtonTouch.clip);
		subControl.AcitvePanel(0);
	}
	public void ActiveRedo()
    {
		// Rebuilding the current panel index destroys the painted copy and starts from a fresh
		// one.
		painter.CreatePaintPanel(painter.panelIndex);
		painter.paintable = true;
	}

	public void OnTouch_Back()
	{
		painter.IsActivePen(false);
		sndButtonTouch.PlayOneShot(sndButtonTouch.clip);
		subControl.AcitvePanel(1);
	}
	public void ActiveBack()
	{
		PlayerPrefsDataControl.GoBack();
	}

	public void OnTouch_Eraser()
    {
		sndButtonTouch.PlayOneShot(sndButtonTouch.clip);
		SetColor(0);
	}

	public void OnTouch_Direction()
	{
		isRight = !isRight;
		Debug.Log("ColoringTouchControl :: OnTouch_Direction - isRight=" + isRight);
		sndButtonTouch.PlayOneShot(sndButtonTouch.clip);
		painter.SetDirectionPen(isRight);
	}

	// Select Button
	public void OnSelect_Color(int index)
    {
		sndColorTouch.PlayOneShot(sndColorTouch.clip);
		SetColor(index);
	}

	public void OnSelect_PenSize(int index)
	{
		sndBrushesTouch[index].PlayOneShot(sndBrushesTouch[index].clip);
		SetPenSize(index);
		painter.ChangeBrush(index);
	}

	/// <summary>
	/// spritePenSizes holds a pair per size, even for unselected and odd for selected; choosing
	/// size 1 sets the buttons to sprites 0, 2, 4 and so on, then button 1 to sprite 3.
	/// </summary>
	void SetPenSize(int index)
    {
		if(objPenSizes.Length > 0)
        {
			for (int i = 0; i < objPenSizes.Length; i++)
			{
				objPenSizes[i].GetComponent<Image>().sprite = spritePenSizes[(i * 2)];
			}
			objPenSizes[index].GetComponent<Image>().sprite = spritePenSizes[(index * 2) + 1];
		}
	}

	/// <summary>
	/// Index 0 is the eraser, with no palette mark and pen type 1; an index n above 0 marks palette
	/// n-1 and uses the pencil. The value goes straight into painter.colorIndex, so the eraser
	/// paints paintColor[0].
	/// </summary>
	void SetColor(int index)
    {
		colorIndex = index;

		if (colorIndex > 0)
		{
			for (int i = 0; i < objPalettes.Length; i++)
			{
				objPalettes[i].transform.FindChild("Img_Check").gameObject.SetActive(false);
			}
			objPalettes[colorIndex-1].transform.FindChild("Img_Check").gameObject.SetActive(true);
			painter.SetPenType(0/*Pencil*/);
		}
		else
        {
			for (int i = 0; i < objPalettes.Length; i++)
			{
				objPalettes[i].transform.FindChild("Img_Check").gameObject.SetActive(false);
			}
			painter.SetPenType(1/*Eraser*/);
		}

		painter.colorIndex = colorIndex;
	}

	/// <summary>
	/// While pressed, painting is off and the coloring preview image shows; release turns painting
	/// back on and hides it.
	/// </summary>
	void IsTouchDown(bool isDown)
    {
		if (isDown)
        {
			Debug.Log("ColoringTouchControl::IsTouchDown - Down...");
			painter.paintable = false;
			sndColorPreview.PlayOneShot(sndColorPreview.clip);
			aniColorPreview.SetTrigger("Pressed");
        }
		else
        {
			Debug.Log("ColoringTouchControl::IsTouchDown - Up...");
			painter.paintable = true;
			aniColorPreview.SetTrigger("Normal");
		}

		imgColoring.gameObject.SetActive(isDown);
    }

	#endregion
}
