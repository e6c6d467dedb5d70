/*
 * Draws three stacked 500×100 IMGUI buttons at y 100, 300 and 500 on every GUI pass.
 */
using UnityEngine;

public class Entry : MonoBehaviour
{
    void OnGUI()
    {
        if (GUI.Button(new Rect(150, 100, 500, 100), "AnalyticsEntry"))
        {
            
        }
        if (GUI.Button(new Rect(150, 300, 500, 100), "Push"))
        {
        }
        if (GUI.Button(new Rect(150, 500, 500, 100), "Social"))
        {
        }
    }
}
