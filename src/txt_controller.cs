/*
 * Parses CSV text assets into static lookup tables and serves them through static getters: monster
 * HP by level and monster id, checkpoint rewards by level, reward rows by id, and boss attack
 * stats by group and level. Awake fills the four asset-backed tables in order, and each reader
 * splits on newlines and commas and parses the fields with int.Parse, long.Parse or float.Parse.
 * ReadVersion instead takes text from its caller and fills the version table that GetVersion
 * reads. The plain classes at the end are the row types these tables hold.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class txt_controller : MonoBehaviour
{
    public TextAsset role_BB_AttLv;
    public TextAsset monsterHPTxt;
    public TextAsset levelcheckpoint;
    public TextAsset rewardputongcsv;

    /// <summary>
    /// The tables are static, so they persist across scene loads and are shared by every
    /// txt_controller.
    /// </summary>
    public static Dictionary<string,banbenGengXin> ReadVersionDictionary = new();       //版本 监听
    public static Dictionary<int, BBAttack> ReadBBAttackDictionary = new();         //三个boss配置表字典
    public static Dictionary<int, Dictionary<int, MonsterHPTxt>> MonsterHPTxtDictionary = new();         //怪物的血量配置表
    public static Dictionary<int, Levelcheckpoint> LevelcheckpointList = new();         //关卡配置
    public static List<Rewardputong> rewardputonglist = new();      //普通奖励
    private void Awake()
    {
        ReadMonsterHP();
        ReadLevelcheckpoint();
        ReadRewardputong();
        ReadBBAttack();
    }
    //获取版本信息
    public static banbenGengXin GetVersion(string Version)
    {
        // Returns null when the version is absent.
        ReadVersionDictionary.TryGetValue(Version, out banbenGengXin versionItem);

        return versionItem;
    }


    /// <summary>
    /// If the level has no row, TryGetValue leaves monsterList null and the next lookup throws; an
    /// unknown id returns null.
    /// </summary>
    public static MonsterHPTxt GetMonsterHP(int level, int id)
    {
        Dictionary<int, MonsterHPTxt> monsterList;
        MonsterHPTxtDictionary.TryGetValue(level, out monsterList);
        MonsterHPTxt tempMonsterHPTxt;
        monsterList.TryGetValue(id, out tempMonsterHPTxt);
        return tempMonsterHPTxt;
    }

    //关卡奖励
    public static Levelcheckpoint GetLevelcheckpoint(int level)
    {
        Levelcheckpoint tempLevelcheckpoint = null;
        LevelcheckpointList.TryGetValue(level, out tempLevelcheckpoint);
        return tempLevelcheckpoint;
    }
    //获取所有的普通奖励


    public static List<Rewardputong> GetRewardputong(int id)
    {
        // Returns a new list of every row with this id, empty when none match.
        List<Rewardputong> putongrewards = new();
        foreach (Rewardputong rewardputong in rewardputonglist)
        {
            if (rewardputong.id == id)
            {
                putongrewards.Add(rewardputong);
            }
        }
        return putongrewards;
    }

    public void ReadRewardputong()
    {
        // A second read would append every row again, so the list is filled only while it is
        // empty. The dictionary readers below guard the same way, where a repeated Add would
        // throw.
        if (rewardputonglist.Count > 0)
        {
            return;
        }
        // Row 0 is the header and the last split piece is skipped: the text "h\na\nb\n" splits
        // into four pieces, and rows a and b are read. A file with no final newline loses its last
        // row.
        string[] lines = rewardputongcsv.text.Split('\n'); // 获取没一行的内容

        for (int i = 1; i < lines.Length - 1; i++)
        {
            string[] rowArray = lines[i].Split(','); // 获取每一格的内容

            // Several rows may share an id; GetRewardputong collects them all.
            Rewardputong rewardputonginstance = new()
            {
                id = int.Parse(rowArray[0]),
                miaoshu = rowArray[1],
                name = rowArray[2],
                type = int.Parse(rowArray[3]),
                heroID = int.Parse(rowArray[4]),
                count = int.Parse(rowArray[5]),
                probability = int.Parse(rowArray[6])
            };
            rewardputonglist.Add(rewardputonginstance);
        }
    }

    public void ReadLevelcheckpoint()
    {
        if (LevelcheckpointList.Count > 0)
        {
            return;
        }
        string[] lines = levelcheckpoint.text.Split('\n'); // 获取每一行的内容
        for (int i = 1; i < lines.Length - 1; i++)
        {
            string[] rowArray = lines[i].Split(','); // 获取每一格的内容
            Levelcheckpoint checkpoint = new()
            {
                LevelID = int.Parse(rowArray[0])
            , name = rowArray[1]
      ,
                type = int.Parse(rowArray[2])
     ,
                gold = int.Parse(rowArray[3])
      ,
                diamond = int.Parse(rowArray[4])
      ,
                jiangli = int.Parse(rowArray[5])
            };
            // A duplicate LevelID throws on Add.
            LevelcheckpointList.Add(checkpoint.LevelID, checkpoint);
        }


    }

    public void ReadMonsterHP()
    {
        if (MonsterHPTxtDictionary.Count > 0)
        {
            return;
        }
        string[] monsterLines = monsterHPTxt.text.Split('\n'); // 获取每一行的内容

        // Column 0 is the level, and each later column m is the HP of monster id m. The row
        // "3,100,200" maps level 3 to id 1 = 100 and id 2 = 200, the ids MonHP.Start looks up.
        for (int i = 1; i < monsterLines.Length - 1; i++)
        {
            string[] rowArray = monsterLines[i].Split(','); // 获取每一格的内容
            // Only its level is used, as the outer key.
            MonsterHPTxt monsterHP = new MonsterHPTxt();

            monsterHP.level = int.Parse(rowArray[0]);
            Dictionary<int, MonsterHPTxt> dictionaryLevel = new();
            for (int m = 1; m < rowArray.Length; m++)
            {
                MonsterHPTxt monsterHP2 = new MonsterHPTxt();
                monsterHP2.hp = long.Parse(rowArray[m]);
                monsterHP2.id = m;
                dictionaryLevel.Add(monsterHP2.id, monsterHP2);
            }
            // A repeated level throws on Add.
            MonsterHPTxtDictionary.Add(monsterHP.level, dictionaryLevel);
        }
    }

    //怪物类型获取
    public static BBattack02 GetBBAttack(int id, int level)
    {
        BBAttack tempAttackJijiao;
        // An unknown id leaves tempAttackJijiao null, so the next line throws; an unknown level
        // returns null.
        ReadBBAttackDictionary.TryGetValue(id, out tempAttackJijiao); //jijiaoConfigID

        BBattack02 myNowLvItem;
        tempAttackJijiao.levelToatt.TryGetValue(level, out myNowLvItem);  //这就是你要的

        return myNowLvItem;
    }
    //读取怪物类型
    public void ReadBBAttack()
    {
        if (ReadBBAttackDictionary.Count > 0)
        {
            return;
        }
        string[] lines = role_BB_AttLv.text.Split('\n'); // 获取每一行的内容
        // Dictionary keys come from this counter, not from column 0. It rises by one per run of
        // consecutive rows sharing column 0, so ids 1, 1, 2, 2, 3 give keys 1, 2 and 3, and ids
        // that skip a number still get consecutive keys.
        int thisID = 1;
        BBAttack tempAttackJijiao = new BBAttack();
        for (int i = 1; i < lines.Length - 1; i++)
        {
            string[] rowArray = lines[i].Split(','); // 获取每一格的内容

            BBattack02 attackJijiao = new BBattack02();
            attackJijiao.name = rowArray[1];
            attackJijiao.level = int.Parse(rowArray[2]);
            attackJijiao.attPoint = int.Parse(rowArray[3]);
            attackJijiao.attSpeed = float.Parse(rowArray[4], CultureInfo.InvariantCulture);
            attackJijiao.shotRange = float.Parse(rowArray[5], CultureInfo.InvariantCulture);
            attackJijiao.aoe = float.Parse(rowArray[6], CultureInfo.InvariantCulture);
            attackJijiao.attCount = int.Parse(rowArray[7]);

            // The second-to-last split piece is the final data row, so the group being built is
            // stored here; a final row of a new id first closes the previous group.
            if (i == lines.Length - 2)
            {
                // With ids 1, 2, 3 ending on a lone id-3 row, group 2 is stored under key 2 here,
                // and the lone row is then stored as its own group under key 3.
                if (int.Parse(rowArray[0]) != thisID)
                {
                    ReadBBAttackDictionary.Add(thisID++, tempAttackJijiao);
                    tempAttackJijiao = new BBAttack();
                }
                tempAttackJijiao.id = int.Parse(rowArray[0]);
                tempAttackJijiao.levelToatt.Add(attackJijiao.level, attackJijiao);
                ReadBBAttackDictionary.Add(thisID, tempAttackJijiao);
            }
            else
            {
                if (int.Parse(rowArray[0]) == thisID)
                {
                    tempAttackJijiao.id = int.Parse(rowArray[0]);
                    // Levels within one group must be unique, because Add throws on a repeat.
                    tempAttackJijiao.levelToatt.Add(attackJijiao.level, attackJijiao);
                }
                else
                {
                    ReadBBAttackDictionary.Add(thisID, tempAttackJijiao);

                    thisID++;
                    tempAttackJijiao = new BBAttack();
                    tempAttackJijiao.id = int.Parse(rowArray[0]);
                    tempAttackJijiao.levelToatt.Add(attackJijiao.level, attackJijiao);

                }
            }
        }
    }
    #region 板本信息  - 最后弃用
    /// <summary>
    /// Unlike the asset readers, this one reads from row 0 with no header skip and no early return,
    /// and it throws on a repeated version.
    /// </summary>
    public static void ReadVersion(string txt)
    {

        string[] lines = txt.Split('\n'); // 获取每一行的内容
        for (int i = 0; i < lines.Length - 1; i++)//最后一行为空，所以-1
        {
            string[] rowArray = lines[i].Split(','); // 获取每一格的内容

            banbenGengXin versionItem = new()
            {
                version = rowArray[0],
                type = int.Parse(rowArray[1])
            };

            ReadVersionDictionary.Add(versionItem.version, versionItem);
        }

    }
    #endregion
}
#region 板本
public class banbenGengXin
{
    public string version;
    public int type;
}
#endregion

#region 三个boss的配置表
public class BBAttack
{
    public int id;
    /// <summary>
    /// Keyed by level; ReadBBAttack fills it and GetBBAttack reads it.
    /// </summary>
    public Dictionary<int, BBattack02> levelToatt = new();
}
public class BBattack02
{
    public int level;
    public string name;
    public int attPoint;
    public float attSpeed;
    public float shotRange;
    public float aoe;
    public int attCount;
}
#endregion
#region 怪物的血量配置表
public class MonsterHPTxt
{
    /// <summary>
    /// Equals the CSV column index the HP was read from.
    /// </summary>
    public int id;        //怪物类别
    public int level;       //关卡
    public long hp;         //血量

}
#endregion
#region 配置表里边的奖励表
public class Levelcheckpoint
{
    public int LevelID;        //关卡ID
    public string name;       //名字
    public int type;         //限定奖励还是普通奖励
    public int gold;//关卡给啥奖，金币，钻石，奖励
    public int diamond;//关卡给啥奖，金币，钻石，奖励
    public int jiangli;//关卡给啥奖，金币，钻石，奖励

}
//普通奖励
public class Rewardputong
{
    public int id;        //奖励ID
    public string miaoshu;       //描述
    public string name;         //名字
    public int type;//1 英雄  2 钱    3 钻石
    public int heroID;//英雄Id
    public int count;//奖励数量
    public int probability;//概率
    public string icon;//图标


}
#endregion
