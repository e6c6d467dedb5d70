/*
 * Keeps a vertical column of bug views in step with the bug data list held by SnakeInfoManager,
 * and adds, merges, reorders and recycles bugs. Each change to bugList is paired with a
 * RemoveBugData or AddBugData call at the same index. It is then followed by UpdateTotalLen,
 * UpdateBugs and a UPDATA_BUG_CAPACITY message, which resizes the placeholder slots drawn under
 * the last bug. A drag lifts a bug out of the list; on release the bug is reinserted, moved, or
 * sent to the dustbin after confirmation.
 */
using System.Collections.Generic;
using UnityEngine;
using CoffeeBean;
using Spine.Unity;
using DG.Tweening;

public class BugsController : MonoBehaviour, IMsgReceiver, IMsgSender
{
    public BugDustbinController bugDustbinController;
    public GameObject blockObj;
    /// <summary>
    /// Copy of bugList.Count, refreshed only by UpdateTotalLen. UpdateBugCapacity reads it, so
    /// UpdateTotalLen must run before a capacity message is sent.
    /// </summary>
    private int bugCount;
    private float totalLen;
    /// <summary>
    /// Index i here matches SnakeInfoManager's bug data index i, except during a drag: OnBugDown
    /// removes the bug from this list only, and its data entry stays at prevIndex.
    /// </summary>
    private List<Bug> bugList;
    /// <summary>
    /// Index the dragged bug had when it was picked up; used to restore it, or to address its data
    /// entry on release.
    /// </summary>
    private int prevIndex = -1;
    /// <summary>
    /// UpdateBugs leaves a gap the height of dragBug before this index; -1 means no gap.
    /// </summary>
    private int dragIndex = -1;
    private Bug dragBug;

    /// <summary>
    /// Parent of the placeholder slots. It is created in Start, so UpdateBugCapacity does nothing
    /// if a capacity message arrives earlier.
    /// </summary>
    private Transform emptyBugLayerTf;

    // Start is called before the first frame update
    void Start()
    {
        GameObject go = new GameObject("emptyBugLayer");
        go.transform.SetParent(transform, false);
        go.transform.localScale = Vector3.one;
        emptyBugLayerTf = go.transform;
        emptyBugLayerTf.SetSiblingIndex(-1);

        BugData[] bug_datas = SnakeInfoManager.Instance.GetBugDatas();
        bugCount = bug_datas.Length;
        bugList = new List<Bug>(bugCount);
        for (int i = 0; i < bugCount; i ++) {
            AddBug(bug_datas[i], i, false);
        }
        UpdateBugs(false);
        UpdateTotalLen();
        UpdateToCenter(false);

        // Runs after UpdateTotalLen so that bugCount holds the loaded bugs when the placeholders
        // are counted.
        UpdateBugCapacity();
    }

    private void OnEnable() {
        // 消息处理
        CMsgDispatcher.AddMessageHandler(this, ECustomMessageType.UPDATA_BUG_CAPACITY, OnUpdateBugCapacity);
        CMsgDispatcher.AddMessageHandler(this, ECustomMessageType.BUGSYNTHESIS, OnBugSynthesis);;
    }

    private void OnDisable() {
        // 消息处理
        CMsgDispatcher.RemoveMessageHandler(this, ECustomMessageType.UPDATA_BUG_CAPACITY);
        CMsgDispatcher.RemoveMessageHandler(this, ECustomMessageType.BUGSYNTHESIS);
    }

    /// <summary>
    /// param[0] is taken as a BugData whose id and grade select the bugs to merge.
    /// </summary>
    void OnBugSynthesis(params object[] param)
    {
        // 成功
        BugData bugData = (BugData)param[0];
        AddBug(bugData.id, bugData.grade, true);
    }

    void OnUpdateBugCapacity(object data)
    {
        UpdateBugCapacity();
    }

