/// <summary>
/// Endless-mode settings.
/// </summary>
public static class everEndless
{
    #region 刷怪
    public static float makeMonintervalEndless = 5f;
    public static int meiboMinCount = 3;
    public static int meiboMaxCount = 6;
    /// <summary>
    /// Every passEndlesslevelup levels a wave gets passEndlesslevelupMon more monsters.
    /// </summary>
    public static int passEndlesslevelup = 10;
    public static int passEndlesslevelupMon = 2;
    public static int theMaxMonsters = 40;
    /// <summary>
    /// Extra waves at 0/10/40/60/90 % of the level's EXP (min inclusive, max exclusive).
    /// </summary>
    public static int meiboMinCount0 = 3;
    public static int meiboMaxCount0 = 5;
    public static int meiboMinCount10 = 4;
    public static int meiboMaxCount10 = 7;
    public static int meiboMinCount40 = 5;
    public static int meiboMaxCount40 = 9;
    public static int meiboMinCount60 = 6;
    public static int meiboMaxCount60 = 10;
    public static int meiboMinCount90 = 8;
    public static int meiboMaxCount90 = 12;
    #endregion

    #region 怪物权重 (Mon01 绿, Mon02 蓝, Mon03 紫, Mon04 大)
    public static int xiaolv = 50;
    public static float xiaolvless = 0.5f;
    public static int xiaolvminimum = 20;
    public static int xiaolan = 30;
    public static float xiaolanless = 0.3f;
    public static int xiaolanminimum = 10;
    public static int xiaolanmaxmum = 30;
    public static int xiaozi = 15;
    public static int daxishou = 5;
    #endregion

    #region 怪物血量
    public static long blueMonHP = 30;
    public static long greenMonHP = 60;
    public static long purpleMonHP = 120;
    public static long MonHP04 = 200;
    public static long MonHP05 = 300;
    public static long MonHP06 = 400;
    public static long MonHP07 = 600;
    public static long MonHP08 = 1000;
    /// <summary>
    /// Extra HP share per endless level: level 3 adds 3 * 0.1 = 30 %.
    /// </summary>
    public static float addHPEndlesslevel = 0.1f;
    /// <summary>
    /// Monster HP to kill for one endless level (the EXP bar), growing like the monsters' HP.
    /// </summary>
    public static long levelMonsterHP = 600;
    public static long LevelMonsterHP(int level) => (long)System.Math.Round(levelMonsterHP * (1 + level * addHPEndlesslevel));
    #endregion

    #region 道具
    public static float makeHerobuffTime = 25f;
    public static int maxHerobuff = 3;
    public static int maxGethero = 12;
    public static float makebufftime = 20f;
    public static float makebufftime02 = 45f;
    public static int makebuffMax01 = 2;
    public static int makebuffMax02 = 1;
    #endregion
}
