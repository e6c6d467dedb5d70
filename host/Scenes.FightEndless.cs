// The scene FightEndless (the older endless mode with its start screen UIstat), its root objects as the scene held them.
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the endless scene's root objects into roots and wires the game components to each
        /// other and to loaded resources. Order matters wherever one object is read from another.
        /// The background instance supplies the confiner's polygon, and the player from BuildPlayer
        /// becomes the virtual camera's follow target and gains extra children. The spawn groups
        /// feed MakeMonArray, and the UI canvas prefab is searched for the fight widgets that
        /// GamepLevel and MakeMonArray hold. The world roots are stored in eventhings' static
        /// fields.
        /// </summary>
        static void BuildFightEndless(List<GameObject> roots)
        {
            var mainCamera = Obj(roots, "Main Camera", typeof(Camera), typeof(CinemachineBrain), typeof(FightCamera));
            mainCamera.tag = "MainCamera";
            mainCamera.transform.position = new Vector3(0, 0, -10);
            // An orthographic size of 8.5 shows 17 world units from top to bottom.
            mainCamera.GetComponent<Camera>().orthographicSize = 8.5f;
            var vcam = Obj(roots, "CM vcam1", typeof(CinemachineVirtualCamera), typeof(CinemachineConfiner), typeof(NewCamera));
            vcam.transform.position = new Vector3(0, 0, -10);

            // The arena: one background, the world roots, the walls power-ups turn back at.
            var bg = Part("Prefab/Bg/bg0", Obj(roots, "===GameBackground==="));
            // The background instance's PolygonCollider2D becomes the confiner's shape, keeping
            // the virtual camera inside the arena.
            vcam.GetComponent<CinemachineConfiner>().m_BoundingShape2D = bg.GetComponent<PolygonCollider2D>();
            eventhings.AllHeroS_GameObject = Obj(roots, "AllHeroS");
            eventhings.AllmonsterS_GameObject = Obj(roots, "AllmonsterS");
            eventhings.allbulletS_GameObject = Obj(roots, "allbulletS");
            eventhings.AllotherS_GameObject = Obj(roots, "AllotherS");
            eventhings.Allwalls_GameObject = Obj(roots, "Allwalls");
            // Creates four trigger boxes tagged buffwall. The top and bottom boxes are 20 by 1 at
            // y ±9.5, and the left and right boxes are 1 by 20 at x ±6.5. This leaves an open area
            // 12 wide and 18 tall between their inner edges.
            foreach (var (name, x, y, w, h) in new[] { ("top", 0f, 9.5f, 20f, 1f), ("down", 0f, -9.5f, 20f, 1f), ("left", -6.5f, 0f, 1f, 20f), ("right", 6.5f, 0f, 1f, 20f) })
            {
                var wall = Child(eventhings.Allwalls_GameObject, "buffwall_" + name, typeof(BoxCollider2D));
                wall.tag = "buffwall";
                wall.transform.position = new Vector3(x, y, 0);
                wall.GetComponent<BoxCollider2D>().isTrigger = true;
                wall.GetComponent<BoxCollider2D>().size = new Vector2(w, h);
            }

            // The player (as in FightNormal), the collider that picks up power-ups, the skills' aim, and the revive's
            // shockwave around it.
            var player = BuildPlayer(roots);
            vcam.GetComponent<CinemachineVirtualCamera>().Follow = player.transform;
            if (player.transform.Find("Getbuff") == null)
            {
                var pick = Child(player, "Getbuff", typeof(CircleCollider2D));
                pick.GetComponent<CircleCollider2D>().isTrigger = true;
                pick.GetComponent<CircleCollider2D>().radius = 0.6f;
            }
            if (player.GetComponent<SkillShot>() == null) player.AddComponent<SkillShot>();
            // The shockwave is a child of the player, so it moves with it.
            var shock = Child(player, "killAllmonster", typeof(CircleCollider2D), typeof(killAllmonster));
            shock.GetComponent<CircleCollider2D>().radius = 0.5f;
            Child(shock, "wave", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sprite = Res<Sprite>("textures/endless/shockwave");

            // The level: spawn points in four groups (MakeMonArray shows one group a level), tables, monsters.
            var levelObj = Obj(roots, "GamepLevel", typeof(GamepLevel), typeof(txt_controller), typeof(MakeMonArray));
            var groups = new GameObject[4];
            var corners = new[] { new Vector2(1, 1), new Vector2(1, -1), new Vector2(-1, -1), new Vector2(-1, 1) };
            for (int g = 0; g < 4; g++)
            {
                groups[g] = Child(levelObj, "shua" + (g + 1));
                for (int p = 0; p < 4; p++)
                {
                    var point = Child(groups[g], "pos" + (p + 1), typeof(SpriteRenderer));
                    // Each group sits in one quadrant given by its corner signs. Point p is at
                    // (1.5+p, 7.5−p) with those signs, so shua2's pos3 (p=2) lands at (3.5, -5.5).
                    point.transform.position = new Vector3(corners[g].x * (1.5f + p), corners[g].y * (7.5f - p), 0);
                }
            }
            var arr = levelObj.GetComponent<MakeMonArray>();
            // Each shuaN holds just its own group, while shuaAll holds the same four objects.
            arr.shua1 = new[] { groups[0] };
            arr.shua2 = new[] { groups[1] };
            arr.shua3 = new[] { groups[2] };
            arr.shua4 = new[] { groups[3] };
            arr.shuaAll = groups;
            var tables = levelObj.GetComponent<txt_controller>();
            tables.role_BB_AttLv = Res<TextAsset>("Datas/txt/role_BB_AttLv");
            tables.monsterHPTxt = Res<TextAsset>("Datas/txt/monsterHPTxt");
            tables.levelcheckpoint = Res<TextAsset>("Datas/txt/levelcheckpoint");
            tables.rewardputongcsv = Res<TextAsset>("Datas/txt/rewardputongcsv");

            var drops = Obj(roots, "makeheroAndbuffPosS");
            for (int i = 0; i < 6; i++)
            {
                var point = Child(drops, "pos" + (i + 1), typeof(SpriteRenderer));
                // Places two columns at x −3 and 3 and three rows at y 5, 1 and −3, with i/2
                // stepping 4 down each row. For example, pos1 is at (−3,5) and pos6 at (3,−3).
                point.transform.position = new Vector3(i % 2 == 0 ? -3 : 3, 5 - 4 * (i / 2), 0);
            }
            var level = levelObj.GetComponent<GamepLevel>();
            level.makeheroAndbuffPosS = drops;
            level.heroBuffprefab = Res<GameObject>("Prefab/Buff/heroBuff");
            level.buffprefab = Res<GameObject>("Prefab/Buff/buff");
            level.spine10_02 = Res<GameObject>("Prefab/Monster/spine10_02");
            level.Mon01 = Res<GameObject>("Prefab/Monster/Mon1");
            level.Mon02 = Res<GameObject>("Prefab/Monster/Mon2");
            level.Mon03 = Res<GameObject>("Prefab/Monster/Mon3");
            level.Mon04 = Res<GameObject>("Prefab/Monster/Mon4");
            level.levelUPperfab = Res<GameObject>("Prefab/ui/Endless/levelUP");
            level.levelSaveperfab = Res<GameObject>("Prefab/ui/Endless/levelSave");

            // The hero chain's track (move reads it in both modes).
            Obj(roots, "HeroSystem", typeof(HeroSystem)).GetComponent<HeroSystem>().heroPrefab = Res<GameObject>("Prefab/Hero/hero");

            var skills = Obj(roots, "buffController", typeof(buffController)).GetComponent<buffController>();
            // Uses the same buff prefab reference that GamepLevel holds.
            skills.buffPerfab = level.buffprefab;
            skills.heiGatefab = Res<GameObject>("Prefab/Skill/blackHole");
            skills.fireAndIce = Res<GameObject>("Prefab/Skill/fireAndIce");

            Obj(roots, "ZalviniaSystem", typeof(ZalviniaSystem));
            BuildAudio(roots);
            BuildAds(roots);
            Obj(roots, "StartSettingGet", typeof(StartSettingGet));
            Obj(roots, "UmengAndroidLifeCycleCallBack", typeof(UmengAndroidLifeCycleCallBack));

            // The UI: the start screen UIstat with its tabs, the fight UI (level strip, pause, game over) and the tips.
            var canvas = Part("Prefab/ui/Endless/Canvas-UI", null);
            roots.Add(canvas);
            // The widgets are looked up by path inside the canvas prefab. Transform.Find returns
            // null for a missing path, so a renamed child fails on these lines with a
            // NullReferenceException.
            var fight = canvas.transform.Find("fightUI");
            level.expbang = fight.Find("expbang").gameObject;
            level.guoguan = fight.Find("guoguan").gameObject;
            level.guoguan1 = fight.Find("guoguan/guoguan1").GetComponent<Button>();
            arr.top = fight.Find("warn_top").GetComponent<Image>();
            arr.down = fight.Find("warn_down").GetComponent<Image>();
            arr.left = fight.Find("warn_left").GetComponent<Image>();
            arr.right = fight.Find("warn_right").GetComponent<Image>();
        }
    }
}