    /// <summary>
    /// Sets the placeholder count to capacity minus bug count. Example: capacity 5 with 3 bugs and
    /// 1 placeholder gives diffNum 1, so one slot is added; with 4 placeholders diffNum is -2 and
    /// the last two are destroyed.
    /// </summary>
    void UpdateBugCapacity() 
    {
        if (emptyBugLayerTf == null) 
        {
            return;
        }
        int diffNum = SnakeInfoManager.Instance.BugCapacity - (bugCount + emptyBugLayerTf.childCount);
        if (diffNum > 0) {
            for (int i = 0; i < diffNum; i++) {
                GameObject go = Instantiate(Resources.Load<GameObject>("Prefab/Snack/emptyBug"));
                go.transform.SetParent(emptyBugLayerTf, false);
                // childCount already includes the new slot, so the 120-unit slots are centred at
                // -60, -180, -300 and so on below the layer's origin.
                go.transform.localPosition = new Vector3(0, -(emptyBugLayerTf.childCount * 120 - 60), 0);
            }
        } else if (diffNum < 0) {
            for (int i = 0; i < -diffNum; i++) {
                // Destroy is deferred to the end of the frame, so childCount does not drop inside
                // this loop; each pass takes the next child from the end.
                if (emptyBugLayerTf.childCount > i) {
                    Destroy(emptyBugLayerTf.GetChild(emptyBugLayerTf.childCount-1-i).gameObject);
                }
            }
        }
    }

    public void DragMove(float offsetY) {
        if (dragBug != null) {
            return;
        }
        transform.localPosition += new Vector3(0, offsetY, 0);
    }

    /// <summary>
    /// Parented to this container so a bug's localPosition can be copied onto the effect directly.
    /// </summary>
    private BugSynthesisController GenBugSynthesisController()
    {
        GameObject prefab = Resources.Load<GameObject>("Prefab/Snack/bugSynthesis");
        return Instantiate(prefab, transform).GetComponent<BugSynthesisController>();
    }

    /// <summary>
    /// With synthesisFlag set, merges the three bugs matching id and grade into one bug of grade+1
    /// at the first bug's index. Otherwise it adds a new bug at index 0, the top of the column.
    /// </summary>
    public void AddBug(int id, int grade, bool synthesisFlag)
    {
        if (synthesisFlag) {
            // 合成
            int needNum = 3;
            int[] synthesisIndexs = SnakeInfoManager.Instance.GetBugSynthesisIndexs(id, grade, needNum);
            // Needs exactly needNum matches. blockObj blocks input until the first bug's scale
            // tween finishes; the tween's target is the bug, so UpdateBugs' DOKill on the bug's
            // transform, run by an earlier hide callback, leaves it running.
            if (synthesisIndexs.Length == needNum) {
                blockObj.SetActive(true);
                int firstIndex = synthesisIndexs[0];
                // 播出来两个图标
                BugSynthesisController firstSynthesisController = GenBugSynthesisController();
                firstSynthesisController.transform.localPosition = bugList[firstIndex].transform.localPosition;
                // 聚集
                Bug firstBug = bugList[firstIndex];
                firstBug.transform.DOScale(0.1f, 0.3f).SetTarget(firstBug).onComplete = () => {
                    // Looked up again at callback time because removing the other two bugs may
                    // already have shifted the list.
                    int tempBugIndex = bugList.IndexOf(firstBug);
                    BugData tempBugData = firstBug.bugData;
                    firstBug.transform.DOKill(false);
                    Destroy(firstBug.gameObject);
                    // Data and list entries are removed at the same index, and the grade+1 bug is
                    // then inserted at that same index in both.
                    SnakeInfoManager.Instance.RemoveBugData(tempBugIndex, false);
                    bugList.RemoveAt(tempBugIndex);
                    UpdateTotalLen();

                    BugData newBugData = SnakeInfoManager.Instance.AddBugData(tempBugData.id, tempBugData.grade+1, tempBugIndex, true);
                    AddBug(newBugData, tempBugIndex, true);
                    // Unity defers Destroy to the end of the frame, so the destroyed firstBug's
                    // position can still be read here.
                    bugList[tempBugIndex].transform.localPosition = firstBug.transform.localPosition;
                    UpdateBugs(true);
                    // 更新队列容量
                    CMsgDispatcher.DispatchMessage(this, ECustomMessageType.UPDATA_BUG_CAPACITY);

                    blockObj.SetActive(false);
                };
                
                firstSynthesisController.PlaySynthesis(() => {
                    Destroy(firstSynthesisController.gameObject);
                });

                //播出来 消失
                for (int i = 1; i < synthesisIndexs.Length; i ++) {
                    int bugindex = synthesisIndexs[i];
                    BugSynthesisController otherSynthesisController = GenBugSynthesisController();
                    otherSynthesisController.transform.localPosition = bugList[bugindex].transform.localPosition;
                    // 聚集
                    Bug otherBug = bugList[bugindex];
                    // The bug is removed when its hide effect ends, not when this tween ends; its
                    // index is looked up at that point.
                    otherBug.transform.DOScale(0.1f, 0.3f);
                    // 消失
                    otherSynthesisController.PlayHide(() => {
                        int tempBugIndex = bugList.IndexOf(otherBug);
                        otherBug.transform.DOKill(false);
                        Destroy(otherBug.gameObject);
                        SnakeInfoManager.Instance.RemoveBugData(tempBugIndex, true);
                        bugList.RemoveAt(tempBugIndex);
                        UpdateTotalLen();
                        UpdateBugs(true);
                        // 更新队列容量
                        CMsgDispatcher.DispatchMessage(this, ECustomMessageType.UPDATA_BUG_CAPACITY);
                        Destroy(otherSynthesisController.gameObject);
                    });
                }
            } else {
                BannerTips.Show("合成失败,id=" + id);
            }
        } else {
            // 正常生产
            int tempFindIndex = 0;
            BugData bugData = SnakeInfoManager.Instance.AddBugData(id, grade, tempFindIndex, true);
            AddBug(bugData, tempFindIndex, false);
            UpdateTotalLen();
            UpdateBugs(true);
            // 更新队列容量
            CMsgDispatcher.DispatchMessage(this, ECustomMessageType.UPDATA_BUG_CAPACITY);

            BugSynthesisController bugSynthesisController = GenBugSynthesisController();
            // The private AddBug placed the bug at (0, -height/2), which is already its index-0
            // slot. The effect therefore shows where the bug settles, even though its move tween
            // has only just begun.
            bugSynthesisController.transform.localPosition = bugList[tempFindIndex].transform.localPosition;
            bugSynthesisController.PlayShow(()=>{
                Destroy(bugSynthesisController.gameObject);
            });
        }
    }

