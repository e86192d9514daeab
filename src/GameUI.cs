/*
 * Runs the in-level HUD: a running clock, pause menus, death and finish panels, and keyboard or
 * controller navigation of their buttons. Start gathers every menu button into one name-keyed
 * dictionary and wires its click listeners. Update runs the clock and uses the static showMenu
 * string to send Submit and direction input to the menu on screen. Pause and Finish_level set
 * showMenu and turn on a panel, and togglePause flips Time.timeScale between 0 and 1. Restart,
 * Edit, Exit and Delete each run ExitReset first, and the first three then reset timeScale and
 * load another scene.
 */
using System.Collections.Generic;
using System.IO;
using AppodealAds.Unity.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameUI : MonoBehaviour {
    public GameObject PauseCommunityMenu;
    public GameObject PauseCommunityMenuLogin;
    public GameObject PauseMenu;
    public GameObject FinishMenu;
    public GameObject FinishMenuCommunity;
    public GameObject ControlButtons;
    public GameObject Dead;
    public Text Times;
    public Text TimesEnd;
    public Text TimesEndOnline;
    public Text TextDead;
    /// <summary>
    /// Finish_level sets this to true, and from then on Update stops advancing the clock, so the
    /// finish time on screen stays fixed.
    /// </summary>
    bool FinishLevel = false;
    /// <summary>
    /// This is static, so the settings object outlives scene loads. ExitReset refills it from the
    /// settings file before each write, which keeps the other stored fields and changes only the
    /// camera value.
    /// </summary>
    public static SettingsClass SettingsJSON = new SettingsClass();

    public GameObject HelpButton;

    public GameObject GameMenu;
    /// <summary>
    /// Update compares this against "pause", "pauseCommunity", "pauseCommunityLog", "finish" and
    /// "finishCommunity" to decide which menu's input to handle. Because it is static, the last
    /// value survives scene reloads.
    /// </summary>
    public static string showMenu = "pause";

    public Button[] MainButtons;
    public Button[] PauseButtons;
    public Button[] PauseCommunityButtons;
    public Button[] PauseCommunityButtonsLog;
    public Button[] FinishButtons;
    public Button[] FinishButtonsCommunity;

    /// <summary>
    /// This is the index of the highlighted button in whichever menu array is active. The Update
    /// branches keep it within that menu's size, so each array must hold at least that many
    /// buttons, in the order the Submit branches expect.
    /// </summary>
    int select_button_menu;


    /// <summary>
    /// This holds the seconds elapsed in the level, summed from Time.deltaTime. deltaTime is
    /// scaled, so nothing accumulates while timeScale is 0 and paused time is left out.
    /// </summary>
    float timer = 0;

    /// <summary>
    /// This holds every menu button, keyed by its GameObject name. Start fills it and then looks up
    /// the listener targets by those names.
    /// </summary>
    Dictionary<string, Button> b = new Dictionary<string, Button>();

    Touch t = new Touch();


    //swipe
    Vector3 startPosition = Vector3.zero;

    [SerializeField]
    float minimumSwipeDistanceY;

    [SerializeField]
    float minimumSwipeDistanceX;
    bool stop = false;
    void InitBanner() {
    }
    void RequestBanner() {
    }
    void RequestInterstitial() {
    }

    /// <summary>
    /// The blur is turned on first, then the panel matching GB.Perehod is shown before togglePause
    /// freezes time. If timeScale is already 0, togglePause instead hides all pause panels, turns
    /// off the blur and resumes, so Cancel pressed while paused acts as resume.
    /// </summary>
    void Pause() {
        Camera.main.GetComponent<RapidBlurEffect>().enabled = true;
        if (GB.Perehod == "GameEditor") {
            showMenu = "pause";
            PauseMenu.SetActive(true);
            togglePause();
        }
        if (GB.Perehod == "community") {
            // When GB.Login differs from GB.LevUser, the plain community menu opens. Otherwise the
            // login variant opens, whose buttons include DeleteCommLog.
            if (GB.Login != GB.LevUser) {
                showMenu = "pauseCommunity";
                PauseCommunityMenu.SetActive(true);
                togglePause();
            } else {
                showMenu = "pauseCommunityLog";
                PauseCommunityMenuLogin.SetActive(true);
                togglePause();
                print("OPEN");
            }
        }
    }
    // Toggles the pause state of the game
    bool togglePause() {
        // This method only hides panels. Showing them is the caller's job, as Pause does before
        // calling it.
        if (Time.timeScale == 0.0f) {
            Camera.main.GetComponent<RapidBlurEffect>().enabled = false;
            PauseMenu.SetActive(false);
            PauseCommunityMenu.SetActive(false);
            PauseCommunityMenuLogin.SetActive(false);

            Time.timeScale = 1.0f;
            return false;
        } else {

            Time.timeScale = 0.0f;
            return true;
        }

    }
    /// <summary>
    /// It picks RequestInterstitial when GB.ads equals 1 and RequestBanner otherwise. Unlike
    /// Finish_level, it reads that counter without advancing it.
    /// </summary>
    public void DeadShow() {
        GB.dead = true;
        Dead.SetActive(true);
        if (GB.ads == 1) {
            RequestInterstitial();
        } else {
            RequestBanner();
        }
    }

    void Resume() {
        togglePause();
    }

    void Awake() {
        print("ccc " + Camera.main.transform.localPosition);
    }

    /// <summary>
    /// It reads the settings file from Application.persistentDataPath, where File.ReadAllText
    /// throws if the file is missing. It overwrites SettingsJSON with that data, records the main
    /// camera's local z as the zoom, and writes the JSON back, so the zoom carries into the next
    /// scene.
    /// </summary>
    void ExitReset() {
        Appodeal.hideBannerView();
        GB.dead = false;
        string configText = File.ReadAllText(Application.persistentDataPath + "/settings");
        JsonUtility.FromJsonOverwrite(configText, SettingsJSON);
        GB.CameraZoom = Camera.main.transform.localPosition.z;
        SettingsJSON.camera = GB.CameraZoom;
        string mapToJSON = JsonUtility.ToJson(SettingsJSON);
        File.WriteAllText(Application.persistentDataPath + "/settings", mapToJSON);

    }

    public void Restart() {
        ExitReset();
        print("RESTART");
        FinishCollision.fin = false;
        // Time.timeScale is global and survives LoadScene, so without this a restart from a pause
        // menu would start the new scene frozen.
        Time.timeScale = 1f;
        // SendMessage reaches only components on this same GameObject, and one of them has to
        // handle DeleteBlood.
        SendMessage("DeleteBlood");
        SceneManager.LoadScene("game");
    }

    void Edit() {
        ExitReset();
        SendMessage("DeleteBlood");
        FinishCollision.fin = false;
        Time.timeScale = 1f;
        SceneManager.LoadScene("editor");
    }

    void Exit() {
        ExitReset();
        GBgame.load_level = false;
        SendMessage("DeleteStatic");
        FinishCollision.fin = false;
        GB.LevelName = null;
        Time.timeScale = 1f;

        SceneManager.LoadScene("menu");
    }
    void Delete() {
        ExitReset();
        // SendMessage passes a single argument, so the four strings travel as one object array.
        SendMessage("show_popup", new System.Object[] {
            "Are you sure want to remove level from community?",
            "no",
            string.Empty,
            "yes"
        });

    }

    public void Finish_level() {
        showMenu = "finish";
        // GB.ads works as a cycling counter: it is reset when above 2, then checked, then
        // incremented. Starting from 0, successive finishes see 0, 1, 2, 0, 1, 2, so
        // RequestInterstitial runs on the second, fifth and every third finish after, and
        // RequestBanner runs on the rest.
        if (GB.ads > 2) {
            GB.ads = 0;
        }
        if (GB.ads == 1) {
            RequestInterstitial();
        } else {
            RequestBanner();
        }
        GB.ads++;
        Camera.main.GetComponent<RapidBlurEffect>().enabled = true;
        // The index is reset before scale_button so the first finish button is highlighted,
        // whatever index a pause menu left behind.
        select_button_menu = 0;
        if (GB.Perehod == "community") {
            showMenu = "finishCommunity";
            FinishMenuCommunity.SetActive(true);
            scale_button(FinishButtonsCommunity);

        }
        if (GB.Perehod == "GameEditor") {
            FinishMenu.SetActive(true);
            scale_button(FinishButtons);
        }
        FinishLevel = true;
        // The clock text is copied to both end labels because either of the two finish menus may
        // be the one shown.
        TimesEnd.text = Times.text;
        TimesEndOnline.text = Times.text;
        ControlButtons.SetActive(false);
        HelpButton.SetActive(true);
        Animator anim = GameMenu.GetComponent<Animator>();
        anim.Play("lev_sel_u_pc");
    }



    void Start() {
        InitBanner();
        print("showMenu" + showMenu);
        // Dictionary.Add throws on a duplicate key, so button names must be unique across all six
        // arrays. Every name looked up below must also exist, or the indexer throws.
        foreach (Button B in MainButtons) {
            b.Add(B.name, B);
        }
        foreach (Button B in PauseButtons) {
            b.Add(B.name, B);
        }
        foreach (Button B in PauseCommunityButtons) {
            b.Add(B.name, B);
        }
        foreach (Button B in PauseCommunityButtonsLog) {
            b.Add(B.name, B);
        }
        foreach (Button B in FinishButtons) {
            b.Add(B.name, B);
        }
        foreach (Button B in FinishButtonsCommunity) {
            b.Add(B.name, B);
        }
        b["Pause"].onClick.AddListener(Pause);
        b["Resume"].onClick.AddListener(Resume);
        b["Restart"].onClick.AddListener(Restart);
        b["Edit"].onClick.AddListener(Edit);
        b["Exit"].onClick.AddListener(Exit);

        b["RestartF"].onClick.AddListener(Restart);
        b["EditF"].onClick.AddListener(Edit);
        b["ExitF"].onClick.AddListener(Exit);

        b["RestartFComm"].onClick.AddListener(Restart);
        b["ExitFComm"].onClick.AddListener(Exit);

        b["ResumeComm"].onClick.AddListener(Resume);
        b["RestartComm"].onClick.AddListener(Restart);
        b["ExitComm"].onClick.AddListener(Exit);

        b["ResumeCommLog"].onClick.AddListener(Resume);
        b["RestartCommLog"].onClick.AddListener(Restart);
        b["DeleteCommLog"].onClick.AddListener(Delete);
        b["ExitCommLog"].onClick.AddListener(Exit);

        // select_button_menu is still 0 here, so each pause menu starts with its first button
        // enlarged and highlighted.
        scale_button(PauseButtons);
        scale_button(PauseCommunityButtons);
        scale_button(PauseCommunityButtonsLog);
        TextDead.text = "press 'r' to restart";
    }
    void trask_button(Button[] PauseButtonsSC) {
        PauseButtonsSC[select_button_menu].SendMessage("Shake");
    }
    /// <summary>
    /// The selection stays visible without a pointer: the button is scaled to 1.5 and its
    /// highlighted colour is copied into its normal colour. ColorBlock is a struct, so it has to be
    /// assigned back for the change to take effect.
    /// </summary>
    void scale_button(Button[] PauseButtonsSC) {
        PauseButtonsSC[select_button_menu].transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        ColorBlock cb = PauseButtonsSC[select_button_menu].colors;
        cb.normalColor = cb.highlightedColor;
        PauseButtonsSC[select_button_menu].colors = cb;
    }
    /// <summary>
    /// This reverses scale_button at the current index. Navigation calls it before changing
    /// select_button_menu and calls scale_button after, so the old button is restored and the new
    /// one highlighted.
    /// </summary>
    void norm_button(Button[] PauseButtonsSC) {
        PauseButtonsSC[select_button_menu].transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        ColorBlock cb = PauseButtonsSC[select_button_menu].colors;
        cb.normalColor = new Color32(255, 255, 255, 255);
        PauseButtonsSC[select_button_menu].colors = cb;
    }
    void Update() {
        if (!FinishLevel) {
            timer += Time.deltaTime;
            // For example, a timer of 75.4321 gives minutes 1, seconds 15 and milliseconds 75432.1
            // % 1000 = 432.1, shown as "01:15:432".
            int minutes = Mathf.FloorToInt(timer / 60f);
            int seconds = Mathf.FloorToInt(timer % 60f);
            float milliseconds = timer * 1000f;
            milliseconds %= 1000;
            Times.text = string.Format("{0:00}:{1:00}:{2:000}", minutes, seconds, milliseconds);
        }
        if (Input.GetKeyDown("c")) {
        }
        if (Input.GetButtonDown("Cancel") && !FinishCollision.fin) {
            Pause();
        }
        if (showMenu == "pause") {
            // The activeSelf checks stop input from acting on a menu whose showMenu value is still
            // set after togglePause has hidden its panel.
            if (Input.GetButtonDown("Submit") && PauseMenu.activeSelf) {
                if (select_button_menu == 0) {
                    Resume();
                }
                if (select_button_menu == 1) {
                    Restart();
                }
                if (select_button_menu == 2) {
                    Edit();
                }
                if (select_button_menu == 3) {
                    Exit();
                }
            }
            // Up and down stop at the ends rather than wrapping. The bounds 0 and 3 match the four
            // actions handled on Submit.
            if (Input.GetButtonDown("up") && PauseMenu.activeSelf && select_button_menu > 0) {
                norm_button(PauseButtons);
                select_button_menu--;
                scale_button(PauseButtons);
                trask_button(PauseButtons);
            }
            if (Input.GetButtonDown("down") && PauseMenu.activeSelf && select_button_menu < 3) {
                norm_button(PauseButtons);
                select_button_menu++;
                scale_button(PauseButtons);
                trask_button(PauseButtons);
            }
        }

        if (showMenu == "pauseCommunity") {
            if (Input.GetButtonDown("Submit") && PauseCommunityMenu.activeSelf) {
                if (select_button_menu == 0) {
                    Resume();
                }
                if (select_button_menu == 1) {
                    Restart();
                }

                if (select_button_menu == 2) {
                    Exit();
                }
            }
            if (Input.GetButtonDown("up") && PauseCommunityMenu.activeSelf && select_button_menu > 0) {
                norm_button(PauseCommunityButtons);
                select_button_menu--;
                scale_button(PauseCommunityButtons);
                trask_button(PauseCommunityButtons);
            }
            // The upper bound is 2 here because this menu offers only three actions.
            if (Input.GetButtonDown("down") && PauseCommunityMenu.activeSelf && select_button_menu < 2) {
                norm_button(PauseCommunityButtons);
                select_button_menu++;
                scale_button(PauseCommunityButtons);
                trask_button(PauseCommunityButtons);
            }
        }

        if (showMenu == "pauseCommunityLog") {
            if (Input.GetButtonDown("Submit") && PauseCommunityMenuLogin.activeSelf) {
                if (select_button_menu == 0) {
                    Resume();
                }
                if (select_button_menu == 1) {
                    Restart();
                }
                if (select_button_menu == 2) {
                    Delete();
                }
                if (select_button_menu == 3) {
                    Exit();
                }
            }
            if (Input.GetButtonDown("up") && PauseCommunityMenuLogin.activeSelf && select_button_menu > 0) {
                norm_button(PauseCommunityButtonsLog);
                select_button_menu--;
                scale_button(PauseCommunityButtonsLog);
                trask_button(PauseCommunityButtonsLog);
            }
            if (Input.GetButtonDown("down") && PauseCommunityMenuLogin.activeSelf && select_button_menu < 3) {
                norm_button(PauseCommunityButtonsLog);
                select_button_menu++;
                scale_button(PauseCommunityButtonsLog);
                trask_button(PauseCommunityButtonsLog);
            }
        }



        // These keys are checked whatever showMenu or the pause state is, so R restarts and P
        // opens the editor at any time, which matches the hint Start puts in TextDead.
        if (Input.GetKeyDown("r")) {
            Restart();
        }
        if (Input.GetKeyDown(KeyCode.P)) {
            Edit();
        }
        if (showMenu == "finish") {
            if (Input.GetButtonDown("Submit") && FinishMenu.activeSelf) {
                if (select_button_menu == 0) {
                    Restart();
                }
                if (select_button_menu == 1) {
                    Edit();
                }
                if (select_button_menu == 2) {
                    Exit();
                }
            }
            // The finish menus are laid out in a row, so left and right move the selection. Unlike
            // the pause menus, there is no shake.
            if (Input.GetButtonDown("left") && FinishMenu.activeSelf && select_button_menu > 0) {
                norm_button(FinishButtons);
                select_button_menu--;
                scale_button(FinishButtons);
            }
            if (Input.GetButtonDown("right") && FinishMenu.activeSelf && select_button_menu < 2) {
                norm_button(FinishButtons);
                select_button_menu++;
                scale_button(FinishButtons);
            }
            if (Input.GetButtonDown("Cancel")) {
                Exit();
            }
        }

        if (showMenu == "finishCommunity") {
            if (Input.GetButtonDown("Submit") && FinishMenuCommunity.activeSelf) {
                if (select_button_menu == 0) {
                    Restart();
                }
                if (select_button_menu == 1) {
                    Exit();
                }
            }
            if (Input.GetButtonDown("left") && FinishMenuCommunity.activeSelf && select_button_menu > 0) {
                norm_button(FinishButtonsCommunity);
                select_button_menu--;
                scale_button(FinishButtonsCommunity);
            }
            // With two actions, the index stays within 0 and 1.
            if (Input.GetButtonDown("right") && FinishMenuCommunity.activeSelf && select_button_menu < 1) {
                norm_button(FinishButtonsCommunity);
                select_button_menu++;
                scale_button(FinishButtonsCommunity);
            }
            if (Input.GetButtonDown("Cancel")) {
                Exit();
            }
        }
    }
}
