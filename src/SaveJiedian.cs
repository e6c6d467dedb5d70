/*
 * Saves placed formations through LevelJson and lists them. SaveboJiedian gathers every
 * JiedianScript in the scene into one named entry, ShowjiedianSS builds one numbered row per entry
 * under jiedianjiedian, and each row calls LoadJiedian or DelJiedian with its number. Row numbers
 * are list positions plus one, so a save or delete renumbers the rows, and both methods end by
 * rebuilding the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SaveJiedian : MonoBehaviour
{
    public GameObject jiedianShowPrefab, jiedianINgame;
    public RectTransform jiedianjiedian;
    public Text jiedianName;
    public Button SaveJiedianButton;
    List<GameObject> jiedianshowS = new List<GameObject>();

    private void Start()
    {
        SaveJiedianButton.onClick.AddListener(SaveboJiedian);
        ShowjiedianSS();
    }

    public void LoadJiedian(int id)
    {
        // Rows are numbered from 1, hence id - 1.
        var thisJiedian = LevelJson.GetJiedianData()[id - 1];
        
        foreach (var _jiedianState in thisJiedian.jiedianStateS)
        {
            // Each saved state becomes its own group object carrying that state's settings.
            var j = Instantiate(jiedianINgame).GetComponent<JiedianScript>();
            j.AllEdit = true;
            
            j.MonAi = _jiedianState.MonAI;
            j.CountS = _jiedianState.repeatCount;
            j.MonId = _jiedianState.MonID;
            j.RepeatCountTime = _jiedianState.repeatCountTime;
            j.WaitTimeS = _jiedianState.BirthTime;

            foreach (var _monVect2 in _jiedianState.MonsPosS)
            {
                // Prefabs come from the SysEditor on this same object, indexed by the saved
                // 1-based MonID.
                var mo = Instantiate(GetComponent<SysEditor>().Mons[_jiedianState.MonID - 1],
                    new Vector2(_monVect2.x, _monVect2.y), Quaternion.identity, j.transform);

                mo.GetComponent<MonsterMove>().enabled = false;
                
                mo.GetComponent<MonHP>().id = _jiedianState.MonID;
                mo.GetComponent<MonHP>().CountS = _jiedianState.repeatCount;
                mo.GetComponent<MonHP>().WaitTimeS = _jiedianState.BirthTime;
                mo.GetComponent<MonHP>().RepeatCountTime = _jiedianState.repeatCountTime;
                
                mo.AddComponent<OnDes>();
                mo.AddComponent<FindSave>();

                var cans = GameObject.Instantiate(Resources.Load("Prefab/EditMap/EditMonCanvas"), mo.transform) as GameObject;
                
                var g = cans.GetComponentInChildren<UnityEngine.UI.Image>().gameObject;
                var clean = g.AddComponent<CleanMon>();
                clean.myfather = mo;
                
                

                // Loaded monsters join nowMonS but not ClickBackground's undo batch, so Z does not
                // remove them.
                SysEditor.nowMonS.Add(mo);
            }
        }
    }

    public void DelJiedian(int id)
    {
        var jiedians = LevelJson.GetJiedianData();
        jiedians.RemoveAt(id - 1);
        LevelJson.SaveJiedianData(jiedians);
        ShowjiedianSS();
    }

    public void ShowjiedianSS()
    {
        // Old rows are cleared first, so repeated calls do not stack duplicate rows.
        foreach (var v in jiedianjiedian.GetComponentsInChildren<JiedianShowGOB>())
        {
            Destroy(v.gameObject);
        }

        var jiedians = LevelJson.GetJiedianData();
        int i = 0;
        // A null list stops here after the clearing, which leaves the panel empty.
        if (jiedians == null)
        {
            print("没有发现节点");
            return;
        }

        foreach (var jiedian in jiedians)
        {
            i++;
            var  j = Instantiate(jiedianShowPrefab, jiedianjiedian).GetComponent<JiedianShowGOB>();
            j.id.text = i.ToString();
            j.myTxt.text = jiedian.name;
             j.theSaveJiedian = this;
        }

        // Content height is 60 per row.
        jiedianjiedian.sizeDelta = new Vector2(0, jiedians.Count * 60);
        print("共保存了:" + jiedians.Count + "个,节点");
    }

    public void SaveboJiedian()
    {
        var al = FindObjectsOfType<JiedianScript>();
        if (al.Length == 0)
        {
            print("场上未发现节点");
            return;
        }

        var ji = new JiedianList();

        // An empty name field falls back to a fixed placeholder name.
        if (jiedianName.text != "")
        {
            ji.name = jiedianName.text;
        }
        else ji.name = "没有名字";

        // Every group in the scene, including loaded ones, goes into this single entry.
        foreach (var jie in al)
        {
            var _state = new JiedianState();
            {
                _state.MonID = jie.MonId;
                _state.MonAI = jie.MonAi;
                _state.BirthTime = jie.WaitTimeS;
                _state.repeatCount = jie.CountS;
                _state.repeatCountTime = jie.RepeatCountTime;
            }

            // Positions come from each group's vector2s list.
            foreach (var v in jie.vector2s)
            {
                var _mont = new MonVect2();
                print(v.x);
                print(v.y);
                _mont.x = v.x;
                _mont.y = v.y;
                _state.MonsPosS.Add(_mont);
            }


            ji.jiedianStateS.Add(_state);
        }

        var list = LevelJson.GetJiedianData();
        
        if (list == null)
        {
            list = new List<JiedianList>();
        }

        // The new entry goes first, so the latest save appears as row 1 and earlier rows move down
        // one.
        if (list.Count > 0) list.Insert(0, ji);
        else
            list.Add(ji);

        LevelJson.SaveJiedianData(list);
        ShowjiedianSS();
    }
}