    /// <summary>
    /// Creates a bug view, wires its touch callbacks and inserts it into bugList at index. Updating
    /// SnakeInfoManager and totalLen is left to the caller.
    /// </summary>
    private void AddBug(BugData data, int index, bool synthesisFlag) {
        RoleUnlockData roleunlockData = SnakeInfoManager.Instance.GetRoleUnlockData(data.id);
        GameObject prefab = Resources.Load<GameObject>("Prefab/Snack/bug_" + roleunlockData.anim_name);
        Bug bug = Instantiate(prefab).GetComponent<Bug>();
        bug.transform.SetParent(transform);
        if (!synthesisFlag) {
            bug.transform.localPosition = new Vector3(0, -bug.GetHeight()/2, 0);
        }
        bug.SetData(data);
        bug.touchDownAction = OnBugDown;
        bug.touchDragAction = OnBugDrag;
        bug.touchUpAction = OnBugUp;
        bugList.Insert(index, bug);
    }

    /// <summary>
    /// Bugs span from y = 0 down to y = -totalLen, so raising the container by totalLen/2 centres
    /// the column on its parent's origin; for example, totalLen 600 gives y = 300.
    /// </summary>
    private void UpdateToCenter(bool bAnim) {
        float toCenterY = totalLen / 2;
        if (bAnim) {
            transform.DOLocalMoveY(toCenterY, 0.15F, false);
        } else {
            transform.localPosition = new Vector3(0, toCenterY, 0);
        }
    }

    private void UpdateTotalLen() {
        bugCount = bugList.Count;
        totalLen = 0;
        foreach (Bug bug in bugList) {
            totalLen += bug.GetHeight();
        }
    }

    /// <summary>
    /// Maps the bug's drop point to an insertion index. It returns -1 if the list is empty or the
    /// bug is 150 or more units off-centre, and 0 at or above the top. It returns i when the point
    /// lies between the centre of bug i-1 (or the top) and the centre of bug i, and Count
    /// otherwise. With two 100-tall bugs, y -30 gives 0, -120 gives 1 and -170 gives 2.
    /// </summary>
    public int FindBugIndex(Bug bug) {
        float localx = bug.transform.localPosition.x;
        // The dragged bug sits under this container's grandparent, so the container's and its
        // parent's y are subtracted to bring the bug's y into this container's space.
        float localy = bug.transform.localPosition.y - transform.localPosition.y - transform.parent.localPosition.y;
        if (bugList.Count > 0 && Mathf.Abs(localx) < 150) {
            if (localy >= 0) {
                return 0;
            } 

            float topY = 0;
            float prevY = 0;
            for (int i = 0; i < bugList.Count; i ++) {
                float nextY = topY - bugList[i].GetHeight()/2;
                if (localy <= prevY && localy >= nextY) {
                    return i;
                }
                prevY = nextY;
                topY = topY - bugList[i].GetHeight();
            }
            return bugList.Count;
        } 
        return -1;
    }

