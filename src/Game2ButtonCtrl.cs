/*
 * Handles the in-game menu buttons: back and home navigation through PlayerPrefsDataControl, a
 * confirm dialog opened by PauseGo and closed by PauseYes or PauseNo, and a separate pause toggle
 * in PauseOnOff. Both pause paths freeze the game by setting Time.timeScale to 0 and pausing the
 * AudioSource on every SoundBend object. PauseOnOff sets isPause, and PauseNo reads it to decide
 * whether to resume when the dialog closes. Most entry points only log and return while
 * isTouchButton is false.
 */
using UnityEngine;

public class Game2ButtonCtrl : MonoBehaviour
{
	public bool isTouchButton = false;
	public bool isFireTouch = false;
	public GameCtrl_02 GameCtrl;

	public int PauseNum = 0;

	public GameObject PauseBtn;
	public GameObject PlayBtn;
	public GameObject[] SoundBend;
	public GameObject[] PauseText;

	/// <summary>
	/// True while the game is paused by PauseOnOff, so PauseNo leaves time and audio frozen.
	/// </summary>
	private bool isPause = false;
	//========================================================//
	public void OnBack()
	{
		if(!isTouchButton) {
			Debug.Log("TraceButtonControl :: OnBack - TouchButton Disable!!!");
			return;
		} 

		PlayerPrefsDataControl.GoBack();
	}
	//========================================================//
	public void OnHome()
	{
		if(!isTouchButton) {
			Debug.Log("TraceButtonControl :: OnHome - TouchButton Disable!!!");
			return;
		} 

		PlayerPrefsDataControl.GoHome();
	}

	//========================================================//
	public void DirectOnHome()
	{
		GameCtrl.ResultTextObj.SetActive(false);
		PlayerPrefsDataControl.GoHome();
	}

	//========================================================//
	public void DirectOnBack()
	{
		PlayerPrefsDataControl.GoBack();
	}

	/// <summary>
	/// num selects the dialog text as PauseText[num-1], so 1 shows PauseText[0] and 2 shows
	/// PauseText[1]; PauseYes treats 1 as home and any other value as back.
	/// </summary>
	public void PauseGo(int num)
	{
		if(!isTouchButton) {
			Debug.Log("TraceButtonControl :: OnHome - TouchButton Disable!!!");
			return;
		} 
		Time.timeScale = 0f;
		for(int i = 0; i < SoundBend.Length; i ++)
		{
			SoundBend[i].GetComponent<AudioSource>().Pause();
		}
		for(int i = 0; i < GameCtrl.TextList.Length; i ++)
		{
			GameCtrl.TextList[i].SetActive(false);
		}
		GameCtrl.PausePlane.SetActive(true);
		GameCtrl.ResultBackGround.SetActive(true);

		PauseNum = num;
		PauseText[num-1].SetActive(true);
	}

	public void PauseYes()
	{
		if(PauseNum == 1)
		{
			PauseText[0].SetActive(false);
			DirectOnHome();
		}
		else
		{
			PauseText[1].SetActive(false);
			DirectOnBack();
		}
		// Time.timeScale is global in Unity, so it is reset to 1 after navigation is requested,
		// and the sounds are muted.
		for(int i = 0; i < SoundBend.Length; i ++)
		{
			SoundBend[i].GetComponent<AudioSource>().volume = 0f;
		}
		Time.timeScale = 1f;
	}

	public void PauseNo()
	{

		for(int i = 0; i < GameCtrl.TextList.Length; i ++)
		{
			GameCtrl.TextList[i].SetActive(true);
		}
		GameCtrl.PausePlane.SetActive(false);
		GameCtrl.ResultBackGround.SetActive(false);
		// Resumes only if the toggle has not also paused the game; otherwise the game stays frozen
		// until PauseOnOff(true).
		if(!isPause)
		{
			for(int i = 0; i < SoundBend.Length; i ++)
			{
				SoundBend[i].GetComponent<AudioSource>().UnPause();
			}
			Time.timeScale = 1f;
		}
		for(int i = 0; i < PauseText.Length; i ++)
		{
			PauseText[i].SetActive(false);
		}
	}

	public void PauseOnOff(bool play)
	{
		if(!isTouchButton) {
			Debug.Log("TraceButtonControl :: OnBack - TouchButton Disable!!!");
			return;
		}
		if(!play)
		{
			PauseBtn.SetActive(false);
			PlayBtn.SetActive(true);
			// Disables the fire buttons so they cannot be pressed while the game is paused.
			for(int i = 0; i < GameCtrl.Fire.Length; i ++)
			{
				GameCtrl.Fire[i].GetComponent<UnityEngine.UI.Button>().enabled = false;
			}
			isPause = true;
			Time.timeScale = 0f;
			for(int i = 0; i < SoundBend.Length; i ++)
			{
				SoundBend[i].GetComponent<AudioSource>().Pause();
			}
		}
		else
		{
			PauseBtn.SetActive(true);
			PlayBtn.SetActive(false);
			isPause = false;
			Time.timeScale = 1f;
			for(int i = 0; i < SoundBend.Length; i ++)
			{
				SoundBend[i].GetComponent<AudioSource>().UnPause();
			}
			// The fire buttons are re-enabled only when isFireTouch is set; otherwise they stay
			// disabled after resuming.
			if(!isFireTouch)
				return;
			for(int i = 0; i < GameCtrl.Fire.Length; i ++)
			{
				GameCtrl.Fire[i].GetComponent<UnityEngine.UI.Button>().enabled = true;
			}
		}
	}
}
