// The app's scenes as the player builds them: each name maps to a builder that creates the
// scene's objects with the project's classes, wired as the scene would be. A load raises
// SceneManager.sceneLoaded, and the builder for that name runs.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
    public static class Scenes
    {
        public const string First = "Logo";

        public static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>
        {
            { "Logo", LogoScene.Build },
            { "Main", MainScene.Build },
            { "HangulTrace_00", () => TraceScene.Build(0) },
            { "HangulTrace_01", () => TraceScene.Build(1) },
            { "HangulTrace_02", () => TraceScene.Build(2) },
            { "Game_01", Game01Scene.Build },
            { "Game_02", Game02Scene.Build },
            { "ColoringExercise", ColoringScene.Build },
        };

        /// <summary>A clean engine with the scene builders registered.</summary>
        public static void Start()
        {
            UnityHost.Reset();
            SceneManager.sceneLoaded += OnLoaded;
        }

        /// <summary>A clean engine that has loaded the named scene.</summary>
        public static void Open(string name)
        {
            Start();
            UnityHost.LoadScene(name);
        }

        static void OnLoaded(Scene scene, LoadSceneMode mode)
        {
            if (Builders.TryGetValue(scene.name, out Action build)) build();
            else Debug.LogError("Scene '" + scene.name + "' couldn't be loaded because it has not been added to the build settings");
        }
    }
}
