/*
 * Singleton that toggles one warning object. Edits elsewhere call WarringStart, and editor save,
 * read and test actions call WarringEnd. A second instance destroys only its own component.
 */
using UnityEngine;

public class WarringToSave : MonoBehaviour
{
    public GameObject myText;
    public static WarringToSave _WarringToSave;
    private void Awake()
    {
        if (_WarringToSave == null)
        {
            _WarringToSave = this;
        }
        else
        {
            Destroy(this);
        }
    }
    public void WarringStart()
    {
        myText.SetActive(true);
    }
    public void WarringEnd()
    {
        myText.SetActive(false);
    }
}
