using UnityEngine;

public class Cmerafollow : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Keeps z at -10 so the camera stays in front of the 2D scene.
        transform.position = new Vector3(eventhings.playerPos.x, eventhings.playerPos.y, -10);
    }
}
