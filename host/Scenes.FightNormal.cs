// The scene FightNormal (the stage mode with its title screen), its root objects as the scene held them.
using System;
using System.Collections.Generic;
using System.Reflection;
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static void BuildFightNormal(List<GameObject> roots)
        {
            // Cameras: the virtual camera follows the player, holds the lens the title and the stage set, and is kept
            // inside the level background by its confiner; the main camera takes its view (CinemachineBrain).
            var mainCamera = Obj(roots, "Main Camera", typeof(Camera), typeof(CinemachineBrain), typeof(FightCamera));
            mainCamera.tag = "MainCamera";
            mainCamera.transform.position = new Vector3(0, 0, -10);
            mainCamera.GetComponent<Camera>().orthographicSize = 5.2f;
            var vcam = Obj(roots, "CM vcam1", typeof(CinemachineVirtualCamera), typeof(CinemachineConfiner), typeof(NewCamera));
            vcam.transform.position = new Vector3(0, 0, -10);

            // The world: the level background goes under ===GameBackground===; heroes, monsters, bullets and the rest
            // under the roots eventhings hands out.
            Obj(roots, "===GameBackground===");
            eventhings.AllHeroS_GameObject = Obj(roots, "AllHeroS");
            eventhings.AllmonsterS_GameObject = Obj(roots, "AllmonsterS");
            eventhings.allbulletS_GameObject = Obj(roots, "allbulletS");
            eventhings.AllotherS_GameObject = Obj(roots, "AllotherS");
            eventhings.Allwalls_GameObject = Obj(roots, "Allwalls");

            var player = BuildPlayer(roots);
            vcam.GetComponent<CinemachineVirtualCamera>().Follow = player.transform;

            var level = Obj(roots, "NormalGameLevel", typeof(NormalGameLevel)).GetComponent<NormalGameLevel>();
            level.cameraCinemachine = vcam;
            level.spine10_02 = Res<GameObject>("Prefab/Monster/spine10_02");
            level.MonS = Series("Prefab/Monster/Mon");
            level.bgS = new[] { Res<GameObject>("Prefab/Bg/bg0"), Res<GameObject>("Prefab/Bg/bg1"), Res<GameObject>("Prefab/Bg/bg2") };

            // The power-ups: what each casts (buffController), and the stage driver that counts them (GamepLevel; its
            // stage-passed banner guoguan is not used by the stage mode and stays hidden).
            var buffs = Obj(roots, "buffController", typeof(buffController)).GetComponent<buffController>();
            buffs.buffPerfab = Res<GameObject>("Prefab/Buff/buff");
            buffs.heiGatefab = Res<GameObject>("Prefab/Skill/blackHole");
            buffs.fireAndIce = Res<GameObject>("Prefab/Skill/fireAndIce");
            var gamep = Obj(roots, "GamepLevel", typeof(GamepLevel)).GetComponent<GamepLevel>();
            gamep.guoguan = Child(gamep.gameObject, "guoguan");
            gamep.guoguan1 = Child(gamep.guoguan, "guoguan1", typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>();

            Obj(roots, "HeroSystem", typeof(HeroSystem)).GetComponent<HeroSystem>().heroPrefab = Res<GameObject>("Prefab/Hero/hero");

            var tables = Obj(roots, "txt_controller", typeof(txt_controller)).GetComponent<txt_controller>();
            tables.role_BB_AttLv = Res<TextAsset>("Datas/txt/role_BB_AttLv");
            tables.monsterHPTxt = Res<TextAsset>("Datas/txt/monsterHPTxt");
            tables.levelcheckpoint = Res<TextAsset>("Datas/txt/levelcheckpoint");
            tables.rewardputongcsv = Res<TextAsset>("Datas/txt/rewardputongcsv");

            BuildAudio(roots);
            BuildAds(roots);

            Obj(roots, "StartSettingGet", typeof(StartSettingGet));
            Obj(roots, "MiniFightControl", typeof(MiniFightControl));
            Obj(roots, "UmengAndroidLifeCycleCallBack", typeof(UmengAndroidLifeCycleCallBack));

            // The UI: the main canvas (title, level strip, currency bar, stage panels) and the canvas above it that
            // holds the bottom bar, the update panels and the mini battle preview.
            var ui = CanvasObj(roots, "Canvas-UIMain", 0);
            var bar = CanvasObj(roots, "Canvas_4Button", 50);
            ui.AddComponent<UiMainNormal>();
            var main = ui.GetComponent<UiMainNormal>();
            main.CMvcam1 = vcam;
            main.UI4button50C = bar;

            // Woken after the main canvas: its version check (run in its Awake) puts panels under UiMainNormal.
            Obj(roots, "ZalviniaSystem", typeof(ZalviniaSystem));
        }

        /// <summary>The player: the ring marker (move) inside the object move carries around, with the point the second
        /// hero follows, the collider monsters hit (PlayerHP) and the charge skill's hit circle.</summary>
        static GameObject BuildPlayer(List<GameObject> roots)
        {
            var holder = Obj(roots, "Player");
            var player = Child(holder, "playercq", typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(move), typeof(SkillShot));
            player.tag = "Player";
            player.GetComponent<SpriteRenderer>().sprite = Res<Sprite>("textures/player/ring");
            player.GetComponent<SpriteRenderer>().sortingOrder = 40;
            player.GetComponent<Rigidbody2D>().isKinematic = true;

            var follow = Child(player, "followPos");
            follow.transform.localPosition = new Vector3(0, -0.6f, 0);

            var hit = Child(player, "hitMon", typeof(CircleCollider2D), typeof(PlayerHP));
            hit.tag = "Player";
            hit.layer = Layers.Player;
            hit.GetComponent<CircleCollider2D>().isTrigger = true;
            hit.GetComponent<CircleCollider2D>().radius = 0.35f;

            var charge = Child(player, "attMon", typeof(CircleCollider2D), typeof(SKill06_playerhitMon));
            charge.GetComponent<CircleCollider2D>().isTrigger = true;
            charge.GetComponent<CircleCollider2D>().radius = 0.8f;
            charge.GetComponent<CircleCollider2D>().enabled = false;
            charge.layer = Layers.Player;

            // What picks up power-ups (thisBuff looks for this name) and the coin catcher.
            var getbuff = Child(player, "Getbuff", typeof(CircleCollider2D));
            getbuff.layer = Layers.Player;
            getbuff.GetComponent<CircleCollider2D>().isTrigger = true;
            getbuff.GetComponent<CircleCollider2D>().radius = 0.5f;
            var coins = Child(player, "GetCoin", typeof(CircleCollider2D), typeof(GetCoin));
            coins.layer = Layers.CoinCatcher;
            coins.GetComponent<CircleCollider2D>().isTrigger = true;
            coins.GetComponent<CircleCollider2D>().radius = 0.6f;

            var m = player.GetComponent<move>();
            m.followPos = follow.transform;
            m.myhitMon = hit;
            m.myAttMon = charge;
            m.wudi_chong_spine = Res<GameObject>("Prefab/Effect/wudi_chong");
            return player;
        }

        /// <summary>A screen-space canvas covering the screen (its children are placed from the screen's centre).</summary>
        static GameObject CanvasObj(List<GameObject> roots, string name, int order)
        {
            var go = Obj(roots, name, typeof(RectTransform), typeof(Canvas));
            var rt = (RectTransform)go.transform;
            rt.sizeDelta = new Vector2(Screen.width, Screen.height);
            rt.anchoredPosition = new Vector2(Screen.width / 2f, Screen.height / 2f);
            go.GetComponent<Canvas>().sortingOrder = order;
            return go;
        }

        /// <summary>The views path1, path2, ... up to the first one missing.</summary>
        static GameObject[] Series(string path)
        {
            var list = new List<GameObject>();
            for (int i = 1; ; i++)
            {
                var go = Res<GameObject>(path + i);
                if (go == null) return list.ToArray();
                list.Add(go);
            }
        }

        /// <summary>Sets an inspector field the class keeps private ([SerializeField]).</summary>
        static void Set(object target, string field, object value)
        {
            var f = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?? throw new ArgumentException("no field " + field + " on " + target.GetType().Name);
            f.SetValue(target, value);
        }

    }
}
