// Small working replacement of the iTween plug-in's iTweenPath component, written from how this
// app's scripts call it.
//
// An iTweenPath holds a named list of world-space nodes. iTweenPath.GetPath(name) looks the name up
// case-insensitively among the live instances and returns a copy of the nodes.

using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3>() { Vector3.zero, Vector3.zero };

    // Registered instances, in registration order. The name is read at look-up time, so a
    // pathName assigned after Awake/OnEnable is still found.
    private static readonly List<iTweenPath> registered = new List<iTweenPath>();

    private void Awake()
    {
        Register();
    }

    private void OnEnable()
    {
        Register();
    }

    private void OnDestroy()
    {
        registered.Remove(this);
    }

    private void Register()
    {
        if (!registered.Contains(this)) registered.Add(this);
    }

    /// <summary>Nodes of the path with that name (case-insensitive), or null with a log line.</summary>
    public static Vector3[] GetPath(string requestedName)
    {
        iTweenPath p = Find(requestedName);
        if (p == null)
        {
            Debug.Log("No path with that name (" + requestedName + ") exists! Are you sure you wrote it correctly?");
            return null;
        }
        return p.nodes != null ? p.nodes.ToArray() : new Vector3[0];
    }

    private static iTweenPath Find(string requestedName)
    {
        if (requestedName == null) return null;
        string key = requestedName.ToLowerInvariant();
        // Drop instances whose object has been destroyed.
        registered.RemoveAll(p => p == null);
        foreach (iTweenPath p in registered)
        {
            if (p.pathName != null && p.pathName.ToLowerInvariant() == key) return p;
        }
        return null;
    }
}
