/*
 * Runs a level editor scene. It turns LeanTouch finger events and keyboard shortcuts into
 * creating, selecting and editing RageSpline shapes (polygon, box, circle and line) kept under
 * Objects, and it saves and loads them as LZMA-compressed JSON under persistentDataPath/levels.
 * The current mode lives in shared flags: GB.tool, AddPoint, CreateObj, Draw and count. The finger
 * handlers read these flags to decide whether a gesture starts a shape, adds a point, selects,
 * rotates or draws a selection lasso. Selected unlocked shapes are parented under Centr so that
 * moving the group moves them all, and they return under Objects in sorting order when the
 * selection ends. Many UI steps are sent by SendMessage to other components on this GameObject, so
 * those receivers must exist there; Start must run before any button or finger input.
 */
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Lean;

public class Draw_my : MonoBehaviour
{

    /// <summary>
    /// Shows GB.tool; set_color reads this text to learn the previous tool before it writes the new
    /// one.
    /// </summary>
    public Text text_tool;
    /// <summary>
    /// Static, so it keeps its value across scene loads; Start colours the move button only when it
    /// still reads "select". Rotate, scale and add point set it.
    /// </summary>
    public static string tool = "select";
    public GameObject line_add;
    /// <summary>
    /// Parent of finished shapes. Start marks it DontDestroyOnLoad, and Load can swap this
    /// reference for the copy kept from an earlier scene.
    /// </summary>
    public GameObject Objects;
    /// <summary>
    /// Holds the clipboard clones made by Ctrl+C; Ctrl+V moves it to the camera and instantiates
    /// its children.
    /// </summary>
    public GameObject CopyObj;
    public Camera MainCamera;
    public GameObject MenuObject;
    public GameObject MenuDraw;
    public GameObject Hel;
    public Button[] MenuButtons;
    /// <summary>
    /// Menu buttons keyed by GameObject name, filled in Start. A lookup of a missing name throws
    /// KeyNotFoundException, and two buttons with the same name make Add throw.
    /// </summary>
    private Dictionary<string, Button> b = new Dictionary<string, Button>();
    public Image ColorButton;
    public Image ColorButtonStroke;
    /// <summary>
    /// Reused by Save and Load. Save clears its obj list first; Load overwrites fields in place, so
    /// a field absent from the file keeps its earlier value.
    /// </summary>
    private SaveClass SaveJSON = new SaveClass();
    /// <summary>
    /// 1 while shape points are being created or edited, 0 in plain selection; it gates the tap and
    /// drag branches and the lasso. Update copies it into EditPoint every frame.
    /// </summary>
    public static int AddPoint = 0;
    public string Test_level;
    /// <summary>
    /// The current selection. It is static, so it outlives a scene, which is why exit_level and
    /// del_level clear it; unlocked members sit under Centr while selected.
    /// </summary>
    public static List<RageSpline> object_sel = new List<RageSpline>();
    /// <summary>
    /// Filled from persistentDataPath/settings in Start and written back there when help_editor
    /// changes.
    /// </summary>
    public static SettingsClass SettingsJSON = new SettingsClass();
    public Slider DEPTH;
    private Text[] text_DEPTH;
    private bool isSelecting = false;

    /// <summary>
    /// Sizes of point markers, outlines and handle lines. Each is multiplied by MainCamera's x
    /// scale where used, so markers keep a steady size on screen as that scale changes.
    /// </summary>
    public static float point_size = 0.2f;
    public static float line_size = 0.05f;
    public static float point_line_size = 0.04f;

    /// <summary>
    /// Unsnapped pointer positions of the current selection lasso; OnFingerUp clears it together
    /// with lineDraw.
    /// </summary>
    public List<Vector3> pointsList;
    public LineRenderer line;
    /// <summary>
    /// World-space renderer made in Awake that draws pointsList as the lasso.
    /// </summary>
    public LineRenderer lineDraw;

    private Ray ray;
    private RaycastHit hit;
    /// <summary>
    /// Distance from Centr to the pointer on the z=0 plane when a scale gesture starts.
    /// </summary>
    private float distance_st;

    private float hypotenuse;
    private float hypotenuse2;
    private Vector3 sav_scale;
    /// <summary>
    /// Pointer angle minus Centr's current angle at rotate finger-down, so the group turns by the
    /// pointer's sweep from there.
    /// </summary>
    private float baseAngle;
    /// <summary>
    /// Index of the last finger put down outside the GUI. Most handlers act only while it is 0, so
    /// a second finger blocks drawing, lasso and rotation.
    /// </summary>
    private int fingersCount;

    /// <summary>
    /// Pointer position on the plane z=GB.Depth, set each Update and snapped to the grid or rounded
    /// to three decimals; mousePos_no_grid keeps the raw value for the lasso.
    /// </summary>
    public static Vector3 mousePos;
    public static Vector3 mousePos_no_grid;

    /// <summary>
    /// Set on finger down and by endObject, cleared on finger up; select_object and the drag
    /// handlers do nothing while it is false.
    /// </summary>
    private bool draw_line = false;
    public Camera inputCamera;
    /// <summary>
    /// 1 while a drag is shaping a point, box or circle. OnFingerUp uses it to advance count or to
    /// finish the box or circle.
    /// </summary>
    public int Draw = 0;
    /// <summary>
    /// 1 while a polygon or line is being built point by point; taps then add points instead of
    /// selecting.
    /// </summary>
    public int CreateObj = 0;
    /// <summary>
    /// Copy of AddPoint taken in Update; remove_obj deletes only while it is 0.
    /// </summary>
    public int EditPoint = 0;
    /// <summary>
    /// Index of the spline point being placed in the shape under construction; add_obj and edit_obj
    /// reset it to 0.
    /// </summary>
    public int count = 0;
    /// <summary>
    /// 0 until the first drag frame of a gesture. It is then set to 1 so the start-of-drag branch
    /// runs once, and OnFingerUp resets it.
    /// </summary>
    private int drag=0;
    /// <summary>
    /// The GameObject of the shape being created or edited. add_obj renames and tags this object,
    /// not an argument.
    /// </summary>
    public GameObject boxColliderObj;
    public  PolygonCollider2D Collider2D;
    public MeshFilter mfil;

    private float posX = 0;
    private float posY = 0;
    public Vector3 pos_move;
    public GameObject rama;
    public Material grid;

    /// <summary>
    /// Group pivot. sel_all_objects moves it to the middle of the selection's bounds, and rotation
    /// acts on it.
    /// </summary>
    public GameObject Centr;

    public GameObject KeyboardGroup;
    public GameObject CanvasMenu;
    public GameObject MenuHelp;
    public GameObject MenuHelpMobile;

    public string json;
    public GameObject PlayerObj;

    public GameObject Finish;

    /// <summary>
    /// Sum of the selected renderers' bound centres; it supplies Centr's z and is zeroed after each
    /// sel_all_objects.
    /// </summary>
    private Vector3 groupVectors;
    /// <summary>
    /// Panel toggle counters. Each press increments one. CancelSelect resets them all to 0 (but not
    /// showG or lockObj), which makes every press alternate between open and close.
    /// </summary>
    private int showRotate = 0;
    private int showScale = 0;
    private int showC = 0;
    private int showP = 0;
    private int showL = 0;
    private int showG = 0;
    /// <summary>
    /// Lock toggle state, 1 locked and 0 open. sel_all_objects copies it from the last selected
    /// shape.
    /// </summary>
    private int lockObj = 0;
    private int showSetting = 0;
    private int showPoint = 0;


    /// <summary>
    /// Taps counted inside a 0.3 s window (reset_tap clears it); a value of 2 is treated as a
    /// double tap.
    /// </summary>
    private int tap_obj=0;
    /// <summary>
    /// Set by GetObjectTap once a Point or Handle collider is found, so later shapes stop
    /// competing; reset before it returns.
    /// </summary>
    private bool end_find = false;
    /// <summary>
    /// Instance id of the collider first tapped, so a double tap counts only on the same shape.
    /// </summary>
    private int obj_id = 0;

    /// <summary>
    /// Anchor corner for box and circle drags, taken when the drag starts.
    /// </summary>
    private Vector3 start_mousePos;

    private JointMotor2D jm;

    /// <summary>
    /// Writes the level file. Every RageSpline under Objects, inactive ones included, becomes one
    /// objects_prop entry; then the player, finish, grid, colours and camera follow. Selected
    /// shapes sit under Centr, so playGame clears the selection before calling this.
    /// </summary>
    public void Save()
    {
        SaveJSON.obj.Clear();
        RageSpline[] objchild = Objects.GetComponentsInChildren<RageSpline>(true);
        foreach (RageSpline obj in objchild)
        {
            Renderer ren = obj.GetComponent<Renderer>();
            // Moving each shape under Objects at the index of its sortingOrder makes the hierarchy
            // order match draw order.
            obj.gameObject.transform.parent = Objects.transform;
            obj.transform.SetSiblingIndex(ren.sortingOrder);
            // A polygon still in edit is stored under its finished name.
            if (obj.name == "p_edit")
            {
                obj.name = "p";
            }

            Vector4 saveContainer;
            // Lines store their outline colour in c and other shapes their fill colour; load_obj
            // reads c back the same way.
            if (obj.name == "l_edit" || obj.name == "l")
            {
                saveContainer = new Vector4(obj.outlineColor1.r, obj.outlineColor1.g, obj.outlineColor1.b, obj.outlineColor1.a);
            }
            else
            {
                saveContainer = new Vector4(obj.GetFillColor1().r, obj.GetFillColor1().g, obj.GetFillColor1().b, obj.GetFillColor1().a);
            }
            // y and z are rounded to 3 decimals here; the saved text rounds every number so.
            SaveJSON.obj.Add(new objects_prop()
            {
                p = new Vector3(obj.transform.position.x, (float)Math.Round(obj.transform.position.y, 3), (float)Math.Round(obj.transform.position.z, 3)),
                v = obj.spline.points,
                r = obj.transform.rotation.eulerAngles.z,
                s = new Vector2(obj.transform.localScale.x, obj.transform.localScale.y),
                c = saveContainer,
                t = obj.name,
                m = obj.mass,
                f = obj.friction,
                b = obj.bounce,
                o = obj.coll,
                l = ren.sortingOrder,
                i = obj.layer,
                g = obj.VertexDensity,
                z = obj.locked,
                k = obj.rot,
                w = obj.OutlineWidth
            }

                );


        }
        // Entries follow the hierarchy order the loop leaves, the order load_obj_physic pairs them by.
        SaveJSON.obj = SaveJSON.obj.OrderBy(e => objchild[SaveJSON.obj.IndexOf(e)].transform.GetSiblingIndex()).ToList();
        // Only x and y are stored for the player and finish; their z stays as the scene has it.
        SaveJSON.player = new Vector2(PlayerObj.transform.position.x, PlayerObj.transform.position.y);
        SaveJSON.fin = new Vector2(Finish.transform.position.x, Finish.transform.position.y);
        SaveJSON.grid = GB.Grid;
        SaveJSON.col = ColorButton.color;
        SaveJSON.b_col = new Vector3(Camera.main.backgroundColor.r, Camera.main.backgroundColor.g, Camera.main.backgroundColor.b);
        SaveJSON.cam_pos = inputCamera.transform.position;
        // Only the x scale is kept; Load applies it to all three axes.
        SaveJSON.cam_scal = (float)Math.Round(inputCamera.transform.localScale.x, 3);

        string json = JsonUtility.ToJson(SaveJSON);
        // Every run of digits in the JSON text is rounded to three decimals with invariant
        // culture, for example 12.34567 becomes 12.346, which keeps the file small and
        // culture-independent.
        string replace = Regex.Replace(json, @"[+-]?\d[\d\.]*", m => Math.Round(double.Parse(m.Groups[0].Value, CultureInfo.InvariantCulture), 3).ToString(CultureInfo.InvariantCulture));
        Byte[] bytes = System.Text.Encoding.UTF8.GetBytes(replace);
        // Compressed with LZMAtools; Load reverses this with DecompressLZMAByteArrayToByteArray
        // before parsing.
        bytes = LZMAtools.CompressByteArrayToLZMAByteArray(bytes);
        // The levels directory must already exist, or WriteAllBytes throws
        // DirectoryNotFoundException.
        File.WriteAllBytes(Application.persistentDataPath + "/levels/" + GB.LevelName, bytes);


    }

    /// <summary>
    /// Reads the level named GB.LevelName. It does nothing when no file exists, so a new name
    /// leaves the scene unchanged.
    /// </summary>
    public void Load()
    {
        if (File.Exists(Application.persistentDataPath + "/levels/" + GB.LevelName))
        {


            Byte[] bytes = File.ReadAllBytes(Application.persistentDataPath + "/levels/" + GB.LevelName);
            // Reverses Save: LZMA bytes to UTF-8 JSON, then the fields are overwritten into
            // SaveJSON.
            Byte[] deflba = LZMAtools.DecompressLZMAByteArrayToByteArray(bytes);
            string json = System.Text.Encoding.UTF8.GetString(deflba);

            // Overwrite data to json
            JsonUtility.FromJsonOverwrite(json, SaveJSON);

         inputCamera.transform.position = SaveJSON.cam_pos;
         inputCamera.transform.localScale = new Vector3(SaveJSON.cam_scal, SaveJSON.cam_scal, SaveJSON.cam_scal);
            ColorButton.color = SaveJSON.col;
            // Sent after ColorButton has the loaded colour so the receiver picks that colour up.
            SendMessage("LoadChangeColor");
            Camera.main.backgroundColor = new Color(SaveJSON.b_col.x, SaveJSON.b_col.y, SaveJSON.b_col.z, 1f);


            // Coming straight from the editor, shapes are built from the saved data. Coming back
            // from the game scene, the Objects kept by DontDestroyOnLoad already holds them, and
            // only their saved transforms are restored.
            if (GBgame.load_level == false)
            {
                load_obj(SaveJSON.obj);

            }
            else {
                // The scene's own Objects is dropped at once, so Find returns the kept one under that
                // name.
                DestroyImmediate(Objects);
                Objects = GameObject.Find("Objects");
                load_obj_physic(SaveJSON.obj);
            }

            PlayerObj.transform.position = SaveJSON.player;
            Finish.transform.position = SaveJSON.fin;
            // Applied after the shapes, overriding the default of 1 that Start sets before calling
            // Load.
            GB.Grid = SaveJSON.grid;


        }

    }

