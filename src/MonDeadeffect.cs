/*
 * Death effect that removes itself 3 s after Awake and plays a colour trigger chosen by monster
 * id.
 */
using UnityEngine;

public class MonDeadeffect : MonoBehaviour
{
    private Animator myanimator;
    private void Awake()
    {
        myanimator = GetComponent<Animator>();
        Destroy(this.gameObject, 3);
    }




    internal void DeadAnim(int id)
    {
        // Ids 3 and 4 both fire purple; any other id sets no trigger.
        switch (id)
        {
            case 1:
                myanimator.SetTrigger("blue");
                break;
            case 2:
                myanimator.SetTrigger("green");
                break;
            case 3:
                myanimator.SetTrigger("purple");
                break;
            case 4:
                myanimator.SetTrigger("purple");
                break;
            default:
                break;
        }
    }
}
