/*
 * Draggable bug view. SetData picks its idle animation, grade scale and grade badge. The drag
 * interface methods forward begin, move and end to touch callbacks set by the owner, and while
 * dragged the bug follows the pointer on the plane of its own rect.
 */
using CoffeeBean;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;

public class Bug : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    /// <summary>
    /// Indexed by grade - 1, so grade must be 1 to 3: for example, grade 2 scales to 1.2.
    /// </summary>
    public static float[] ScaleArr = { 1f, 1.2f, 1.4f };

    public System.Action<Bug> touchDownAction;
    public System.Action<Bug> touchDragAction;
    public System.Action<Bug> touchUpAction;

    public BugData bugData { get; private set; }

    private SkeletonGraphic skeletonGraphic;
    private BugGradeController bugGradeController;

    public static BugGradeController CreateBugGradeController(Transform parent)
    {
        BugGradeController bugGradeController = Instantiate(Resources.Load<BugGradeController>("Prefab/Snack/bugGrade"), parent);
        // Default badge offset, which cards keep; Bug's Awake moves its own badge to (64, 70).
        bugGradeController.transform.localPosition = new Vector3(50, 60, 0);
        return bugGradeController;
    }

    public void CopyBugData(Bug bug)
    {
        // A new BugData is built so the clone doesn't share the original's data object.
        SetData(new BugData(bug.bugData.id, bug.bugData.grade));
    }

    void Awake()
    {
        skeletonGraphic = transform.Find("skeleton").GetComponent<SkeletonGraphic>();
        bugGradeController = CreateBugGradeController(transform);
        bugGradeController.transform.localPosition = new Vector3(64, 70, 0);
    }

    public float GetHeight()
    {
        // Height after the grade scale: a rect 100 high at grade 3 gives 140.
        return (transform as RectTransform).sizeDelta.y * transform.localScale.y;
    }

    public void SetData(BugData data)
    {
        bugData = data;

        RoleUnlockData roleUnlockData = SnakeInfoManager.Instance.GetRoleUnlockData(bugData.id);
        skeletonGraphic.AnimationState.SetAnimation(0, roleUnlockData.anim_name + "_idle", true);

        float scale = ScaleArr[bugData.grade - 1];
        transform.localScale = new Vector3(scale, scale, 1);

        bugGradeController.SetGrade(data.grade);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        touchDownAction?.Invoke(this);
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector3 pos;
        // Skipped when the pointer can't be projected onto the rect's plane, which leaves the bug
        // where it was.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(transform as RectTransform, eventData.position, eventData.pressEventCamera, out pos))
        {
            transform.position = pos;
        }

        touchDragAction?.Invoke(this);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        touchUpAction?.Invoke(this);
    }
}