    private void UpdateDragIndex(Bug bug) {
        int index = FindBugIndex(bug);
        if (index != dragIndex) {
            dragIndex = index;
            UpdateBugs(true);
        }
    }

    /// <summary>
    /// Stacks bugs downward from y = 0, each centred in its own height, leaving a gap before
    /// dragIndex, then puts the placeholder layer under the last bug. Heights 80 and 120 give
    /// centres -40 and -140 and the layer at -200. With dragIndex 1 and a 100-tall dragBug, the
    /// second centre moves to -240 and the layer to -300.
    /// </summary>
    private void UpdateBugs(bool bAnim) {
        int bugCount = bugList.Count;
        float posY = 0;
        for (int i = 0; i < bugCount; i ++) {
            Bug bug = bugList[i];
            if (i == dragIndex) {
                posY -= dragBug.GetHeight();
            }
            float height = bug.GetHeight() / 2;
            posY -= height;
            //跳到第几级
            bug.transform.SetSiblingIndex(i);
            // Earlier tweens on the bug are killed first so an older move does not fight the new
            // target position.
            bug.transform.DOKill(false);
            Vector3 toPos = new Vector3(0, posY, 0);
            if (bAnim) {
                bug.transform.DOLocalMove(toPos, 0.15f, false);
            } else {
                bug.transform.localPosition = toPos;
            }
            posY -= height;
        }

        Vector3 emptyLayerPos = new Vector3(0, posY, 0);
        if (bAnim) {
            emptyBugLayerTf.DOLocalMove(emptyLayerPos, 0.15f, false);
        } else {
            emptyBugLayerTf.transform.localPosition = emptyLayerPos;
        }
    }


    /// <summary>
    /// Only the list entry is removed. The bug is reparented two levels up so it can move freely
    /// over the column while the rest of the column closes the gap.
    /// </summary>
    private void OnBugDown(Bug bug) {
        bugDustbinController.ShowBig = true;
        dragBug = bug;
        prevIndex = bugList.IndexOf(bug);
        dragIndex = -1;

        bugList.RemoveAt(prevIndex);
        UpdateTotalLen();

        bug.transform.SetParent(transform.parent.parent);

        UpdateBugs(true);
    }

    private void OnBugDrag(Bug bug) {
    }

