// The scenes the Unity player would load: their root objects built in code with the components and inspector values
// the game reads (scene files are not part of the project).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandIn;

namespace Host
{
    public static partial class Scenes
    {
        public static readonly HashSet<string> Names = new HashSet<string> { "FightNormal", "FightEndless", "EditScene" };

        /// <summary>Builds the named scene (the old one is already gone) and wakes its objects, as a scene load does.</summary>
        public static void Load(string name)
        {
            Engine.SetActiveSceneName(name);
            var roots = new List<GameObject>();
            Engine.CreatingAssets = true;
            try
            {
                switch (name)
                {
                    case "FightNormal": BuildFightNormal(roots); break;
                    case "FightEndless": BuildFightEndless(roots); break;
                    case "EditScene": BuildEditScene(roots); break;
                    default: throw new ArgumentException("no scene " + name);
                }
            }
            finally { Engine.CreatingAssets = false; }
            Engine.AddToScene(roots);
        }

        // Builder helpers for the scene code.
        static GameObject Obj(List<GameObject> roots, string name, params Type[] components)
        {
            var go = new GameObject(name, components);
            roots.Add(go);
            return go;
        }

        static GameObject Child(GameObject parent, string name, params Type[] components)
        {
            var go = new GameObject(name, components);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        /// <summary>A view of src/Resources built as a part of the scene (its objects keep their names).</summary>
        static GameObject Part(string viewPath, GameObject parent)
        {
            var go = ViewLoader.Load(System.IO.Path.Combine(Settings.DataPath, "Resources", viewPath + ".view"), viewPath, true);
            if (parent != null) go.transform.SetParent(parent.transform, false);
            return go;
        }

        static T Res<T>(string path) where T : UnityEngine.Object => Resources.Load<T>(path);
    }
}
