// The scene EditScene (the level editor), its root objects as the scene held them: the camera over the play field,
// the background holder, and one canvas with the editor's panels. The panels sit in a 6-column grid of cells along
// the top and bottom of the screen; the play field between them takes the clicks that place monsters.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static void BuildEditScene(List<GameObject> roots)
        {
            // The camera shows the whole level background (18 x 32 units).
            var camera = Obj(roots, "Main Camera", typeof(Camera));
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, 0, -10);
            camera.GetComponent<Camera>().orthographicSize = 16;
            Obj(roots, "===black===");
            var canvas = CanvasObj(roots, "Canvas", 0);
            var monsters = Series("Prefab/Monster/Mon");
            var group = Res<GameObject>("Prefab/EditMap/jiedian");

            // First on the canvas, so the panels above it take their own clicks.
            var field = Cell(canvas, "ClickBackground", 0, 0, typeof(Image), typeof(ClickBackground));
            ((RectTransform)field.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
            ((RectTransform)field.transform).anchoredPosition = Vector2.zero;

            // Levels and waves (rows 0-3), with the unsaved warning, the formation templates, the wave import.
            var editor = Child(canvas, "SysEditor", typeof(SysEditor), typeof(WarringToSave), typeof(SaveJiedian), typeof(ZhuRu));
            var sys = editor.GetComponent<SysEditor>();
            sys.Mons = monsters;
            sys.BackGroundS = new[] { Res<GameObject>("Prefab/Bg/bg0"), Res<GameObject>("Prefab/Bg/bg1"), Res<GameObject>("Prefab/Bg/bg2") };
            sys.maxLevel = Label(editor, "maxLevel", 0, 0); sys.nowLevel = Label(editor, "nowLevel", 1, 0);
            sys.nowleve2 = Label(editor, "nowleve2", 2, 0); sys.maxBO = Label(editor, "maxBO", 3, 0);
            sys.nowBO = Label(editor, "nowBO", 4, 0); sys.nowbo2 = Label(editor, "nowbo2", 5, 0);
            sys.WarringBO = Label(editor, "WarringBO", 0, 1); sys.inputTime = Label(editor, "inputTime", 1, 1);
            var warning = Label(editor, "warring", 2, 1);
            warning.text = "有修改未保存";
            warning.gameObject.SetActive(false);
            editor.GetComponent<WarringToSave>().myText = warning.gameObject;
            sys.inputLevel = InputBox(editor, "inputLevel", 0, 2); sys.readGuanka = Btn(editor, "readGuanka", 1, 2);
            sys.inputBo = InputBox(editor, "inputBo", 2, 2); sys.readBO = Btn(editor, "readBO", 3, 2);
            sys.inputTxtTime = InputBox(editor, "inputTxtTime", 4, 2); sys.inputWarring = InputBox(editor, "inputWarring", 5, 2);
            sys.saveBo = Btn(editor, "saveBo", 0, 3); sys.delBo = Btn(editor, "delBo", 1, 3);
            sys.testThisLevel = Btn(editor, "testThisLevel", 2, 3); sys.BackGround0 = Btn(editor, "BackGround0", 3, 3);
            sys.BackGround1 = Btn(editor, "BackGround1", 4, 3); sys.BackGround2 = Btn(editor, "BackGround2", 5, 3);

            var templates = editor.GetComponent<SaveJiedian>();
            templates.jiedianShowPrefab = Res<GameObject>("Prefab/EditMap/jiedianShow");
            templates.jiedianINgame = group;
            templates.jiedianName = InputBox(editor, "jiedianName", 0, 10);
            templates.SaveJiedianButton = Btn(editor, "SaveJiedianButton", 1, 10);
            // The template rows go down the right half from below the top panels.
            templates.jiedianjiedian = (RectTransform)Cell(editor, "jiedianList", 0, 0, typeof(VerticalLayoutGroup)).transform;
            templates.jiedianjiedian.pivot = new Vector2(0.5f, 1);
            templates.jiedianjiedian.anchoredPosition = new Vector2(270, 540);

            var import = editor.GetComponent<ZhuRu>();
            import.jiedian = group;
            import.level = InputBox(editor, "zhuruLevel", 2, 9); import.bo = InputBox(editor, "zhuruBo", 3, 9);
            import.zhuru = Btn(editor, "zhuru", 4, 9);

            // Shapes and their sizes (rows 4-5).
            var shapes = Child(canvas, "FormationEditor", typeof(FormationEditor)).GetComponent<FormationEditor>();
            shapes.Dange = Btn(shapes.gameObject, "Dange", 0, 4); shapes.Hang = Btn(shapes.gameObject, "Hang", 1, 4);
            shapes.lie = Btn(shapes.gameObject, "lie", 2, 4); shapes.Zhenlie = Btn(shapes.gameObject, "Zhenlie", 3, 4);
            shapes.Quan = Btn(shapes.gameObject, "Quan", 4, 4);
            shapes.count = InputBox(shapes.gameObject, "count", 0, 5); shapes.interval = InputBox(shapes.gameObject, "interval", 1, 5);
            shapes.heng = InputBox(shapes.gameObject, "heng", 2, 5); shapes.shu = InputBox(shapes.gameObject, "shu", 3, 5);
            shapes.jiaodu = InputBox(shapes.gameObject, "jiaodu", 4, 5); shapes.banjin = InputBox(shapes.gameObject, "banjin", 5, 5);

            // The monster types b1-b8 (rows 8-9) with the frame on the chosen one.
            var types = Child(canvas, "EditMonSpos", typeof(EditMonSpos)).GetComponent<EditMonSpos>();
            types.Mons = monsters;
            var b = new Button[8];
            for (int i = 0; i < 8; i++) b[i] = Btn(types.gameObject, "b" + (i + 1), i % 6, 8 + i / 6);
            (types.b1, types.b2, types.b3, types.b4, types.b5, types.b6, types.b7, types.b8) = (b[0], b[1], b[2], b[3], b[4], b[5], b[6], b[7]);
            types.xuankuang = Cell(types.gameObject, "xuankuang", 0, 8, typeof(Image)).GetComponent<Image>();
            types.xuankuang.raycastTarget = false;

            var clicks = field.GetComponent<ClickBackground>();
            clicks._editMonSpos = types;
            clicks.quanPrefab = Res<GameObject>("Prefab/EditMap/quan");
            clicks.jiedianPrefab = group;

            // Renumbering of level files (row 10).
            var rename = Child(canvas, "TxtNameChange", typeof(TxtNameChange)).GetComponent<TxtNameChange>();
            rename.add = InputBox(rename.gameObject, "add", 3, 10); rename.jian = InputBox(rename.gameObject, "jian", 4, 10);
            rename.button = Btn(rename.gameObject, "button", 5, 10);
        }

        /// <summary>A UI object in the grid: columns 0-5 across, rows 0-5 down from the top, rows 6-11 at the bottom.</summary>
        static GameObject Cell(GameObject parent, string name, int col, int row, params Type[] components)
        {
            var types = new List<Type> { typeof(RectTransform) };
            types.AddRange(components);
            var go = Child(parent, name, types.ToArray());
            var rt = (RectTransform)go.transform;
            rt.sizeDelta = new Vector2(170, 60);
            rt.anchoredPosition = new Vector2(-450 + 180 * col, row < 6 ? 925 - 70 * row : -925 + 70 * (11 - row));
            return go;
        }

        static Text Label(GameObject parent, string name, int col, int row) => Cell(parent, name, col, row, typeof(Text)).GetComponent<Text>();

        static Button Btn(GameObject parent, string name, int col, int row) => Cell(parent, name, col, row, typeof(Image), typeof(Button)).GetComponent<Button>();

        /// <summary>An input field; the editor reads its Text child.</summary>
        static Text InputBox(GameObject parent, string name, int col, int row)
        {
            var field = Cell(parent, name, col, row, typeof(Image), typeof(InputField)).GetComponent<InputField>();
            var text = Child(field.gameObject, "Text", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
            ((RectTransform)text.transform).sizeDelta = new Vector2(170, 60);
            field.textComponent = text;
            return text;
        }
    }
}
