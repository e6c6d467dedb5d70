/*
 * On click this pause button plays a sound, freezes game time and opens the pause panel prefab
 * under UiMainNormal, storing the panel there.
 */
using UnityEngine;
using UnityEngine.UI;
public class JoyPause : MonoBehaviour
{
    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(TogamePause);
    }
    private void TogamePause()
    {
        Audio_Controller._myAUD.Button02Mp3Play();
        Time.timeScale = 0;
        UiMainNormal._uiMain.UIPause_Panel = Instantiate(Resources.Load("Prefab/ui/Pause_Panel"), UiMainNormal._uiMain.transform) as GameObject;
    }
}