    /// <summary>
    /// Makes obj the only selected control point. Its id is the digits of its name, so "Point 12"
    /// gives 12, and a name with no digits makes int.Parse throw. The list is cleared just before,
    /// so the early return never fires; the marker is then tinted yellow with a white outline.
    /// </summary>
    public void SelectPoint(GameObject obj)
    {

        GB.selectedControlPoints.Clear();
        SendMessage("clear_point");

        int id = int.Parse(Regex.Replace(obj.name, "[^0-9]", string.Empty));

        if ((GB.selectedControlPoints.Contains(id)))
        {
            return;
        }
        GB.selectedControlPoints.Add(id);


        obj.GetComponent<RageSpline>().SetFillColor1(new Color(1f, 1f, 0f, 1f));
        obj.GetComponent<RageSpline>().SetOutlineColor1(new Color(1f, 1f, 1f, 1f));
        obj.GetComponent<RageSpline>().RefreshMeshInEditor(true, true, false);

    }



    void Awake()
    {
        // Tells a "Loading" object, when one exists, to fade out as the editor opens.
        if (GameObject.Find("Loading"))
        {
            GameObject.Find("Loading").SendMessage("FadeOut");
        }

        // Builds the lasso renderer once; Sprites/Default lets the white start and end colours
        // show without a texture.
        lineDraw = gameObject.AddComponent<LineRenderer>();
        lineDraw.material = new Material(Shader.Find("Sprites/Default"));
        lineDraw.positionCount = 0;
        lineDraw.startWidth = 0.1f;
        lineDraw.endWidth = 0.1f;
        lineDraw.startColor = Color.white;
        lineDraw.endColor = Color.white;
        lineDraw.useWorldSpace = true;
        pointsList = new List<Vector3>();
    }



    /// <summary>
    /// Hides the colour, physics, layer, setting and width panels and zeroes their toggle counters,
    /// so the next press of any of them opens it again.
    /// </summary>
    private void CancelSelect()
    {

        SendMessage("hide_color");
        showC = 0;
        SendMessage("hide_physic");
        showP = 0;
        SendMessage("hide_layer");
        showL = 0;
        SendMessage("hide_setting");
        showSetting = 0;
        SendMessage("hide_width");
        showScale = 0;
        showRotate = 0;
        showPoint = 0;
        print("CancelSelect");
    }

    public void Delete_blur()
    {
        this.GetComponent<RapidBlurEffect>().enabled = false;

    }

    /// <summary>
    /// Finishes the shape in edit, clears the selection so every shape is back under Objects, and
    /// saves. Setting GBgame.load_level then tells the next editor Load to reuse the kept Objects
    /// instead of rebuilding.
    /// </summary>
    private void playGame()
    {

        st_polygon_button();
        cancel_select_object();
        GB.pointMarker.Clear();
        count = 0;
        AddPoint = 0;
        Save();
        GBgame.load_level = true;
        GB.Perehod = "GameEditor";

        SceneManager.LoadScene("game");
    }
    /// <summary>
    /// Returns to the menu without a level name. The sceneUnloaded hook makes DeleteObj destroy the
    /// kept Objects once this scene is gone.
    /// </summary>
    public void del_level()
    {

        GB.pointMarker.Clear();
        count = 0;
        AddPoint = 0;
        object_sel.Clear();
        GB.LevelName = null;
        GB.Perehod = "GameEditor";
        SceneManager.sceneUnloaded += SceneUnloaded;
        SceneManager.LoadScene("menu");
    }

    /// <summary>
    /// Marks one menu button red after reset_color whitens them all, which also closes panels
    /// through CancelSelect.
    /// </summary>
    private void set_color(Button button)
    {
        reset_color();
        ColorBlock colorPressed = button.colors;

        colorPressed.normalColor = new Color32(255, 0, 0, 255);

        colorPressed.highlightedColor = new Color32(255, 0, 0, 255);

        colorPressed.pressedColor = new Color32(255, 0, 0, 125);

        button.colors = colorPressed;
        // Pressing any other button while scale is active leaves point editing and removes the
        // scale frame.
        if (text_tool.text == "tool:scale"& button.name != "Button_scale") {
            AddPoint = 0;
            SendMessage("Remove_ramka_point");
        }
        // Leaving rotate reselects the group so Centr is placed again around the rotated shapes.
        if (text_tool.text == "tool:rotate")
        {
            sel_all_objects();

        }
        // The label is written last so the checks above still see the previous tool.
        text_tool.text = GB.tool;
    }
    private void reset_color()
    {
        foreach (Button button in MenuButtons)
        {
            ColorBlock c = button.colors;
            c.normalColor = new Color32(255, 255, 255, 255);

            // Only the listed action buttons keep their highlighted colour; the others lose
            // theirs.
            if (button.name != "Button_upload"& button.name != "Button_rename" & button.name != "Button_duplicate" & button.name != "Button_delete" & button.name != "Button_exit") {
                c.highlightedColor = new Color32(255, 255, 255, 255);
            }
              c.pressedColor = new Color32(255, 255, 255, 125);
            button.colors = c;
        }
        CancelSelect();
    }
    /// <summary>
    /// Toggles rotate. On the first press set_color runs CancelSelect, which zeroes showRotate, so
    /// the following ++ leaves it at 1 and the close branch is skipped. The second press reaches 2
    /// and switches back to select and the move button.
    /// </summary>
    private void rotate_object()
    {
        showRotate++;
        if (showRotate == 1)
        {
            tool = "rotate";
            GB.tool = "tool:" + tool;
            set_color(b["Button_rotate"]);
            showRotate++;
            AddPoint = 1;
        }

        if (showRotate == 2)
        {
            GB.tool = "tool:select";
            text_tool.text = GB.tool;
            reset_color();
            AddPoint = 0;
            CancelSelect();

            set_color(b["Button_move"]);

        }
    }
    /// <summary>
    /// Same toggle as rotate_object, and it also shows a scale frame on open and removes it on
    /// close.
    /// </summary>
    private void scale_object()
    {
        showScale++;

        if (showScale == 1)
        {

            tool = "scale";
            GB.tool = "tool:" + tool;
            set_color(b["Button_scale"]);
            showScale++;
            AddPoint = 1;

            SendMessage("Update_ramka");


        }

        if (showScale == 2)
        {
            GB.tool = "tool:select";
            text_tool.text = GB.tool;
            reset_color();
            AddPoint = 0;
            CancelSelect();
            set_color(b["Button_move"]);
            SendMessage("Remove_ramka_point");
        }
        print("showScale " + showScale);
    }
    /// <summary>
    /// Colour panel toggle, with the same counting as rotate_object. For a line in edit the width
    /// panel also opens, which requires GB.Rage to be set.
    /// </summary>
    private void color_object()
    {
        showC++;
        if (showC == 1)
        {
            CancelSelect();
            showC++;
            SendMessage("show_color");

        }

        if (showC == 2)
        {
            CancelSelect();

        }
        if (GB.Rage.name == "l_edit" || GB.Rage.name == "l")
        {
            SendMessage("show_width");
        }
    }
    private void physic_object()
    {
        showP++;
        if (showP == 1)
        {
            CancelSelect();
            showP++;
            SendMessage("show_physic");

        }

        if (showP == 2)
        {

            CancelSelect();

        }
    }
    private void layer_object()
    {
        showL++;
        if (showL == 1)
        {
            CancelSelect();
            showL++;
            SendMessage("show_layer");

        }

        if (showL == 2)
        {
            CancelSelect();

        }
    }

  
    /// <summary>
    /// Grid toggle. showG alternates between 1 and 0 on its own, since CancelSelect leaves it
    /// alone; Update snaps the pointer while GB.Grid_on is true.
    /// </summary>
    private void grid_scene()
    {
        showG++;
        if (showG == 1)
        {

            Image img_grid = b["Button_grid"].GetComponent<Image>();
            img_grid.sprite = Resources.Load("Sprites/editor/grid_on", typeof(Sprite)) as Sprite;
            GB.Grid_on = true;

        }

        if (showG == 2)
        {
            Image img_grid = b["Button_grid"].GetComponent<Image>();
            img_grid.sprite = Resources.Load("Sprites/editor/grid_off", typeof(Sprite)) as Sprite;
            showG = 0;
            GB.Grid_on = false;
        }
    }

    /// <summary>
    /// Lock toggle for the whole selection. Locked shapes stay under Objects in sel_all_objects and
    /// cannot be opened for editing by double tap.
    /// </summary>
    private void lock_object()
    {
        lockObj++;
        if (lockObj == 1)
        {
            Image lockim = b["Button_lock"].GetComponent<Image>();
            lockim.sprite = Resources.Load("Sprites/editor/lock_close", typeof(Sprite)) as Sprite;
            foreach (RageSpline obj in object_sel)
            {
                obj.locked = 1;
            }

        }

        if (lockObj == 2)
        {
            Image lockim = b["Button_lock"].GetComponent<Image>();
            lockim.sprite = Resources.Load("Sprites/editor/lock_open", typeof(Sprite)) as Sprite;
            foreach (RageSpline obj in object_sel)
            {
                obj.locked = 0;
            }
            lockObj = 0;

        }

    }
    /// <summary>
    /// Sets the lock icon from lockObj only; no shape is changed.
    /// </summary>
    private void load_lock_object()
    {
        if (lockObj == 1)
        {
            Image lockim = b["Button_lock"].GetComponent<Image>();
            lockim.sprite = Resources.Load("Sprites/editor/lock_close", typeof(Sprite)) as Sprite;

        }
        else {
            Image lockim = b["Button_lock"].GetComponent<Image>();
            lockim.sprite = Resources.Load("Sprites/editor/lock_open", typeof(Sprite)) as Sprite;
        }

    }
    /// <summary>
    /// Syncs showG and the icon with GB.Grid_on so the next grid press flips the real state.
    /// </summary>
    private void load_grid()
    {
        if (GB.Grid_on)
        {

            Image img_grid = b["Button_grid"].GetComponent<Image>();
            img_grid.sprite = Resources.Load("Sprites/editor/grid_on", typeof(Sprite)) as Sprite;
            showG = 1;

        }

        if (GB.Grid_on == false)
        {
            Image img_grid = b["Button_grid"].GetComponent<Image>();
            img_grid.sprite = Resources.Load("Sprites/editor/grid_off", typeof(Sprite)) as Sprite;
            showG = 0;

        }
    }

    /// <summary>
    /// Saves a 320x180 JPG of the main camera beside the level file, with the canvas hidden so
    /// menus are not in the picture. The camera target and active texture are restored before the
    /// file is written.
    /// </summary>
    private void foto_scene()
    {
        CanvasMenu.SetActive(false);

        int resWidth = 1;
        int scale_p = 320 * resWidth;
        int scale_l = 180 * resWidth;
        // создаём временный рендер текстуру
        RenderTexture rt = new RenderTexture(scale_p, scale_l, 24);
        // настраиваем в камере рендринг в созданую текстуру
        Camera.main.targetTexture = rt;
        // создаём новую текстуру 2D.
        TextureFormat tFormat = TextureFormat.RGB24;
        Texture2D screenShot = new Texture2D(scale_p, scale_l, tFormat, false);
        // рендрим
        Camera.main.Render();
        // сохраняем из временного rt в screenshot
        RenderTexture.active = rt;
        screenShot.ReadPixels(new Rect(0f, 0f, scale_p, scale_l), 0, 0);

        Camera.main.targetTexture = null;
        RenderTexture.active = null;
        Destroy(rt);

        // сохраняем как jpg
        byte[] bytes = screenShot.EncodeToJPG();
        Destroy(screenShot);
        string filename = Application.persistentDataPath + "/levels/" + GB.LevelName + ".jpg";
        System.IO.File.WriteAllBytes(filename, bytes);

        Debug.Log(string.Format("Took screenshot to: {0}", filename));
        CanvasMenu.SetActive(true);
    }

    /// <summary>
    /// Makes every body under Hel and rama static, inactive ones included, so they stay put while
    /// editing.
    /// </summary>
    private void PlayerStatic()
    {
        Rigidbody2D[] rbchild = Hel.GetComponentsInChildren<Rigidbody2D>(true);
        foreach (Rigidbody2D rb in rbchild)
        {
            rb.bodyType = RigidbodyType2D.Static;
        }
        Rigidbody2D[] rbram = rama.GetComponentsInChildren<Rigidbody2D>(true);
        foreach (Rigidbody2D rb in rbram)
        {
            rb.bodyType = RigidbodyType2D.Static;
        }
    }

    /// <summary>
    /// Settings panel toggle, with the same counting as rotate_object.
    /// </summary>
    public void setting()
    {
        showSetting++;
        if (showSetting == 1)
        {
            CancelSelect();
            showSetting++;
            SendMessage("show_setting");

        }

        if (showSetting == 2)
        {
            CancelSelect();

        }

    }
    public void upload_level()
    {
        // The array is passed whole to the show_popup receiver, which decides its layout; the blur
        // stays on until Delete_blur.
        object[] popup = { "Are you sure want to upload this level?", "no", string.Empty, "yes" };
        this.GetComponent<RapidBlurEffect>().enabled = true;
        this.SendMessage("show_popup", popup);
    }
    public void rename_level()
    {
        // GB.keyboard_tip is set before TipKeyboard so the keyboard opens in the right mode;
        // duplicate_level does the same with its own tip.
        GB.keyboard_tip = "rename level";
        this.SendMessage("TipKeyboard");
        this.GetComponent<RapidBlurEffect>().enabled = true;
        KeyboardGroup.SetActive(true);
    }
    public void duplicate_level()
    {
        GB.keyboard_tip = "duplicate level";
        this.SendMessage("TipKeyboard");
        this.GetComponent<RapidBlurEffect>().enabled = true;
        KeyboardGroup.SetActive(true);
    }
    public void delete_level()
    {
        object[] popup = { "Are you sure want to remove this level?", "no", string.Empty, "yes" };
        this.GetComponent<RapidBlurEffect>().enabled = true;
        this.SendMessage("show_popup", popup);
    }

    /// <summary>
    /// Moves editing to the slider's depth: GB.Depth, the camera's local z and the "#0" label,
    /// where 2.6 shows as "3". New shapes take (int)GB.Depth as their layer, which truncates 2.6 to
    /// 2.
    /// </summary>
    public void ValueChangeDEPTH()
    {
        text_DEPTH = DEPTH.transform.GetComponentsInChildren<Text>(true);
        text_DEPTH[0].text = DEPTH.value.ToString("#0");
        GB.Depth = DEPTH.value;
        MainCamera.transform.localPosition = new Vector3(MainCamera.transform.localPosition.x, MainCamera.transform.localPosition.y, DEPTH.value);

    }

    /// <summary>
    /// Finishes the shape held in GB.Rage, if any.
    /// </summary>
    private void st_polygon_button()
    {
        if (GB.Rage)
        {
            endObject(GB.Rage.gameObject);
        }

    }

    public void end_polygon_button()
    {
        // Runs st_polygon_button 0.1 s later by name, so the method name must stay as written.
        Invoke("st_polygon_button", 0.1f);
    }

