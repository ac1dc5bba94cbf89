/*
 * A stage button stores its number, starts the manager's Ready_Window coroutine, and swaps this
 * menu for the game window.
 */
using UnityEngine;

public class Game01_Main : MonoBehaviour {

	public GameManager gamemanager;
	public GameObject GameWindow;
void Start()
    {
		gamemanager.StageRead();
    }

void Update()
    {
        
    }

	public void Getbutton(int i)
    {
		gamemanager.EntireStageNum = i;
		gamemanager.StartCoroutine("Ready_Window");
		GameWindow.SetActive(true);
		gameObject.SetActive(false);
    }

}
