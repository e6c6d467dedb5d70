/*
 * Shows the player's HP as up to four heart objects. The first instance becomes the shared _me,
 * and every 0.1 seconds Update01 reads PlayerHP.myNowMeHP and turns on the first that many of h1
 * to h4.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHP_image : MonoBehaviour
{
    public GameObject h1;
    public GameObject h2;
    public GameObject h3;
    public GameObject h4;
    public static UIHP_image _me;
    private void Start()
    {
        if (_me == null)
        {
            _me = this;
        }
        else
        {
            // A later instance removes only its own component; _me keeps the first.
            Destroy(this);
        }
        InvokeRepeating("Update01", 0.1f, 0.1f);
    }
    public void Update01()
    {
        // For example, HP 2 shows h1 and h2 and hides h3 and h4. Values outside 0 to 4 match no
        // case and leave the hearts as they were.
        switch (PlayerHP._playerHP.myNowMeHP)
        {
            case 0:
                h1.SetActive(false);
                h2.SetActive(false);
                h3.SetActive(false);
                h4.SetActive(false);
                break;
            case 1:
                h1.SetActive(true);
                h2.SetActive(false);
                h3.SetActive(false);
                h4.SetActive(false);
                break;
            case 2:
                h1.SetActive(true);
                h2.SetActive(true);
                h3.SetActive(false);
                h4.SetActive(false);
                break;
            case 3:
                h1.SetActive(true);
                h2.SetActive(true);
                h3.SetActive(true);
                h4.SetActive(false);
                break;
            case 4:
                h1.SetActive(true);
                h2.SetActive(true);
                h3.SetActive(true);
                h4.SetActive(true);
                break;
        }

    }
}
