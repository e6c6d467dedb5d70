using UnityEngine;

/// <summary>
/// A short Spine effect, gone after lifeTime seconds: the merge effect stays on its hero (baba) and
/// goes with it; without a hero (the spawn warning spine10_02) it stays where it was made.
/// </summary>
public class Spine10 : MonoBehaviour
{
    public Transform baba;
    public float lifeTime = 1f;
    bool onHero;

    void Start()
    {
        onHero = baba != null;
        Destroy(gameObject, lifeTime);
    }

    void Update()
    {
        if (!onHero)
        {
            return;
        }
        if (baba == null)
        {
            Destroy(gameObject);
            return;
        }
        transform.position = baba.position;
    }
}
