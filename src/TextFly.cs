using UnityEngine;

public class TextFly : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Removes the floating text 2.8 seconds after it appears.
        Destroy(gameObject, 2.8f);
    }

    // Update is called once per frame
    void Update()
    {
        // Moves one world unit per frame rather than per second, so speed depends on frame rate.
        transform.position += Vector3.up;
    }
}
