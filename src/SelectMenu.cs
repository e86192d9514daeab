/*
 * Runs the title screen: keyboard navigation over the main buttons, switching to the level list
 * for the editor or the community, opening the editor scene, and showing login, register and
 * logout state. Start wires buttons by their GameObject names. It may then jump straight to the
 * level list depending on GB.Perehod, and finally lays out panels at fixed positions. The static
 * showMenu string, "main" or "editor", decides which keys Update reacts to, and the panel-changing
 * methods set it. Other components on the same GameObject are reached through SendMessage for
 * popups, level loading and settings.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class SelectMenu : MonoBehaviour
{


    /// <summary>
    /// Static, so it keeps its value across scene loads and instances; Update only reacts to the
    /// values "main" and "editor".
    /// </summary>
    public static string showMenu = "main";
    public Button[] MainButtons;
    public Button[] SelectEditorButtons;
    public GameObject[] HelpButtons;
    AudioSource source;


    public GameObject MainScene;
    public GameObject SelectEditor;
    public GameObject Login;
    public GameObject Register;
    public GameObject character;
    public GameObject fonniz;
    public GameObject hel;
    public GameObject MainMenu;
    public GameObject Log;
    public GameObject Pol;
    public GameObject LoginMenu;
    public GameObject Welcome;
    public GameObject LoginButton;
    public GameObject CreateAccount;
    public AudioClip clickSFX;


    Animator anim;
    Animator anim2;
    Animator anim3;

    /// <summary>
    /// Buttons from both arrays keyed by GameObject name; Start fills it, and Add throws if two
    /// buttons share a name.
    /// </summary>
    Dictionary<string, Button> b = new Dictionary<string, Button>();


    void GoMainmenuBB()
    {

        anim = MainScene.GetComponent<Animator>();
        anim.Play("menu_back_pc");
    }


    /// <summary>
    /// Returns from the level list: re-activates the objects Start may have hidden when entering
    /// directly, sets showMenu back to "main" and plays the main-menu, level-list and character
    /// animations.
    /// </summary>
    void GoMainmenu()
    {
        showMenu = "main";
        MainScene.SetActive(true);
        hel.SetActive(true);
        fonniz.SetActive(true);

        Game.PlaySound(source, clickSFX, 1f, 1f);

        anim = MainScene.GetComponent<Animator>();
        anim2 = SelectEditor.GetComponent<Animator>();
        anim3 = character.GetComponent<Animator>();


        anim.Play("menu_back_pc");
        anim2.Play("lev_sel_pc");
        print("anim");
        anim3.Play("HELANIM");



    }
    void CreateLevel()
    {
        Game.PlaySound(source, clickSFX, 1f, 1f);

        anim = MainScene.GetComponent<Animator>();
        anim2 = SelectEditor.GetComponent<Animator>();
        anim.Play("menu_back_pc");
        // Cleared before the scene change so no earlier level name is left in GB when the editor
        // scene starts.
        GB.LevelName = null;
        SceneManager.LoadScene("editor");
    }


    public void Options()
    {

        SceneManager.LoadScene("Demo");
    }

    void Community()
    {

        // Logout sets GB.Login to empty, which lands here; then only a popup is shown and showMenu
        // and the panels stay as they were.
        if (string.IsNullOrEmpty(GB.Login))
        {
            SendMessage("show_popup", new object[] { "You will not be able to use the online features, please login", string.Empty, "okay", string.Empty });
        }
        else
        {

            // The panel is activated and GB.LevelMenu set before LoadLevels is sent, so a receiver
            // already sees the active panel and the "community" choice.
            SelectEditor.SetActive(true);
            GB.LevelMenu = "community";

            SendMessage("LoadLevels");

            showMenu = "editor";
            Game.PlaySound(source, clickSFX, 1f, 1f);

            anim = MainScene.GetComponent<Animator>();
            anim2 = SelectEditor.GetComponent<Animator>();

            anim3 = character.GetComponent<Animator>();
            // Skips the slide-away animation when MainScene is hidden, as it is when Start enters
            // through GB.Perehod.
            if (MainScene.activeSelf)
            {
                anim.Play("menu_back_u_pc");
            }
            anim2.Play("lev_sel_u_pc");
            anim3.Play("HELANIMU");

        }

    }

    /// <summary>
    /// Same flow as the signed-in branch of Community but with GB.LevelMenu "leveleditor" and no
    /// login check; the Editor button and Submit on index 2 both lead here.
    /// </summary>
    void SelectLevEditor()
    {
        SelectEditor.SetActive(true);
        GB.LevelMenu = "leveleditor";
        
        SendMessage("LoadLevels");

        showMenu = "editor";
        Game.PlaySound(source, clickSFX, 1f, 1f);

        anim = MainScene.GetComponent<Animator>();
        anim2 = SelectEditor.GetComponent<Animator>();

        anim3 = character.GetComponent<Animator>();
        if (MainScene.activeSelf)
        {
            anim.Play("menu_back_u_pc");
        }
        anim2.Play("lev_sel_u_pc");
        anim3.Play("HELANIMU");

    }
    /// <summary>
    /// Runs in the Unity editor when inspector values change; the Animator gets whatever Resources
    /// returns, or null if the asset is absent or not a RuntimeAnimatorController.
    /// </summary>
    void OnValidate()
    {
        anim = MainScene.GetComponent<Animator>();

        anim.runtimeAnimatorController = Resources.Load("Animated/menu_back_pc") as RuntimeAnimatorController;
    }
    /// <summary>
    /// Empties GB.Login, so later Community calls show the login popup; restores the login and
    /// create-account buttons, then asks sibling components to reset fields and save settings.
    /// </summary>
    public void Logout()
    {
        Welcome.SetActive(false);
        LoginButton.SetActive(true);
        CreateAccount.SetActive(true);
        GB.Login = string.Empty;
        SendMessage("ResetField");

        SendMessage("SaveSetting");
    }

    /// <summary>
    /// Puts GB.Login into the Welcome text, hides the login and create-account buttons and turns
    /// the character blur off.
    /// </summary>
    public void LoginButton_show()
    {
        Welcome.SetActive(true);
        Welcome.GetComponent<Text>().text = GB.Login;
        LoginButton.SetActive(false);
        CreateAccount.SetActive(false);
        Delete_blur();
          
    }

    public void Delete_blur()
    {
        character.GetComponent<RapidBlurEffect>().enabled = false;
    }

    public void Login_show()
    {
        GB.keyboard_tip = "login";
        // Blur stays on while the login panel is open until Delete_blur turns it off.
        character.GetComponent<RapidBlurEffect>().enabled = true ;
        Login.SetActive(true);
    }
    public void Register_show()
    {
        GB.keyboard_tip = "register";
        character.GetComponent<RapidBlurEffect>().enabled = true ;
        Register.SetActive(true);
    }

    // Use this for initialization
    void Start()
    {

        foreach (Button button in MainButtons)
        {
            b.Add(button.name, button);
        }

        foreach (Button button in SelectEditorButtons)
        {
            b.Add(button.name, button);
        }

        // Fetched before the GB.Perehod branches below, since SelectLevEditor and Community play
        // the click sound through it.
        source = GetComponent<AudioSource>();


        // Indexing throws KeyNotFoundException if no button has this exact name.
        b["Editor"].onClick.AddListener(SelectLevEditor);
        b["Community"].onClick.AddListener(Community);

        b["Back"].onClick.AddListener(GoMainmenu);
        b["Create"].onClick.AddListener(CreateLevel);

        b["Exit"].onClick.AddListener(Exit);

        // Arriving with GB.Perehod "GameEditor" or "community" hides the main scene and opens the
        // matching level list directly; any other value leaves the main menu showing.
        if (GB.Perehod == "GameEditor")
        {
            MainScene.SetActive(false);
            hel.SetActive(false);
            fonniz.SetActive(false);
            SelectLevEditor();
        }
        if (GB.Perehod == "community")
        {
            MainScene.SetActive(false);
            hel.SetActive(false);
            fonniz.SetActive(false);
            Community();
        }



        RectTransform back;
        back = b["Back"].GetComponent<RectTransform>();
        // Pivots sit on the bottom edge, 20% and 80% across, so any scaling of these two buttons
        // grows from those points.
        back.pivot = new Vector2(0.2f, 0f);

        RectTransform create;
        create = b["Create"].GetComponent<RectTransform>();
        create.pivot = new Vector2(0.8f, 0f);

        // Highlights index 0, the starting selection.
        scale_button();


        RectTransform MainMenu_rt;
        MainMenu_rt = MainMenu.GetComponent<RectTransform>();
        MainMenu_rt.anchoredPosition3D = new Vector3(-4231, 854, 0f);


        RectTransform Log_rt;
        Log_rt = Log.GetComponent<RectTransform>();
        Log_rt.anchoredPosition3D = new Vector3(2021, -718, 0f);
        Log_rt.localScale = new Vector3(1.3f, 1.3f, 0f);

        hel.transform.localPosition = new Vector3(2.62f, -3.98f, 0f);


        hel.transform.localScale = new Vector3(0.35f, 0.35f, 0.35f);

        Quaternion rot;
        // new Quaternion() is all zeros, not the identity; setting eulerAngles to zero makes it
        // the identity rotation before it is applied.
        rot = new Quaternion();

        rot.eulerAngles = new Vector3(0f, 0f, 0f);
       
        hel.transform.rotation = rot;




        Pol.transform.localPosition = new Vector3(2.93f, -5.752f, 0f);


        RectTransform LoginMenu_rt;
        LoginMenu_rt = LoginMenu.GetComponent<RectTransform>();
        LoginMenu_rt.anchoredPosition3D = new Vector3(-3070.667f, 549.3334f, 0f);
        LoginMenu_rt.localScale = new Vector3(0.889841f, 0.889841f, 0f);
    }
    /// <summary>
    /// Index into MainButtons of the highlighted entry; Update keeps it between 0 and 4, so
    /// navigation needs at least five buttons.
    /// </summary>
    int select_main_menu = 0;

    /// <summary>
    /// Enlarges the selected button to 1.5 and copies its highlighted colour into the normal colour
    /// so it looks selected without the pointer; Shake is sent only when the button is active and
    /// enabled.
    /// </summary>
    void scale_button()
    {
        MainButtons[select_main_menu].transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
       ColorBlock color = MainButtons[select_main_menu].colors;
        color.normalColor = color.highlightedColor;
        MainButtons[select_main_menu].colors =color;
        if (MainButtons[select_main_menu].isActiveAndEnabled)
        {
            MainButtons[select_main_menu].SendMessage("Shake");
        }
    }
    /// <summary>
    /// Undoes scale_button: scale back to 1.3 and a normal colour of grey (118), or white for
    /// indices 1, 2 and 4.
    /// </summary>
    void norm_button()
    {
        MainButtons[select_main_menu].transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        ColorBlock color = MainButtons[select_main_menu].colors;
        color.normalColor = new Color32(118, 118, 118, 255);
        if (select_main_menu == 1 || select_main_menu == 2 || select_main_menu == 4)
        {
            color.normalColor = new Color32(255, 255, 255, 255);
        }
        MainButtons[select_main_menu].colors = color;





    }

      
    
   
  

   

    
    void Exit()
    {
        
        print("exit");
        // Has no effect inside the Unity editor, only in a built player.
        Application.Quit();
    }

    
    
    
   

     void Update()
    {
        if (showMenu == "main")
        {




            // Submit acts on indices 1, 2 and 4 only; 0 and 3 do nothing here.
            if (Input.GetButtonDown("Submit"))
            {
                if (select_main_menu == 1)
                {
                    Community();
                }
                if (select_main_menu == 2)
                {
                    SelectLevEditor();
                }

                if (select_main_menu == 4)
                {
                    Exit();
                }


            }






            if (Input.GetButtonDown("up") && select_main_menu > 0)
            {

                // norm_button must run before the index changes and scale_button after, or the old
                // button stays enlarged; at 0, pressing down resets button 0, moves to 1 and
                // enlarges button 1.
                norm_button();
                select_main_menu--;

                scale_button();


            }
           

            if (Input.GetButtonDown("down") && select_main_menu < 4)
            {

                norm_button();
                select_main_menu++;

                scale_button();


            }

        }
        if (showMenu == "editor")
        {

            

            // In the level list, Cancel returns to the main menu and the C key opens the editor
            // with no level name.
            if (Input.GetButtonDown("Cancel"))
            {
                GoMainmenu();
            }
            if (Input.GetKeyDown("c"))
            {
                CreateLevel();
            }
        }



    }
}
