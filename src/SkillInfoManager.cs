/*
 * Loads skill level rows from the jineng_lv CSV into a lookup by main id, sub id and level, and
 * keeps the player's level for each skill id in PlayerPrefs as JSON. The static constructor runs
 * before any static member is first used, so even a GetSprite call triggers the CSV load and the
 * level restore. GetSkillData resolves a row by its position in each level-sorted array.
 * SetSkillLv rewrites the whole saved dictionary on each call. Serialization wraps a Dictionary as
 * parallel key and value lists for JsonUtility.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.U2D;
using UnityEngine.UI;


/// <summary>
/// JsonUtility does not serialize Dictionary fields, so the content travels as two lists that are
/// rebuilt into a Dictionary after loading.
/// </summary>
[System.Serializable]
public class Serialization<TKey, TValue> : ISerializationCallbackReceiver
{
    [SerializeField]
    private List<TKey> keys;
    [SerializeField]
    private List<TValue> values;

    Dictionary<TKey, TValue> target;

    public Dictionary<TKey, TValue> ToDictionary()
    {
        return target;
    }

    public Serialization(Dictionary<TKey, TValue> target)
    {
        this.target = target;
    }

    public void OnBeforeSerialize()
    {
        keys = new List<TKey>(target.Keys);
        values = new List<TValue>(target.Values);
    }
    
    public void OnAfterDeserialize()
    {
        // Keys and values are paired only up to the shorter list; a repeated key makes Add throw.
        var count = Math.Min(keys.Count, values.Count);
        target = new Dictionary<TKey, TValue>(count);
        for (var i = 0; i < count; ++i)
        {
            target.Add(keys[i], values[i]);
        }
    }
}
public class SkillData
{
    public string id;
    public int lv;
    public string name;
    public string icon;
    public string miaoshu;
    public int type;

    public string number;  //战斗力
    public int goldtype;       //技能升级花费货币的种类
    public int gold;
    public int unlock;     //解锁数量

    //扩展数据 从id解析
    public int mainId;
    public int subId;

    public override string ToString()
    {
        return string.Format("mainId={0} subId={1} lv={2} name={3}", mainId, subId, lv, name);
    }
}


public class SkillInfoManager
{
    private static Dictionary<string, int> skillLvDict;

    /// <summary>
    /// Keyed by main id, then by sub id, to the rows of that sub-skill in ascending lv order.
    /// </summary>
    private static Dictionary<int, Dictionary<int,SkillData[]>> skillDataConfigDict;
    /// <summary>
    /// The lv 0 row of sub id 0 for each main id, sorted by main id.
    /// </summary>
    private static SkillData[] mainSkillConfigs;

    private const string SKILL_LV_DICT = "SKILL_LV_DICT";

    static SkillInfoManager()
    {
        var configs = ExcelData.ReadCSV<SkillData>("Datas/jineng_lv");

        var cache = new Dictionary<int, Dictionary<int, List<SkillData>>>();
        foreach (var it in configs)
        {
            // The first four characters are the main id and the rest is the sub id, so id
            // "1001001" gives mainId 1001 and subId 1.
            var mainId = int.Parse(it.id.Substring(0,4));
            var subId = int.Parse(it.id.Substring(4));

            it.mainId = mainId;
            it.subId = subId;


            if (!cache.TryGetValue(mainId, out var subDict))
            {
                subDict = new Dictionary<int, List<SkillData>>();
                cache.Add(mainId,subDict);
            }

            if (!subDict.TryGetValue(subId, out var list))
            {
                list = new List<SkillData>();
                subDict.Add(subId,list);
            }

            // The row is inserted before the first of the entries with a higher lv, so the list
            // stays in ascending lv order. Rows already in ascending lv order go to the end.
            var index = list.Count;
            for (int i = index - 1; i >= 0; i--)
            {
                if (list[i].lv > it.lv)
                {
                    index = i;
                }
            }
            list.Insert(index, it);
        }

        skillDataConfigDict = cache.ToDictionary(it => it.Key,
            it => it.Value.ToDictionary(it2 => it2.Key,
                it2 => it2.Value.ToArray()));

        var mainSkills = new List<SkillData>(skillDataConfigDict.Count);

        foreach (var it in skillDataConfigDict)
        {
            // Sub id 0 holds the main skill; its lowest-lv row must have lv 0 to be listed.
            if (it.Value.TryGetValue(0, out var arr))
            {
                if (arr.Length == 0)
                {
                    Debug.LogError($"jineng_lv配置表出错");
                }
                else
                {
                    var mainSkill = arr[0];
                    if (mainSkill.lv == 0)
                    {
                        mainSkills.Add(mainSkill);
                    }
                    else
                    {
                        Debug.LogError($"jineng_lv配置表缺少主技能配置  mainId={mainSkill.mainId} subId={mainSkill.subId} lv=0");
                    }
                }
            }
            else
            {
                Debug.LogError($"jineng_lv配置表出错");
            }
        }

        mainSkillConfigs = mainSkills.OrderBy(it => it.mainId).ToArray();

        InitSkillLv();
    }

    public static SkillData[] GetAllMainSkillData()
    {
        return mainSkillConfigs;
    }

    public static SkillData GetSkillData(string id)
    {
        var mainId = int.Parse(id.Substring(0, 4));
        var subId = int.Parse(id.Substring(4));
        // Uses the saved level for this id, or 1 if none was saved.
        var lv = GetSkillLv(id);

        return GetSkillData(mainId, subId, lv);
    }

    public static SkillData GetSkillData(int mainId, int subId, int level)
    {
        if(skillDataConfigDict.TryGetValue(mainId,out var it))
        {
            if (it.TryGetValue(subId, out var arr))
            {
                // Level is a 1-based position and is not matched against the lv field: level 3
                // returns arr[2]. A level past the end returns null without a log, which callers
                // read as no next level.
                if (level > 0 && level <= arr.Length)
                {
                    return arr[level - 1];
                }
            }
            else
            {
                Debug.LogError($"not found data for mainId={mainId} subId={subId}");
            }
        }
        else
        {
            Debug.LogError($"not found data for mainId={mainId}");
        }

        return null;
    }

    //读取Excel的方法
    public void TestExcelData()
    {
        Debug.LogError("==================TestExcelData======================");
        var datas = GetAllMainSkillData();
        foreach (var item in datas)
        {
            // Logs the level 1 row of sub ids 1 to 3 for each main skill.
            for (int i = 1; i < 4; i++)
            {
                Debug.Log(GetSkillData(item.mainId, i, 1));
            }
        }
    }

    //技能等级
    private static void InitSkillLv()
    {
        // An empty string or a missing key leaves an empty dictionary, so every skill reads as
        // level 1.
        var json = PlayerPrefs.GetString(SKILL_LV_DICT, null);
        if (json != null && json != "")
        {
            skillLvDict = JsonUtility.FromJson<Serialization<string, int>>(json).ToDictionary();
            return;
        }

        skillLvDict = new Dictionary<string, int>();
    }

    public static int GetSkillLv(string id)
    {
        if(skillLvDict.TryGetValue(id, out var lv))
        {
            return lv;
        }
        return 1;
    }




    public static void SetSkillLv(SkillData skillData)
    {
        // Stores the level of the given row under its id and saves the whole dictionary at once.
        skillLvDict[skillData.id] = skillData.lv;
        var json = JsonUtility.ToJson(new Serialization<string, int>(skillLvDict));
        PlayerPrefs.SetString(SKILL_LV_DICT, json);
    }

    //读取PlayerPrefs的方法
    public static void TestSkillLv()
    {
        Debug.LogError("==================TestSkillLv======================");
        var lv = GetSkillLv("1001001");
        Debug.LogError($"GetSkillLv(1001001) ==> lv={lv}");
    }

    //Resources
    private static SpriteAtlas spriteAtlas;
    public static Sprite GetSprite(string name)
    {
        // The atlas is loaded on first use and reused for later calls.
        if (spriteAtlas == null)
        {
            spriteAtlas = Resources.Load<SpriteAtlas>("sprites/skill_up");
        }
        return spriteAtlas.GetSprite(name);
    }













}
