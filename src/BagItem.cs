/*
 * Holds one bag slot: the bug shown in it and a count label for its stored record. BagController
 * calls SetData once, then CloneBug and RemoveBug on touch down, and AddBug when a drag is
 * cancelled; each count change refreshes the label.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BagItem : MonoBehaviour
{
    public Text bugNumText;

    public Bug showBug { get; private set; }

    public BagItemData data { get; private set; }

    public void SetData(BagItemData data)
    {
        this.data = data;
        if (showBug != null)
        {
            Destroy(showBug.gameObject);
        }

        RoleUnlockData roleUnlockData = CoffeeBean.CSingleton<SnakeInfoManager>.Instance.GetRoleUnlockData(data.bugData.id);
        GameObject go = Resources.Load<GameObject>("Prefab/Snack/bug_" + roleUnlockData.anim_name);
        Bug bug = Instantiate(go).GetComponent<Bug>();
        bug.transform.SetParent(transform, false);
        bug.SetData(data.bugData);
        showBug = bug;

        // The first sibling draws first, so the count text stays on top of the bug.
        showBug.transform.SetAsFirstSibling();

        ((RectTransform)transform).sizeDelta = ((RectTransform)showBug.transform).sizeDelta;

        UpdateView();
    }

    public void CloneBug()
    {
        // Unity doesn't serialize delegate fields or the property-backed bugData, so the callbacks
        // and data are copied by hand onto the clone that replaces the dragged bug.
        Bug bug = Instantiate(showBug);
        bug.transform.SetParent(transform, false);
        bug.touchDownAction = showBug.touchDownAction;
        bug.touchDragAction = showBug.touchDragAction;
        bug.touchUpAction = showBug.touchUpAction;

        bug.CopyBugData(showBug);
        showBug = bug;

        showBug.transform.SetAsFirstSibling();
    }

    public void RemoveBug()
    {
        data.num -= 1;

        UpdateView();
    }

    public void AddBug()
    {
        data.num += 1;

        UpdateView();
    }

    void UpdateView()
    {
        bugNumText.text = string.Format("x{0}", data.num);
    }
}
