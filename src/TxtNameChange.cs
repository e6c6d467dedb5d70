/*
 * Renumbers level files in a batch when the button is pressed. The add and jian fields give an
 * offset, and an empty field counts as 0. For each level from 500 down to 1 that
 * LevelJson.IsExistOldLevelData reports, the Lv file moves from Datas/old to Datas/new under
 * number i + add - jian. The file is then read back, its lv field is set to that number, and it is
 * written again. For example, add 5 and jian 2 turn Lv10 into Lv13. The coroutine yields between
 * steps, so the work spreads across frames.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TxtNameChange : MonoBehaviour
{
    public Text add, jian;
    public Button button;

    private void Awake()
    {
        button.onClick.AddListener(Kaishizhuanhuan);
    }

    private void Kaishizhuanhuan()
    {
        StartCoroutine(Kaishi());
    }
    IEnumerator Kaishi()
    {
        int addx;
        if (add.text != "")
        {
            addx = int.Parse(add.text);
        }
        else
        {
            addx = 0;
        }
        int jiany;
        if (jian.text != "")
        {
            jiany = int.Parse(jian.text);
        }
        else
        {
            jiany = 0;
        }
        for (int i = 500; i > 0; i--)
        {
            if (LevelJson.IsExistOldLevelData(i))
            {
                string oldPath = Application.dataPath + "/Resources/Datas/old/" + "Lv" + i + ".txt";
                string newPath = Application.dataPath + "/Resources/Datas/new/" + "Lv" + (i + addx - jiany) + ".txt";

                //改变名字
                System.IO.FileInfo file = new System.IO.FileInfo(oldPath);
                // FileInfo.MoveTo throws if the target file already exists, which stops the
                // coroutine.
                file.MoveTo(newPath);
                yield return null;

                ZalviniaLevelData levelData = GetNewLevelData(i + addx - jiany);
                levelData.lv = i + addx - jiany;
                SaveNewLevelData(levelData);
                yield return null;

                yield return new WaitForSeconds(0.1f);
                print("执行关卡:" + i + "  到:" + levelData.lv);
            }
        }
    }

    public static void SaveNewLevelData(ZalviniaLevelData Level)
    {
        // Writing happens only in the Windows editor; on other platforms this method does nothing.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            var str = LitJson.JsonMapper.ToJson(Level);
            var Path = Application.dataPath + "/Resources/Datas/new/" + "Lv" + Level.lv + ".txt";
            var sw = new System.IO.StreamWriter(Path);
            sw.Write(str);
            sw.AutoFlush = true;
            sw.Close();

        }

    }

    public static ZalviniaLevelData GetNewLevelData(int Level)
    {
        string str;
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            var Path = Application.dataPath + "/Resources/Datas/new/" + "Lv" + Level + ".txt";
            var sr = new System.IO.StreamReader(Path);
            str = sr.ReadToEnd();
            sr.Close();
        }
        else
        {
            // Outside the Windows editor, the text comes from a Resources TextAsset instead of the
            // file system.
            str = (Resources.Load("Datas/new/Lv" + Level) as TextAsset).text;
        }
        if (str != null)
        {
            return LitJson.JsonMapper.ToObject<ZalviniaLevelData>(str);
        }
        else
        {
            return null;
        }
    }
}
