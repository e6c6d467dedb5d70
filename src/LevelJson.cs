/*
 * Defines the JSON shapes for monster wave data and saves and loads them with LitJson. Saving and
 * the file-based reads run only in the Windows editor, using files under Assets/Resources/Datas.
 * Elsewhere, per-level data is read from the built Resources, and the jiedian list comes back as
 * null.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.IO;
#region 怪物部分
/// <summary>
/// 单个怪物出生点及属性
/// </summary>
//每个怪物位置
//创建每个怪物的pos
public class MonVect2
{
    public float x;
    public float y;
}
/// <summary>
/// 每波怪物的情况
/// </summary>
public class JiedianState
{
    public int MonID;
    public int MonAI;//出生AI 类型
    public float BirthTime;
    public List<MonVect2> MonsPosS = new List<MonVect2>();
    public int repeatCount;
    public float repeatCountTime;
}

public class JiedianList
{
    public string name;
    public List<JiedianState> jiedianStateS = new List<JiedianState>();
}
/// <summary>
/// 按关卡，波次
/// </summary>
public class ZalviniaLevelData
{//生成在同一个进度条上面
    /// <summary>
    /// lv also names the file, e.g. lv 3 saves to Datas/Lv3.txt.
    /// </summary>
    public int lv;

    public int beijing;

    public int WarringBO;
    public List<float> lv_bo = new List<float>();
    public List<MonsterPos> Mons = new List<MonsterPos>();

}
#endregion
public class LevelJson : MonoBehaviour
{

    #region 怪物部分

    /// <summary>
    /// 保存级别数据方法
    /// </summary>
    /// <param name="jiedianLists"></param>
    public static void SaveJiedianData(List<JiedianList> jiedianLists)
    {
        //存储数据到本地中的路径
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            // Only the Windows editor writes; on any other platform the call does nothing.
            string levelDataJson = JsonMapper.ToJson(jiedianLists);

            StreamWriter sw = new StreamWriter(Application.dataPath + "/Resources/Datas/jiedian/jiedianS.txt");
            sw.Write(levelDataJson);

            sw.AutoFlush = true;
            // Closing the writer flushes the JSON to disk.
            sw.Close();
        }
    }
    /// <summary>
    /// 获取级别数据
    /// </summary>
    /// <returns></returns>
    public static List<JiedianList> GetJiedianData()
    {
        string json;
        // Outside the Windows editor this returns null, since the list is only read from the
        // project folder.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            StreamReader sr = new StreamReader(Application.dataPath + "/Resources/Datas/jiedian/jiedianS.txt");
            //读取
            json = sr.ReadToEnd();
            sr.Close();
        }
        else
        {
            return null;
        }
        if (json != null)
        {
            return JsonMapper.ToObject<List<JiedianList>>(json);
        }
        return null;
    }

    #endregion

    #region 波次部分

    /// <summary>
    /// 保存级别数据方法
    /// </summary>
    /// <param name="Level"></param>
    public static void SaveLevelData(ZalviniaLevelData Level)
    {
        //存储数据到本地中的路径
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            string levelDataJson = JsonMapper.ToJson(Level);

            StreamWriter sw = new StreamWriter(Application.dataPath + "/Resources/Datas/Lv" + Level.lv + ".txt");
            sw.Write(levelDataJson);

            sw.AutoFlush = true;
            sw.Close();
        }
    }
    /// <summary>
    /// 获取级别数据
    /// </summary>
    /// <param name="Level"></param>
    /// <returns></returns>
    public static ZalviniaLevelData GetLevelData(int Level)
    {//Resources/Datas/
        string json;
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            StreamReader sr = new StreamReader(Application.dataPath + "/Resources/Datas/Lv" + Level + ".txt");
            //读取
            json = sr.ReadToEnd();
            sr.Close();
        }
        else
        {

            // Resources.Load takes the path without the .txt extension, so level 3 loads
            // Datas/Lv3.
            json = (Resources.Load("Datas/Lv" + Level) as TextAsset).text;
        }
        if (json != null)
        {
            return JsonMapper.ToObject<ZalviniaLevelData>(json);
        }
        return null;
    }
    #endregion
    /// <summary>
    /// Both checks return false off the Windows editor, whatever files exist; the old variant looks
    /// in Datas/old instead.
    /// </summary>
    public static bool IsExistLevelData(int lv)
    {
        return Application.platform == RuntimePlatform.WindowsEditor && File.Exists(Application.dataPath + "/Resources/Datas/Lv" + lv + ".txt");
    }
    public static bool IsExistOldLevelData(int lv)
    {
        return Application.platform == RuntimePlatform.WindowsEditor && File.Exists(Application.dataPath + "/Resources/Datas/old/Lv" + lv + ".txt");
    }
}
