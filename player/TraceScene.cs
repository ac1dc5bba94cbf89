// The player's builder for the three tracing scenes (not built yet).
using UnityEngine;

namespace Player
{
    public static class TraceScene
    {
        public static void Build(int set)
        {
            Debug.LogError("This scene is not built yet");
        }
    }
}
