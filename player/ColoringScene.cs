// The player's builder for ColoringExercise, the colouring scene (not built yet).
using UnityEngine;

namespace Player
{
    public static class ColoringScene
    {
        public static void Build()
        {
            Debug.LogError("This scene is not built yet");
        }
    }
}
