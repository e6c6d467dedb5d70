/*
 * Destroys any collider entering its trigger, adds one to eventhings.playerCoins and refreshes the
 * coin label.
 */
using UnityEngine;
using TMPro;

public class GetCoin : MonoBehaviour
{
    public static int nowCoin;
    private void OnTriggerEnter2D(Collider2D collision) {
        Destroy(collision.gameObject);
        eventhings.playerCoins ++;
        UIshowCoinKill._uIshow.VoidCoinText();
    }
}
