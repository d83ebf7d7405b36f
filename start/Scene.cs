// The scene of the game's start: what the engine's scene file held, made in code (shared/design.md "The scene").
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scene
{
    /// <summary>Builds the main scene: the root objects with their components, the building prefabs, then the
    /// engine stand-in wires the inspector fields and wakes everything.</summary>
    public static void Build()
    {
        Host.LoadScene(() =>
        {
            var state = new GameObject("GameState", typeof(GameState), typeof(PlayingMode), typeof(MainMenuMode));
            var cam = new GameObject("Cam", typeof(Camera), typeof(Cam)) { tag = "MainCamera" };
            // Every other singleton the game reaches through its static inst field, each a root object of its own.
            foreach (Type t in typeof(GameState).Assembly.GetTypes().Where(IsSceneSingleton).OrderBy(t => t.Name))
                if (!state.GetComponent(t) && !cam.GetComponent(t)) new GameObject(t.Name, t);
            state.GetComponent<GameState>().internalPrefabs = Prefabs.Make();
        });
    }

    static bool IsSceneSingleton(Type t) => typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericType
        && t.GetField("inst", BindingFlags.Public | BindingFlags.Static)?.FieldType == t && !Excluded.Contains(t.Name);

    // Not in the main scene: the free-flying debug camera.
    static readonly string[] Excluded = { "DebugCam" };
}
