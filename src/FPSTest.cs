using UnityEngine;
using UnityEngine.UI;

public class FPSTest : MonoBehaviour
{
	float delTime = 0.0f;

	public Text TTT;

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	void LateUpdate()
	{
		// Exponential smoothing: each frame moves 10% toward the newest frame time, so the readout
		// settles rather than jumps.
		delTime += (Time.deltaTime - delTime) * 0.1f;
		float ms = delTime * 1000.0f;
		float fps = 1.0f / delTime;
		TTT.text = string.Format("{0:0.0} ms ({1:0.} fps)", ms, fps);
	}

	void FPS()
	{
	}
}
