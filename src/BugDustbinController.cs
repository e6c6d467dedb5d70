/*
 * Dustbin drop target: ShowBig swaps between the normal and red art, and pointInRect tells whether
 * a transform's position lies inside the target rect. Start picks the camera for that test: the
 * main camera when worldCameraPath is empty, otherwise the Camera on the object found by that
 * path.
 */
using UnityEngine;

public class BugDustbinController : MonoBehaviour
{
    public string worldCameraPath;
    public GameObject normalObj;
    public GameObject redObj;
    public RectTransform rectRtf;
    Camera worldCamera;
    private bool _showBig;
    public bool ShowBig
    {
        set
        {
            // Acts only on a change, so setting the same value twice does nothing.
            if (_showBig != value)
            {
                _showBig = value;
                if (_showBig)
                {
                    ToBig();
                }
                else
                {
                    ToNormal();
                }
            }
        }
        get
        {
            return _showBig;
        }
    }

    void ToBig()
    {
        normalObj.SetActive(false);
        redObj.SetActive(true);
    }

    void ToNormal()
    {
        normalObj.SetActive(true);
        redObj.SetActive(false);
    }

    private void Start()
    {
        normalObj.SetActive(true);
        redObj.SetActive(false);
        if (worldCameraPath == "")
        {
            worldCamera = Camera.main;
        }
        else
        {
            worldCamera = GameObject.Find(worldCameraPath).GetComponent<Camera>();
        }
    }

    public bool pointInRect(Transform tf)
    {
        // The world position is converted to screen space with the same camera that then tests the
        // rect.
        Vector3 screenPoint = worldCamera.WorldToScreenPoint(tf.position);
        return RectTransformUtility.RectangleContainsScreenPoint(rectRtf, screenPoint, worldCamera);
    }
}
