/*
 * Opens a battle preview for the given bug while this panel exists. Clicking the background
 * destroys the panel, which disables it and so runs CloseBattle.
 */
using UnityEngine;
using UnityEngine.UI;

public class BugDetailController : MonoBehaviour
{
    public Button bgBtn;

    void Start()
    {
        bgBtn.onClick.AddListener(OnClickBg);
    }

    public void SetData(int bugId)
    {
        MiniFightControl.ShowBattle(bugId, 1);
    }

    void OnDisable()
    {
        MiniFightControl.CloseBattle();
    }

    void OnClickBg()
    {
        Destroy(gameObject);
    }
}