    /// <summary>
    /// Over the dustbin, the bug is refused if it is the last one or is still needed for upgrades;
    /// otherwise a confirmation tip decides. Anywhere else, the bug goes where FindBugIndex says,
    /// or back to prevIndex if it was dropped off the column.
    /// </summary>
    private void OnBugUp(Bug bug) {
        dragIndex = -1;
        Bug tempDragBug = dragBug;
        dragBug = null;
        if (bugDustbinController.pointInRect(bug.transform)) {
            //不能放进去
            if (bugList.Count < 1) {
                BannerTips.Show("数量太少，不能回收");
                bugDustbinController.ShowBig = false;
                bugList.Insert(prevIndex, bug);
                UpdateTotalLen();
                tempDragBug.transform.SetParent(transform);
                UpdateBugs(true);
                // 更新队列容量
                CMsgDispatcher.DispatchMessage(this, ECustomMessageType.UPDATA_BUG_CAPACITY);
                return;
            }

            BugCardData[] bugCardDatas = SnakeInfoManager.Instance.ReadBugCardDataList();
            if (bugCardDatas != null) {
                // 统计共有几个可以合成
                int totalNum = 0;
                foreach (BugCardData data in bugCardDatas) {
                    if (data != null && data.id == bug.bugData.id && data.grade == bug.bugData.grade + 1) {
                        totalNum ++;
                    }
                }

                if (totalNum > 0) {
                    // 当前的个数 小于等于 可以合成的总个数 * 3 就弹提示
                    int bugCount = SnakeInfoManager.Instance.GetBugCount(bug.bugData.id, bug.bugData.grade);
                    // GetBugCount still includes the dragged bug, whose data was kept. With 2
                    // cards one grade higher the limit is 6, so holding 6 such bugs shows the
                    // refusal tip and holding 7 opens the dustbin tip.
                    if (bugCount <= totalNum * 3) {
                        GameObject prefab = Resources.Load<GameObject>("Prefab/Snack/noDustbinTip");
                        NoDustbinTipsController noDustbinTipsController = GameObject.Instantiate(prefab, transform.parent.parent).GetComponent<NoDustbinTipsController>();
                        noDustbinTipsController.SetData(bug.bugData);
                        bugDustbinController.ShowBig = false;
                        bugList.Insert(prevIndex, bug);
                        UpdateTotalLen();
                        tempDragBug.transform.SetParent(transform);
                        UpdateBugs(true);
                        // 更新队列容量
                        CMsgDispatcher.DispatchMessage(this, ECustomMessageType.UPDATA_BUG_CAPACITY);
                        return;
                    }
                }
            }

            GameObject dustbinTipPrefab = Resources.Load<GameObject>("Prefab/Snack/dustbinTip");
            DustbinTipsController dustbinTipsController = GameObject.Instantiate(dustbinTipPrefab, transform.parent.parent).GetComponent<DustbinTipsController>();
            dustbinTipsController.SetData(bug.bugData);
            dustbinTipsController.dustbinAction = (state) => {
                if (state) {
                    bug.enabled = false;
                    bugDustbinController.ShowBig = false;
                    blockObj.SetActive(true);
                    // 先飞到容器中心
                    bug.transform.DOMove(bugDustbinController.transform.position, 0.1f, false);
                    bug.transform.DOScale(0.1f, 0.15f).onComplete = () => {
                        blockObj.SetActive(false);
                        // Only the data entry is removed here; the list entry was removed in
                        // OnBugDown, so prevIndex still addresses the data entry.
                        SnakeInfoManager.Instance.RemoveBugData(prevIndex, true);
                        Destroy(bug.gameObject);
                        // 更新队列容量
                        CMsgDispatcher.DispatchMessage(this, ECustomMessageType.UPDATA_BUG_CAPACITY);
                    };
                } else {
                    bugDustbinController.ShowBig = false;
                    bugList.Insert(prevIndex, bug);
                    UpdateTotalLen();
                    tempDragBug.transform.SetParent(transform);
                    UpdateBugs(true);
                    // 更新队列容量
                    CMsgDispatcher.DispatchMessage(this, ECustomMessageType.UPDATA_BUG_CAPACITY);
                }
            };
   
        } else {
            bugDustbinController.ShowBig = false;
            int findIndex = FindBugIndex(bug);
            if (findIndex == -1) {
                bugList.Insert(prevIndex, bug);
                UpdateTotalLen();
            } else {
                // findIndex was computed on the list without this bug. The data matches that list
                // once the old entry at prevIndex is removed, so data and list are inserted at the
                // same index.
                SnakeInfoManager.Instance.RemoveBugData(prevIndex, false);
                SnakeInfoManager.Instance.AddBugData(bug.bugData.id, bug.bugData.grade, findIndex, true);
                bugList.Insert(findIndex, bug);
                UpdateTotalLen();
                // 更新队列容量
                CMsgDispatcher.DispatchMessage(this, ECustomMessageType.UPDATA_BUG_CAPACITY);
            }

            tempDragBug.transform.SetParent(transform);
            UpdateBugs(true);
        } 
    }

    /// <summary>
    /// Adopts an existing bug view: adds its data entry and its bugList entry at the same index,
    /// and wires its touch callbacks to this controller.
    /// </summary>
    public void InsertBug(int index, Bug bug) {
        SnakeInfoManager.Instance.AddBugData(bug.bugData.id, bug.bugData.grade, index, true);
        bug.touchDownAction = OnBugDown;
        bug.touchDragAction = OnBugDrag;
        bug.touchUpAction = OnBugUp;
        bugList.Insert(index, bug);
        UpdateTotalLen();
        // 更新队列容量
        CMsgDispatcher.DispatchMessage(this, ECustomMessageType.UPDATA_BUG_CAPACITY);

        bug.transform.SetParent(transform);
        UpdateBugs(true);
    }
}
