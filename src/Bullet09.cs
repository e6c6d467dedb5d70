using UnityEngine;

/// <summary>
/// Gun 9 orbiting ball: circles its hero (baba) at radius, rotateSpeed degrees per second, and
/// hits each monster it touches for gun 9's attack at babalevel. It is gone when its hero is.
/// </summary>
public class Bullet09 : MonoBehaviour
{
    public Transform baba;
    public int babalevel;
    public float radius = 1.2f;
    public float rotateSpeed = 180f;
    float angle;

    void Update()
    {
        if (baba == null)
        {
            Destroy(gameObject);
            return;
        }
        angle = (angle + rotateSpeed * Time.deltaTime) % 360f;
        double rad = angle * System.Math.PI / 180.0;
        transform.position = baba.position + new Vector3((float)System.Math.Cos(rad) * radius, (float)System.Math.Sin(rad) * radius, 0);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Monster" && collision.GetComponent<MonHP>() != null)
        {
            collision.GetComponent<MonHP>().Hpless(txt_controller.GetBBAttack(9, babalevel).attPoint);
        }
    }
}
