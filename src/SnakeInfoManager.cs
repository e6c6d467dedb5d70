/*
 * Central data store for the snake game. It loads the CSV tables for role unlocks, lucky draws,
 * queue prices and level rewards. It also keeps the board's bug list, the bag of stored bugs and a
 * count of bugs per id and grade. LazyInit must run first, since it reads the tables, sizes the
 * count array and restores saved state. Board changes go through AddBugData, RemoveBugData and
 * SetGrade so the counts stay in step with the list, and each of these saves the list as JSON only
 * when asked. Gold, gem and capacity changes are announced through CMsgDispatcher.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;

public class SnakeInfoManager : CoffeeBean.CSingleton<SnakeInfoManager>, CoffeeBean.IMsgSender
{
    private List<BugData> _bugDatas;
    private List<BagItemData> _bagDatas;

    private LuckyDrawData[] _luckyDrawDatas;
    private RoleUnlockData[] _roleUnlockDatas;
    private BugCapacityData[] _bugCapacityDatas;
    private RewardLvData[] _rewardLvDatas;

    // 记录蛇的累计
    private int[][] _bugGrades;
    public float scaleFactor { get; private set; }

    private int _bugCapacity;
    private const string BUG_DATA_LIST = "BUG_DATA_LIST";
    private const string BUG_CAPACITY = "BUG_CAPACITY";
    private const string BUG_CARD_DATA_LIST = "BUG_CARD_DATA_LIST";
    private const string BAG_DATA_LIST = "BAG_DATA_LIST";

    protected override void LazyInit()
    {
        float referenceWidth = 1080;
        float referenceHeight = 1920;
        float referenceRatio = referenceWidth / referenceHeight;
        float realRatio = (float)Screen.width / Screen.height;

        if(realRatio < referenceRatio)
        {
            // The reference aspect is 1080/1920 = 0.5625. A 1080×2340 screen has 0.4615 and gets a
            // factor of about 0.82, while screens at least as wide as the reference keep 1.
            scaleFactor = realRatio / referenceRatio;
        }
        else
        {
            scaleFactor = 1;
        }

        _roleUnlockDatas = ExcelData.ReadCSV<RoleUnlockData>("CSV/role_unlock");
        _luckyDrawDatas = ExcelData.ReadCSV<LuckyDrawData>("CSV/luck_draw");
        _bugCapacityDatas = ExcelData.ReadCSV<BugCapacityData>("CSV/queue_price");
        _rewardLvDatas = ExcelData.ReadCSV<RewardLvData>("CSV/reward_lv");
        // The capacity cap equals the number of queue-price rows. It must be set before
        // ReadBugCapacity and ReadBugDataList clamp against it.
        MaxBugCapacity = _bugCapacityDatas.Length;

        _bugGrades = new int[_roleUnlockDatas.Length][];
        for(int i = 0; i < _roleUnlockDatas.Length; ++i)
        {
            _bugGrades[i] = new int[3];
        }

        // The grade array is built first because ReadBugDataList counts saved bugs into it.
        ReadBugCapacity();
        ReadBugDataList();
        ReadBagDataList();
    }

    public void TakenReward(RewardLvData data)
    {
        // Type 1 gives one grade-1 bug of the goods id, and types 2 and 3 add the reward amount to
        // gold or gems. Any other type does nothing.
        switch(data.type)
        {
            case 1:
                TakeRewardBug(data.goods, 1, 1);
                break;

            case 2:
                GoldNum += data.reward;
                break;

            case 3:
                GemNum += data.reward;
                break;
        }
    }

    public void TakeRewardBug(int id, int grade, int num)
    {
        for(int i = 0; i < num; ++i)
        {
            // While there is space, each bug is inserted at the front of the board and saved at
            // once; the rest go to the bag one at a time.
            if(HasIdleCapacity())
            {
                AddBugData(id, grade, 0, true);
            }
            else
            {
                AddBugToBag(id, grade, 1);
            }
        }
    }

    public List<RewardLvData> GetRewardLvDatas(int rewardId)
    {
        // Several reward rows can share one id, so this returns every match in table order,
        // possibly none.
        return _rewardLvDatas.Where(it => it.id == rewardId).ToList();
    }

    public BugCapacityData GetBugCapacityData(int number)
    {
        if(number > 0 && number <= _bugCapacityDatas.Length)
        {
            // Tables are looked up by position, so numbers and ids are 1-based row numbers. A
            // value out of range logs an error and returns null.
            return _bugCapacityDatas[number - 1];
        }

        Debug.LogError("not found BugCapacityData with number=" + number);
        return null;
    }

    public RoleUnlockData[] GetRoleUnlockDatas()
    {
        return _roleUnlockDatas;
    }

    public RoleUnlockData GetRoleUnlockData(int id)
    {
        if(id > 0 && id <= _roleUnlockDatas.Length)
        {
            return _roleUnlockDatas[id - 1];
        }

        Debug.LogError("not found RoleUnlockData with id=" + id);
        return null;
    }

    public LuckyDrawData[] GetLuckyDrawDatas()
    {
        return _luckyDrawDatas;
    }

    public LuckyDrawData GetLuckyDrawData(int id)
    {
        if(id > 0 && id <= _luckyDrawDatas.Length)
        {
            return _luckyDrawDatas[id - 1];
        }

        Debug.LogError("not found LuckyDrawData with id=" + id);
        return null;
    }

    public int MaxBugCapacity { get; private set; }

    public int CurrentLv
    {
        get
        {
            return NormalGameLevel._NormalGameLevel.Level;
        }

        private set
        {
            NormalGameLevel._NormalGameLevel.Level = value;
        }
    }

    public int LuckyCount { get; set; }

    public int GoldNum
    {
        get
        {
            return MoneyController.AllGold;
        }
        set
        {
            MoneyController.AllGold = value;
            CoffeeBean.CMsgDispatcher.DispatchMessage(this, CoffeeBean.ECustomMessageType.UPDATE_GOLD, MoneyController.AllGold, true);
        }
    }

    public int GemNum
    {
        get
        {
            return MoneyController.AllDiamonds;
        }
        set
        {
            MoneyController.AllDiamonds = value;
            CoffeeBean.CMsgDispatcher.DispatchMessage(this, CoffeeBean.ECustomMessageType.UPDATE_DIAMOND, MoneyController.AllDiamonds, true);
        }
    }

    public int BugCapacity
    {
        get
        {
            return _bugCapacity;
        }
        set
        {
            // Values above MaxBugCapacity are cut down to it before being saved and announced.
            _bugCapacity = Mathf.Min(value, MaxBugCapacity);

            SaveBugCapacity();
            CoffeeBean.CMsgDispatcher.DispatchMessage(this, CoffeeBean.ECustomMessageType.UPDATA_BUG_CAPACITY);
        }
    }

    public bool HasIdleCapacity()
    {
        // Only bugs on the board count against capacity; bag items do not.
        return _bugDatas.Count < _bugCapacity;
    }

    public BugData[] GetBugDatas()
    {
        return _bugDatas.ToArray();
    }

    public BugData PushBugData(int id, int grade, bool saveFlag = false)
    {
        return AddBugData(id, grade, _bugDatas.Count, saveFlag);
    }

    public int[] GetBugSynthesisIndexs(int id, int grade, int maxNum)
    {
        // Returns board indices in ascending order, stopping at maxNum, and returns fewer when
        // there are not enough matches.
        List<int> list = new List<int>(maxNum);

        for(int i = 0; i < _bugDatas.Count; ++i)
        {
            BugData data = _bugDatas[i];

            if(data.id == id && data.grade == grade)
            {
                list.Add(i);
                if(list.Count >= maxNum)
                {
                    break;
                }
            }
        }

        return list.ToArray();
    }

    public int GetBugCount(int id, int grade)
    {
        // Reads the running count kept by AddBugData, RemoveBugData, SetGrade and ReadBugDataList,
        // without scanning the list.
        return _bugGrades[id - 1][grade - 1];
    }

    public BugData AddBugData(int id, int grade, int index, bool saveFlag = false)
    {
        BugData data = new BugData(id, grade);
        _bugDatas.Insert(index, data);
        // The count rises even when saveFlag is false, so it always matches the in-memory list.
        _bugGrades[id - 1][grade - 1]++; 
        if(saveFlag)
        {
            SaveBugDataList();
        }

        return data;
    }

    public void RemoveBugData(int index, bool saveFlag = false)
    {
        BugData data = _bugDatas[index];
        _bugGrades[data.id - 1][data.grade - 1]--;
        _bugDatas.RemoveAt(index);
        if(saveFlag)
        {
            SaveBugDataList();
        }
    }

    public void SetGrade(int index, int grade, bool saveFlag = false)
    {
        BugData data = _bugDatas[index];
        // The old grade's count is lowered and the new grade's is raised, so the total for the id
        // stays the same.
        _bugGrades[data.id - 1][data.grade - 1]--;
        _bugGrades[data.id - 1][grade - 1]++;

        _bugDatas[index].SetGrade(grade);
        if(saveFlag)
        {
            SaveBugDataList();
        }
    }

    public BagItemData[] GetBagItemDatas()
    {
        return _bagDatas.ToArray();
    }

    private BagItemData FindBugOfBag(int id, int grade)
    {
        foreach(BagItemData data in _bagDatas)
        {
            // Returns the first bag item that matches both id and grade, or null.
            if(data.bugData.id == id && data.bugData.grade == grade)
            {
                return data;
            }
        }

        return null;
    }

    private void AddBugToBag(BagItemData data)
    {
        int index = _bagDatas.Count;
        for(int i = 0; i < _bagDatas.Count; ++i)
        {
            // Keeps the bag sorted by id. The item goes before the first item with a larger id, so
            // it lands after items with the same id, and it is appended when no larger id exists.
            if(data.bugData.id < _bagDatas[i].bugData.id)
            {
                index = i;
                break;
            }
        }

        _bagDatas.Insert(index, data);
    }

    public BagItemData AddBugToBag(int id, int grade, int num)
    {
        BagItemData data = FindBugOfBag(id, grade);
        if(data == null)
        {
            data = new BagItemData()
            {
                bugData = new BugData(id, grade),
                num = 0
            };
            AddBugToBag(data);
        }

        // An existing stack with the same id and grade grows instead of a new item being added,
        // and the bag is saved on every call.
        data.num += num;
        SaveBagDataList();
        return data;
    }

    public void RemoveBagItemData(BagItemData bagItemData)
    {
        // The caller lowers num first. The item leaves the bag only when num is 0 or below, and
        // the bag is saved either way.
        if(bagItemData.num <= 0)
        {
            _bagDatas.Remove(bagItemData);
        }
        SaveBagDataList();
    }

    public int GetDustbinPrice(int id, int grade)
    {
        int gold = GetLuckyDrawData(id).gold;
        
        // The sell price scales the draw table's gold by grade. For gold 10 this gives 10, 45 and
        // 135, and any other grade gives 0.
        if(grade == 1)
        {
            return gold;
        }
        else if(grade == 2)
        {
            return Mathf.FloorToInt(gold * 4.5f);
        }
        else if(grade == 3)
        {
            return Mathf.FloorToInt(gold * 13.5f);
        }

        return 0;
    }

    public void SaveBugCardDataList(BugCardData[] list)
    {
        string buffStr = JsonMapper.ToJson(list);
        PlayerPrefs.SetString(BUG_CARD_DATA_LIST, buffStr);
    }

    public BugCardData[] ReadBugCardDataList()
    {
        string buffStr = PlayerPrefs.GetString(BUG_CARD_DATA_LIST);
        // Returns null when nothing was saved.
        if(buffStr != null && buffStr.Length > 0)
        {
            return JsonMapper.ToObject<BugCardData[]>(buffStr);
        }

        return null;
    }

    private void SaveBugCapacity()
    {
        PlayerPrefs.SetInt(BUG_CAPACITY, _bugCapacity);
    }

    private void ReadBugCapacity()
    {
        // Defaults to 8 slots when no value is saved, then is capped by the table size.
        _bugCapacity = PlayerPrefs.GetInt(BUG_CAPACITY, 8);
        _bugCapacity = Mathf.Min(_bugCapacity, MaxBugCapacity);
    }

    private void SaveBugDataList()
    {
        string buffStr = JsonMapper.ToJson(_bugDatas);
        PlayerPrefs.SetString(BUG_DATA_LIST, buffStr);
    }

    private void ReadBugDataList()
    {
        string buffStr = PlayerPrefs.GetString(BUG_DATA_LIST);
        if(buffStr != null && buffStr.Length > 0)
        {
            _bugDatas = JsonMapper.ToObject<List<BugData>>(buffStr);

            // Extra saved bugs are dropped from the end down to MaxBugCapacity, not to the current
            // BugCapacity, before the counts are rebuilt.
            while(_bugDatas.Count > MaxBugCapacity)
            {
                _bugDatas.RemoveAt(_bugDatas.Count - 1);
            }

            foreach(BugData bd in _bugDatas)
            {
                _bugGrades[bd.id - 1][bd.grade - 1]++;
            }
        }
        else
        {
            _bugDatas = new List<BugData>();
            // A first run starts with one grade-1 bug of id 1, saved at once.
            PushBugData(1, 1, true);
        }
    }

    private void SaveBagDataList()
    {
        string buffStr = JsonMapper.ToJson(_bagDatas);
        PlayerPrefs.SetString(BAG_DATA_LIST, buffStr);
    }

    private void ReadBagDataList()
    {
        string buffStr = PlayerPrefs.GetString(BAG_DATA_LIST);
        if(buffStr != null && buffStr.Length > 0)
        {
            _bagDatas = JsonMapper.ToObject<List<BagItemData>>(buffStr);
        }
        else
        {
            _bagDatas = new List<BagItemData>();
        }
    }
}
