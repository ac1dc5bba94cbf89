// The player's builder for Game_02, the word-fire game (not built yet).
using UnityEngine;

namespace Player
{
    public static class Game02Scene
    {
        public static void Build()
        {
            Debug.LogError("This scene is not built yet");
        }
    }
}
