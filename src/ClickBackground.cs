/*
 * Turns clicks on the editor background into placed monsters. OnPointerDown reads the shape in
 * FormationEditor.xuanzeID and the monster in EditMonSpos.nowXuanZhe, then one placement method
 * lays out a single monster, a line, a grid or a ring, with sizes read from FormationEditor's text
 * fields through the Get helpers. Each spawned monster has movement disabled, gets editor
 * components and an EditMonCanvas child, and is added to SysEditor.nowMonS and to linshimonst, the
 * batch that holding Z destroys.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class ClickBackground : MonoBehaviour ,IPointerDownHandler
{
    /// <summary>
    /// Supplies the Mons prefab array and the 1-based selection nowXuanZhe that the placement
    /// methods read.
    /// </summary>
    public EditMonSpos _editMonSpos;
    /// <summary>
    /// Temporary measuring object for the ring; Quan spawns it and destroys it in the same call.
    /// </summary>
    public GameObject quanPrefab;
    /// <summary>
    /// Group parent for a formation: each instance gets AllEdit = true and takes the spawned
    /// monsters as children. Dange does not use it.
    /// </summary>
    public GameObject jiedianPrefab;
    
    /// <summary>
    /// Holds only the most recent batch, because each placement method clears it first, so Z undoes
    /// just that batch.
    /// </summary>
    public List<GameObject> linshimonst = new List<GameObject>();

    private void Update()
    {
        // Z is checked while held, so the loop runs on the first frame and the Count check stops
        // it after the clear. Only the monsters are destroyed; a group object from the placement
        // stays.
        if (Input.GetKey(KeyCode.Z) & linshimonst.Count>0)
        {
            foreach (var Mon in linshimonst)
            {
                SysEditor.nowMonS.Remove(Mon);
                Destroy(Mon);
            } 
            linshimonst.Clear();
        }
      
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Called on every press, including the Ctrl or Shift presses that return below without
        // placing.
        WarringToSave._WarringToSave.WarringStart();
        
        if (Input.GetKey(KeyCode.LeftControl) | Input.GetKey(KeyCode.LeftShift))
            return;
        // z is zeroed so monsters sit on the 2D plane rather than at the camera's z.
        Vector3 ClicPoint = Camera.main.ScreenToWorldPoint(eventData.position);
        ClicPoint.z = 0;

        // 1 places one monster, 2 a horizontal line, 3 a vertical line, 4 a grid, 5 a ring; any
        // other value places nothing.
        switch (FormationEditor.xuanzeID)
        {
            case 1:
                Dange(ClicPoint);
                break;
            case 2:
                Hang(ClicPoint);
                break;
            case 3:
                Lie(ClicPoint);
                break;
            case 4:
                ZHenlie(ClicPoint);
                break;
            case 5:
                Quan(ClicPoint);
                break;
        }
    }

    private void Quan(Vector3 wPos)
    {
        linshimonst.Clear();
        
        // The radius comes back through Banjin, and the return value is the angle step in degrees.
        float jiaodu = GetJiaodu(out float Banjin);
        // A zero or negative step would never reach 360, so it places nothing.
        if (jiaodu <= 0) return;
            // Rotating this object about z swings its child sprite around the click, and the x
            // scale set from the radius stretches that child's x offset.
            var quanObj = Instantiate(quanPrefab, wPos, Quaternion.identity);

            quanObj.transform.localScale  = new Vector2(Banjin,1);
            

            var jiedian = Instantiate(jiedianPrefab).transform;
            jiedian.GetComponent<JiedianScript>().AllEdit = true;
            // Steps from jiaodu up to 360 inclusive: with 30 that is 30, 60 ... 360, so 12 enemies
            // and the last lands where 0 would be.
            for (float i = jiaodu; i <= 360;)
            {
                quanObj.transform.rotation = Quaternion.Euler(0,0,i);
                // After each rotation, the child's world position is this monster's spot on the
                // ring.
                var point = quanObj.GetComponentInChildren<SpriteRenderer>().transform.position;
                // nowXuanZhe is 1-based, hence the -1 when indexing Mons.
                var monj = Instantiate(_editMonSpos.Mons[_editMonSpos.nowXuanZhe-1],point,Quaternion.identity,jiedian);
                
                monj.GetComponent<MonHP>().id = _editMonSpos.nowXuanZhe;
                monj.GetComponent<MonsterMove>().enabled = false;

                monj.AddComponent<OnDes>();
                monj.AddComponent<FindSave>();
                
                SysEditor.nowMonS.Add(monj);
                linshimonst.Add(monj);

              // Each monster gets its own EditMonCanvas, and the CleanMon on its Image points back
              // to the monster through myfather.
              var cans = GameObject.Instantiate(Resources.Load( "Prefab/EditMap/EditMonCanvas"), monj.transform) as GameObject;    
                var imageObj = cans.GetComponentInChildren<UnityEngine.UI.Image>().gameObject;
                var clean = imageObj.AddComponent<CleanMon>();
                clean.myfather = monj;
                
                
                i += jiaodu;
            }
            // The monsters are not children of quanObj, so they remain after it is destroyed.
            Destroy(quanObj);
    }

    private void ZHenlie(Vector3 wPos)
    {
        linshimonst.Clear();
        // Only the spacing is used here; the grid size comes from GetHengShu instead of the count.
        GetRanksParameter(out var Spaceing);
        // heng is the row count (monsters per column) and shu is the column count.
        int heng = GetHengShu(out var shu);

            // Starts half a span left and up so the grid centres on the click: heng 3, shu 3 and
            // spacing 0.5 give x = y = 1, columns at -0.5, 0, 0.5 and rows at +0.5, 0, -0.5.
            var x = (shu+1) * Spaceing/2;
            var y = (heng + 1) * Spaceing / 2;
            wPos = new Vector3(wPos.x - x, wPos.y +y);

            var jidian =Instantiate(jiedianPrefab).transform ;
            jidian.GetComponent<JiedianScript>().AllEdit = true;

            for (; shu > 0; shu--)
            {
                wPos=new Vector3(wPos.x+ Spaceing,wPos.y);
                for (var i = heng; i > 0; i--)
                {
                    wPos=new Vector3(wPos.x,wPos.y- Spaceing);

                    var mon = Instantiate(_editMonSpos.Mons[_editMonSpos.nowXuanZhe-1], wPos, Quaternion.identity
                        , jidian);
                    
                    mon.GetComponent<MonHP>().id = _editMonSpos.nowXuanZhe;
                    mon.GetComponent<MonsterMove>().enabled = false;
                    
                    mon.AddComponent<OnDes>();
                    mon.AddComponent<FindSave>();
                    
                    SysEditor.nowMonS.Add(mon);
                    linshimonst.Add(mon);
                    
                    
                    var cans = GameObject.Instantiate(Resources.Load("Prefab/EditMap/EditMonCanvas"), mon.transform) as GameObject;
                    var imageObj = cans.GetComponentInChildren<UnityEngine.UI.Image>().gameObject;
                    
                    var clean = imageObj.AddComponent<CleanMon>();
                    clean.myfather = mon;
                    
                    
                }

                // Climbs back up by the heng steps just taken, so the next column starts at the
                // top.
                wPos = new Vector3(wPos.x,wPos.y+Spaceing*heng);
            }
    }

    private void Lie(Vector3 wPos)
    {
        linshimonst.Clear();
        var shu = GetRanksParameter(out var Spaceing);
        // Starts (count+1)*spacing/2 above the click and steps down before each spawn: count 5
        // with spacing 0.5 gives 1.5, so monsters land at +1.0, +0.5, 0, -0.5, -1.0.
        var y = (shu + 1) * Spaceing / 2;
        wPos = new Vector3(wPos.x, wPos.y + y);

            var jidian = Instantiate(jiedianPrefab).transform;
            jidian.GetComponent<JiedianScript>().AllEdit = true;
            for (; shu > 0; shu--)
            {
                wPos = new Vector3(wPos.x, wPos.y - Spaceing);

                var mon = Instantiate(_editMonSpos.Mons[_editMonSpos.nowXuanZhe-1], wPos, Quaternion.identity, jidian);
                
                mon.GetComponent<MonHP>().id = _editMonSpos.nowXuanZhe;
                mon.GetComponent<MonsterMove>().enabled = false;
                
                mon.AddComponent<OnDes>();
                mon.AddComponent<FindSave>();
                
                SysEditor.nowMonS.Add(mon);
                linshimonst.Add(mon);
                
                var cans = GameObject.Instantiate(Resources.Load("Prefab/EditMap/EditMonCanvas"), mon.transform) as GameObject;
                var imageObj = cans.GetComponentInChildren<UnityEngine.UI.Image>().gameObject;
                
                var clean = imageObj.AddComponent<CleanMon>();
                clean.myfather = mon;

            }
    }

    public void Hang(Vector3 wPos)
    {
        linshimonst.Clear();
        
        var shu = GetRanksParameter(out var Spaceing);
        // Uses the same centring along x: count 5 with spacing 0.5 starts 1.5 left and places
        // monsters from -1.0 to +1.0.
        var x = (shu+1) * Spaceing/2;
        wPos = new Vector3(wPos.x - x, wPos.y);

            var jidian = Instantiate(jiedianPrefab).transform;
            jidian.GetComponent<JiedianScript>().AllEdit = true;

            for (; shu > 0; shu--)
            {
                wPos = new Vector3(wPos.x + Spaceing, wPos.y);

                var mon = Instantiate(_editMonSpos.Mons[_editMonSpos.nowXuanZhe-1],wPos, Quaternion.identity, jidian);
                
                mon.GetComponent<MonHP>().id = _editMonSpos.nowXuanZhe;
                mon.GetComponent<MonsterMove>().enabled = false;
                
                mon.AddComponent<OnDes>();
                mon.AddComponent<FindSave>();
   
                SysEditor.nowMonS.Add(mon);
                linshimonst.Add(mon);
                
                var cans = GameObject.Instantiate(Resources.Load("Prefab/EditMap/EditMonCanvas"), mon.transform) as GameObject;
                var imageObj = cans.GetComponentInChildren<UnityEngine.UI.Image>().gameObject;
                
                var clean = imageObj.AddComponent<CleanMon>();
                clean.myfather = mon;
            }
    }

    public void Dange(Vector3 wPos)  
    {
        linshimonst.Clear();
        // No group parent here, so the single monster is placed at the scene root.
        var monj = Instantiate(_editMonSpos.Mons[_editMonSpos.nowXuanZhe-1],wPos,Quaternion.identity);
        
        monj.GetComponent<MonHP>().id = _editMonSpos.nowXuanZhe;
        monj.GetComponent<MonsterMove>().enabled = false;
        
        monj.AddComponent<OnDes>();
        monj.AddComponent<FindSave>();
        
        SysEditor.nowMonS.Add(monj);
        linshimonst.Add(monj);
        
        var cans = GameObject.Instantiate(Resources.Load("Prefab/EditMap/EditMonCanvas"), monj.transform) as GameObject;
        var imageObj = cans.GetComponentInChildren<UnityEngine.UI.Image>().gameObject;
        
        var clean = imageObj.AddComponent<CleanMon>();
        clean.myfather = monj;
    }

    public float GetJiaodu(out float Banjin)
    {
        // An empty radius defaults to 3. Other text goes to float.Parse, which throws if the text
        // is not a number.
        if (FormationEditor._formationEditor.banjin.text == ""| FormationEditor._formationEditor.banjin.text==null)
        {
            Banjin = 3f;
        }
        else
        {
            Banjin = float.Parse(FormationEditor._formationEditor.banjin.text);

        }

        if (FormationEditor._formationEditor.jiaodu.text == "" | FormationEditor._formationEditor.jiaodu.text == null)
        {
            return 30;
        }

        return float.Parse(FormationEditor._formationEditor.jiaodu.text);
    }

    public int GetRanksParameter(out float spacing)
    {
        if (FormationEditor._formationEditor.interval.text == "" | FormationEditor._formationEditor.interval.text == null)
        {
            spacing = 0.5f;

        }
        else 
            spacing= float.Parse(FormationEditor._formationEditor.interval.text);


        if (FormationEditor._formationEditor.count.text=="" | FormationEditor._formationEditor.count.text == null)
        {
            return 5;
        }
        
        return int.Parse(FormationEditor._formationEditor.count.text);
    }  
     private int GetHengShu(out  int shu)
    {
        // Both default to 3 when empty, giving a 3 by 3 grid. shu comes back through the out
        // parameter and heng is the return value.
        if (FormationEditor._formationEditor.shu.text == ""| FormationEditor._formationEditor.shu.text == null)
        {
            shu = 3;

        }
        else
        {
            shu = int.Parse(FormationEditor._formationEditor.shu.text);
        }
       

        if (FormationEditor._formationEditor.heng.text == "" | FormationEditor._formationEditor.heng.text == null)
        {
            return 3;
        }
        
        return int.Parse(FormationEditor._formationEditor.heng.text);
    }
}
