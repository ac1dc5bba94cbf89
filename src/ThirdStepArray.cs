/*
 * Wraps arrays of the array wrappers, giving a third level of nesting in the inspector.
 */
using UnityEngine;


[System.Serializable]
public class ThirdStepArray
{
    public SecondStepArray[] SecondStep_Obj;
}

[System.Serializable]
public class ThirdStepArray_Tramform
{
    public SecondStepArray_Transform[] SecondStep_Tramform;
}
