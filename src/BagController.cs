/*
 * Shows the player's stored bugs as draggable slots and decides where a dragged bug ends up. Start
 * builds one BagItem per stored record and wires each slot's bug callbacks to the three touch
 * handlers. On touch down, the slot keeps a fresh copy with its count lowered by one, while the
 * touched bug is lifted out to drag freely. On touch up, the bug either goes to the dustbin after
 * a confirm dialog, joins the bugsController line, or flies back to its slot. UpdateView toggles
 * the tips icon and shrinks the layout to fit the background.
 */
using CoffeeBean;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BagController : MonoBehaviour
{
    public GameObject tipsIconObj;
    public RectTransform bgTf;
    public RectTransform layoutTf;
    public BugDustbinController bugDustbinController;
    public BugsController bugsController;
    public GameObject blockObj;
    public BugLuckyController bugLuckyController;
    /// <summary>
    /// The slot the current drag came from; set on touch down, and left null if no slot matched.
    /// </summary>
    private BagItem dragBagItem;

    private void Start()
    {
        BagItemData[] bagItemDatas = SnakeInfoManager.Instance.GetBagItemDatas();
        for (int i = 0; i < bagItemDatas.Length; i++)
        {
            BagItem bagItem = Instantiate(Resources.Load<BagItem>("Prefab/Snack/bagItem"), layoutTf);
            bagItem.SetData(bagItemDatas[i]);
            bagItem.showBug.touchDownAction = OnTouchDownBug;
            bagItem.showBug.touchDragAction = OnTouchDragBug;
            bagItem.showBug.touchUpAction = OnTouchUpBug;
        }
        UpdateView();
    }

    void OnTouchDownBug(Bug bug)
    {
        bugDustbinController.ShowBig = true;
        dragBagItem = null;

        // Finds the slot whose displayed bug was touched. CloneBug then RemoveBug leaves a new bug
        // in the slot and lowers its count, so the slot shows what remains once this one is taken.
        for (int i = 0; i < layoutTf.childCount; i++)
        {
            BagItem bagItem = layoutTf.GetChild(i).GetComponent<BagItem>();
            if (bagItem.showBug == bug)
            {
                bagItem.CloneBug();
                bagItem.RemoveBug();

                // Reparenting to this controller's parent lets the bug move outside the layout.
                // Its scale is reset to one while it is dragged.
                bug.transform.SetParent(transform.parent);
                bug.transform.localScale = Vector3.one;
                dragBagItem = bagItem;
                return;
            }
        }

        // Reached only when no slot holds this bug, so dragBagItem stays null.
        Debug.LogError("not found bug on layoutTf===>" + bug.bugData.id);
    }

    void OnTouchDragBug(Bug bug)
    {

    }

    void OnTouchUpBug(Bug bug)
    {
        // Kept in a local because the callbacks below run after tweens or a dialog answer, and by
        // then another touch down may have replaced dragBagItem.
        BagItem tempDragBagItem = dragBagItem;
        // A disabled behaviour gets no more drag events, so the bug can't be grabbed again while
        // its drop is being resolved.
        bug.enabled = false;
        if (bugDustbinController.pointInRect(bug.transform))
        {
            DustbinTipsController tipsController = Instantiate(Resources.Load<DustbinTipsController>("Prefab/Snack/dustbinTip"), transform.parent);
            tipsController.SetData(bug.bugData);
            // true confirms the discard; false cancels it.
            tipsController.dustbinAction = (bool state) =>
            {
                if (state)
                {
                    blockObj.SetActive(true);
                    bugDustbinController.ShowBig = false;
                    bug.transform.DOMove(bugDustbinController.transform.position, 0.1f);
                    bug.transform.DOScale(0.1f, 0.15f).onComplete = () =>
                    {
                        blockObj.SetActive(false);
                        // The count was already lowered on touch down, so num <= 0 here means this
                        // was the last bug of its kind and the slot itself shrinks away and is
                        // destroyed.
                        SnakeInfoManager.Instance.RemoveBagItemData(tempDragBagItem.data);
                        if (tempDragBagItem.data.num <= 0)
                        {
                            tempDragBagItem.showBug.enabled = false;
                            tempDragBagItem.transform.DOScale(0.1f, 0.15f).onComplete = () =>
                            {
                                Destroy(tempDragBagItem.gameObject);
                                UpdateView();
                            };
                        }
                        Destroy(bug.gameObject);
                    };
                }
                else
                {
                    // Cancelled: the bug flies back and AddBug restores the count taken on touch
                    // down.
                    bugDustbinController.ShowBig = false;
                    blockObj.SetActive(true);
                    bug.transform.DOMove(tempDragBagItem.transform.position, 0.15f).onComplete = () =>
                    {
                        blockObj.SetActive(false);
                        tempDragBagItem.AddBug();
                        Destroy(bug.gameObject);
                    };
                }
            };
        }
        else
        {
            bugDustbinController.ShowBig = false;
            // -1 counts as no valid drop position, and the bug returns to its slot.
            int index = bugsController.FindBugIndex(bug);
            if (index != -1)
            {
                // With no free capacity the drop is refused: the bug returns to its slot and the
                // buy-capacity tip is shown.
                if (!SnakeInfoManager.Instance.HasIdleCapacity())
                {
                    blockObj.SetActive(true);
                    bug.transform.DOMove(tempDragBagItem.transform.position, 0.15f).onComplete = () =>
                    {
                        blockObj.SetActive(false);
                        tempDragBagItem.AddBug();
                        Destroy(bug.gameObject);
                    };
                    bugLuckyController.buyBugCapacityTipsObj.SetActive(true);
                    return;
                }
                // The dragged object now belongs to bugsController and is enabled again so it can
                // be dragged there.
                bugsController.InsertBug(index, bug);
                bug.enabled = true;

                SnakeInfoManager.Instance.RemoveBagItemData(tempDragBagItem.data);
                if (tempDragBagItem.data.num <= 0)
                {
                    tempDragBagItem.showBug.enabled = false;
                    blockObj.SetActive(true);
                    tempDragBagItem.transform.DOScale(0.1f, 0.15f).onComplete = () =>
                    {
                        blockObj.SetActive(false);
                        Destroy(tempDragBagItem.gameObject);
                        UpdateView();
                    };
                }
            }
            else
            {
                blockObj.SetActive(true);
                bug.transform.DOMove(tempDragBagItem.transform.position, 0.15f).onComplete = () =>
                {
                    blockObj.SetActive(false);
                    tempDragBagItem.AddBug();
                    Destroy(bug.gameObject);
                };
            }
        }
    }

    void UpdateView()
    {
        tipsIconObj.gameObject.SetActive(SnakeInfoManager.Instance.GetBagItemDatas().Length != 0);
        // The measurement is deferred by a coroutine step, so it runs after the layout has had a
        // chance to resize for added or destroyed slots.
        StartCoroutine(BugDisplay.DelayTime(0, () =>
        {
            // Example: a layout height of 1200 with a background height of 800 gives scale
            // 800/1200 ≈ 0.67; a layout no taller than the background stays at 1.
            float scale = 1;
            if (layoutTf.sizeDelta.y > bgTf.sizeDelta.y)
            {
                scale = bgTf.sizeDelta.y / layoutTf.sizeDelta.y;
            }
            layoutTf.localScale = Vector3.one * scale;
        }));
    }
}
