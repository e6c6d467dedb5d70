using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared fight settings (normal mode) and fight state. The world roots are scene objects: the
/// scene sets AllHeroS_GameObject, AllmonsterS_GameObject, AllotherS_GameObject,
/// allbulletS_GameObject and Allwalls_GameObject; move.Awake sets playercq and playerFollowpos;
/// UIshowCoinKill.Awake sets UIshowGameobj.
/// </summary>
public static class eventhings
{
    #region 场景根节点
    public static GameObject AllHeroS_GameObject;
    public static GameObject AllmonsterS_GameObject;
    public static GameObject AllotherS_GameObject;
    public static GameObject allbulletS_GameObject;
    public static GameObject Allwalls_GameObject;
    public static GameObject UIshowGameobj;
    #endregion

    #region 玩家状态
    public static GameObject playercq;
    public static Transform playerFollowpos;

    /// <summary>
    /// World position of the player (zero while there is none).
    /// </summary>
    public static Vector2 playerPos => playercq != null ? (Vector2)playercq.transform.position : Vector2.zero;

    /// <summary>
    /// Hero chain in follow order; index 0 is the leader.
    /// </summary>
    public static List<Transform> heroTranS = new List<Transform>();

    /// <summary>
    /// Drops heroes that have been destroyed from heroTranS.
    /// </summary>
    public static void RemoveNull()
    {
        heroTranS.RemoveAll(t => t == null);
    }

    /// <summary>
    /// Speed multiplier for the player and the chain: 0 frozen, 1 normal, higher while charging.
    /// </summary>
    public static float PlayerAllSpeed = 1;
    public static int playerhp = 3;
    public static int playerCoins;
    public static int playerkill;
    public static int Startskillpoint;
    #endregion

    #region 移动
    public static float playerMoveSpeed = 4f;
    public static float JoyStickSpeed = 1f;
    /// <summary>
    /// Pixels per physics step the floating stick chases the finger.
    /// </summary>
    public static float JoyMove = 20f;
    /// <summary>
    /// 1 floating stick, 0 fixed stick.
    /// </summary>
    public static int joyMoveControl = 1;
    public static float heroSpeed = 5f;
    public static float toPlayerDistance = 0.6f;
    public static float toHeroDistance = 0.5f;
    #endregion

    #region 攻击
    /// <summary>
    /// Slerp factor per physics step when a hero turns to its target.
    /// </summary>
    public static float Attackrotation = 0.2f;
    public static float MinSeekEnemy = 1f;
    public static float MaxSeekEnemy = 8f;
    #endregion

    #region 怪物
    public static float MonsterDeadTime = 0.5f;
    public static float OnHitWaitTime = 0.3f;
    public static float MonNestMoveSpeed = 1f;
    /// <summary>
    /// Seconds between the spawn warning and the monster.
    /// </summary>
    public static float makeMonWaitTime = 1f;
    public static float makeMoninterval = 3f;
    public static int meiboMinCount = 3;
    public static int meiboMaxCount = 6;
    public static int theMaxMonsters = 30;
    /// <summary>
    /// Each spawn point spawns with a chance of 1 in randomMonRange.
    /// </summary>
    public static int randomMonRange = 2;
    /// <summary>
    /// One monster in GetBigMonster is the big kind.
    /// </summary>
    public static int GetBigMonster = 5;
    /// <summary>
    /// Divisors of the stage HP pool: a monster gets between pool/minMonsterHP and
    /// pool/maxMonsterHP.
    /// </summary>
    public static int maxMonsterHP = 5;
    public static int minMonsterHP = 20;
    #endregion

    #region 道具
    public static float buffdestroyTime = 15f;
    public static float buffMoveSpeed = 1f;
    public static int maxHerobuff = 3;
    /// <summary>
    /// Hero pickups by time: {seconds after start, chance %, min count, max count}.
    /// </summary>
    public static int[,] herobuffS = new int[,]
    {
        { 10, 100, 1, 1 },
        { 40, 60, 1, 2 },
        { 80, 50, 1, 2 },
        { 120, 40, 1, 3 },
    };
    #endregion

    #region 英雄价格
    public static int blue02bb = 1000;
    public static int green05bb = 2000;
    public static int purple03bb = 4000;
    public static int red04bb = 8000;
    #endregion
}
