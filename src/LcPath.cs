using UnityEngine;

/// <summary>
/// Data holder: forms and loop are not used by this class itself.
/// </summary>
public class LcPath : MonoBehaviour
{
	public Transform[] forms;
	public bool loop;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
