/*
 * Lifts every Renderer under this object to one sorting order above the nearest parent Canvas, so
 * those renderers sort above that canvas. It re-applies order whenever the value is changed at
 * runtime.
 */
using UnityEngine;

public class liziFLY : MonoBehaviour
{

    public int order;
    private int lastorder;
    [SerializeField]
    Canvas rootCanvas;
    Renderer[] renderArray = null;

    // Use this for initialization
    void Start()
    {
        rootCanvas = this.gameObject.GetComponentInParent<Canvas>();
        // Without a parent canvas or without renderers, Start stops early and Update finds no
        // array to apply, so later order changes have no effect.
        if (rootCanvas == null)
        {
            Debug.LogError("没有在 " + this.gameObject.name + " 找到父节点里的Canvas");
            return;
        }
        order = rootCanvas.sortingOrder + 1;

        renderArray = this.gameObject.GetComponentsInChildren<Renderer>();
        if (renderArray == null || renderArray.Length == 0)
        {
            Debug.Log("没有找到 " + this.gameObject.name + " 下的Renderer");
            return;
        }
        int renderArrayLength = renderArray.Length;
        for (int i = 0; i < renderArrayLength; i++)
        {
            renderArray[i].sortingOrder = order;
        }
        // lastorder caches the applied value, so Update only rewrites the renderers once order
        // differs from it.
        lastorder = renderArray[0].sortingOrder;
    }

    // Update is called once per frame
    void Update()
    {
        if (lastorder != order)
        {
            int renderArrayLength = renderArray != null ? renderArray.Length : 0;
            if (renderArray != null && renderArrayLength > 0)
            {
                for (int i = 0; i < renderArrayLength; i++)
                {
                    renderArray[i].sortingOrder = order;
                }
                lastorder = renderArray[0].sortingOrder;
            }
        }
    }
}
