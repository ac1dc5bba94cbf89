/*
 * Shows one confirmation panel at a time over a dim layer and routes its Yes or No back to
 * ColoringTouchControl. subPanelIndex remembers which panel AcitvePanel opened, so OnYes knows
 * whether to redo, go back or go home.
 */
using UnityEngine;

public class SubPanelControl : MonoBehaviour
{
	public ColoringTouchControl mainControl;

	public GameObject[] objPanels;
	public GameObject objDim;

	public int subPanelIndex;


	#region " Unity Methods "

	void Awake()
	{
		if (GameObject.FindGameObjectWithTag("TouchUIControl") == null)
		{
			Debug.Log("SubPanelControl :: TouchUIControl not find..........sceneName=" + this.name);
			mainControl = null;
			return;
		}

		Debug.Log("SubPanelControl :: TouchUIControl connected..............");
		mainControl = GameObject.FindGameObjectWithTag("TouchUIControl").GetComponent<ColoringTouchControl>();
	}

	// Use this for initialization
	void Start()
	{
		subPanelIndex = -1;
		objDim.SetActive(false);
		for (int i = 0; i < objPanels.Length; i++)
		{
			objPanels[i].SetActive(false);
		}
	}

	// Update is called once per frame
	void Update()
	{
	}

	#endregion


	#region " Public Methods "

	public void AcitvePanel(int subIndex)
    {
		// Indexes past the panel array are ignored and leave the current panel as it is.
		if(objPanels.Length <= subIndex)
        {
			Debug.Log("SubPanelControl :: AcitvePane l- subIndex=" + subIndex + " No Panel....");
			return;
		}

		objDim.SetActive(true);

		for (int i=0;i< objPanels.Length;i++)
        {
			if(i==subIndex)
            {
				objPanels[i].SetActive(true);
			}
			else
            {
				objPanels[i].SetActive(false);
			}
		}

		subPanelIndex = subIndex;
	}

	public void OnYes()
	{
		mainControl.sndButtonTouch.PlayOneShot(mainControl.sndButtonTouch.clip);

		switch (subPanelIndex)
		{
			// Only redo closes the dim layer and its panel here; back and home leave them shown.
			case 0:
				objDim.SetActive(false);
				objPanels[subPanelIndex].SetActive(false);
				mainControl.ActiveRedo();
				break;
			case 1: mainControl.ActiveBack(); break;
			case 2: mainControl.ActiveHome(); break;
		}
	}

	public void OnNo()
	{
		mainControl.sndButtonTouch.PlayOneShot(mainControl.sndButtonTouch.clip);
		// Invoke calls ActiveNo by name after 0.5 seconds, which hides the panel and turns the pen
		// and painting back on.
		Invoke("ActiveNo", 0.5f);
	}

	void ActiveNo()
    {
		objDim.SetActive(false);
		objPanels[subPanelIndex].SetActive(false);
		mainControl.painter.IsActivePen(true);
	}
	#endregion
}
