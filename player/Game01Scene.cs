// The player's builder for Game_01, the letter-fish game (not built yet).
using UnityEngine;

namespace Player
{
    public static class Game01Scene
    {
        public static void Build()
        {
            Debug.LogError("This scene is not built yet");
        }
    }
}
