// The scenes the Unity player would load: their root objects built in code with the components and inspector values
// the game reads (scene files are not part of the project).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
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

        // Audio_Controller with its clips (blank placeholders) and the background music object.
        static void BuildAudio(List<GameObject> roots)
        {
            var audio = Obj(roots, "Audio_Controller", typeof(AudioSource), typeof(Audio_Controller));
            var sounds = audio.GetComponent<Audio_Controller>();
            sounds.bullet01 = Res<AudioClip>("Audio/bullet01");
            sounds.bullet02 = Res<AudioClip>("Audio/bullet02");
            sounds.bullet03 = Res<AudioClip>("Audio/bullet03");
            sounds.bullet04 = Res<AudioClip>("Audio/bullet04");
            sounds.bullet05 = Res<AudioClip>("Audio/bullet05");
            sounds.MonOnHit = Res<AudioClip>("Audio/MonOnHit");
            sounds.button01 = Res<AudioClip>("Audio/button01");
            sounds.button02 = Res<AudioClip>("Audio/button02");
            var music = Child(audio, "backMp3", typeof(AudioSource));
            music.GetComponent<AudioSource>().clip = Res<AudioClip>("Audio/back");
            sounds.backMp3 = music;
        }

        // The ad service; its status line is a hidden debug label.
        static void BuildAds(List<GameObject> roots)
        {
            var ads = Obj(roots, "Example", typeof(Example));
            var info = Child(ads, "information", typeof(RectTransform), typeof(Text));
            info.SetActive(false);
            Set(ads.GetComponent<Example>(), "information", info.GetComponent<Text>());
        }

        static T Res<T>(string path) where T : UnityEngine.Object => Resources.Load<T>(path);
    }
}