    /// <summary>
    /// Toggles the add point tool, with the same counting as rotate_object. While it is active,
    /// tapping a shape in edit inserts a spline point at the nearest position.
    /// </summary>
    private void add_point()
    { 
        showPoint++;
        if (showPoint == 1)
        {
            set_color(b["Button_addpoint"]);
            showPoint++;
            tool = "add point";
            GB.tool = "tool:" + tool;

        }
        if (showPoint == 2)
        {
            GB.tool = "tool:select";
            text_tool.text = GB.tool;
            reset_color();
            CancelSelect();

             set_color(b["Button_move"]);
        }

        SendMessage("show_width");

    }

    public void closed_help()
    {
        this.GetComponent<RapidBlurEffect>().enabled = false;
        MenuHelp.SetActive(false);

    }
    public void help_menu()
    {
        this.GetComponent<RapidBlurEffect>().enabled = true;
        MenuHelp.SetActive(true);

    }

    /// <summary>
    /// Clears load_level so the next Load rebuilds from the file, destroys the kept Objects found
    /// by name, and removes the unload hook.
    /// </summary>
    public void DeleteObj()
    {
        GBgame.load_level = false;
        Destroy(GameObject.Find("Objects"));
        SceneManager.sceneUnloaded -= SceneUnloaded;
    }
    public void exit_level()
    {
        GB.pointMarker.Clear();
        count = 0;
        AddPoint = 0;
        object_sel.Clear();
        GB.LevelName = null;
        GB.Perehod = "GameEditor";
        SceneManager.sceneUnloaded += SceneUnloaded;
        SceneManager.LoadScene("menu");
    }

    void SceneUnloaded(Scene scene)
    {
        DeleteObj();
    }

    void Start()
    {

        // Sorting orders for new shapes count up from 0; Load overrides the grid step if a file
        // exists.
        GB.Order = 0;
        GB.Grid = 1F;

        PlayerStatic();
        foreach (Button button in MenuButtons)
        {
            b.Add(button.name, button);
        }

        // ColorButton is replaced by the Image of the colour button, whichever Image the inspector
        // held.
        ColorButton = b["Button_color"].GetComponent<Image>();



        // Every name below must exist among MenuButtons.
        b["Button_play"].onClick.AddListener(playGame);
        b["Button_rotate"].onClick.AddListener(rotate_object);
        b["Button_move"].onClick.AddListener(move_point);
        b["Button_polygon"].onClick.AddListener(add_polygon);
        b["Button_scale"].onClick.AddListener(scale_object);
        b["Button_color"].onClick.AddListener(color_object);
        b["Button_erase"].onClick.AddListener(remove_obj);
        b["Button_foto"].onClick.AddListener(foto_scene);
        b["Button_box"].onClick.AddListener(add_box);
        b["Button_line"].onClick.AddListener(add_line);
        b["Button_circle"].onClick.AddListener(add_circle);
        b["Button_physic"].onClick.AddListener(physic_object);
        b["Button_layer"].onClick.AddListener(layer_object);
        b["Button_grid"].onClick.AddListener(grid_scene);
        b["Button_lock"].onClick.AddListener(lock_object);
        b["Button_create"].onClick.AddListener(end_polygon_button);
        b["Button_setting"].onClick.AddListener(setting);
        b["Button_rename"].onClick.AddListener(rename_level);
        b["Button_duplicate"].onClick.AddListener(duplicate_level);
        b["Button_delete"].onClick.AddListener(delete_level);
        b["Button_addpoint"].onClick.AddListener(add_point);
        b["Button_help"].onClick.AddListener(help_menu);
        b["Button_upload"].onClick.AddListener(upload_level);
        b["Button_exit"].onClick.AddListener(exit_level);

        DEPTH.onValueChanged.AddListener(delegate { ValueChangeDEPTH(); });

        // Without a level name the keyboard opens to create one, and the colour starts grey.
        if (GB.LevelName == null)
        {

            GB.keyboard_tip = "create level";

            this.GetComponent<RapidBlurEffect>().enabled = true;
            KeyboardGroup.SetActive(true);
            ColorButton.color = new Color(0.7F, 0.7F, 0.7F, 1F);
        }
        else
        {
            Load();

        }
        if (tool == "select")
        {
            GB.tool = "tool:select";
            set_color(b["Button_move"]);
        }


        MenuObject.SetActive(false);
        MenuDraw.SetActive(false);

        load_grid();
        text_tool.text = GB.tool;

        text_DEPTH = DEPTH.transform.GetComponentsInChildren<Text>(true);
        text_DEPTH[0].text = GB.Depth.ToString("#0");

        // The settings file must exist, or ReadAllText throws. The help screen appears once:
        // help_editor is set to 1 and saved before it is shown.
        string json1 = File.ReadAllText(Application.persistentDataPath + "/settings");
        JsonUtility.FromJsonOverwrite(json1, SettingsJSON);
        if (SettingsJSON.help_editor == 0)
        {
            SettingsJSON.help_editor = 1;
            string json = JsonUtility.ToJson(SettingsJSON);
            File.WriteAllText(Application.persistentDataPath + "/settings", json);
            this.SendMessage("help_menu");
        }

        // Objects survives the switch to the game scene. Unity applies this only to root
        // GameObjects, so Objects must not have a parent.
        DontDestroyOnLoad(Objects);

    }


    public void add_layer()
    {

    }

    public void MenuDraw_false()
    {
        MenuDraw.SetActive(false);
    }

    /// <summary>
    /// Starts polygon drawing. AddPoint and CreateObj are set so taps and drags place points. Any
    /// shape in edit is finished first, and the draw menu is hidden after 0.01 s.
    /// </summary>
    public void add_polygon()
    {
        Invoke("MenuDraw_false", 0.01f);

        GB.tool = "tool:polygon";
        set_color(b["Button_polygon"]);
        GB.pointMarker.Clear();
        AddPoint = 1;
        CreateObj = 1;
        print("dddd");
        if (GB.Rage)
        {
            endObject(GB.Rage.gameObject);
        }
    }

    /// <summary>
    /// Same as add_polygon for lines, without the delayed menu hide.
    /// </summary>
    public void add_line()
    {

        GB.tool = "tool:line";
        set_color(b["Button_line"]);
        GB.pointMarker.Clear();
        AddPoint = 1;
        CreateObj = 1;
        if (GB.Rage)
        {
            endObject(GB.Rage.gameObject);
        }
    }

    /// <summary>
    /// Box and circle tools set only AddPoint, since one drag builds the whole shape.
    /// </summary>
    public void add_box()
    {


        GB.tool = "tool:box";
        set_color(b["Button_box"]);
        GB.pointMarker.Clear();
        AddPoint = 1;
        if (GB.Rage)
        {
            endObject(GB.Rage.gameObject);
        }


    }

    public void add_circle()
    {


        GB.tool = "tool:circle";
        set_color(b["Button_circle"]);
        GB.pointMarker.Clear();
        AddPoint = 1;
        if (GB.Rage)
        {
            endObject(GB.Rage.gameObject);
        }



    }

    /// <summary>
    /// Returns to plain selection and finishes any shape in edit.
    /// </summary>
    public void move_point()
    {

        GB.tool = "tool:select";
        set_color(b["Button_move"]);
        if (GB.Rage)
        {
            endObject(GB.Rage.gameObject);
        }

    }


    //LeanTouch

    protected virtual void OnEnable()
    {
        // Hook into the finger events
        LeanTouch.OnFingerDown += OnFingerDown;
        // These handlers are removed again in OnDisable, so a disabled or destroyed editor gets no
        // more finger events.
        LeanTouch.OnFingerUp += OnFingerUp;
        LeanTouch.OnFingerTap += OnFingerTap;
        LeanTouch.OnFingerDrag += OnFingerDrag;

    }



    protected virtual void OnDisable()
    {
        // Unhook from the finger events
        LeanTouch.OnFingerDown -= OnFingerDown;
        LeanTouch.OnFingerUp -= OnFingerUp;
        LeanTouch.OnFingerTap -= OnFingerTap;
        LeanTouch.OnFingerDrag -= OnFingerDrag;
    }


