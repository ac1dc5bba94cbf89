/*
 * Serializable wrapper classes, each holding one array, so that fields typed as arrays of them
 * appear in the Unity inspector as arrays of arrays, which Unity's serializer does not handle
 * directly.
 */
using UnityEngine;


[System.Serializable]
public class SecondStepArray
{
    public GameObject[] obj;
}

[System.Serializable]
public class SecondStepArray_String
{
    public string[] text;
}

[System.Serializable]
public class SecondStepArray_Int
{
    public int[] no;
    /// <summary>
    /// Replaces no with a new zero-filled array of count entries, dropping the earlier contents; a
    /// negative count throws.
    /// </summary>
    public void SetLength(int count)
    {
        no = new int[count];
    }
}

[System.Serializable]
public class SecondStepArray_Float
{
    public float[] value;
}

[System.Serializable]
public class SecondStepArray_Vector3
{
    public Vector3[] v3Pos;
}

[System.Serializable]
public class SecondStepArray_Vector2
{
    public Vector2[] v2Pos;
}

[System.Serializable]
public class SecondStepArray_Transform
{
    public Transform[] pos;
}

[System.Serializable]
public class SecondStepArray_AudioClip
{
    public AudioClip[] sound;
}

[System.Serializable]
public class SecondStepArray_AudioSource
{
    public AudioSource[] sound;
}

[System.Serializable]
public class SecondStepArray_Story
{
    /// <summary>
    /// Six separate arrays; nothing here keeps their lengths equal.
    /// </summary>
    public int[] noStoryAudio;
    public GameObject[] actorMotion;
    public string[] nameAnimator;
    public float[] timeMotionPlay;
    public float[] timeWait;
    public int[] noNowCam;
}
