using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The player's health. It sits on the player's hit collider (the CircleCollider2D that
/// invincibility and charging switch off). A hit is a monster body (tag "Monster"), a boss bullet
/// or a boss ray touching it; each hit costs 1 HP, then hits are ignored for hitCD seconds (one
/// that stays on the player hits again after that). At 0 HP the defeat panel opens: UIGameOver in
/// the endless scene, otherwise the UIGG panel under the main canvas.
/// </summary>
public class PlayerHP : MonoBehaviour
{
    public static PlayerHP _playerHP;
    /// <summary>
    /// Defeat panel of the normal mode (UIGG).
    /// </summary>
    public const string GGPanelPath = "Prefab/ui/UIGG";

    public int myNowMeHP;
    public bool ImDead;
    public float hitCD = 1f;
    float lastHitTime = -100f;

    void Awake()
    {
        _playerHP = this;
        myNowMeHP = eventhings.playerhp;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Monster") || collision.GetComponent<bossbullet>() || collision.GetComponent<Thisray>())
        {
            Onhit();
        }
    }

    /// <summary>
    /// Something hostile that stays on the player hits again once hitCD has passed.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        OnTriggerEnter2D(collision);
    }

    public void Onhit()
    {
        if (myNowMeHP <= 0 || Time.time - lastHitTime < hitCD)
        {
            return;
        }
        lastHitTime = Time.time;
        myNowMeHP--;
        if (myNowMeHP <= 0)
        {
            myNowMeHP = 0;
            ImGoToDead();
        }
    }

    void ImGoToDead()
    {
        ImDead = true;
        if (SceneManager.GetActiveScene().name == "FightEndless")
        {
            UIGameOver._UIGameOver.UiGameOver();
        }
        else if (UiMainNormal._uiMain != null)
        {
            UiMainNormal._uiMain.UIGameOver = Instantiate(Resources.Load(GGPanelPath), UiMainNormal._uiMain.transform) as GameObject;
        }
    }
}