    /// <summary>
    /// Starts a box on the first drag frame with one finger. It makes a b_edit spline with two
    /// points at the pointer. In the same call count reaches 1 and two more points are inserted,
    /// giving the four corners that update_box then moves.
    /// </summary>
    public void beganBox()
    {


        start_mousePos = new Vector3(mousePos.x, mousePos.y, GB.Depth);
        if (LeanTouch.Fingers.Count == 1)
        {
            print("BEGAN" + count);
            Draw = 1;
            CreateObj = 0;
            if (count == 0)
            {
                boxColliderObj = new GameObject();
                boxColliderObj.name = "b_edit";
                // The object sits at the origin on the current depth; points are given in world x
                // and y.
                boxColliderObj.transform.position = new Vector3(0, 0, GB.Depth);
                GB.Rage = boxColliderObj.AddComponent<RageSpline>();
                GB.Rage.layer = (int)GB.Depth;
                GB.Rage.SetFillColor1(ColorButton.color);
                GB.Rage.SetFill(RageSpline.Fill.Solid);
                GB.Rage.SetPoint(0, start_mousePos);
                GB.Rage.SetPoint(1, new Vector3(mousePos.x, mousePos.y, GB.Depth));
                GB.Rage.VertexDensity = 1;
                GB.Rage.SetOutline(RageSpline.Outline.None);
                GB.Rage.SetOutlineWidth(0f);
                GB.Rage.corners = RageSpline.Corner.Beak;
                GB.Rage.antiAliasingWidth = 0f;
                GB.Rage.SetPhysics(RageSpline.Physics.Polygon);
                GB.Rage.LockPhysicsToAppearence = true;
                GB.Rage.RefreshMeshInEditor(true, true, false);

                Renderer ren = GB.Rage.GetComponent<Renderer>();
                ren.sortingLayerName = "z " + GB.Rage.layer;
                ren.sortingOrder = GB.Order;
                // Each shape gets its own material copy so later colour changes touch only it. Off
                // depth 0 it is copied again and _Reff is set to 0, as load_obj does for layers
                // other than 0.
                ren.material = new Material(ren.material);
                ren.material.name = "newMat";
                if (GB.Depth != 0)
                {
                    ren.material = new Material(ren.material);
                    ren.material.SetInt("_Reff", 0);
                }
                // Stored friction 10 and bounce 0 give the collider friction 1 and bounciness 0
                // through load_obj's f*f*0.01 and b*0.02 formulas, which the material below also
                // uses.
                GB.Rage.mass = 0;
                GB.Rage.friction = 10;
                GB.Rage.bounce = 0;
                GB.Order++;

                print(" ADD " + GB.Rage.gameObject.transform.position.z);
                count++;
            }
            if (count == 1)
            {

                print("add 1" + count);
                print("add 2" + count);

                // Inserting at index 1 twice yields points 0, new 1, new 2 and the old point 1,
                // which update_box treats as corners 0 to 3.
                GB.Rage.AddPoint(count, new Vector3(mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
                GB.Rage.SetInControlPositionWorldSpace(count, new Vector3(mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
                count++;
                print("add 3" + count);
                GB.Rage.AddPoint(count, new Vector3(mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
                GB.Rage.SetInControlPositionWorldSpace(count, new Vector3(mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
                GB.Rage.RefreshMeshInEditor(true, true, false);

                draw_line = true;

                select_object(boxColliderObj);
                LineRenderer lineadd = GB.Rage.gameObject.GetComponent<LineRenderer>();
                // Outline width follows the camera scale, as Update keeps doing every frame.
                lineadd.widthMultiplier = line_size * MainCamera.transform.localScale.x;
                lineadd.startWidth = line_size * MainCamera.transform.localScale.x;
                lineadd.endWidth = line_size * MainCamera.transform.localScale.x;
                lineadd.sortingLayerName = "select";
                PhysicsMaterial2D phys = new PhysicsMaterial2D();
                phys.name = "m";
                phys.friction = 1F;
                phys.bounciness = 0F;
                PolygonCollider2D coll = GB.Rage.GetComponent<PolygonCollider2D>();
                coll.sharedMaterial = phys;

            }
        }
    }

    /// <summary>
    /// Starts a circle the same way as beganBox. At this moment start_mousePos equals the pointer,
    /// so every offset is 0 and update_circle gives the shape its size as the drag goes on.
    /// </summary>
    public void beganCircle()
    {

        start_mousePos = new Vector3(mousePos.x, mousePos.y, GB.Depth);
        if (LeanTouch.Fingers.Count == 1)
        {
            print("BEGAN" + count);
            Draw = 1;
            CreateObj = 0;
            float new_x = (mousePos.x - start_mousePos.x) * 0.5f;
            float new_y = (mousePos.y - start_mousePos.y) * 0.5f;
            float newp_x = (mousePos.x - start_mousePos.x) * 0.25f;
            float newp_y = (mousePos.y - start_mousePos.y) * 0.25f;
            if (count == 0)
            {

                boxColliderObj = new GameObject();
                boxColliderObj.name = "c_edit";
                boxColliderObj.transform.position = new Vector3(0, 0, GB.Depth);
                GB.Rage = boxColliderObj.AddComponent<RageSpline>();
                GB.Rage.layer = (int)GB.Depth;
                GB.Rage.SetFillColor1(ColorButton.color);
                GB.Rage.SetFill(RageSpline.Fill.Solid);
                GB.Rage.SetPoint(0, new Vector3(start_mousePos.x, start_mousePos.y, GB.Depth));
                GB.Rage.SetInControlPositionWorldSpace(0, new Vector3(start_mousePos.x, start_mousePos.y - newp_y, GB.Rage.gameObject.transform.position.z));
                GB.Rage.SetPoint(1, new Vector3(mousePos.x - new_x, start_mousePos.y + new_y, GB.Depth));
                GB.Rage.SetInControlPositionWorldSpace(1, new Vector3(mousePos.x - new_x - newp_x, start_mousePos.y + new_y, GB.Rage.gameObject.transform.position.z));

                // Ten vertices per segment let the control handles bend the four segments into an
                // ellipse.
                GB.Rage.VertexDensity = 10;
                GB.Rage.SetOutline(RageSpline.Outline.None);
                GB.Rage.SetOutlineWidth(0f);
                GB.Rage.corners = RageSpline.Corner.Beak;
                GB.Rage.antiAliasingWidth = 0f;
                GB.Rage.SetPhysics(RageSpline.Physics.Polygon);
                GB.Rage.LockPhysicsToAppearence = true;
                GB.Rage.RefreshMeshInEditor(true, true, false);

                Renderer ren = GB.Rage.GetComponent<Renderer>();
                ren.sortingLayerName = "z " + GB.Rage.layer;
                ren.sortingOrder = GB.Order;
                ren.material = new Material(ren.material);
                ren.material.name = "newMat";
                if (GB.Depth != 0)
                {
                    ren.material = new Material(ren.material);
                    ren.material.SetInt("_Reff", 0);
                }
                GB.Rage.mass = 0;
                GB.Rage.friction = 10;
                GB.Rage.bounce = 0;
                GB.Order++;

                print(" ADD " + GB.Rage.gameObject.transform.position.z);
                count++;
            }
            if (count == 1)
            {

                print("add 1" + count);
                print("add 2" + count);

                GB.Rage.AddPoint(count, new Vector3(mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
                GB.Rage.SetInControlPositionWorldSpace(count, new Vector3(mousePos.x, start_mousePos.y + newp_y, GB.Rage.gameObject.transform.position.z));
                count++;
                print("add 3" + count);

                GB.Rage.AddPoint(count, new Vector3(mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
                GB.Rage.SetInControlPositionWorldSpace(count, new Vector3(mousePos.x - new_x + newp_x, start_mousePos.y - new_y, GB.Rage.gameObject.transform.position.z));

                GB.Rage.RefreshMeshInEditor(true, true, false);

                draw_line = true;

                select_object(boxColliderObj);
                LineRenderer lineadd = GB.Rage.gameObject.GetComponent<LineRenderer>();
                lineadd.widthMultiplier = line_size * MainCamera.transform.localScale.x;
                lineadd.startWidth = line_size * MainCamera.transform.localScale.x;
                lineadd.endWidth = line_size * MainCamera.transform.localScale.x;
                lineadd.sortingLayerName = "select";
                PhysicsMaterial2D phys = new PhysicsMaterial2D();
                phys.name = "m";
                phys.friction = 1F;
                phys.bounciness = 0F;
                PolygonCollider2D coll = GB.Rage.GetComponent<PolygonCollider2D>();
                coll.sharedMaterial = phys;
            }
            update_circle();
        }
    }

    /// <summary>
    /// Draws on the first child's LineRenderer the spline without its closing segment. With 40
    /// vertices and 4 points it samples 40-10=30 positions from t=0 to 0.75.
    /// </summary>
    public void UpdateLineAdd()
    {

        PolygonCollider2D coll = GB.Rage.gameObject.GetComponent<PolygonCollider2D>();
        RageSpline obj = GB.Rage.gameObject.GetComponent<RageSpline>();
        Transform[] handles = GB.Rage.transform.GetComponentsInChildren<Transform>(true);
        LineRenderer lr = handles[1].GetComponent<LineRenderer>();
        if (coll)
        {
            RageSpline.RageVertex[] splits = obj.GetSplits(obj.GetVertexCount() - Mathf.FloorToInt(obj.GetVertexCount() * 1F / obj.GetPointCount()), 0F, 1F - 1F / obj.GetPointCount());

            lr.positionCount = splits.Length;
            if (coll)
            {
                for (int i = 0; i < splits.Length; i++)
                {
                    lr.SetPosition(i, new Vector3(splits[i].position.x, splits[i].position.y, 0));
                }
            }
        }

        if (CreateObj == 1 & count > 0)
        {

            RageSpline.RageVertex[] splits = obj.GetSplits(obj.GetVertexCount() - Mathf.FloorToInt(obj.GetVertexCount() * 1F / obj.GetPointCount()), 0F, 1F - 1F / obj.GetPointCount());

            lr.positionCount = splits.Length;
            if (coll)
            {
                for (int i = 0; i < splits.Length; i++)
                {
                    lr.SetPosition(i, new Vector3(splits[i].position.x, splits[i].position.y, 0));
                }
            }
        }
    }

    /// <summary>
    /// Handles one tap or drag step of the line tool. At count 0 it creates an l_edit spline with
    /// no fill and both points at the pointer; at count 1 it moves point 1 and shows the outline;
    /// later steps append a point. count itself is advanced by the callers.
    /// </summary>
    public void beganLine()
    {
        if (GB.tool == "tool:line" & LeanTouch.Fingers.Count == 1)
        {
            Draw = 1;
            CreateObj = 1;
            if (count == 0)
            {
                boxColliderObj = new GameObject();
                boxColliderObj.name = "l_edit";
                boxColliderObj.transform.position = new Vector3(0, 0, GB.Depth);
                GB.Rage = boxColliderObj.AddComponent<RageSpline>();
                GB.Rage.layer = (int)GB.Depth;
                GB.Rage.SetOutlineColor1(ColorButton.color);
                GB.Rage.fill = RageSpline.Fill.None;
                GB.Rage.SetPoint(0, new Vector3(mousePos.x, mousePos.y, GB.Depth));
                GB.Rage.SetPoint(1, new Vector3(mousePos.x, mousePos.y, GB.Depth));
                // Thirty vertices per segment give a smooth curve; a line's look comes from its
                // outline width, not from a fill.
                GB.Rage.VertexDensity = 30;
                GB.Rage.SetOutline(RageSpline.Outline.None);
                GB.Rage.SetOutlineWidth(0.1F);
                GB.Rage.corners = RageSpline.Corner.Beak;
                GB.Rage.antiAliasingWidth = 0f;
                GB.Rage.SetPhysics(RageSpline.Physics.Line);
                GB.Rage.LockPhysicsToAppearence = true;
                GB.Rage.RefreshMeshInEditor(true, true, true);
                SendMessage("StartObj", 1);
                Renderer ren = GB.Rage.GetComponent<Renderer>();
                ren.sortingLayerName = "z " + GB.Rage.layer;
                ren.sortingOrder = GB.Order;
                ren.material = new Material(ren.material);
                ren.material.name = "newMat";
                if (GB.Depth != 0)
                {
                    ren.material = new Material(ren.material);
                    ren.material.SetInt("_Reff", 0);
                }
                GB.Order++;
                GB.Rage.mass = 0;
                GB.Rage.friction = 10;
                GB.Rage.bounce = 0;

                print(" ADD " + GB.Rage.gameObject.transform.position.z);
            }
            if (count == 1)
            {
                print("GB.Rage.gameObject.transform.position.z " + GB.Rage.gameObject.transform.position.z);

                GB.Rage.SetPoint(1, new Vector3(mousePos.x, mousePos.y, 0));
                // The outline turns on only when the second point is placed, so a single point
                // draws nothing.
                GB.Rage.SetOutline(RageSpline.Outline.Free);

                select_object(GB.Rage.gameObject);
                LineRenderer lineadd = GB.Rage.gameObject.GetComponent<LineRenderer>();
                lineadd.widthMultiplier = line_size * MainCamera.transform.localScale.x;
                lineadd.startWidth = line_size * MainCamera.transform.localScale.x;
                lineadd.endWidth = line_size * MainCamera.transform.localScale.x;
                lineadd.sortingLayerName = "select";
                SendMessage("addPoint", true);
                MenuDraw.SetActive(true);
                MenuObject.SetActive(false);
                SendMessage("show_width");
               
            }
            if (count > 1)
            {

                GB.Rage.AddPoint(count, new Vector3(mousePos.x, mousePos.y, 0f));
                GB.Rage.SetInControlPositionWorldSpace(count, new Vector3(mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
                print(GB.Rage + "  ADDDD " + GB.Rage.GetPositionWorldSpace(count));
                SendMessage("addPoint", true);
            }
            update_polygon();
        }
        // Once more than two markers exist, the marker at index count is recorded into GB.vert and
        // the outlines are refreshed.
        if (GB.pointMarker.Count > 2 && GB.tool == "tool:line")
        {
            print("ccc" + count);

            GB.vert.Add(GB.pointMarker[count].transform.position);

            print("ccc" + count);

            CreateMesh();

        }

    }

    /// <summary>
    /// Polygon counterpart of beganLine. It creates p_edit without fill, switches to a solid fill
    /// once the second point is placed, and appends a point on each later step.
    /// </summary>
    public void CreatePolygon()
    {
        print(GB.tool + "    NNNNNNNNNNN   " + LeanTouch.Fingers.Count + "c " + count);

        if (GB.tool == "tool:polygon" & LeanTouch.Fingers.Count == 1)
        {
            Draw = 1;
            CreateObj = 1;
            if (count == 0)
            {
                boxColliderObj = new GameObject();
                boxColliderObj.name = "p_edit";
                boxColliderObj.transform.position = new Vector3(0, 0, GB.Depth);
                GB.Rage = boxColliderObj.AddComponent<RageSpline>();
                GB.Rage.layer = (int)GB.Depth;
                GB.Rage.SetFillColor1(ColorButton.color);
                GB.Rage.SetFill(RageSpline.Fill.None);
                GB.Rage.SetPoint(0, new Vector3(mousePos.x, mousePos.y, GB.Depth));
                GB.Rage.SetPoint(1, new Vector3(mousePos.x, mousePos.y, GB.Depth));
                GB.Rage.VertexDensity = 10;
                GB.Rage.SetOutline(RageSpline.Outline.None);
                GB.Rage.SetOutlineWidth(0f);
                GB.Rage.corners = RageSpline.Corner.Beak;
                GB.Rage.antiAliasingWidth = 0f;
                GB.Rage.SetPhysics(RageSpline.Physics.Polygon);
                GB.Rage.LockPhysicsToAppearence = true;
                GB.Rage.RefreshMeshInEditor(true, true, false);
                SendMessage("StartObj", 1);
                Renderer ren = GB.Rage.GetComponent<Renderer>();
                ren.sortingLayerName = "z " + GB.Rage.layer;
                ren.sortingOrder = GB.Order;
                ren.material = new Material(ren.material);
                ren.material.name = "newMat";
                if (GB.Depth != 0)
                {
                    ren.material = new Material(ren.material);
                    ren.material.SetInt("_Reff", 0);
                }
                GB.Order++;
                GB.Rage.mass = 0;
                GB.Rage.friction = 10;
                GB.Rage.bounce = 0;

                print(" ADD " + GB.Rage.gameObject.transform.position.z);
            }
            if (count == 1)
            {
                print("GB.Rage.gameObject.transform.position.z " + GB.Rage.gameObject.transform.position.z);

                GB.Rage.SetPoint(1, new Vector3(mousePos.x, mousePos.y, 0));

                select_object(GB.Rage.gameObject);
                LineRenderer lineadd = GB.Rage.gameObject.GetComponent<LineRenderer>();
                lineadd.widthMultiplier = line_size * MainCamera.transform.localScale.x;
                lineadd.startWidth = line_size * MainCamera.transform.localScale.x;
                lineadd.endWidth = line_size * MainCamera.transform.localScale.x;
                lineadd.sortingLayerName = "select";
                SendMessage("addPoint", true);
                MenuDraw.SetActive(true);
                MenuObject.SetActive(false);
                GB.Rage.SetFill(RageSpline.Fill.Solid);
            }
            if (count > 1)
            {
                GB.Rage.SetOutline(RageSpline.Outline.None);
                GB.Rage.AddPoint(count, new Vector3(mousePos.x, mousePos.y, 0f));
                GB.Rage.SetInControlPositionWorldSpace(count, new Vector3(mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
                print(GB.Rage + "  ADDDD " + GB.Rage.GetPositionWorldSpace(count));
                SendMessage("addPoint", true);
            }
            update_polygon();
        }
        if (GB.pointMarker.Count > 2 && GB.tool == "tool:line")
        {
            print("ccc" + count);


            GB.vert.Add(GB.pointMarker[count].transform.position);
            print("ccc" + count);

            CreateMesh();

        }

    }
    /// <summary>
    /// Closes the 0.3 s double-tap window opened by OnFingerTap.
    /// </summary>
    private void reset_tap()
    {
        tap_obj = 0;

    }
    /// <summary>
    /// Redraws the outline of every selected shape from its current geometry.
    /// </summary>
    private void update_line_mes()
    {
        foreach (RageSpline obj in object_sel)
        {
            LineRenderer lineadd = obj.gameObject.GetComponent<LineRenderer>();
            update_line(lineadd);

        }
    }

    /// <summary>
    /// Redraws one selection outline in the renderer's local space. A line is sampled along its
    /// whole spline; other shapes copy their PolygonCollider2D points. Nothing is drawn when the
    /// shape has no collider.
    /// </summary>
    private void update_line(LineRenderer lineadd)
    {
        PolygonCollider2D coll = lineadd.gameObject.GetComponent<PolygonCollider2D>();
        RageSpline obj = lineadd.gameObject.GetComponent<RageSpline>();
        lineadd.sortingLayerName = "select";
        if (lineadd.name == "l" || lineadd.name == "l_edit")
        {
            RageSpline.RageVertex[] splits = obj.GetSplits(obj.GetVertexCount(), 0F, 1F);

            lineadd.positionCount = splits.Length;
            if (coll)
            {
                for (int i = 0; i < splits.Length; i++)
                {
                    lineadd.SetPosition(i, new Vector3(splits[i].position.x, splits[i].position.y, 0));
                }
            }
        }
        else
        {
            int i_2 = 0;
            if (coll)
            {
                lineadd.positionCount = coll.points.Length;
                foreach (Vector2 face in coll.points)
                {

                    lineadd.SetPosition(i_2, new Vector3(face.x, face.y, 0));
                    i_2++;
                }
            }

        }

        // While a shape is being built, a non-line outline leaves out the closing segment: 4
        // points and 40 vertices give 30 samples up to t=0.75.
        if (CreateObj == 1 & count > 0)
        {
            RageSpline.RageVertex[] splits = obj.GetSplits(obj.GetVertexCount() - Mathf.FloorToInt(obj.GetVertexCount() * 1F / obj.GetPointCount()), 0F, 1F - 1F / obj.GetPointCount());
            if (lineadd.name == "l" || lineadd.name == "l_edit")
            {
                splits = obj.GetSplits(obj.GetVertexCount(), 0F, 1F);
            }
            lineadd.positionCount = splits.Length;
            if (coll)
            {
                for (int i = 0; i < splits.Length; i++)
                {
                    lineadd.SetPosition(i, new Vector3(splits[i].position.x, splits[i].position.y, 0));
                }
            }
        }

    }

    private void update_line_old(LineRenderer lineadd)
    {
        Mesh ren = lineadd.gameObject.GetComponent<MeshFilter>().mesh;

        lineadd.SetPosition(0, new Vector3(ren.bounds.min.x, ren.bounds.max.y, 0));
        lineadd.SetPosition(1, new Vector3(ren.bounds.max.x, ren.bounds.max.y, 0));
        lineadd.SetPosition(2, new Vector3(ren.bounds.max.x, ren.bounds.min.y, 0));
        lineadd.SetPosition(3, new Vector3(ren.bounds.min.x, ren.bounds.min.y, 0));
        lineadd.SetPosition(4, new Vector3(ren.bounds.min.x, ren.bounds.max.y, 0));


        lineadd.widthMultiplier = line_size * MainCamera.transform.localScale.x;
        lineadd.startWidth = line_size * MainCamera.transform.localScale.x;
        lineadd.endWidth = line_size * MainCamera.transform.localScale.x;
    }

    /// <summary>
    /// Rebuilds the group around object_sel. Shapes go back under Objects in sorting order, Centr
    /// moves to the middle of their combined bounds, unlocked shapes are parented under Centr, and
    /// panels are loaded from the last shape in the list.
    /// </summary>
    private void sel_all_objects()
    {
        // An empty selection (a paste with nothing copied) does nothing: the sorted lists below
        // are indexed at 0.
        if (object_sel.Count == 0)
        {
            return;
        }
        // Turns on Update's per-frame resizing of markers and outlines.
        isSelecting = true;
        if (CreateObj == 0)
        {
            MenuObject.SetActive(true);
        }

        foreach (RageSpline o in object_sel)
        {
            Renderer ren = o.GetComponent<Renderer>();
            o.gameObject.transform.parent = Objects.transform;
            o.transform.SetSiblingIndex(ren.sortingOrder);
            groupVectors += ren.bounds.center;
        }

        float minx = 0;
        float maxx = 0;
        float miny = 0;
        float maxy = 0;
        // Despite the names, minlist gathers x extents and maxlist y extents. For bounds x 0..2
        // and 3..5 with y 1..4, sorting gives minx 0 and maxx 5, so newx 2.5 and newy 2.5.
        List<float> minlist = new List<float>();
        List<float> maxlist = new List<float>();
        foreach (RageSpline o in object_sel)
        {
            Renderer ren = o.GetComponent<Renderer>();
            minlist.Add(ren.bounds.min.x);
            minlist.Add(ren.bounds.max.x);
            maxlist.Add(ren.bounds.min.y);
            maxlist.Add(ren.bounds.max.y);


        }
        minlist.Sort();
        maxlist.Sort();
        minx = minlist[0];
        maxx = minlist[minlist.Count - 1];
        miny = maxlist[0];
        maxy = maxlist[maxlist.Count - 1];
        float weight = maxx - minx;
        float height = maxy - miny;
        float weight_gr = weight * 0.5f;
        float height_gr = height * 0.5f;
        float newx = maxx - weight_gr;
        float newy = maxy - height_gr;

        if (object_sel.Count != 0)
        {
            // z comes from the average bound centre; x and y from the bounds midpoint.
            Vector3 center = (groupVectors / (float)object_sel.Count);
            center.x = newx;
            center.y = newy;
            // Drag.reset is cleared only when Centr does not move.
            if (Centr.transform.position == center)
            {
                Drag.reset = false;
            }
            Centr.transform.position = center;
        }
        // Zeroed so the next call sums from scratch.
        groupVectors = new Vector3(0, 0, 0);
        foreach (RageSpline o in object_sel)
        {
            if (o.locked == 0)
            {
                // Children of Centr follow its moves and rotation; locked shapes stay behind under
                // Objects.
                o.gameObject.transform.parent = Centr.transform; // Set new parent
            }
            // Each pass overwrites the colour, panels and lock state, so the last shape in the
            // list decides what they show; lines report their outline colour.
            ColorButton.color = o.fillColor1;
            if (o.name == "l" || o.name == "l_edit")
            {
                ColorButton.color = o.outlineColor1;
            }
            SendMessage("LoadChangeColor");

            SendMessage("LoadChangePhysic");
            SendMessage("LoadChangeWidth");

            lockObj = o.locked;
            load_lock_object();

            // The outline is added once per shape. It draws in local space so it follows the
            // transform, and it is grey when the shape is locked.
            if (o.gameObject.GetComponent<LineRenderer>() == null)
            {
                print("new line ");

                LineRenderer lineadd = o.gameObject.AddComponent<LineRenderer>();
                lineadd.material = new Material(Shader.Find("Sprites/Default"));
                lineadd.useWorldSpace = false;
                lineadd.startColor = Color.white;
                lineadd.endColor = Color.white;

                if (o.locked == 1)
                {
                    lineadd.startColor = new Color(0.7f, 0.7f, 0.7f);
                    lineadd.endColor = new Color(0.7f, 0.7f, 0.7f);
                }
                lineadd.startWidth = 0.3F;
                lineadd.endWidth = 0.3F;
                lineadd.numCapVertices = 10;

                if (o.name != "l"){
                    lineadd.positionCount = o.vertexCount + 1;
                    update_line(lineadd);
                }
                else
                {
                    update_line(lineadd);
                }

            }
        }
    }
    /// <summary>
    /// Ends the selection: shapes go back under Objects at their sorting-order index, outlines are
    /// destroyed, Centr's scale returns to 1, and panels and the object menu close.
    /// </summary>
    private void cancel_select_object()
    {

        isSelecting = false;
        foreach (RageSpline o in object_sel)
        {
            Renderer ren = o.GetComponent<Renderer>();
            o.gameObject.transform.parent = Objects.transform;
            o.transform.SetSiblingIndex(ren.sortingOrder);
            Destroy(o.gameObject.GetComponent<LineRenderer>());
        }

        Centr.transform.localScale = new Vector3(1, 1, 1);
        object_sel.Clear();
        CancelSelect();
        MenuObject.SetActive(false);
        SendMessage("OrderReset");


    }

    /// <summary>
    /// Moves the selection out of Centr and resets Centr's scale, then sel_all_objects places Centr
    /// around the shapes again.
    /// </summary>
    private void reset_centr()
    {
        foreach (RageSpline o in object_sel)
        {
            Renderer ren = o.GetComponent<Renderer>();
            o.gameObject.transform.parent = Objects.transform;
            o.transform.SetSiblingIndex(ren.sortingOrder);

        }

        Centr.transform.localScale = new Vector3(1, 1, 1);
        sel_all_objects();
        print("RESET CENTR");
    }

    /// <summary>
    /// Selects one shape, but only while draw_line is set and the shape's layer equals GB.Depth.
    /// Tags must be "drag" (finished) or "Untagged" (in edit). Without left Shift the previous
    /// selection is dropped first; its outlines are destroyed, except that of the shape being
    /// picked.
    /// </summary>
    private void select_object(GameObject hitray)
    {

        if (hitray.tag == "drag" || hitray.tag == "Untagged")
        {
            if (draw_line)
            {
                RageSpline o = hitray.GetComponent<RageSpline>();

                if (GB.Depth == o.layer)
                {

                    isSelecting = true;
                    if (Input.GetKey(KeyCode.LeftShift) == false)
                    {


                        foreach (RageSpline ob in object_sel)
                        {
                            Renderer ren = ob.GetComponent<Renderer>();
                            ob.gameObject.transform.parent = Objects.transform;
                            ob.transform.SetSiblingIndex(ren.sortingOrder);
                            if (o != ob)
                            {
                                Destroy(ob.gameObject.GetComponent<LineRenderer>());
                            }
                        }

                        Centr.transform.localScale = new Vector3(1, 1, 1);
                        object_sel.Clear();
                    }
                    CancelSelect();
                    object_sel.Add(o);

                    sel_all_objects();
                    LineRenderer lr = o.gameObject.GetComponent<LineRenderer>();
                    update_line(lr);


                }
            }
        }
    }

    /// <summary>
    /// Chooses which of the ray's hits a gesture acts on; hits must hold at least one element. Pass
    /// one keeps the RageSpline hit with the highest sortingOrder above 0 whose z is not above the
    /// current pick. The last Point or Handle collider overrides any shape. Pass two, if no marker
    /// was found, lets any hit with lower z win.
    /// </summary>
    private RaycastHit2D GetObjectTap(RaycastHit2D[] hits)
    {
        RaycastHit2D cur = hits[0];
        int order = 0;
        float min_z = 999f;
        foreach (RaycastHit2D h in hits)
        {
            if (end_find == false)
            {
                RageSpline line_add = h.collider.GetComponent<RageSpline>();
                if (line_add != null)
                {
                    Renderer ren = line_add.GetComponent<Renderer>();
                    if (h.collider.transform.position.z <= min_z & ren.sortingOrder > order)
                    {
                        order = ren.sortingOrder;
                        cur = h;
                        min_z = h.collider.transform.position.z;
                    }
                }
            }
            if (h.collider.name.Contains("Point") | h.collider.name.Contains("Handle"))
            {
                cur = h;
                end_find = true;
            }
        }

        // Example: A (order 3, z 0) and B (order 5, z 0) give B after pass one; a third hit C at z
        // -1 then wins here whatever its order.
        foreach (RaycastHit2D h in hits)
        {
            if (end_find == false)
            {
                if (h.collider.transform.position.z < min_z)
                {
                    min_z = h.collider.transform.position.z;
                    cur =h;
                }
            }
        }
        end_find = false;
        return cur;
    }

    /// <summary>
    /// Finishes an _edit shape by passing its finished name to add_obj; other names go straight to
    /// the tidy-up. In the select tool point editing also ends.
    /// </summary>
    public void endObject(GameObject selobject)
    {
        if (selobject.name == "p_edit")
        {
            add_obj("p");
        }

        if (selobject.name == "b_edit")
        {
            add_obj("b");
        }

        if (selobject.name == "c_edit")
        {
            add_obj("c");
        }

        if (selobject.name == "l_edit")
        {
            add_obj("l");
        }
        draw_line = true;
        if (GB.tool == "tool:select")
        {
            AddPoint = 0;
            CreateObj = 0;
        }
        MenuDraw.SetActive(false);
        SendMessage("hide_width");
        print("END EDIT");

    }

    /// <summary>
    /// Handles a tap with a ray through the mouse position. Four branches follow: a double tap on a
    /// shape in edit finishes it; select or double-tap-edit of finished shapes; inserting a point
    /// with Shift or the add point tool; and placing the next point of a polygon or line. A tap on
    /// empty space clears the selection.
    /// </summary>
    public void OnFingerTap(LeanFinger finger)
    {

        Ray ray = Camera.main.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100f));
        RaycastHit2D hit = Physics2D.GetRayIntersection(ray);
        RaycastHit2D[] hits = Physics2D.GetRayIntersectionAll(ray);
        if (hits != null && hits.Length > 0)
        {
            hit = GetObjectTap(hits);
        }

        if (hit.collider != null && finger.IsOverGui == false & fingersCount == 0)
        {

                if (GB.tool == "tool:select" || GB.tool == "tool:polygon" || GB.tool == "tool:box" || GB.tool == "tool:line")
                {
                    // Two taps on a shape in edit within 0.3 s finish it, unless it is locked.
                    if (hit.collider.name == "p_edit" || hit.collider.name == "b_edit" || hit.collider.name == "c_edit" || hit.collider.name == "l_edit")
                    {
                        tap_obj++;
                        Invoke("reset_tap", 0.3f);
                        RageSpline o = hit.collider.GetComponent<RageSpline>();
                        if (finger.IsOverGui == false & tap_obj == 2 & o.locked == 0)
                        {
                            endObject(hit.collider.gameObject);
                        }
                    }
                    else
                    {
                        if (AddPoint == 0)
                        {
                            if (hit.collider.name == "p" || hit.collider.name == "b" || hit.collider.name == "l" || hit.collider.name == "c")
                            {
                                if (GB.tool == "tool:select")
                                {
                                    RageSpline o = hit.collider.GetComponent<RageSpline>();
                                    draw_line = true;
                                    select_object(hit.collider.gameObject);
                                    // First tap records the shape and a repeat on the same shape
                                    // raises tap_obj; tapping another shape zeroes obj_id, so the
                                    // pair must hit one shape.
                                    if (tap_obj == 0)
                                    {
                                        obj_id = hit.collider.GetInstanceID();

                                    }
                                    if (obj_id == hit.collider.GetInstanceID())
                                    {
                                        tap_obj++;
                                    }
                                    else
                                    {
                                        obj_id = 0;

                                    }
                                    Invoke("reset_tap", 0.3f);
                                    if (finger.IsOverGui == false & tap_obj == 2 & obj_id == hit.collider.GetInstanceID())
                                    {
                                        // A double tap on an unlocked shape on the current layer
                                        // reopens it for editing under its _edit name. On any
                                        // other layer the slider, label and camera move to that
                                        // shape's layer and position.
                                        if (GB.Depth == o.layer & o.locked == 0)
                                        {
                                            obj_id = 0;
                                            boxColliderObj = hit.collider.gameObject;
                                            AddPoint = 1;
                                            if (hit.collider.name == "p")
                                            {
                                                edit_obj("p_edit");
                                            }
                                            if (hit.collider.name == "b")
                                            {
                                                edit_obj("b_edit");
                                            }
                                            if (hit.collider.name == "c")
                                            {
                                                edit_obj("c_edit");
                                            }
                                            if (hit.collider.name == "l")
                                            {
                                                edit_obj("l_edit");
                                            }
                                        }
                                        else
                                        {
                                            print("other layer");
                                            GB.Depth = o.layer;
                                            text_DEPTH = DEPTH.transform.GetComponentsInChildren<Text>(true);
                                            text_DEPTH[0].text = GB.Depth.ToString("#0");
                                            DEPTH.value = GB.Depth;
                                            MainCamera.transform.position = new Vector3(hit.collider.gameObject.transform.position.x, hit.collider.gameObject.transform.position.y, MainCamera.transform.position.z);
                                            MainCamera.transform.localPosition = new Vector3(MainCamera.transform.localPosition.x, MainCamera.transform.localPosition.y, GB.Depth);
                                        }

                                    }
                                    // A single tap on an unlocked shape on another layer clears
                                    // the selection, which select_object above refused to join.
                                    if (finger.IsOverGui == false & tap_obj == 1 & obj_id == hit.collider.GetInstanceID() & o.locked == 0 & GB.Depth != o.layer)
                                    {
                                        isSelecting = false;
                                        cancel_select_object();
                                    }
                                }
                            }
                        }
                    }



                }
            }


        if (finger.IsOverGui == false)
        {
            if (GB.tool == "tool:polygon" || GB.tool == "tool:select" || GB.tool == "tool:add point")
            {
                // Point insertion applies only to a shape in edit that is not still being built,
                // and the tap must hit a collider whose name contains "edit".
                if (AddPoint == 1 & CreateObj == 0 && hit.collider != null && hit.collider.name.Contains("edit"))
                {

                    if (Input.GetKey(KeyCode.LeftShift) || GB.tool == "tool:add point")
                    {
                        Vector3 pz = new Vector3(0, 0, 0);
                        // The pointer is projected on z=0 and taken into GB.Rage's local space.
                        // The point is then inserted at the nearest of 1000 sampled positions
                        // along the spline.
                        Plane plane = new Plane(new Vector3(0f, 0f, 1f), Vector3.zero);
                        Ray ray3 = Camera.main.ScreenPointToRay(Input.mousePosition);
                        float distance = 0f;

                        if (plane.Raycast(ray3, out distance))
                        {

                            pz = ray3.GetPoint(distance);
                        }

                        var localhit = GB.Rage.transform.InverseTransformPoint(pz);
                        localhit.z = GB.Rage.transform.position.z;

                        var newPointIndex = GB.Rage.GetNearestSplinePosition(localhit, 1000);

                        GB.Rage.AddPoint(newPointIndex);
                        GB.Rage.RefreshMeshInEditor(true, true, true);
                        update_line_mes();
                        // All point markers are destroyed and StartObj 2 builds them again, so the
                        // new point gets a marker.
                        GameObject[] handles_new = GameObject.FindGameObjectsWithTag("point");
                        foreach (GameObject nhandle in handles_new)
                        {

                            Destroy(nhandle);
                        }
                        SendMessage("StartObj", 2);
                        print("KKKKKKKKKKKKK");
                    }


                }


            }


        }


        if (finger.IsOverGui == false)
        {
            if (GB.tool == "tool:polygon" || GB.tool == "tool:line" || GB.tool == "tool:select")
            {

                // While building, a tap away from any marker places the next point. Then that
                // point's handles are hidden, count advances by one and Draw is cleared.
                // GameObject.Find must find "HandleIn", "HandleOut" and "Point" with the current
                // count.
                if (AddPoint == 1 & CreateObj == 1)
                {

                    int checkpoint = 1;

                    if (hit.collider != null)
                    {
                        if (hit.collider.name.Contains("Point") | hit.collider.name.Contains("Handle"))
                        {
                            checkpoint = 0;
                        }
                    }
                    if (checkpoint == 1)
                    {

                        draw_line = true;
                        if (GB.tool == "tool:line")
                        {
                            beganLine();
                        }
                        else
                        {

                            CreatePolygon();
                        }

                        GameObject.Find("HandleIn " + count).GetComponent<RageSpline>().Visible = false;
                        GameObject.Find("HandleOut " + count).GetComponent<RageSpline>().Visible = false;
                        GameObject.Find("Point " + count).GetComponent<RageSpline>().VertexDensity = 1;
                        GameObject.Find("Point " + count).GetComponent<RageSpline>().RefreshMesh();
                        print("TAPP" + count);
                        update_polygon();

                        Draw = 0;
                        count++;
                    }

                }
            }
        }

        // A tap on empty space in plain selection drops the selection.
        if (finger.IsOverGui == false && hit.collider == null & GB.tool == "tool:select" & AddPoint == 0)
        {
            isSelecting = false;
            cancel_select_object();
        }
    }

    /// <summary>
    /// Follows the pointer while a point is dragged. The out control handle of point count moves to
    /// the pointer, which bends the segment, and the marker is sized for the camera. At count 1 the
    /// first three outline positions are written from points 0 and 1.
    /// </summary>
    public void update_polygon()
    {

        if (count == 0)
        {
            GB.Rage.SetOutControlPositionWorldSpace(0, new Vector3(mousePos.x, mousePos.y,GB.Depth));
            GameObject.Find("Point " + count).transform.localScale = new Vector3(point_size * MainCamera.transform.localScale.x, point_size * MainCamera.transform.localScale.x, 1);
            // The material made on the first drag frame is reused on the later ones.
            PhysicsMaterial2D phys = GB.Rage.GetComponent<PolygonCollider2D>().sharedMaterial;
            if (phys == null) phys = new PhysicsMaterial2D();
            phys.name = "m";
            phys.friction = 1F;
            phys.bounciness = 0F;
            PolygonCollider2D coll = GB.Rage.GetComponent<PolygonCollider2D>();
            coll.sharedMaterial = phys;
        }
        if (count == 1)
        {
            GB.Rage.SetOutControlPositionWorldSpace(1, new Vector3(mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));

            // The outline must already have at least three positions, which sel_all_objects gives
            // it through select_object.
            GameObject.Find("Point " + count).transform.localScale = new Vector3(point_size * MainCamera.transform.localScale.x, point_size * MainCamera.transform.localScale.x, 1);

            LineRenderer lineadd = GB.Rage.gameObject.GetComponent<LineRenderer>();
            lineadd.SetPosition(0, GB.Rage.spline.points[0].point);
            lineadd.SetPosition(1, GB.Rage.spline.points[1].point);
            lineadd.SetPosition(2, GB.Rage.spline.points[1].point);

            lineadd.widthMultiplier = line_size * MainCamera.transform.localScale.x;
            lineadd.startWidth = line_size * MainCamera.transform.localScale.x;
            lineadd.endWidth = line_size * MainCamera.transform.localScale.x;
        }
        if (count > 1)
        {
            GB.Rage.SetOutControlPositionWorldSpace(count, new Vector3(mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
            GameObject.Find("Point " + count).transform.localScale = new Vector3(point_size * MainCamera.transform.localScale.x, point_size * MainCamera.transform.localScale.x, 1);
            print(GB.Rage.name + "gggggg "+GB.Rage.GetPositionWorldSpace(count));
        }
        // The receiver gets the current point's marker transform.
        SendMessage("refreshEdit", GameObject.Find("Point " + count).transform);
    }

    /// <summary>
    /// Spreads the four box points as corners of the rectangle from start_mousePos to the pointer.
    /// From (0,0) to (3,2) the points are (0,0), (3,0), (3,2) and (0,2). Nothing changes while the
    /// pointer shares an x or a y with the start.
    /// </summary>
    public void update_box()
    {

        if (mousePos.x != start_mousePos.x && mousePos.y != start_mousePos.y)
        {
            GB.Rage.SetPoint(0, new Vector3(start_mousePos.x, start_mousePos.y, GB.Depth));

            GB.Rage.SetPoint(1, new Vector3(mousePos.x, start_mousePos.y, GB.Depth));

            GB.Rage.SetPoint(2, new Vector3(mousePos.x, mousePos.y, GB.Depth));
            GB.Rage.SetPoint(3, new Vector3(start_mousePos.x, mousePos.y, GB.Depth));

            GB.Rage.RefreshMeshInEditor(true, true, false);
            select_object(boxColliderObj);
        }
    }

    /// <summary>
    /// Places the four circle points at the midpoints of the drag rectangle, with in handles a
    /// quarter of the size away. From (0,0) to (4,2) the points are (2,0), (4,1), (2,2) and (0,1),
    /// with handles at (1,0), (4,0.5), (3,2) and (0,1.5), which gives an ellipse filling the box.
    /// </summary>
    public void update_circle()
    {

        if (mousePos.x != start_mousePos.x && mousePos.y != start_mousePos.y)
        {
            float new_x = (mousePos.x - start_mousePos.x) * 0.5f;
            float new_y = (mousePos.y - start_mousePos.y) * 0.5f;
            float newp_x = (mousePos.x - start_mousePos.x) * 0.25f;
            float newp_y = (mousePos.y - start_mousePos.y) * 0.25f;
            GB.Rage.SetPoint(0, new Vector3(mousePos.x - new_x, start_mousePos.y, GB.Depth));
            GB.Rage.SetInControlPositionWorldSpace(0, new Vector3(mousePos.x - new_x - newp_x, start_mousePos.y, GB.Rage.gameObject.transform.position.z));

            GB.Rage.SetPoint(1, new Vector3(mousePos.x, mousePos.y - new_y, GB.Depth));
            GB.Rage.SetInControlPositionWorldSpace(1, new Vector3(mousePos.x, mousePos.y - new_y - newp_y, GB.Rage.gameObject.transform.position.z));

            GB.Rage.SetPoint(2, new Vector3(mousePos.x - new_x, mousePos.y, GB.Depth));
            GB.Rage.SetInControlPositionWorldSpace(2, new Vector3(mousePos.x - new_x + newp_x, mousePos.y, GB.Rage.gameObject.transform.position.z));

            GB.Rage.SetPoint(3, new Vector3(start_mousePos.x, mousePos.y - new_y, GB.Depth));
            GB.Rage.SetInControlPositionWorldSpace(3, new Vector3(start_mousePos.x, mousePos.y - new_y + newp_y, GB.Rage.gameObject.transform.position.z));

            GB.Rage.RefreshMeshInEditor(true, true, false);
            select_object(boxColliderObj);

        }
    }

    /// <summary>
    /// The line tool's version of update_polygon, with the same steps per count.
    /// </summary>
    public void update_line_add()
    {

        if (count == 0)
        {
            GB.Rage.SetOutControlPositionWorldSpace(0, new Vector3(mousePos.x, mousePos.y, GB.Depth));
            GameObject.Find("Point " + count).transform.localScale = new Vector3(point_size * MainCamera.transform.localScale.x, point_size * MainCamera.transform.localScale.x, 1);
            // The material made on the first drag frame is reused on the later ones.
            PhysicsMaterial2D phys = GB.Rage.GetComponent<PolygonCollider2D>().sharedMaterial;
            if (phys == null) phys = new PhysicsMaterial2D();
            phys.name = "m";
            phys.friction = 1F;
            phys.bounciness = 0F;
            PolygonCollider2D coll = GB.Rage.GetComponent<PolygonCollider2D>();
            coll.sharedMaterial = phys;
        }
        if (count == 1)
        {
            GB.Rage.SetOutControlPositionWorldSpace(1, new Vector3(mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));

            GameObject.Find("Point " + count).transform.localScale = new Vector3(point_size * MainCamera.transform.localScale.x, point_size * MainCamera.transform.localScale.x, 1);

            LineRenderer lineadd = GB.Rage.gameObject.GetComponent<LineRenderer>();
            lineadd.SetPosition(0, GB.Rage.spline.points[0].point);
            lineadd.SetPosition(1, GB.Rage.spline.points[1].point);
            lineadd.SetPosition(2, GB.Rage.spline.points[1].point);

            lineadd.widthMultiplier = line_size * MainCamera.transform.localScale.x;
            lineadd.startWidth = line_size * MainCamera.transform.localScale.x;
            lineadd.endWidth = line_size * MainCamera.transform.localScale.x;
        }
        if (count > 1)
        {
            GB.Rage.SetOutControlPositionWorldSpace(count, new Vector3(mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
            GameObject.Find("Point " + count).transform.localScale = new Vector3(point_size * MainCamera.transform.localScale.x, point_size * MainCamera.transform.localScale.x, 1);
        }
        SendMessage("refreshEdit", GameObject.Find("Point " + count).transform);
    }

    /// <summary>
    /// Runs on every drag frame. The first frame of a gesture (drag 0, first finger, off GUI)
    /// selects or starts the shape for the current tool. Later frames reshape it while Draw is 1,
    /// rotate the group, or extend the lasso.
    /// </summary>
    public void OnFingerDrag(LeanFinger finger)
    {

        Ray ray = Camera.main.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f));
        RaycastHit2D hit = Physics2D.GetRayIntersection(ray);
        RaycastHit2D[] hits = Physics2D.GetRayIntersectionAll(ray);
        if (hits != null && hits.Length > 0)
        {
            hit = GetObjectTap(hits);
        }
        if (drag == 0 && fingersCount == 0 && finger.IsOverGui == false && draw_line == true)
        {
            if (hit.collider != null)
            {

                // In plain selection, dragging a shape that is not already grouped under Centr
                // selects it first.
                if (hit.collider.transform.parent != null && AddPoint == 0 && hit.collider.transform.parent.name != "Centr" && GB.tool == "tool:select")
                {
                    select_object(hit.collider.gameObject);
                }


                // A drag that begins on a Point or Handle marker does not start a new shape, so
                // existing points can be moved.
                if (AddPoint == 1 & hit.collider.name.Contains("Point") == false & hit.collider.name.Contains("Handle") == false & finger.IsOverGui == false & GB.tool == "tool:polygon")
                {
                    CreatePolygon();
                }




                if (AddPoint == 1 & hit.collider.name.Contains("Point") == false & hit.collider.name.Contains("Handle") == false & finger.IsOverGui == false & GB.tool == "tool:box")
                {
                    beganBox();
                }


                if (AddPoint == 1 & hit.collider.name.Contains("Point") == false & hit.collider.name.Contains("Handle") == false & finger.IsOverGui == false & GB.tool == "tool:circle")
                {
                    beganCircle();
                }


                if (AddPoint == 1 & hit.collider.name.Contains("Point") == false & hit.collider.name.Contains("Handle") == false & finger.IsOverGui == false & GB.tool == "tool:line")
                {
                    beganLine();
                }
            }

            else
            {
                if (finger.IsOverGui == false)
                {
                    if (GB.tool == "tool:polygon" || GB.tool == "tool:select")
                    {
                        if (AddPoint == 1)
                        {
                            CreatePolygon();
                        }
                    }
                }
                if (finger.IsOverGui == false & GB.tool == "tool:box" & hit.collider == null)
                {
                    beganBox();
                }
                if (finger.IsOverGui == false & GB.tool == "tool:circle" & hit.collider == null)
                {
                    beganCircle();
                }
                if (finger.IsOverGui == false & GB.tool == "tool:line" & hit.collider == null)
                {
                    beganLine();
                }
            }
            // Marks the start branch done until OnFingerUp.
            drag = 1;
        }
        if (GB.tool == "tool:polygon" || GB.tool == "tool:select")
        {
            if (AddPoint == 1 & fingersCount == 0 & LeanTouch.Fingers.Count == 1 & Draw == 1)
            {
                update_polygon();
            }
        }
        if (GB.tool == "tool:box" & fingersCount == 0 & LeanTouch.Fingers.Count == 1 & Draw == 1)
        {
            update_box();
        }

        if (GB.tool == "tool:circle" & fingersCount == 0 & LeanTouch.Fingers.Count == 1 & Draw == 1)
        {
            update_circle();

        }
        if (GB.tool == "tool:line" & fingersCount == 0 & LeanTouch.Fingers.Count == 1 & Draw == 1)
        {
            update_line_add();

        }

        // Rotates Centr by the pointer's sweep since finger-down. With baseAngle 30° and the
        // pointer now at 75° around Centr on screen, Centr turns to 45°, and the outlines follow.
        if (finger.IsOverGui == false & fingersCount == 0 & GB.tool == "tool:rotate" & draw_line)
        {


            Vector3 worldPosition = Camera.main.WorldToScreenPoint(Centr.transform.position);
            worldPosition = Input.mousePosition - worldPosition;

            float angle = Mathf.Atan2(worldPosition.y, worldPosition.x) * Mathf.Rad2Deg - baseAngle;
            Centr.transform.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
            foreach (RageSpline o in object_sel)
            {
                LineRenderer lineadd = o.gameObject.GetComponent<LineRenderer>();
                update_line(lineadd);
            }
        }

        // Lasso for plain selection while Drag.dragging is false. Unsnapped positions are appended
        // without exact repeats, and shapes tagged "drag" on the current layer under the pointer
        // join the selection.
        if (AddPoint == 0 & finger.IsOverGui == false && Drag.dragging == false && fingersCount == 0 & draw_line == true & GB.tool == "tool:select")
        {
            if (!pointsList.Contains(mousePos_no_grid))
            {
                pointsList.Add(mousePos_no_grid);
                lineDraw.positionCount = pointsList.Count;
                lineDraw.SetPosition(pointsList.Count - 1, pointsList[pointsList.Count - 1]);
                lineDraw.widthMultiplier = 0.3F * MainCamera.transform.localScale.x;
                lineDraw.startWidth = 0.3F * MainCamera.transform.localScale.x;
                lineDraw.endWidth = 0.3F * MainCamera.transform.localScale.x;
                lineDraw.sortingLayerName = "select";
            }
            if (hit.collider != null && hit.collider.tag == "drag" && hit.collider.transform.parent.name != "Centr")
            {
                RageSpline o = hit.collider.GetComponent<RageSpline>();
                if (GB.Depth == o.layer && !object_sel.Contains(o))
                {

                    object_sel.Add(o);
                    sel_all_objects();
                }
            }

        }

    }

    /// <summary>
    /// Records the finger index and opens draw_line; a second finger stops Drag.dragging. For
    /// rotate it stores baseAngle; for scale it stores distance_st, hypotenuse and sav_scale.
    /// </summary>
    public void OnFingerDown(LeanFinger finger)
    {

        if (finger.IsOverGui == false)
        {
            fingersCount = finger.Index;
            if (fingersCount > 0)
            {
                Drag.dragging = false;
            }
            draw_line = true;
        }
        if (finger.IsOverGui == false & GB.tool == "tool:rotate")
        {
            Vector3 worldPosition = Camera.main.WorldToScreenPoint(Centr.transform.position);
            worldPosition = Input.mousePosition - worldPosition;

            baseAngle = Mathf.Atan2(worldPosition.y, worldPosition.x) * Mathf.Rad2Deg;
            // Subtracting Centr's current angle lets rotation continue from its present
            // orientation without a jump.
            baseAngle -= Mathf.Atan2(Centr.transform.right.y, Centr.transform.right.x) * Mathf.Rad2Deg;
        }

        if (finger.IsOverGui == false & GB.tool == "tool:scale")
        {
            Vector3 pos = new Vector3(0, 0, 0);
            Plane plane = new Plane(new Vector3(0f, 0f, 1f), Vector3.zero);
            Ray ray3 = Camera.main.ScreenPointToRay(Input.mousePosition);
            float distance = 0f;

            if (plane.Raycast(ray3, out distance))
            {

                pos = ray3.GetPoint(distance);
            }

            Vector2 centerp = Centr.transform.position;

            distance_st = Vector2.Distance(centerp, pos);


            // Extents start at 0, so they always include each shape's own position. Half-width 2
            // and half-height 1.5 give a hypotenuse of 2.5.
            float Minp_x = 0;
            float Maxp_x = 0;
            float Minp_y = 0;
            float Maxp_y = 0;
            foreach (RageSpline o in object_sel)
            {
                PolygonCollider2D col = o.gameObject.GetComponent<PolygonCollider2D>();
                if (col.bounds.min.x - col.transform.position.x < Minp_x)
                {
                    Minp_x = col.bounds.min.x - col.transform.position.x;
                }
                if (col.bounds.max.x - col.transform.position.x > Maxp_x)
                {
                    Maxp_x = col.bounds.max.x - col.transform.position.x;
                }
                if (col.bounds.min.y - col.transform.position.y < Minp_y)
                {
                    Minp_y = col.bounds.min.y - col.transform.position.y;
                }
                if (col.bounds.max.y - col.transform.position.y > Maxp_y)
                {
                    Maxp_y = col.bounds.max.y - col.transform.position.y;
                }
            }
            float Sc_Wp = Maxp_x - Minp_x;
            float Sc_Hp = Maxp_y - Minp_y;
            float width_grp = (float)(Sc_Wp * 0.5F);
            float height_grp = (float)(Sc_Hp * 0.5F);
            print("weight_gr " + width_grp + "newheight " + height_grp);
            hypotenuse = (float)Math.Sqrt(width_grp * width_grp + height_grp * height_grp);
            print("hypotenuse " + hypotenuse);

            sav_scale = Centr.transform.localScale;
        }
    }

    /// <summary>
    /// Ends a gesture. drag reset lets the next gesture start again. A polygon or line point being
    /// dragged is fixed by advancing count. A box or circle is finished at once, and rotation is
    /// baked into the shapes' points. The lasso is cleared.
    /// </summary>
    public void OnFingerUp(LeanFinger finger)
    {

        if (finger.IsOverGui == false)
        {
            drag = 0;
        }

        draw_line = false;
        if (finger.IsOverGui == false)
        {
            if (GB.tool == "tool:polygon" || GB.tool == "tool:select")
            {
                if (Draw == 1)
                {

                    print("ENDED" + GB.pointMarker.Count);

                    Draw = 0;

                    count++;
                    print(GB.pointMarker.Count);
                }
            }
        }

        if (finger.IsOverGui == false && GB.tool == "tool:line" & Draw == 1)
        {

            print("ENDED" + GB.pointMarker.Count);

            Draw = 0;

            count++;
        }


        // A box is finished on release, so each drag builds one complete box.
        if (finger.IsOverGui == false & GB.tool == "tool:box" & Draw == 1)
        {
            add_obj("b");
            draw_line = true;
            count = 0;
            Draw = 0;

        }


        if (finger.IsOverGui == false & GB.tool == "tool:circle" & Draw == 1)
        {
            add_obj("c");
            draw_line = true;
            select_object(boxColliderObj);
            count = 0;
            Draw = 0;

        }

        // Bakes the rotation into the shapes. World positions of points and handles are read under
        // the rotated Centr; Centr is set upright; the positions are written back in local space.
        // The angle R is restored before the next shape, and Centr ends upright with its
        // children's transforms unrotated.
        if (finger.IsOverGui == false & GB.tool == "tool:rotate")
        {
            Vector3 R = new Vector3(Centr.transform.eulerAngles.x, Centr.transform.eulerAngles.y, Centr.transform.eulerAngles.z);
            print("ROTOTOTOTOTT" + R);

            foreach (RageSpline o in object_sel)
            {
                RageSplinePoint[] splinePointz1 = o.spline.points;

                RageSplinePoint[] splinePointz = splinePointz1;

                print("originalVerts " + o.transform.TransformPoint(splinePointz[0].point));
                print("newVerts " + o.transform.TransformPoint(splinePointz1[0].point));
                Vector3[] ogpos = new Vector3[splinePointz1.Length];
                Vector3[] ginctrl = new Vector3[splinePointz1.Length];
                Vector3[] goutctrl = new Vector3[splinePointz1.Length];
                for (int i = 0; i < splinePointz1.Length; i++)
                {
                    ogpos[i] = o.transform.TransformPoint(splinePointz1[i].point);
                    ginctrl[i] = o.GetInControlPositionWorldSpace(i);
                    goutctrl[i] = o.GetOutControlPositionWorldSpace(i);
                    print("inCtrl sav " + splinePointz1[i].inCtrl);
                    print("inCtrl 1 apply" + o.transform.InverseTransformPoint(ginctrl[i]));
                }


                Centr.transform.eulerAngles = new Vector3(0, 0, 0);
                for (int i = 0; i < splinePointz1.Length; i++)
                {
                    print("inCtrl apply" + o.transform.InverseTransformPoint(ginctrl[i]));
                    splinePointz1[i].point = o.transform.InverseTransformPoint(ogpos[i]);
                    o.SetInControlPositionWorldSpace(i, ginctrl[i]);
                    o.SetOutControlPositionWorldSpace(i, goutctrl[i]);
                }


                o.RefreshMeshInEditor(true, true, true);
                LineRenderer lineadd = o.gameObject.GetComponent<LineRenderer>();
                update_line(lineadd);
                Centr.transform.eulerAngles = R;
            }
            Centr.transform.eulerAngles = new Vector3(0, 0, 0);

        }
        lineDraw.positionCount = 0;
        pointsList.Clear();
    }

    /// <summary>
    /// Moves this object's transform toward the zoom point by amount/orthographicSize, unless the
    /// size sits at a limit, then changes the size and clamps it to 1..20. At size 10 and amount
    /// 0.5 it moves 5% of the way and the size becomes 9.5.
    /// </summary>
    private void ZoomOrthoCamera(Vector3 zoomTowards, float amount)
    {

        float multiplier = (1.0f / Camera.main.orthographicSize * amount);
        if ((Camera.main.orthographicSize != 20 && Camera.main.orthographicSize != 1))
        {
            transform.position += (zoomTowards - transform.position) * multiplier;
        }
        Camera.main.orthographicSize -= amount;
        Camera.main.orthographicSize = Mathf.Clamp(Camera.main.orthographicSize, 1f, 20);

    }
    void Update()
    {
        // EditPoint is the copy of AddPoint that remove_obj checks.
        ColorButtonStroke.color = ColorButton.color;
        EditPoint = AddPoint;

        // The plane lies at the current depth, so pointer positions land on the layer being
        // edited.
        Plane plane = new Plane(new Vector3(0f, 0f, 1f), new Vector3(0, 0, GB.Depth));
        Ray ray3 = Camera.main.ScreenPointToRay(Input.mousePosition);
        float distance = 0f;

        if (plane.Raycast(ray3, out distance))
        {

            mousePos = ray3.GetPoint(distance);
            mousePos_no_grid = ray3.GetPoint(distance);

            float xUnits = mousePos.x;
            float yUnits = mousePos.y;
            if (GB.Grid_on)
            {
                // Snapping uses Mathf.Round, which rounds halves to even: with grid 0.5, x 1.3
                // gives 1.5 and x 1.25 gives 1.0.
                xUnits = GB.Grid * Mathf.Round(xUnits / GB.Grid);
                yUnits = GB.Grid * Mathf.Round(yUnits / GB.Grid);

                mousePos.x = xUnits;
                mousePos.y = yUnits;
            }
            else
            {
                // Off grid, the value is rounded to three decimals through text, so 1.23456
                // becomes 1.235.
                xUnits = float.Parse(string.Format("{0:F3}", xUnits));
                yUnits = float.Parse(string.Format("{0:F3}", yUnits));

                mousePos.x = xUnits;
                mousePos.y = yUnits;
            }
        }

        
        // Single-key shortcuts are ignored while the on-screen keyboard is open, so typing a name
        // does not trigger them.
        if (Input.GetKeyDown(KeyCode.P) && !KeyboardGroup.activeSelf)
        {
            playGame();
        }
        if (Input.GetKeyDown(KeyCode.L) && !KeyboardGroup.activeSelf)
        {
            lock_object();
        }
        if ((Input.GetKeyDown(KeyCode.Backspace) || Input.GetKeyDown(KeyCode.Delete)) && !KeyboardGroup.activeSelf)
        {
            remove_obj();
        }
        if (Input.GetKeyDown(KeyCode.Return) && !KeyboardGroup.activeSelf)
        {
            add_polygon();
        }
        

        if (Input.GetAxis("Mouse ScrollWheel") > 0f) // forward
        {
            ZoomOrthoCamera(Camera.main.ScreenToWorldPoint(Input.mousePosition), 0.5f);
        }

        if (Input.GetAxis("Mouse ScrollWheel") < 0f) // back
        {
            ZoomOrthoCamera(Camera.main.ScreenToWorldPoint(Input.mousePosition), -0.5f);
        }

        if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.LeftCommand))
        {
            if (Input.GetKeyDown(KeyCode.C))
            {

                // Ctrl or Cmd+C empties the clipboard, puts CopyObj at Centr's x and y, and clones
                // every selected shape under it at Centr's z.
                RageSpline[] lchild = CopyObj.GetComponentsInChildren<RageSpline>(true);
                foreach (RageSpline l in lchild)
                {
                    GameObject.Destroy(l.gameObject);
                }
                CopyObj.transform.position = new Vector3(Centr.transform.position.x, Centr.transform.position.y,0);
                print("Centr.transform.position.z " + Centr.transform.position.z);
                
                foreach (RageSpline o in object_sel)
                {

                    GameObject script = GameObject.Instantiate(o.gameObject, new Vector3 ( o.transform.position.x, o.transform.position.y , Centr.transform.position.z), o.transform.rotation);
                    script.name = o.gameObject.name;
                    script.transform.SetParent(CopyObj.transform);
                }
            }
        }
        if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.LeftCommand))
        {
            if (Input.GetKeyDown(KeyCode.V))
            {

                RageSpline[] l = CopyObj.GetComponentsInChildren<RageSpline>(true);
                // Moving CopyObj first shifts its children, so pasted shapes keep their layout
                // around the camera position.
                CopyObj.transform.position= MainCamera.transform.position;
                cancel_select_object();
                foreach (RageSpline o in l)
                {

                    // Each paste is placed on the current depth, with layer and sorting layer set
                    // to match, and joins a fresh selection.
                    GameObject script = GameObject.Instantiate(o.gameObject, new Vector3(o.transform.position.x, o.transform.position.y, GB.Depth), o.transform.rotation);

                    script.name = o.gameObject.name;
                    script.transform.parent = Objects.transform;
                    script.GetComponent<MeshRenderer>().material.name = "copMat";
                    Renderer ren = script.GetComponent<Renderer>();
                    ren.sortingLayerName = "z " + GB.Depth;
                    RageSpline obj = script.GetComponent<RageSpline>();
                    obj.layer = (int)GB.Depth;
                    print("DDD "+script.layer);
                    object_sel.Add(obj);
                }
                
                SendMessage("OrderUpdate");
                sel_all_objects();
            }
        }
        // While selecting, every point marker and handle line is resized to the camera scale so
        // they keep their screen size.
        if (isSelecting)
        {
            GameObject[] handles = GameObject.FindGameObjectsWithTag("point");
            foreach (GameObject handle in handles)
            {

                handle.transform.localScale = new Vector3(point_size * MainCamera.transform.localScale.x, point_size * MainCamera.transform.localScale.x, 1);

                if (handle.name.Contains("Handle"))
                {
                    LineRenderer lineadd1 = handle.GetComponent<LineRenderer>();
                     lineadd1.widthMultiplier = point_line_size * Camera.allCameras[0].transform.localScale.x;
                     lineadd1.startWidth = point_line_size * Camera.allCameras[0].transform.localScale.x;
                     lineadd1.endWidth = point_line_size * Camera.allCameras[0].transform.localScale.x;
                }
            }

            // The outline of a shape whose second point is being dragged is resized each frame.
            if (count == 1 & AddPoint == 1 & Draw == 1)
            {
                LineRenderer lineadd1 = GB.Rage.gameObject.GetComponent<LineRenderer>();
                lineadd1.widthMultiplier = line_size * MainCamera.transform.localScale.x;
                lineadd1.startWidth = line_size * MainCamera.transform.localScale.x;
                lineadd1.endWidth = line_size * MainCamera.transform.localScale.x;
            }
            // Outlines of the selected shapes are resized once the shape in GB.Rage has more than
            // two vertices and nothing is being built.
            if (GB.Rage.vertexCount > 2 & CreateObj == 0)
            {

                float Minp_x = 0;
                float Maxp_x = 0;
                float Minp_y = 0;
                float Maxp_y = 0;
                foreach (RageSpline o in object_sel)
                {
                    LineRenderer lineadd1 = o.gameObject.GetComponent<LineRenderer>();
                    if ((bool)lineadd1)
                    {
                        lineadd1.widthMultiplier = line_size * MainCamera.transform.localScale.x;
                        lineadd1.startWidth = line_size * MainCamera.transform.localScale.x;
                        lineadd1.endWidth = line_size * MainCamera.transform.localScale.x;
                    }
                    PolygonCollider2D col = o.gameObject.GetComponent<PolygonCollider2D>();
                    if (col.bounds.min.x - Centr.transform.position.x < Minp_x)
                    {
                        Minp_x = col.bounds.min.x - Centr.transform.position.x;
                    }
                    if (col.bounds.max.x - Centr.transform.position.x > Maxp_x)
                    {
                        Maxp_x = col.bounds.max.x - Centr.transform.position.x;
                    }
                    if (col.bounds.min.y - Centr.transform.position.y < Minp_y)
                    {
                        Minp_y = col.bounds.min.y - Centr.transform.position.y;
                    }
                    if (col.bounds.max.y - Centr.transform.position.y > Maxp_y)
                    {
                        Maxp_y = col.bounds.max.y - Centr.transform.position.y;
                    }
                }
            }
        }


    }


    public void Line()
    {
        if (GB.pointMarker.Count == 1)
        {
            line.SetPosition(0, GB.pointMarker[count].transform.position);
            line.SetPosition(1, GB.pointMarker[count].transform.position);

        }

        if (GB.pointMarker.Count > 2)
        {

            LineRenderer fhgfhg = GB.pointMarker[0].GetComponent<LineRenderer>();
            if ((bool)fhgfhg) { fhgfhg.SetPosition(1, GB.pointMarker[count].transform.position); }


        }
    }

    /// <summary>
    /// Refreshes the selection outlines once more than two markers exist, and always for the line
    /// tool.
    /// </summary>
    public void CreateMesh()
    {
        if (GB.pointMarker.Count > 2)
        {
            print("redraw");
            update_line_mes();
        }
        if (GB.tool == "tool:line")
        {
            update_line_mes();
        }
    }

    /// <summary>
    /// Moves the pivot to the average of the spline points without moving the shape. Points (2,0),
    /// (4,0), (4,2) and (2,2) with the transform at (0,0) become (-1,-1)…(1,1), and the transform
    /// moves to (3,1). The shift matches in local and world units only while the shape has no
    /// rotation and unit scale.
    /// </summary>
    public void ReCenter()
    {
        // Find the centroid of all points
        Vector2 centroid = Vector3.zero;

        for (int i = 0; i < GB.Rage.spline.points.Length; i++)
        {
            centroid += new Vector2(GB.Rage.spline.points[i].point.x, GB.Rage.spline.points[i].point.y);
        }

        centroid = centroid / GB.Rage.spline.points.Length +
                   new Vector2(GB.Rage.transform.position.x, GB.Rage.transform.position.y);

        // Find the adjustment from the current position to the centroid
        Vector2 centeringAdjustment = centroid -
                                      new Vector2(GB.Rage.transform.position.x, GB.Rage.transform.position.y);

        // Move the points in the direction of the centroid
        for (int i = 0; i < GB.Rage.spline.points.Length; i++)
        {
            Vector3 pointtt = new Vector3(GB.Rage.spline.points[i].point.x - centeringAdjustment.x, GB.Rage.spline.points[i].point.y - centeringAdjustment.y, 0);
            GB.Rage.SetPoint(i, pointtt);

        }



        GB.Rage.RefreshMeshInEditor(true, true, false);

        GB.Rage.transform.position = new Vector3(centroid.x, centroid.y, GB.Rage.transform.position.z);

    }

    /// <summary>
    /// Finishes boxColliderObj: count back to 0, finished name, tag "drag" so selection and the
    /// lasso treat it as done, markers destroyed, pivot centred, outlines redrawn, and the group
    /// placed again around the selection.
    /// </summary>
    public void add_obj(string tip)
    {

        print("<color=red> END POLYGON </color>");
        count = 0;

        boxColliderObj.name = tip;
        boxColliderObj.tag = "drag";
        GameObject[] handles = GameObject.FindGameObjectsWithTag("point");
        foreach (GameObject handle in handles)
        {

            Destroy(handle);
        }

        ReCenter();

        update_line_mes();
        MenuObject.SetActive(true);
        reset_centr();
    }

    /// <summary>
    /// Deletes the selected shapes only outside point editing, from the end of the list back, with
    /// OrderUpdate sent after each removal.
    /// </summary>
    public void remove_obj()

    {
        print("remove");

        if (EditPoint == 0)
        {

            for (int i = object_sel.Count - 1; i >= 0; i--)
            {
                RageSpline ob1 = object_sel[i].gameObject.GetComponent<RageSpline>();
                Destroy(object_sel[i].gameObject);
                object_sel.Remove(ob1);
                SendMessage("OrderUpdate");
            }
        }


    }
    /// <summary>
    /// Restores the shapes kept from the game scene. The i-th RageSpline under Objects takes the
    /// i-th saved entry, so the list needs at least one entry per shape. Objects with m (saved from
    /// mass) of 0 and those above 0 both lose added parts when needed, get their saved transform
    /// back, and are reactivated.
    /// </summary>
    public void load_obj_physic(List<objects_prop> obj_load)
    {
        RageSpline[] objchild = GameObject.Find("Objects").GetComponentsInChildren<RageSpline>(true);
        int i = 0;
        foreach (RageSpline obj in objchild)
        {

            obj.gameObject.tag = "drag";
            GB.Rage = obj;
            boxColliderObj = obj.gameObject;
            if (obj_load[i].m == 0)
            {
                if (obj_load[i].o == 1)
                {
                    obj.RefreshMeshInEditor(true, true, false);
                }
                // For a nonzero k (saved from rot) the first child, hinge and body are removed;
                // the object is deactivated meanwhile.
                if (obj_load[i].k != 0)
                {
                    boxColliderObj.SetActive(false);
                    Transform[] handles = boxColliderObj.GetComponentsInChildren<Transform>(true);
                    Destroy(handles[1].gameObject);
                    HingeJoint2D hinge = boxColliderObj.GetComponent<HingeJoint2D>();
                    Destroy(hinge);
                    Rigidbody2D rigidbody1 = boxColliderObj.GetComponent<Rigidbody2D>();
                    // Destroy takes effect at the end of the frame, so marking the body kinematic
                    // first stops it moving until then.
                    rigidbody1.isKinematic = true;
                    Destroy(rigidbody1);
                }
                boxColliderObj.transform.position = new Vector3(obj_load[i].p.x, obj_load[i].p.y, obj_load[i].p.z);
                boxColliderObj.transform.rotation = Quaternion.AngleAxis(obj_load[i].r, Vector3.forward);
                boxColliderObj.transform.localScale = new Vector3(obj_load[i].s.x, obj_load[i].s.y, 1F);
                boxColliderObj.SetActive(true);
            }


            if (obj_load[i].m > 0)
            {
                if (obj_load[i].o == 1)
                {
                    obj.RefreshMeshInEditor(true, true, false);
                }


                Renderer ren = GB.Rage.GetComponent<Renderer>();
                if (obj_load[i].m > 0)
                {
                    boxColliderObj.SetActive(false);
                    // Shapes with mass get _Reff 0 on their material and lose their body, plus
                    // child and hinge when k is nonzero.
                    ren.material.SetInt("_Reff", 0);
                    if (obj_load[i].k == 0)
                    {
                        Rigidbody2D rigidbody = boxColliderObj.GetComponent<Rigidbody2D>();
                        rigidbody.isKinematic = true;
                        Destroy(rigidbody);
                    }

                    if (obj_load[i].k != 0)
                    {
                        Transform[] handles = boxColliderObj.GetComponentsInChildren<Transform>(true);
                        Destroy(handles[1].gameObject);
                        HingeJoint2D hinge = boxColliderObj.GetComponent<HingeJoint2D>();
                        Destroy(hinge);
                        Rigidbody2D rigidbody = boxColliderObj.GetComponent<Rigidbody2D>();
                        rigidbody.isKinematic = true;
                        Destroy(rigidbody);
                    }

                }
                boxColliderObj.transform.position = new Vector3(obj_load[i].p.x, obj_load[i].p.y, obj_load[i].p.z);
                boxColliderObj.transform.rotation = Quaternion.AngleAxis(obj_load[i].r, Vector3.forward);
                boxColliderObj.transform.localScale = new Vector3(obj_load[i].s.x, obj_load[i].s.y, 1F);
            }
            boxColliderObj.SetActive(true);
            GB.Order++;
            i++;
        }



    }

    /// <summary>
    /// Builds a shape for each saved entry under Objects, with name t, tag "drag", transform,
    /// points, colours, layer, lock and physics values. The first two points are set in place and
    /// the rest inserted, so each entry needs at least two points.
    /// </summary>
    public void load_obj(List<objects_prop> obj_load)
    {
        for (int i = 0; i < obj_load.Count; i++)
        {
            boxColliderObj = new GameObject();
            boxColliderObj.name = obj_load[i].t;
            boxColliderObj.tag = "drag";
            boxColliderObj.transform.position = new Vector3(obj_load[i].p.x, obj_load[i].p.y, obj_load[i].p.z);
            boxColliderObj.transform.rotation = Quaternion.AngleAxis(obj_load[i].r, Vector3.forward);
            boxColliderObj.transform.localScale = new Vector3(obj_load[i].s.x, obj_load[i].s.y, 1F);
            boxColliderObj.transform.parent = Objects.transform;
            GB.Rage = boxColliderObj.AddComponent<RageSpline>();
            GB.Rage.SetFill(RageSpline.Fill.Solid);
            GB.Rage.SetFillColor1(new Color(obj_load[i].c.x, obj_load[i].c.y, obj_load[i].c.z, obj_load[i].c.w));
            GB.Rage.SetNatural(0, obj_load[i].v[0].natural);
            GB.Rage.SetPoint(0, obj_load[i].v[0].point);
            GB.Rage.SetInControlPositionPointSpace(0, obj_load[i].v[0].inCtrl);
            GB.Rage.SetOutControlPositionPointSpace(0, obj_load[i].v[0].outCtrl);
            GB.Rage.SetNatural(1, obj_load[i].v[1].natural);
            GB.Rage.SetPoint(1, obj_load[i].v[1].point);
            GB.Rage.SetInControlPositionPointSpace(1, obj_load[i].v[1].inCtrl);
            GB.Rage.SetOutControlPositionPointSpace(1, obj_load[i].v[1].outCtrl);

            for (int i_2 = 2; i_2 < obj_load[i].v.Length; i_2++)
            {
                GB.Rage.AddPoint(i_2, obj_load[i].v[i_2].point);
                GB.Rage.SetNatural(i_2, obj_load[i].v[i_2].natural);
                GB.Rage.SetInControlPositionPointSpace(i_2, obj_load[i].v[i_2].inCtrl);
                GB.Rage.SetOutControlPositionPointSpace(i_2, obj_load[i].v[i_2].outCtrl);
            }


            GB.Rage.VertexDensity = obj_load[i].g;
            GB.Rage.antiAliasingWidth = 0f;
            GB.Rage.LockPhysicsToAppearence = true;
            // Lines are rebuilt with a free outline in the saved colour and width, no fill and
            // line physics; other shapes get polygon physics.
            if (GB.Rage.name == "l")
            {
                GB.Rage.SetOutline(RageSpline.Outline.Free);
                GB.Rage.fill = RageSpline.Fill.None;
                GB.Rage.SetPhysics(RageSpline.Physics.Line);
                GB.Rage.SetOutlineColor1(new Color(obj_load[i].c.x, obj_load[i].c.y, obj_load[i].c.z, obj_load[i].c.w));
                GB.Rage.OutlineWidth = obj_load[i].w;
            }
            else
            {
                GB.Rage.SetPhysics(RageSpline.Physics.Polygon);
            }


            GB.Rage.RefreshMeshInEditor(true, true, true);

            Renderer ren = GB.Rage.GetComponent<Renderer>();
            ren.sortingLayerName = "z " + obj_load[i].i;
            // Sorting order comes from the running GB.Order, so loaded shapes draw in list order.
            ren.sortingOrder = GB.Order;
            GB.Order++;
            GB.Rage.layer = obj_load[i].i;
            ren.material = new Material(ren.material);
            ren.material.name = "newMat";
            if (obj_load[i].i != 0)
            {
                ren.material = new Material(ren.material);
                ren.material.SetInt("_Reff", 0);
            }
            GB.Rage.locked = obj_load[i].z;



            if (obj_load[i].o != 1)
            {
                PhysicsMaterial2D phys = new PhysicsMaterial2D();
                phys.name = "m";
                // Stored values map to physics: f 10 gives friction 10*10*0.01 = 1, and b 50 gives
                // bounciness 1.0. Nothing is set when o is 1.
                phys.friction = obj_load[i].f * obj_load[i].f * 0.01F;
                phys.bounciness = obj_load[i].b * 0.02F;
                PolygonCollider2D coll = boxColliderObj.GetComponent<PolygonCollider2D>();
                coll.sharedMaterial = phys;
            }
            GB.Rage.mass = obj_load[i].m;
            GB.Rage.friction = obj_load[i].f;
            GB.Rage.bounce = obj_load[i].b;
            GB.Rage.coll = obj_load[i].o;
            GB.Rage.rot = obj_load[i].k;
        }




    }

    /// <summary>
    /// Reopens a finished shape. It takes the _edit name, the tag changes to "Untagged", GB.Rage
    /// points to it, the draw menu shows, and StartObj 2 builds its markers; count restarts at 0.
    /// </summary>
    public void edit_obj(string tip)
    {

        count = 0;

        boxColliderObj.name = tip;
        boxColliderObj.tag = "Untagged";

        GB.Rage = boxColliderObj.GetComponent<RageSpline>();
        MenuDraw.SetActive(true);
        MenuObject.SetActive(false);
        if (GB.Rage.name == "l_edit")
        {
            SendMessage("show_width");
        }
        SendMessage("StartObj", 2);
    }

    public void edit_obj_old(string tip)
    {

        foreach (RageSpline o in object_sel)
        {
            LineRenderer lineadd = o.gameObject.GetComponent<LineRenderer>();
            update_line(lineadd);

        }




    }



}
