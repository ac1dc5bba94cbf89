// Stand-in for Unity's UnityEngine.Serialization namespace: the attribute that keeps a renamed
// field's saved value. Nothing here is loaded from saved data, so it only has to exist.
using System;

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { this.oldName = oldName; }
        public string oldName { get; }
    }
}
