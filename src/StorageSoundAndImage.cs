using UnityEngine;

/// <summary>
/// Only holds clips and textures set in the inspector; it has no behaviour of its own.
/// </summary>
public class StorageSoundAndImage : MonoBehaviour
{
    public AudioClip[] soundClip;
    public Texture[] imageTexture;

	// Use this for initialization
	void Start ()
    {
	}

	// Update is called once per frame
	void Update ()
    {
	}
}
