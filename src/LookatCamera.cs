using UnityEngine;

public class LookatCamera : MonoBehaviour
{
    public GameObject LookAtpos;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Re-aimed every frame so the object keeps facing LookAtpos as either moves.
        transform.LookAt(LookAtpos.transform);
    }
}
