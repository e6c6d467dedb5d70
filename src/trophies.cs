using UnityEngine;

/// <summary>
/// Drops when a monster dies: id coins (bigger kinds drop more) scattered around it under the
/// "other" root, a power-up in buffChance percent of deaths, and one more kill on the kill
/// counter when it is shown.
/// </summary>
public class trophies : MonoBehaviour
{
    public GameObject coin;
    public GameObject buff;
    public int buffChance = 20;

    public void DropTrophies(int id)
    {
        if (coin != null)
        {
            for (int i = 0; i < id; i++)
            {
                Instantiate(coin, transform.position, Quaternion.identity, eventhings.AllotherS_GameObject.transform);
            }
        }
        if (buff != null && Random.Range(0, 100) < buffChance)
        {
            Instantiate(buff, transform.position, Quaternion.identity, eventhings.AllotherS_GameObject.transform);
        }
        if (UIshowCoinKill._uIshow != null)
        {
            UIshowCoinKill._uIshow.monsterKills++;
            UIshowCoinKill._uIshow.VoidKillText();
        }
    }
}
