/*
 * Pulls the object toward the world point (3.2, 8.8) by 0.2 units per frame and destroys it after
 * 0.9 s.
 */
using UnityEngine;

public class LIZIStar : MonoBehaviour
{

    Vector2 targetPos = new Vector2(3.2f, 8.8f);

    void Start()
    {
        Destroy(this.gameObject, 0.9f);
    }

    // Update is called once per frame
    void Update()
    {
        this.transform.position = Vector2.MoveTowards(this.transform.position, targetPos, 0.2f);
    }
}
