using UnityEngine;

/// <summary>
/// Laser boss warning line or ray: it stays on its boss (baba) with the boss's turn, and is gone
/// after deadTime seconds or when the boss is.
/// </summary>
public class Thisray : MonoBehaviour
{
    public Transform baba;
    public float deadTime = 1f;

    void Start()
    {
        Destroy(gameObject, deadTime);
    }

    void Update()
    {
        if (baba == null)
        {
            Destroy(gameObject);
            return;
        }
        transform.position = baba.position;
        transform.rotation = baba.rotation;
    }
}
