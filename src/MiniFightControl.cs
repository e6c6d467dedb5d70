/*
 * Builds and tears down a small preview fight shown through a raw image on the Canvas_4Button
 * canvas: a camera, a bug hero set to the given id and level, and three NewMonster02 monsters
 * parented under the camera. All state is static, so ShowBattle and CloseBattle work without an
 * instance. The 5-unit refresh timer runs only in Update, though, which needs a MiniFightControl
 * in the scene. In the HeCheng scene both entry points return before building or destroying
 * anything.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MiniFightControl : MonoBehaviour
{
    public static GameObject theBattleCamera, theBattleRawImage, BugNow, Mon1, Mon2, Mon3;
    /// <summary>
    /// onYanshi gates the refresh timer. timejishu drops from 5 by 0.02 per frame, so a refresh
    /// comes every 250 frames, which is about 5 s at 50 frames per second.
    /// </summary>
    static bool onYanshi = false;
    static float timejishu = 5;
    public static void ShowBattle(int bugId, int level = 1)
    {
        // Clearing first means a repeated call replaces the previous preview instead of stacking a
        // second camera.
        CloseBattle();


        onYanshi = true;
        timejishu = 5;
        Scene currentScene = SceneManager.GetActiveScene();//获取当前场景对象
        // No preview is built in the HeCheng scene, so its timer stays off.
        if (currentScene.name == "HeCheng")
        {
            onYanshi = false;

            return;
        }
        Transform buttonCanvas = GameObject.Find("Canvas_4Button").transform;

        theBattleRawImage = Instantiate(Resources.Load("Prefab/Minifight/Battle_RawImage"), buttonCanvas) as GameObject;

        theBattleCamera = Instantiate(Resources.Load("Prefab/Minifight/CameraMiniFight")) as GameObject;

        BugNow = Instantiate(Resources.Load("Prefab/Minifight/bug"), theBattleCamera.transform) as GameObject;
        BugNow.GetComponent<Hero_controller>().heroID = bugId;
        BugNow.GetComponent<Hero_controller>().heroLv = level;
        BugNow.transform.localPosition = new Vector3(0, -1.8f, 10);
        // Bug ids 9 and 10 sit at y -0.3 and id 14 at 0.6; every other id keeps the default y of
        // -1.8.
        if (bugId == 9 || bugId == 10)
        {
            BugNow.transform.localPosition = new Vector3(0, -0.3f, 10);
        }
        else if (bugId == 14)
        {
            BugNow.transform.localPosition = new Vector3(0, 0.6f, 10);
        }

        BugNow.GetComponent<shoot>().imNotYanshi = false;

        Mon1 = Instantiate(Resources.Load("Prefab/Minifight/NewMonster02"), theBattleCamera.transform) as GameObject;
        Mon1.transform.localPosition = new Vector3(0f, 1f, 10f);
        Mon1.GetComponent<MonHP>().id = 2;
        // imYanshi makes MonHP.Start set this monster's HP to 999 before any endless-level
        // scaling.
        Mon1.GetComponent<MonHP>().imYanshi = true;

        Mon2 = Instantiate(Resources.Load("Prefab/Minifight/NewMonster02"), theBattleCamera.transform) as GameObject;
        Mon2.transform.localPosition = new Vector3(-1.2f, 1.4f, 10f);
        Mon2.GetComponent<MonHP>().id = 2;
        Mon2.GetComponent<MonHP>().imYanshi = true;


        Mon3 = Instantiate(Resources.Load("Prefab/Minifight/NewMonster02"), theBattleCamera.transform) as GameObject;
        Mon3.transform.localPosition = new Vector3(1.2f, 1.4f, 10f);
        Mon3.GetComponent<MonHP>().id = 2;
        Mon3.GetComponent<MonHP>().imYanshi = true;


    }

    private void Update()
    {
        if (onYanshi && timejishu > 0)
        {
            timejishu -= 0.02f;
        }
        else if (onYanshi && timejishu <= 0)
        {
            timejishu = 5;
            Qingchang();
        }
    }

    public void Qingchang()
    {
        if (Mon1 != null)
        {
            Destroy(Mon1);
        }
        if (Mon2 != null)
        {
            Destroy(Mon2);
        }
        if (Mon3 != null)
        {
            Destroy(Mon3);
        }
        int monsterCount = eventhings.AllmonsterS_GameObject.transform.childCount;
        // Destroy is deferred to the end of the frame, so indexing by i over the count taken first
        // still reaches every child.
        for (int i = 0; i < monsterCount; i++)
        {
            Destroy(eventhings.AllmonsterS_GameObject.transform.GetChild(i).gameObject);
        }
        Mon1 = Instantiate(Resources.Load("Prefab/Minifight/NewMonster02"), theBattleCamera.transform) as GameObject;
        Mon1.transform.localPosition = new Vector3(0f, 1f, 10f);
        Mon1.GetComponent<MonHP>().id = 2;
        Mon1.GetComponent<MonHP>().imYanshi = true;

        Mon2 = Instantiate(Resources.Load("Prefab/Minifight/NewMonster02"), theBattleCamera.transform) as GameObject;
        Mon2.transform.localPosition = new Vector3(-1.2f, 1.4f, 10f);
        Mon2.GetComponent<MonHP>().id = 2;
        Mon2.GetComponent<MonHP>().imYanshi = true;


        Mon3 = Instantiate(Resources.Load("Prefab/Minifight/NewMonster02"), theBattleCamera.transform) as GameObject;
        Mon3.transform.localPosition = new Vector3(1.2f, 1.4f, 10f);
        Mon3.GetComponent<MonHP>().id = 2;
        Mon3.GetComponent<MonHP>().imYanshi = true;

    }


    public static void CloseBattle()
    {
        // The timer is switched off before the HeCheng check, so a pending refresh stops even in
        // that scene.
        onYanshi = false;
        Scene currentScene = SceneManager.GetActiveScene();//获取当前场景对象
        if (currentScene.name == "HeCheng")
        {

            return;
        }
        UiMainNormal._uiMain.DestroyAllCloneS();
        if (theBattleRawImage != null)
        {
            Destroy(theBattleRawImage);
        }
        if (theBattleCamera != null)
        {
            // The bug and the three monsters are children of the camera, so destroying the camera
            // removes them too.
            Destroy(theBattleCamera);
        }
    }
}
