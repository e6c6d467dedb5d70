/*
 * One row in the saved list: its buttons pass the row's 1-based number from id to SaveJiedian to
 * load or delete that entry, and loading also calls WarringToSave.
 */
using UnityEngine;
using UnityEngine.UI;

public class JiedianShowGOB : MonoBehaviour
{
    public Text id;
    public Text myTxt;
    public Button Loadjiedian,DelthisJiedian;
    public SaveJiedian theSaveJiedian;

    private void Awake()
    {
        DelthisJiedian.onClick.AddListener(DelthisJiedianButton);
        Loadjiedian.onClick.AddListener(LoadjiedianButton);
    }

    void LoadjiedianButton()
    {
        WarringToSave._WarringToSave.WarringStart();
        
        theSaveJiedian.LoadJiedian(int.Parse(id.text));
    }
    void DelthisJiedianButton()
    {
        theSaveJiedian.DelJiedian(int.Parse(id.text));
    }

   
   
}
