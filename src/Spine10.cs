using UnityEngine;

/// <summary>
/// Merge effect that stays on its hero (baba) and is gone after lifeTime seconds or when the hero
/// is.
/// </summary>
public class Spine10 : MonoBehaviour
{
    public Transform baba;
    public float lifeTime = 1f;

    void Start()
    {
        Destroy(gameObject, lifeTime);
    }

    void Update()
    {
        if (baba == null)
        {
            Destroy(gameObject);
            return;
        }
        transform.position = baba.position;
    }
}
