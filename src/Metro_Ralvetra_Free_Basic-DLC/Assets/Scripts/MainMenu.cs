/*
 * Drives the front-end menu as one immediate-mode GUI state machine. A static integer state
 * selects what OnGUI draws each frame: splash screens, the main menu, a horizontally scrolling
 * world carousel, the level grid, credits, help, about, and the unlock and purchase screens.
 * last_state and time_start drive the slide-and-fade transitions between those screens. Start
 * computes scale factors from a reference resolution, loads textures, places rectangles, restores
 * the lives counter with the recovery time elapsed since the last save, and decides whether the
 * daily gift panel appears. Update handles the Android back key by stepping the state backwards,
 * and turns mouse drags into snapped carousel destinations. Progress lives in PlayerPrefs keys
 * "LevelComplete_world_level", where 0 means not played and n greater than 0 means completed with
 * n-1 stars.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public partial class MainMenu : MonoBehaviour
{
    private Texture tex_mute;
    private Texture tex_unmute;
    private Texture tex_facebook;
    private Texture tex_twitter;
    private Texture tex_gplus;
    private Texture tex_playbg;
    private Texture tex_pausebg;
    private Texture tex_about;
    private Texture tex_aboutBtn;
    private Texture tex_rankBtn;
    private Texture tex_exchangeBtn;
    private Texture tex_help;
    private Texture tex_helpBtn;
    private Texture tex_logo;
    private Texture tex_next;
    private Texture tex_play;
    private Texture tex_addcoins;
    private Texture tex_no;
    private Texture tex_preview;
    private Texture tex_candau;
    private Texture tex_noresource;
    private Texture tex_lite;
    private Texture tex_full_version;
    private Texture tex_1_era;
    private Texture tex_2_eras;
    private Texture tex_Ok;
    private Texture tex_Cancle;
    private Texture tex_get_free;
    private Texture tex_unlock;
    private Texture tex_recover;
    private Texture tex_coins;
    private Texture tex_new_levels;
    private Texture tex_ready3;
    /// <summary>
    /// Localization key picked once per scene load by getTipWords; drawLevelSelection shows it
    /// under the loading overlay while a level scene is being opened.
    /// </summary>
    private String gameTipsWords;
    private Texture tex_gameTipsBg;
    private Rect rect_gameTipsBg;
    private Texture tex_renmetra;
    private Texture tex_sentill;
    private Texture tex_welcome;
    /// <summary>
    /// These rectangles are computed once in Start through GetRealRect, so they follow the screen
    /// size at scene start, not later resizes.
    /// </summary>
    private Rect rect_button_mute;
    private Rect rect_button_info;
    private Rect rect_button_about;
    private Rect rect_button_rank;
    private Rect rect_button_help;
    private Rect rect_button_gplus;
    private Rect rect_button_game_center;
    private Rect rect_button_game_services;
    private float rect_button_game_services_main_w;
    private float rect_button_game_services_main_h;
    private float rect_button_game_services_main_x;
    private float rect_button_game_services_main_y;
    private Rect rect_button_achievements;
    private Rect rect_button_leaderboards;
    private Rect rect_button_logout;
    private Rect rect_button_play;
    private Rect rect_logo;
    private Rect rect_next;
    private Rect rect_preview;
    private Rect rect_ok;
    private Rect rect_no;
    private Rect rect_levels;
    private Rect rect_lite;
    private Rect rect_full_version;
    private Rect rect_full;
    private Rect rect_renmetra;
    private Rect rect_welcome;
    private GUIStyle buttonstyle;
    private GUIStyle playbuttonstyle;
    private GUIStyle logostyle;
    /// <summary>
    /// 1 when sound is on and 0 when muted. Start reads it from PlayerPrefs "GameAudio" and the
    /// mute button in drawMainMenu writes it back; the level-load fade also checks it before
    /// lowering the listener volume.
    /// </summary>
    private int audio_active;
    /// <summary>
    /// Holds the index of a world the player is being moved on to; loadNextLevel and
    /// drawProposeUnlock set it, and -1 means none.
    /// </summary>
    [System.NonSerialized]private static int unlocking_level = -1;
    /// <summary>
    /// Screen selector read by OnGUI: 0 first splash, 1 second splash fading into the menu, 2 main
    /// menu, 3 world carousel, 4 level grid, 5 and 6 preview screens, 7 coin purchase, 8 unlock
    /// offer, 9 credits, 10 a one-frame trigger that starts credits, 11 help, 12 about. It is
    /// static, so a value set by loadNextLevel before a scene change is still there when the menu
    /// scene starts again.
    /// </summary>
    [System.NonSerialized]private static int state;
    /// <summary>
    /// The state being left. During the first half second of a new state OnGUI uses it to decide
    /// which outgoing screen to slide away and in which direction; a value equal to the current
    /// state means no slide.
    /// </summary>
    [System.NonSerialized]private static int last_state;
    /// <summary>
    /// Realtime timestamp of the last state change. OnGUI turns it into elapsed seconds for fades,
    /// and Update ignores back-key presses less than one second after it.
    /// </summary>
    [System.NonSerialized]private static float time_start;
    /// <summary>
    /// One thumbnail per world, same index as LevelSelection.LevelCount; drawWorldSelection takes
    /// the button height from the aspect ratio of entry 0.
    /// </summary>
    private Texture[] tex_worlds;
    /// <summary>
    /// Button width shared by several screens and reassigned by each: 15% of screen height in
    /// Start, 0.9 of bw_w in drawWorldSelection, 15% of screen width in drawLevelSelection. Its
    /// value at any moment therefore depends on which of those ran last.
    /// </summary>
    private float bw;
    [System.NonSerialized]private static float bm;
    private float bh;
    private float bm2;
    private float bm3;
    /// <summary>
    /// Width of one carousel slot, computed in Start as (Screen.width - 5*bm) / 1.8. At 1280x720,
    /// bm is 10.8, so bw_w = (1280 - 54) / 1.8 ≈ 681.1, and one carousel step (bw_w + bm) is about
    /// 691.9 px.
    /// </summary>
    [System.NonSerialized]private static float bw_w;
    private Texture tex_level_complete;
    private Texture tex_level_blocked;
    private Texture tex_level_blocked_grey;
    private Texture tex_star;
    private Texture tex_backbutton;
    private Rect rect_level;
    private Rect rect_star;
    private Rect rect_button_back;
    private Rect rect_alertBg;
    private Rect rect_bg;
    private Rect rect_bg3;
    private GUIStyle levelbuttonstyle;
    private GUIStyle starstyle;
    /// <summary>
    /// Level number chosen in the grid. While it is positive, drawLevelSelection runs the fade-out
    /// and then loads the level scene.
    /// </summary>
    private int next_level;
    private float next_level_time;
    /// <summary>
    /// Zero-based world index. With currentLevel, a one-based level number, it is static so the
    /// static loading methods and later scenes see the same selection.
    /// </summary>
    [System.NonSerialized]public static int currentWorld;
    [System.NonSerialized]public static int currentLevel;
    /// <summary>
    /// Static and cleared after first use, so the coin manager is created and NumExecutions is
    /// incremented only once per process however often the menu scene reloads.
    /// </summary>
    [System.NonSerialized]private static bool firstTime = true;    
    /// <summary>
    /// Settled horizontal offset of the carousel in pixels; 0 shows world 0 centred and each
    /// further world is one slot more negative.
    /// </summary>
    [System.NonSerialized]private static float scrollOffset;
    /// <summary>
    /// Drag distance of the touch in progress, added on top of scrollOffset while drawing; Update
    /// folds it into scrollOffset on release.
    /// </summary>
    [System.NonSerialized]private static float scrollCurrent;
    private float scrollStart;
    private bool scrolling;
    /// <summary>
    /// Offset the carousel eases toward after a drag; drawWorldSelection moves scrollOffset toward
    /// it every frame.
    /// </summary>
    [System.NonSerialized]private static float scrollDest;
    /// <summary>
    /// Last snapped carousel index: 0 or negative, with -k meaning world k is centred.
    /// </summary>
    private static float lastCw;
    private AudioClip click_clip;
    private AudioClip error_clip;
    /// <summary>
    /// The shared modal alert. createAlerta sets the text and makes it visible, the caller then
    /// sets the button flags, and showAlertaWindow reads those flags.
    /// </summary>
    [System.NonSerialized]private static bool alerta_visible;
    [System.NonSerialized]private static string alerta_text;
    /// <summary>
    /// False gives a single "next" button. True means one of the more specific flags below chooses
    /// the button pair; if none of them is set, a plain yes/no pair is shown.
    /// </summary>
    [System.NonSerialized]public static bool alerta_buttons;
    [System.NonSerialized]public static bool alerta_buttons_Buy;
    [System.NonSerialized]public static bool mERA_buttons;
    [System.NonSerialized]public static bool mERA_buttons_Buy;
    [System.NonSerialized]public static bool mERA_buttons_buyIntents;
    [System.NonSerialized]public static bool mERA_buttons_openAll;
    /// <summary>
    /// Meaning depends on the alert: for download prompts 1 to 3 select the expansion download
    /// scene, and for world-purchase prompts it holds the world index used in the "GoldPayERA" key.
    /// </summary>
    [System.NonSerialized]public static int mERA_State;
    [System.NonSerialized]private static bool mERA_buttons_buycoins;
    /// <summary>
    /// Outcome of the last alert with two buttons: true for the confirm button, false for cancel.
    /// closeAlerta leaves it untouched so drawMainMenu can read it afterwards.
    /// </summary>
    [System.NonSerialized]private static bool alerta_result;
    [System.NonSerialized]private static bool alerta_waiting;
    private bool all_black;
    private bool is_changingScene;
    /// <summary>
    /// Set while the leave-game prompt is pending; drawMainMenu acts on alerta_result once the
    /// alert closes and then clears it.
    /// </summary>
    [System.NonSerialized]public static bool waiting_result;
    /// <summary>
    /// Request flag; the next Update that sees it calls OpenAllPoints, which clears it.
    /// </summary>
    [System.NonSerialized]public static bool open_allpoints;
    [System.NonSerialized]private static bool show_preview_full;
    [System.NonSerialized]public static bool world_unlocked;
    private int world_selected_to_purchase = -1;
    [System.NonSerialized]private static bool promo_shown;  
    [System.NonSerialized]public static bool isCanEnterPlay;

    private Texture txtBanner ;
    private Rect rectBanner;
    private Rect rectTextBanner;
    private int correctInit;

    /// <summary>
    /// Remaining lives, capped at DefaultIntentsLeft and persisted as "intents_left".
    /// </summary>
    [System.NonSerialized]public static int intents_left;
    [System.NonSerialized]public static int DefaultIntentsLeft = 10;
    
    /// <summary>
    /// Seconds needed to regain one life; 360 s is six minutes.
    /// </summary>
    [System.NonSerialized]public static int RecoveryOneIntentLeftTime = 360;
    [System.NonSerialized]public static string MyPlayerName = string.Empty;
    /// <summary>
    /// Time of the last life recovery, formatted "yyyy-MM-dd H:mm:ss" and persisted as
    /// "intentsLeftLastTime"; empty means nothing was saved yet.
    /// </summary>
    [System.NonSerialized]public static string intents_left_last_time = string.Empty;
    /// <summary>
    /// Localized thousands separator read in Start from the "mile_separator" entry.
    /// </summary>
    [System.NonSerialized]private static string mile_separator = null;
    //分享
    private Texture tex_wxsharebtn;
    private Rect rect_wxsharebtn;

    /// <summary>
    /// Directory of the expansion bundle files; Start chooses between this and obbPathmnt.
    /// </summary>
    private string obbPath = "/storage/sdcard0/Android/obb/com.melrotia.traincrisis.mm/";
    private string obbPathmnt = "/mnt/sdcard/Android/obb/com.melrotia.traincrisis.mm/";

    /// <summary>
    /// The three expansion bundles. drawWorldSelection requires bundle 0 for worlds 1-2, bundle 1
    /// for worlds 3-4 and bundle 2 for worlds 5-6.
    /// </summary>
    private string obb0 = "main.57.com.melrotia.traincrisis_b0.obb";
    private string obb1 = "main.57.com.melrotia.traincrisis_b1.obb";
    private string obb2 = "main.57.com.melrotia.traincrisis_b2.obb";

    /// <summary>
    /// Full bundle paths built in Start from expPath and the names above.
    /// </summary>
    private string mainpath0;
    private string mainpath1;
    private string mainpath2;
    private string expPath;

    private GUIStyle butstyle;
    private Texture tex_leftTopBg;
    private Texture tex_rightTopBg;
    private Texture tex_gold;
    private Texture tex_shopButton;
    private Rect rect_rightTopBg;
    private Rect rect_leftTopBg;
    private Rect rect_shopButton;
    private Texture tex_exchangecode;
    private Rect rect_exchangecode;
    private string str_exchangecode = string.Empty;
    [System.NonSerialized]public static bool isShowPlayerRank;
    private Texture tex_pRank_bg;
    private Rect rect_pRank_bg;
    private Texture tex_shlibaobg;
    private Rect rect_shlibaobg;
    private Rect rect_quxiao;
    private Rect rect_buchong;
    private bool isShowSHLiBao;

    /// <summary>
    /// One-shot settings for the next showLabel call. showLabel resets both to centred white after
    /// drawing, so a caller must set them again before each label.
    /// </summary>
    [System.NonSerialized]public static TextAnchor default_anchor = TextAnchor.MiddleCenter;
    [System.NonSerialized]public static Color default_color = Color.white;

    private Rect intents_rect;
    private Texture tex_intent_no;
    private Texture tex_intent_yes;

    private Texture tex_buyintentsleftbtn;
    private Rect rect_button_buyintentsleft;

    /// <summary>
    /// Seconds left until the next life is regained, refreshed by every intentsTimer call.
    /// </summary>
    public double SurplusTime = 0;

    private bool IsShowDayGift;
    private Texture tex_allGifts;
    private Texture tex_hadGetIcon;
    private Rect rect_allGifts;
    /// <summary>
    /// Seven slots for the seven-day login gift; Start fills the icon positions.
    /// </summary>
    private Rect[] rect_hadGetIcon;
    private Texture[] tex_gifticons;
    private Texture tex_logingift_bg;
    private Rect rect_logingift_bg;
    private Texture tex_getgift_btn;
    private Rect rect_getgift_btn;
    /// <summary>
    /// Number of daily gifts claimed so far, 0 to 7, persisted as "GetGiftTimes"; it also selects
    /// which icon is highlighted and how many coins the next claim gives.
    /// </summary>
    private int HadGetGiftTimes;
    private int UnDiaplayTime;

    /// <summary>
    /// Ratio of the actual screen size to GlobalData's base size; GetRealRect multiplies design
    /// coordinates by these values.
    /// </summary>
    [System.NonSerialized]private static float m_fScaleWidth;
    [System.NonSerialized]private static float m_fScaleHeight;

    private bool oneTimeLoadGCData;

    /// <summary>
    /// Label style shared by every showLabel call and created on its first call; its font size is
    /// set only then, and later calls change text size only through the GUI matrix scale.
    /// </summary>
    [System.NonSerialized]public static GUIStyle textstyle;

    /// <summary>
    /// Marks every level of currentWorld that has no record as completed with 0 stars (value 1) and
    /// keeps existing star records, so the whole world becomes playable. open_allpoints is cleared
    /// first so one request from outside leads to one call from Update.
    /// </summary>
    public virtual void OpenAllPoints()
    {
        open_allpoints = false;
        for (int i = 0;i < LevelSelection.LevelCount[currentWorld];i++)
        {
            int complete = PlayerPrefs.GetInt(((("LevelComplete_" + currentWorld) + "_") + (i + 1)), 0);
            // Only missing or zero records are written; a level stored as 3 (two stars) keeps its
            // value.
            if(complete == 0) PlayerPrefs.SetInt(((("LevelComplete_" + currentWorld) + "_") + (i + 1)), 1);
        }
        PlayerPrefs.SetInt("isHadZbyz", 1);
    }

    /// <summary>
    /// Only sets the text and visibility. Callers set alerta_buttons and the specific flags right
    /// after this, and closeAlerta clears them all again.
    /// </summary>
    public static void createAlerta (string text)
    {
        alerta_text = text;
        alerta_visible = true;
    }

    /// <summary>
    /// Resets every button flag and mERA_State so the next alert starts from the plain
    /// single-button form; alerta_result is kept for the code that raised the alert.
    /// </summary>
    public virtual void closeAlerta ()
    {
        alerta_visible = false;
        alerta_buttons = false;
        alerta_buttons_Buy = false;
        mERA_buttons = false;
        mERA_buttons_Buy = false;
        mERA_buttons_openAll = false;
        mERA_buttons_buyIntents = false;
        mERA_buttons_buycoins = false;
        mERA_State = 0;
    }

    /// <summary>
    /// The panel and text are drawn directly, while the buttons go into a full-screen GUI.Window
    /// with id 0 so they sit above the rest of the GUI. OnGUI disables its other controls while
    /// alerta_visible is set and re-enables the GUI just before calling this.
    /// </summary>
    public virtual void showAlerta ()
    {
        if(alerta_visible)
        {
            GUI.enabled = true;
            buttonstyle.normal.background = (Texture2D) tex_pausebg;
            GUI.Box(rect_alertBg, string.Empty, buttonstyle);
            showLabel(Screen.width * 0.29f, Screen.height * 0.26f, Screen.width * 0.42f, Screen.height * 0.3f, 70, alerta_text);
            // Clearing the background makes the full-screen window itself draw transparent over
            // the panel.
            buttonstyle.normal.background = null;
            GUI.Window(0, new Rect(0, 0, Screen.width, Screen.height), showAlertaWindow, string.Empty,buttonstyle);
        }
    }

    /// <summary>
    /// The flags are tested in a fixed order and the first match decides the buttons. For example,
    /// alerta_buttons with mERA_buttons_Buy set lands in the fourth branch, and alerta_buttons with
    /// no specific flag (the leave-game prompt) falls through to the final yes/no pair.
    /// </summary>
    public virtual void showAlertaWindow (int windowID)
    {
        if(!alerta_buttons)
        {
            buttonstyle.normal.background = (Texture2D) tex_next;
            if(GUI.Button(rect_next, string.Empty, buttonstyle))
            {
                AudioSource.PlayClipAtPoint(click_clip,transform.position);
                closeAlerta();
            }
        }
        else if(alerta_buttons_Buy)
        {
            buttonstyle.normal.background = (Texture2D) tex_1_era;
            if(GUI.Button(rect_ok, string.Empty, buttonstyle))
            {
                AudioSource.PlayClipAtPoint(click_clip,transform.position);
                // Unlocking one level costs 5000 coins: the level is written as completed with 0
                // stars (value 1), which lets drawLevelSelection treat it as played.
                if(LevelSelection.coins_manager.GetPoints() >= 5000)
                {
                    Debug.Log((((("This Open World :[" + currentWorld) + "] / Level [") + currentLevel) + "]"));
                    PlayerPrefs.SetInt((((("LevelComplete_" + currentWorld) + "_") + currentLevel)), 1);
                    PlayerPrefs.Save();
                    LevelSelection.coins_manager.SpendPoints(5000);
                }
                else
                {
                    // Not enough coins: the coin-pack offer opens instead, and OnGUI shows it in
                    // place of the menu on the next frame.
                    isShowSHLiBao = true;
                }
                alerta_result = true;
                closeAlerta();
            }
            buttonstyle.normal.background = (Texture2D) tex_2_eras;
            if(GUI.Button(rect_no, string.Empty, buttonstyle))
            {
                AudioSource.PlayClipAtPoint(click_clip,transform.position);
                alerta_result = false;
                closeAlerta();
            }
        }
        else if(mERA_buttons)
        {
            buttonstyle.normal.background = (Texture2D) tex_Ok;
            if(GUI.Button(rect_ok, string.Empty, buttonstyle))
            {
                // mERA_State, set by drawWorldSelection to 1, 2 or 3, picks the download scene for
                // bundle 0, 1 or 2. The flag on the download component is static, so the new scene
                // can read it once it loads.
                if(mERA_State == 1)
                {
                    Application.LoadLevel("OBB_DOWNLOAD0");
                    DownloadObb0.AutoDouwnLoad = true;
                }
                else if(mERA_State == 2)
                {
                    Application.LoadLevel("OBB_DOWNLOAD1");
                    DownloadObb1.AutoDouwnLoad = true;
                }
                else if(mERA_State == 3)
                {
                    Application.LoadLevel("OBB_DOWNLOAD2");
                    DownloadObb2.AutoDouwnLoad = true;
                }
                
                alerta_result = true;
                closeAlerta();
            }
            buttonstyle.normal.background = (Texture2D) tex_no;
            if(GUI.Button(rect_no, string.Empty, buttonstyle))
            {
                AudioSource.PlayClipAtPoint(click_clip,transform.position);
                alerta_result = false;
                closeAlerta();
            }
        }
        else if(mERA_buttons_Buy)
        {
            buttonstyle.normal.background = (Texture2D) tex_1_era;
            if(GUI.Button(rect_ok, string.Empty, buttonstyle))
            {
                if(LevelSelection.coins_manager.GetPoints() >= 5000)
                {
                    AudioSource.PlayClipAtPoint(click_clip,transform.position);
                    time_start = Time.realtimeSinceStartup;
                    // After a successful purchase the carousel reopens with last_state 3, so it
                    // appears without a slide. The "GoldPayERA{world}Open" key lets
                    // drawWorldSelection open that world even though the previous world is not
                    // finished.
                    state = 3;
                    last_state = 3;
                    PlayerPrefs.SetInt((("GoldPayERA" + mERA_State) + "Open"), 1);
                    PlayerPrefs.Save();
                    LevelSelection.coins_manager.SpendPoints(5000);                    
                    alerta_result = true;
                    closeAlerta();
                }
                else
                {
                    closeAlerta();
                    isShowSHLiBao = true;
                }
            }            
            buttonstyle.normal.background = (Texture2D) tex_2_eras;
            if(GUI.Button(rect_no, string.Empty, buttonstyle))
            {
                Debug.Log("open new scene cancel.....");
                AudioSource.PlayClipAtPoint(click_clip,transform.position);
                alerta_result = false;
                closeAlerta();
            }
        }
        else if(mERA_buttons_buyIntents)
        {
            buttonstyle.normal.background = (Texture2D) tex_play;
            if(GUI.Button(rect_ok, string.Empty, buttonstyle))
            {
                Debug.Log(("buy intents   ok!!!!!!"));
                InAppPayments.requestPurchase(InAppPayments.buy_coins_8);
                alerta_result = true;
                closeAlerta();
            }
            buttonstyle.normal.background = (Texture2D) tex_no;
            if(GUI.Button(rect_no, string.Empty, buttonstyle))
            {
                AudioSource.PlayClipAtPoint(click_clip,transform.position);
                Debug.Log(("buy   cancel!!!!!!"));
                alerta_result = false;
                closeAlerta();
            }
        }
        else if(mERA_buttons_openAll)
        {
            buttonstyle.normal.background = (Texture2D) tex_play;
            if(GUI.Button(rect_ok, string.Empty, buttonstyle))
            {
                Debug.Log(("open all   ok!!!!!!"));
                InAppPayments.requestPurchase(InAppPayments.buy_coins_7);
                alerta_result = true;
                closeAlerta();
            }
            buttonstyle.normal.background = (Texture2D) tex_no;
            if(GUI.Button(rect_no, string.Empty, buttonstyle))
            {
                AudioSource.PlayClipAtPoint(click_clip,transform.position);
                Debug.Log(("open all   cancel!!!!!!"));
                alerta_result = false;
                closeAlerta();
            }
        }
        else if(mERA_buttons_buycoins)
        {
            buttonstyle.normal.background = (Texture2D) tex_addcoins;
            if(GUI.Button(rect_ok, string.Empty, buttonstyle))
            {
                Debug.Log(("buy coins  ok!!!!!!"));
                alerta_result = true;
                // The first-purchase flag is raised only while "FirstPayPush" is still 0.
                if(PlayerPrefs.GetInt("FirstPayPush", 0) == 0) 
                    InAppPayments.RMB20FirstPushing=true;
                InAppPayments.requestPurchase(InAppPayments.buy_coins_3);
                closeAlerta();
            }
            buttonstyle.normal.background = (Texture2D) tex_no;
            if(GUI.Button(rect_no, string.Empty, buttonstyle))
            {
                AudioSource.PlayClipAtPoint(click_clip,transform.position);
                Debug.Log(("buy coins   cancel!!!!!!"));
                alerta_result = false;
                // Cancelling the coin offer opens the shop, because InAppPayments.is_enabled makes
                // OnGUI show only the coin bar.
                InAppPayments.is_enabled = true;
                closeAlerta();
            }
        }
        else
        {
            buttonstyle.normal.background = (Texture2D) tex_play;
            if(GUI.Button(rect_ok, string.Empty, buttonstyle))
            {
                AudioSource.PlayClipAtPoint(click_clip,transform.position);
                alerta_result = true;
                closeAlerta();
            }
            buttonstyle.normal.background = (Texture2D) tex_no;
            if(GUI.Button(rect_no, string.Empty, buttonstyle))
            {
                AudioSource.PlayClipAtPoint(click_clip,transform.position);
                alerta_result = false;
                closeAlerta();
            }
        }
    }

    public virtual void Awake ()
    {
    }

    /// <summary>
    /// Converts design coordinates to screen pixels. If the screen is twice GlobalData.BaseWidth
    /// wide, (230, 6, 51, 51) becomes x 460 and width 102, with y and height scaled by the height
    /// ratio. Start sets the ratios, so calls made before Start see zeros.
    /// </summary>
    public static Rect GetRealRect (float x, float y, float width, float height)
    {
        return new Rect(x * m_fScaleWidth, y * m_fScaleHeight, width * m_fScaleWidth, height * m_fScaleHeight);
    }

    /// <summary>
    /// Integer Random.Range excludes its upper bound, so the key is TIPS_WORDS0 through
    /// TIPS_WORDS4.
    /// </summary>
    public virtual string getTipWords()
    {
        return ("TIPS_WORDS" + UnityEngine.Random.Range(0, 5));
    }

    /// <summary>
    /// Picks the name of the splash and loading background at random; Start loads it from Textures/
    /// as tex_renmetra.
    /// </summary>
    public virtual string getImageName ()
    {
        string[] strings = new string[7]{"future_01","fw_01","fw_02","industrial_01","industrial_02","modern_02","modern_02"};
        return strings[UnityEngine.Random.Range(0, 6)];
    }

    public virtual void Start ()
    {
        // The scale factors must be set before any GetRealRect call below, because every rectangle
        // in Start depends on them.
        m_fScaleWidth = UnityBuiltins.parseFloat(Screen.width) / GlobalData.BaseWidth;
        m_fScaleHeight = UnityBuiltins.parseFloat(Screen.height) / GlobalData.BaseHeight;
        
        // When persistent data sits under /mnt/sdcard, bundles are looked up under the /mnt
        // variant of the path, otherwise under /storage/sdcard0.
        if(Application.persistentDataPath == "/mnt/sdcard/Android/data/com.melrotia.traincrisis.mm/files" || 
           Application.persistentDataPath == "/mnt/sdcard/Android/data/com.melrotia.traincrisis.mm")
			expPath = obbPathmnt;
		else
			expPath = obbPath;

        mainpath0 = expPath + obb0;
        mainpath1 = expPath + obb1;
        mainpath2 = expPath + obb2;

        // A bundle is loaded only if its file exists and its "LoadCompleteN" flag is 1; a missing
        // key counts as 1 here.
        if (File.Exists(mainpath0) && PlayerPrefs.GetInt("LoadComplete0", 1) == 1)
        {   
            StartCoroutine_Auto(DownloadObb0.OnLoadAssetBundle(mainpath0));
        }

        if (File.Exists(mainpath1) && PlayerPrefs.GetInt("LoadComplete1", 1) == 1)
        {   
            StartCoroutine_Auto(DownloadObb0.OnLoadAssetBundle(mainpath1));
        }

        if (File.Exists(mainpath2) && PlayerPrefs.GetInt("LoadComplete2", 1) == 1)
        {   
            StartCoroutine_Auto(DownloadObb0.OnLoadAssetBundle(mainpath2));
        }

        // The locale has to be loaded before any getLiteral call, starting with the separator on
        // the next line.
        LocaleManager.loadCurrentLocale();
        mile_separator = LocaleManager.getLiteral("mile_separator");
        Application.targetFrameRate = 30;

        intents_left_last_time = PlayerPrefs.GetString("intentsLeftLastTime", string.Empty);

        if (Application.platform == RuntimePlatform.Android)
        {
            // Attaches this thread to the Java VM so JNI calls made from it can work on Android.
            AndroidJNI.AttachCurrentThread();
        }
				
		// On a first load state is still 0, and the music is started by the splash transition in
		// OnGUI instead.
		if(GlobalData.isLite && state > 0) 
            audio.Play();
			
        click_clip = (AudioClip)Resources.Load("Audio/click", typeof(AudioClip));
		error_clip = (AudioClip)Resources.Load("Audio/error", typeof(AudioClip));
		
		// Restores the saved mute setting; muting both zeroes the listener volume and pauses it.
		audio_active = PlayerPrefs.GetInt("GameAudio", 1);
		if (audio_active == 0) {
			AudioListener.volume = 0;
			AudioListener.pause = true;
		} else {
			AudioListener.volume = 1;
			AudioListener.pause = false;
		}


        // An empty timestamp means no saved lives yet, so the count starts full.
        if(intents_left_last_time == string.Empty)
        {
            intents_left = DefaultIntentsLeft;
            PlayerPrefs.SetInt("intents_left", intents_left);
            PlayerPrefs.Save();
        }
        else
        {
            intents_left = PlayerPrefs.GetInt("intents_left", MainMenu.DefaultIntentsLeft);
        }
        // Regains the lives earned while the game was closed, one per full 360 s, capped at the
        // maximum. For example, with 7 lives and 20 minutes elapsed, 1200 / 360 = 3.33 truncates
        // to 3, and the cap 10 - 7 = 3 gives 10. The timestamp is then reset to now, so the
        // partial interval is dropped.
        if(intents_left < MainMenu.DefaultIntentsLeft)
        {
            DateTime dt = System.DateTime.Parse(intents_left_last_time);
            double seconds = (System.DateTime.Now - dt).TotalSeconds;
            int intentsIncrement = (int)(seconds / MainMenu.RecoveryOneIntentLeftTime);
            if (intentsIncrement > MainMenu.DefaultIntentsLeft - intents_left)
            {
                intentsIncrement = MainMenu.DefaultIntentsLeft - intents_left;
            }
            intents_left += intentsIncrement;
            intents_left_last_time = System.DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
            PlayerPrefs.SetString("intentsLeftLastTime", intents_left_last_time);
        }
        PlayerPrefs.SetInt("intents_left", intents_left);
        PlayerPrefs.Save();

        // Position used when lives are full; showIntents moves the icon left while a countdown is
        // shown.
        intents_rect = GetRealRect(230, 6, 51, 51);
        tex_intent_no = (Texture)Resources.Load("Buttons/vida_lost");
        tex_intent_yes = (Texture)Resources.Load("Buttons/vida_on");

        butstyle = new GUIStyle();
        tex_leftTopBg = (Texture)Resources.Load("Textures/bg_lefttopbk");
        rect_leftTopBg = GetRealRect(0, 0, 576, 80);
        tex_rightTopBg = (Texture)Resources.Load("Textures/bg_righttopbk");
        rect_rightTopBg = GetRealRect(832, 0, 794, 80);
        tex_gold = (Texture)Resources.Load("Buttons/gold");
        tex_shopButton = (Texture)Resources.Load("Buttons/shop");
        rect_shopButton = GetRealRect(1140, 6, 128, 70);

        tex_buyintentsleftbtn = (Texture)Resources.Load("Buttons/buytrain");
        rect_button_buyintentsleft = GetRealRect(420, 6, 128, 70);

        tex_pRank_bg = (Texture)Resources.Load("Textures/rankinglist");
        rect_pRank_bg = GetRealRect(140, 40, 1026.9f, 610.4f);
        isShowPlayerRank = false;

        tex_shlibaobg = (Texture)Resources.Load("Textures/shenhaolibao");
        rect_shlibaobg = GetRealRect(250, 100, 825, 555);
        rect_quxiao = GetRealRect(390, 525, 172, 115);
        rect_buchong = GetRealRect(813, 525, 172, 115);

        tex_wxsharebtn = (Texture)Resources.Load("Buttons/wxshare");
        rect_wxsharebtn = GetRealRect(500, 620, 199, 57);

        tex_mute = (Texture)Resources.Load("Buttons/mute");
        tex_unmute = (Texture)Resources.Load("Buttons/unmute");
		tex_facebook = (Texture)Resources.Load("Buttons/levelbg");
        tex_twitter = (Texture)Resources.Load("Buttons/levelbg");
        tex_gplus = (Texture)Resources.Load("Buttons/plus");
        tex_next = (Texture)Resources.Load("Buttons/next");
        tex_play = (Texture)Resources.Load("Buttons/play");
        tex_addcoins = (Texture)Resources.Load("Buttons/addcoins");
        tex_no = (Texture)Resources.Load("Buttons/no");
        tex_preview = (Texture)Resources.Load("Textures/final_demo");
        tex_candau = (Texture) Resources.Load("Buttons/candau");
        tex_noresource = (Texture)Resources.Load("Buttons/noresource");
		tex_ready3 = (Texture) Resources.Load("Textures/ready_bg3");
        rect_bg3 = GetRealRect(640, -86, 640, 190);
		tex_pausebg = (Texture)Resources.Load("Textures/pause_bg");
        tex_about = (Texture)Resources.Load("Textures/about");
        tex_aboutBtn = (Texture)Resources.Load("Buttons/about");
        tex_help = (Texture)Resources.Load("Textures/help");
        tex_helpBtn = (Texture)Resources.Load("Buttons/help");
		tex_playbg = (Texture)Resources.Load("Buttons/playbg");
		tex_logo = (Texture)Resources.Load("Buttons/logo_tc");
        tex_rankBtn = (Texture)Resources.Load("Buttons/ranks");
        tex_exchangecode = (Texture)Resources.Load("Buttons/conversion");

        // One tip is chosen per scene load and kept until the next load.
        gameTipsWords = getTipWords();
        tex_gameTipsBg = (Texture)Resources.Load("Textures/blackBackGround");
        rect_gameTipsBg = GetRealRect(0, 460, 1280, 200);

        tex_renmetra = (Texture)Resources.Load(("Textures/" + getImageName()));
        tex_sentill = (Texture)Resources.Load("Textures/sentill");

        tex_welcome = (Texture)Resources.Load("Textures/sentill");

        tex_1_era = (Texture)Resources.Load("Buttons/1_era");
        tex_2_eras = (Texture)Resources.Load("Buttons/2_eras");
        tex_Ok = (Texture)Resources.Load("Buttons/play");
        tex_Cancle = (Texture)Resources.Load("Buttons/cancle");
        tex_get_free = (Texture)Resources.Load("Buttons/get_free");
        tex_unlock = (Texture)Resources.Load("Buttons/unlock_era");
        tex_recover = (Texture)Resources.Load("Buttons/recover");
		tex_coins = (Texture) Resources.Load("Buttons/gold");
		tex_new_levels = (Texture) Resources.Load("Buttons/new_levels");
		// Placeholder; drawWorldSelection overwrites the position and size of this rectangle for
		// every world with new levels.
		rect_levels = GetRealRect(0, 0, 1, 1);

		rect_bg = GetRealRect(128, 72, 1024, 672);
        rect_alertBg = GetRealRect(344, 154, 604, 361);
        int i;
        // Thumbnails come from Resources/Worlds using the names in LevelSelection.LevelButton, one
        // per world.
        tex_worlds = new Texture[LevelSelection.LevelCount.Length];
        for (i = 0; i < LevelSelection.LevelCount.Length; ++i)
            tex_worlds[i] = (Texture) Resources.Load("Worlds/" + LevelSelection.LevelButton[i]);
        // bm must be set before bw_w is computed further down, since the slot width depends on it.
        bw = Screen.height*0.15f;
        bm = Screen.height*0.015f;
            
        rect_button_mute = GetRealRect(11, 601, 108, 108);
        rect_button_info = GetRealRect(11, 482, 108, 108);

        bw = Screen.height*0.15f;
        bm = Screen.height*0.015f;

		rect_button_help = GetRealRect(1120, 601, 161, 90);
		rect_button_about = GetRealRect(980, 601, 161, 90);
        rect_button_rank = GetRealRect(840, 601, 161, 90);
        rect_exchangecode = GetRealRect(700, 601, 161, 90);
        
        rect_button_gplus = GetRealRect(924, 601, 108, 108);
        rect_button_game_center = GetRealRect(804, 601, 108, 108);

        rect_button_achievements = GetRealRect(11, 11, 108, 108);
        rect_button_leaderboards = GetRealRect(11, 130, 108, 108);
        rect_button_logout = GetRealRect(11, 248, 108, 108);
        
        rect_renmetra = GetRealRect(0, 40, 1280, 640);

        rect_welcome = GetRealRect(0, 0, 1280, 720);
 
        rect_full = GetRealRect(0, 0, 1280, 720);

        // buttonstyle is shared by nearly every button, so each draw sets its background
        // immediately before use; otherwise a button would show the texture left by the previous
        // one.
        buttonstyle = new GUIStyle();
		buttonstyle.normal.textColor= Color.white;
		buttonstyle.alignment = TextAnchor.MiddleCenter;

        playbuttonstyle = new GUIStyle();
		playbuttonstyle.normal.textColor= Color.white;
		playbuttonstyle.normal.background = (Texture2D) tex_playbg;
		playbuttonstyle.alignment = TextAnchor.MiddleCenter;
		playbuttonstyle.fontSize = 60;

		rect_button_play = GetRealRect(500, 400, 300, 120);

        logostyle = new GUIStyle();
		logostyle.normal.background = (Texture2D) tex_logo;
        rect_logo = GetRealRect(128, 72, 1024, 256);
        tex_level_complete = (Texture)Resources.Load("Buttons/levelbg");
        tex_level_blocked = (Texture) Resources.Load("Buttons/levelblockbg");
        tex_level_blocked_grey = (Texture)Resources.Load("Buttons/levelblockbg_grey");
        tex_star = (Texture) Resources.Load("Buttons/star");
		tex_backbutton = (Texture) Resources.Load("Buttons/back");
        rect_preview = GetRealRect(161, 72, 958, 576);
        rect_button_back = GetRealRect(518, 594, 173, 95);
		rect_next = GetRealRect(582, 432, 115, 115);
		rect_no = GetRealRect(420, 400, 172, 115);
		rect_ok = GetRealRect(720, 400, 172, 115);

        levelbuttonstyle = new GUIStyle();
		levelbuttonstyle.normal.textColor= Color.white;
		levelbuttonstyle.normal.background = (Texture2D) tex_level_complete;
		levelbuttonstyle.alignment = TextAnchor.UpperCenter;
		// The padding uses bh and bw as they stand at this point; drawLevelSelection sets it again
		// every frame before drawing the grid.
		levelbuttonstyle.padding.top = (int) (bh * 0.3f);
		levelbuttonstyle.padding.right = (int) (bw * 0.2f);

        bw_w = (Screen.width - bm * 2 - bm * 3)/1.8f;

        // The timer restarts so the splash timing counts from scene load. timeScale goes back to 1
        // so the menu runs at normal speed whatever the previous scene left.
        time_start = Time.realtimeSinceStartup;
		Time.timeScale = 1.0f;

        // Counts how many times the app has started, and creates the shared coin manager once per
        // process.
        int r = PlayerPrefs.GetInt("NumExecutions", 0);
        if (firstTime)
        {
            LevelSelection.coins_manager = new PointsManager( "secret_key", "PendingUpdate" );

            r++;
            PlayerPrefs.SetInt("NumExecutions", r);
            PlayerPrefs.Save();
            firstTime = false;
        }

        // Today's key combines month and day; for example the fifth of March gives "time_3_5", and
        // value 1 means today's gift was already taken.
        string key = ("time_" + System.DateTime.Now.Month) + "_" + System.DateTime.Now.Day;
        int value = PlayerPrefs.GetInt(key, 0);
        HadGetGiftTimes = PlayerPrefs.GetInt("GetGiftTimes", 0);
        tex_allGifts = (Texture)Resources.Load("Textures/7daygift");
        tex_logingift_bg = (Texture)Resources.Load("Textures/logingift_bg");
        rect_logingift_bg = GetRealRect(0, 150, 1280, 848-480);
        tex_getgift_btn = (Texture)Resources.Load("Buttons/logingift_getbtn");
        rect_getgift_btn = GetRealRect(533, 440, 215, 86);
        tex_hadGetIcon = (Texture)Resources.Load("Textures/giftgot");
        rect_allGifts = GetRealRect(70, 283, 1127, 154);
        // The gift panel shows only while fewer than seven gifts have been claimed and none was
        // claimed today.
        if(HadGetGiftTimes < 7 && value == 0) IsShowDayGift = true;

        rect_hadGetIcon = new Rect[7];
        tex_gifticons = new Texture[7];
        // The slot equal to HadGetGiftTimes, the next one to claim, loads the "1" variant and the
        // others the "0" variant. With two gifts claimed the slots load gift_00, gift_10, gift_21,
        // gift_30 and so on. Slots are 176 design units apart, so slot 3 starts at x = 538.
        for(int i1 = 0;i1 < tex_gifticons.Length;i1++)
        {
            string key1 = ("Textures/gift_" + i1);
            if(i1 == HadGetGiftTimes) key1 = key1 + "1"; else key1 = key1 + "0";  
            tex_gifticons[i1] = (Texture)Resources.Load(key1);
            rect_hadGetIcon[i1] = GetRealRect(10 + i1 * 176, 260, 201, 192);
        }
    }

    /// <summary>
    /// Runs after a claim has incremented HadGetGiftTimes: the slot just claimed goes back to its
    /// "0" icon and the following slot, if one exists, gets the "1" icon. It needs HadGetGiftTimes
    /// of at least 1.
    /// </summary>
    public virtual void updateGiftIcon()
    {
        string key1 = ("Textures/gift_" + (HadGetGiftTimes - 1)) + "0";
        tex_gifticons[HadGetGiftTimes - 1] = (Texture)Resources.Load(key1);
        if(HadGetGiftTimes < tex_gifticons.Length)
        {
            string key2 = ("Textures/gift_" + HadGetGiftTimes) + "1";
            tex_gifticons[HadGetGiftTimes] = (Texture)Resources.Load(key2);
        }
    }
    
    /// <summary>
    /// Marks today as claimed and pays coins by claim number: the first claim gives 1000 and the
    /// seventh 3000. For example, with HadGetGiftTimes = 2 the player gets 1300. The array has
    /// seven entries, so callers must ensure fewer than seven claims; showDayGift checks this.
    /// </summary>
    public virtual void getTodayGift()
    {
        string key = ("time_" + System.DateTime.Now.Month) + "_" + System.DateTime.Now.Day;
        PlayerPrefs.SetInt(key, 1);
        int[] coinsIncrement = new int[]{1000,1100,1300,1600,2000,2500,3000};
        int c = coinsIncrement[HadGetGiftTimes];
        InAppPayments.AddCoins(c); 
        HadGetGiftTimes++;
        PlayerPrefs.SetInt("GetGiftTimes", HadGetGiftTimes);
        PlayerPrefs.Save();
        updateGiftIcon();
    }

    /// <summary>
    /// Offer panel shown when a coin purchase falls short. Cancel hides it and opens the shop; the
    /// buy button starts the pack purchase and hides the panel.
    /// </summary>
    public virtual void showSHLiBao(string text)
    {
        if(!isShowSHLiBao) return;
        buttonstyle.normal.background = (Texture2D) tex_shlibaobg;
        GUI.Box(rect_shlibaobg, string.Empty, buttonstyle);
        showLabel((Screen.width * 0.5f),(Screen.width * 0.2f),(Screen.width * 0.3f),Screen.width * 0.04f,60,text);
        buttonstyle.normal.background = (Texture2D) tex_no;
        if(GUI.Button(rect_quxiao, string.Empty, buttonstyle))
        {
            Debug.Log(("shen hao li bao no!!!!!!"));
            isShowSHLiBao = false;
            InAppPayments.is_enabled = true;
        }
        buttonstyle.normal.background = (Texture2D) tex_addcoins;
        if(GUI.Button(rect_buchong, string.Empty, buttonstyle))
        {
            Debug.Log(("shen hao li bao buy!!!!!!"));
            InAppPayments.BuySHLiBaoFunc();
            isShowSHLiBao = false;
        }
    }

    /// <summary>
    /// Draws all seven gift icons with the "got" stamp on those already claimed. The claim button
    /// pays only while fewer than seven gifts have been taken, and hides the panel after a claim.
    /// </summary>
    public virtual void showDayGift(float time)
    {
        GUI.DrawTexture(rect_logingift_bg, tex_logingift_bg);
        for(int i = 0;i < rect_hadGetIcon.Length;i++)
        {
            GUI.DrawTexture(rect_hadGetIcon[i], tex_gifticons[i]);
            if(i < HadGetGiftTimes )
                GUI.DrawTexture(rect_hadGetIcon[i], tex_hadGetIcon);
        }
        buttonstyle.normal.background = (Texture2D) tex_getgift_btn;
        if(GUI.Button(rect_getgift_btn, string.Empty, buttonstyle))
        {
            if(HadGetGiftTimes >= 7) 
            {
                Debug.Log(("get gift....end"));
            }
            else
            {
                Debug.Log(("get gift...."));
                getTodayGift();
                IsShowDayGift = false;
            }
        }
    }

	private int frames;		// Number of frames in the current statistic interval.
    private int fps;			// The final FPS figure for the current statistic interval.
    private float updateInterval = 1f;		// The update interval (seconds).
    private double lastInterval;		// The last interval end time.
    [System.NonSerialized]public static bool firstStart;

    public virtual void Update ()
    {
        // Counts frames and, once per updateInterval of real time, stores the count as fps and
        // starts counting again.
        frames++;
        float time = Time.realtimeSinceStartup;
        if (time >= (lastInterval + updateInterval))
        {
            fps = frames;
            frames = 0;
            lastInterval = time;
        }

        if(open_allpoints) OpenAllPoints();

        // A non-empty name means the player has just entered one through the Android side. The
        // ranking request starts once, and the field is cleared so later frames do not repeat it.
        if (AndroidManager.GetInstance().TempMyPlayerName != string.Empty)
        {
            MyPlayerName = AndroidManager.GetInstance().TempMyPlayerName;
            StartCoroutine_Auto(getRankInfo());
            AndroidManager.GetInstance().TempMyPlayerName = string.Empty;
        }

        // The back key first closes any alert, and if the shop is open it only closes the shop.
        // Otherwise it steps back: main menu asks to quit, carousel goes to the menu, level grid
        // to the carousel, coin purchase to the level grid. Each step ignores presses within one
        // second of the previous transition.
        if(Application.platform == RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape))
        {

            closeAlerta();
			if(InAppPayments.is_enabled)
			{
				InAppPayments.is_enabled = false;
				return;
			}
            if(state == 2)
            {
                if(Time.realtimeSinceStartup - time_start <= 1) return;
                if(!alerta_visible)
                {
                    // A plain yes/no alert. waiting_result makes drawMainMenu quit on yes, and the
                    // gift panel is hidden so it does not cover the prompt.
                    createAlerta(LocaleManager.getLiteral("LEAVE_GAME"));
                    alerta_buttons = true;
                    waiting_result = true;
                    IsShowDayGift = false;
                }
            }
            else if (state == 3)
            {
                if(Time.realtimeSinceStartup - time_start <= 1) return;
                state = 2;
                last_state = 3;
                time_start = Time.realtimeSinceStartup;
            }
            else if (state == 4)
            {
                if(Time.realtimeSinceStartup - time_start <= 1) return;
                state = 3;
                last_state = 4;
                time_start = Time.realtimeSinceStartup;
            }
            else if(state == 7)
            {
                if(Time.realtimeSinceStartup - time_start <= 1) return;
                state = 4;
                last_state = 7;
                time_start = Time.realtimeSinceStartup;
            }
        }
        else if (state == 3)
        {
            if(Input.GetMouseButtonDown(0))
            {
                scrolling = true;
                scrollStart = Input.mousePosition.x;
            }
            if(scrolling)
            {
                if(Input.GetMouseButton(0))
                {
                    scrollCurrent = Input.mousePosition.x - scrollStart;
                }
                else
                {
                    scrolling = false;
                    scrollOffset += scrollCurrent;
                    scrollCurrent = 0;
                    // Converts the released offset into a slot index and lets one drag move at
                    // most one slot. With a 691.9 px slot and lastCw 0, a -100 px drag gives cw ≈
                    // -0.145, which is below -0.1, so the carousel snaps to -1 (dest ≈ -691.9). A
                    // -50 px drag gives -0.072 and snaps back to 0, and a -2000 px drag still
                    // moves one slot.
                    float cw = scrollOffset/(bw_w + bm);
                    if(cw - lastCw < -0.1f) cw = lastCw - 1;
                    else if(cw - lastCw < 0) cw = lastCw;
                    if(cw - lastCw > 0.1f) cw = lastCw + 1;
                    else if(cw - lastCw > 0) cw = lastCw ;

                    // Clamps to the existing worlds: 0 is the first world and -(count-1) the last.
                    if(cw > 0) cw = 0;
                    if(cw < -(LevelSelection.LevelCount.Length-1)) cw = -(LevelSelection.LevelCount.Length-1);
                    lastCw = cw;
                    scrollDest = cw * (bw_w + bm);
                }
            }
        }
    }

    public virtual void OnDestroy()
    {
        Debug.Log("MainMenu OnDestroy() .......");
    }


    public virtual void showTopRightBk()
    {
        buttonstyle.normal.background = (Texture2D) tex_rightTopBg;
        GUI.Box(rect_rightTopBg, string.Empty, buttonstyle);
    }

    /// <summary>
    /// The left bar also holds the lives counter and its buy button, so both appear wherever this
    /// bar is drawn.
    /// </summary>
    public virtual void showTopLeftBk()
    {
        buttonstyle.normal.background = (Texture2D) tex_leftTopBg;
        GUI.Box(rect_leftTopBg, string.Empty, buttonstyle);

        showIntents();
    }

    /// <summary>
    /// Time until the next life is the recovery period minus the seconds since the last recovery,
    /// modulo that period. For example, 500 s elapsed gives 500 % 360 = 140, so SurplusTime is 220
    /// and the label reads "3:40". When less than a second remains, one life is added, the cap is
    /// applied and the timestamp restarts.
    /// </summary>
    public virtual void intentsTimer()
    {
        if (intents_left < DefaultIntentsLeft)
        {
            DateTime dt = System.DateTime.Parse(intents_left_last_time);
            double seconds = (System.DateTime.Now - dt).TotalSeconds;

            SurplusTime = MainMenu.RecoveryOneIntentLeftTime - seconds % MainMenu.RecoveryOneIntentLeftTime ;//剩余回复时间,以秒为单位

			if(SurplusTime < 1)
			{
				intents_left ++;
				if(intents_left > DefaultIntentsLeft) intents_left = DefaultIntentsLeft;
				PlayerPrefs.SetInt("intents_left", intents_left);
                PlayerPrefs.Save();
			    Debug.Log("Add one intents..........");
				intents_left_last_time = System.DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
				PlayerPrefs.SetString("intentsLeftLastTime", intents_left_last_time);
            	PlayerPrefs.Save();
			}
            int minutes = (int)Mathf.Floor((float)SurplusTime/60);
			int seconds1 = (int)Mathf.Floor((float)(SurplusTime - minutes*60));
			// Seconds under ten get a leading zero: 65 s remaining shows as "1:05".
			string surplustime = string.Empty + minutes + (":") + (seconds1 < 10 ? "0" : null) + seconds1;

            default_anchor = TextAnchor.MiddleLeft;
            showLabel(Screen.width * 0.2f, Screen.width * 0.007f, Screen.width * 0.2f, Screen.width * 0.04f, 50, LocaleManager.getLiteral("INTENTS_ADD_WORDS","nivel",surplustime));
        }
    }  

    /// <summary>
    /// intentsTimer runs first so the count drawn below already includes a life regained this
    /// frame. While lives are not full, the icon and count shift left to make room for the
    /// countdown drawn at 20% of the screen width.
    /// </summary>
    public virtual void showIntents()
    {
		intentsTimer();

        float X = Screen.width * 0.13f;
        if(intents_left < DefaultIntentsLeft)
        {
            intents_rect = GetRealRect(90, 6, 51, 51);
            X = Screen.width * 0.02f;
        }
        else
        {
            intents_rect = GetRealRect(230, 6, 51, 51);
        }
        GUI.DrawTexture(intents_rect, tex_intent_yes,ScaleMode.StretchToFill);
        default_anchor = TextAnchor.MiddleLeft;
        showLabel(X, Screen.width * 0.007f, Screen.width * 0.2f, Screen.width * 0.04f, 50, LocaleManager.getLiteral("INTENTS_WORD","nivel",("" + intents_left)));

        //buy one intents button
        buttonstyle.normal.background = (Texture2D) tex_buyintentsleftbtn;
        if(GUI.Button(rect_button_buyintentsleft, string.Empty, buttonstyle))
        {
            Debug.Log(("buy intents intentsleft"));
            InAppPayments.requestPurchase(InAppPayments.buy_coins_8);
        }
    }

    /// <summary>
    /// Does nothing when coins are disabled. The shop button sets InAppPayments.is_enabled; while
    /// it is set, OnGUI draws only this coin bar and skips the menu.
    /// </summary>
    public virtual void showCoins()
    {
        if(!LevelSelection.usesCoins) return;

        showTopRightBk();

        GUI.DrawTexture(GetRealRect(845, 4, 64, 64), tex_gold, ScaleMode.StretchToFill);

        int coins = LevelSelection.coins_manager.GetPoints() ;
        default_anchor = TextAnchor.UpperLeft;
      
        showLabel(Screen.width * 0.73f, Screen.height * 0.019f, Screen.width * 0.2f, Screen.height * 0.2f, 50, formatNumber((string.Empty + coins)));
        
		butstyle.normal.background = (Texture2D) tex_shopButton;
        if(GUI.Button(rect_shopButton, string.Empty, butstyle))
        {
            AudioSource.PlayClipAtPoint(click_clip,transform.position);
			InAppPayments.is_enabled = true;
        }
    }

    /// <summary>
    /// Overlays take priority in a fixed order: open shop (coin bar only), a payment success
    /// (nothing), the ranking panel, then the coin-pack offer. Only when none is active is the
    /// current state drawn, followed by the coin bar, the alert and the preview overlay.
    /// </summary>
    public virtual void OnGUI ()
    {
        float elapsed = Time.realtimeSinceStartup - time_start;
        float alpha = 1;
        float alpha2 = 1;
        Vector3 p;

        if(InAppPayments.is_enabled)
        {
            showCoins();
            return;
        }
        else if(InAppPayments.PayResultSuccess) 
        {
            return;
        }
        else if (isShowPlayerRank)
        {
            showRank();
            return;
        }
        else if(isShowSHLiBao)
        {
            showSHLiBao(LocaleManager.getLiteral("NEED_MORE_COINS1"));
            return;
        }

        // Controls drawn while an alert is visible do not respond; the GUI is re-enabled just
        // before showAlerta.
        if(alerta_visible) GUI.enabled = false;

        Debug.Log(("MainMenu  state:" + state));
        // First splash: the Java side's init call is made on every frame spent in this state. A
        // tap or two seconds moves to state 1 and starts the music. AudioSource.Play takes a delay
        // in samples at an assumed 44.1 kHz, so 65000 is about 1.5 s.
        if (state == 0) {
			AndroidManager.GetInstance().CallJavaFunc("init","init");
			if(GlobalData.isLite)
            {
				GUI.color = new Color(0,0,0,1);    		
				GUI.color = Color.white;
				buttonstyle.normal.background = (Texture2D) tex_renmetra;
				GUI.Button(rect_full, string.Empty, buttonstyle);
			
				GUI.color = new Color(1,1,1,1);  
				GUI.color = Color.white;
				buttonstyle.normal.background = (Texture2D) tex_sentill;
				
				if(GUI.Button(rect_full, string.Empty, buttonstyle)||elapsed > 2f)
				{
					time_start = Time.realtimeSinceStartup;
					state = 1; 
					last_state = 0;
					audio.Play(65000);
				}
			}
            else{
				GUI.color = new Color(0,0,0,1);     		
				buttonstyle.normal.background = (Texture2D) tex_renmetra;
				GUI.Button(rect_full, string.Empty, buttonstyle);
				 
				GUI.color = new Color(1,1,1,1);  
				buttonstyle.normal.background = (Texture2D) tex_welcome;
				if(GUI.Button(rect_welcome, string.Empty, buttonstyle)||elapsed > 2f)
				{
					time_start = Time.realtimeSinceStartup;
					state = 1; last_state = 0;
					audio.Play(65000);
				}
			}
        }
        else if (state == 1) {     
			drawMainMenu();
			showCoins();
			DailyRewards dailyRewards = null;

			// The main menu is drawn under a splash that fades out: alpha stays 1 until 2.5 s,
			// then (3 - elapsed) * 2, giving 0.5 at 2.75 s and 0 at 3 s. At 3 s, or on a tap, the
			// state becomes 2 and the daily rewards component is initialised.
			if(elapsed > 2.5f) alpha = (3-elapsed)*2; else alpha = 1f;

			GUI.color = new Color(0,0,0,alpha);
            buttonstyle.normal.background = (Texture2D) tex_renmetra;
            if(GUI.Button(rect_full, string.Empty, buttonstyle))
            {
                time_start = Time.realtimeSinceStartup;
				last_state=1; state = 2;
				dailyRewards = (DailyRewards) GameObject.Find("DailyRewards").GetComponent("DailyRewards");
				dailyRewards.init();
            }

			if(PlayerPrefs.GetInt("firstStart") != 1) PlayerPrefs.SetInt("firstStart", 1);

			GUI.color = new Color(1,1,1,alpha);
			buttonstyle.normal.background = (Texture2D) tex_welcome;
			if(GUI.Button(rect_welcome, string.Empty, buttonstyle)||elapsed > 3)
			{
				time_start = Time.realtimeSinceStartup;
				last_state = 1; state = 2;
				dailyRewards = (DailyRewards) GameObject.Find("DailyRewards").GetComponent("DailyRewards");
				dailyRewards.init();
			}
		}
        else if(state == 2) {     
            alpha = 1;
            // Coming back from the carousel, it slides right and fades out during the first 0.5 s,
            // and the menu fades in between 0.5 s and 1 s. At 0.25 s the carousel alpha is 0.5 and
            // the menu alpha is negative, so the menu is invisible; at 0.75 s the menu alpha is
            // 0.5.
            if (last_state == 3)
            {
               
                if(elapsed < 0.5f) {
                    alpha2 = 1-elapsed*2;

                    p = new Vector3(Mathf.SmoothStep(0,Screen.width,elapsed*2),0,0);
                    GUI.matrix = Matrix4x4.TRS(p, Quaternion.identity, Vector3.one );
                    drawWorldSelection(alpha2);
                }
                if(elapsed < 1) alpha = (elapsed-0.5f)*2; else alpha = 1;
            }
            GUI.color = new Color(1,1,1,alpha);

            GUI.matrix = Matrix4x4.identity;
            // The gift panel replaces the menu entirely until it is claimed or hidden.
            if(IsShowDayGift)
            {
                showDayGift(elapsed);
                return;
            }

            drawMainMenu();
        }
        else if(state == 3) {     
            // During the first half second the screen being left slides out: the menu moves left,
            // the level grid moves right. The carousel fades in from 0.5 s, except when last_state
            // is 3 (re-entry without transition), where it appears at full alpha.
            if(elapsed < 0.5f) {
                alpha2 = 1-elapsed*2;
                if (last_state == 2)
                {
                    p = new Vector3(Mathf.SmoothStep(0,-Screen.width,elapsed*2),0,0);
                    GUI.matrix = Matrix4x4.TRS(p, Quaternion.identity, Vector3.one );
                    drawMainMenu();
                }
                else if (last_state == 4)
                {
                    p = new Vector3(Mathf.SmoothStep(0,Screen.width,elapsed*2),0,0);
                    GUI.matrix = Matrix4x4.TRS(p, Quaternion.identity, Vector3.one );
                    drawLevelSelection();
                }
            }
            if(elapsed < 1 && last_state!=3) alpha = (elapsed-0.5f)*2; else alpha = 1;
            GUI.color = new Color(1,1,1,alpha);
            GUI.matrix = Matrix4x4.identity;
            drawWorldSelection(alpha);
        } else if(state == 4) { 
            // From the carousel, the carousel slides left and fades out, and the coin bar and
            // lives panel appear only once the grid is fully shown at 1 s. From any other state
            // the grid fades in at twice elapsed and the bars appear after 1.5 s.
            if (last_state == 3)
            {
                if(elapsed < 0.5f) {
                    alpha2 = 1-elapsed*2;
                    
                    p = new Vector3(Mathf.SmoothStep(0,-Screen.width,elapsed*2),0,0);
                    GUI.matrix = Matrix4x4.TRS(p, Quaternion.identity, Vector3.one );
                    GUI.color = new Color(1,1,1,alpha2);
                    drawWorldSelection(alpha2);
                }
                
                if(elapsed < 1) alpha = (elapsed-0.5f)*2; else {
                    alpha = 1;
                    showCoins();
                    showTopLeftBk();
                }
            }
            else 
                if(elapsed < 1.5f)
                {
                    alpha = elapsed*2;
                }
                else
                { 

                    alpha = 1;
                    showCoins();
                    showTopLeftBk();
                }

            GUI.color = new Color(1,1,1,alpha);
            GUI.matrix = Matrix4x4.identity;

            drawLevelSelection();
        } else if(state == 5) {
			// Preview screen: in the lite build a tap opens the store, otherwise it returns to the
			// main menu without a slide.
			buttonstyle.normal.background = (Texture2D) tex_preview;
			if(GUI.Button(rect_preview, string.Empty, buttonstyle))
			{
				state = 2;
				AudioSource.PlayClipAtPoint(click_clip,transform.position);
				if(GlobalData.isLite)
					LevelSelection.goToAppStore();
				else
				{
					state = 2; last_state = 2;
					time_start = Time.realtimeSinceStartup;
				}
			}
			
			GUI.color = new Color(1,1,1,alpha);
			buttonstyle.normal.background = (Texture2D) tex_backbutton;
			if(GUI.Button(rect_button_back, string.Empty, buttonstyle))
			{
				AudioSource.PlayClipAtPoint(click_clip,transform.position);
				state = 2;
				last_state = 2;
				time_start = Time.realtimeSinceStartup;
			}
        } else if(state == 6) {
			buttonstyle.normal.background = (Texture2D) tex_preview;
			if(GUI.Button(rect_preview, string.Empty, buttonstyle))
			{
				state = 2;
				AudioSource.PlayClipAtPoint(click_clip,transform.position);
				if(GlobalData.isLite)
					LevelSelection.goToAppStore();
				else
				{
					state = 2; last_state = 2;
					time_start = Time.realtimeSinceStartup;
				}
			}
			
			// Same as state 5, with a message about the version drawn over the preview image.
			showLabel(rect_preview.xMin+rect_preview.width*0.1f,rect_preview.yMin+rect_preview.height*0.1f, rect_preview.width*0.8f, rect_preview.height*0.25f, 24, LocaleManager.getLiteral("VERSION_NOT_GENUINE"));
			GUI.color = new Color(1,1,1,alpha);
			buttonstyle.normal.background = (Texture2D) tex_backbutton;
			if(GUI.Button(rect_button_back, string.Empty, buttonstyle))
			{
				AudioSource.PlayClipAtPoint(click_clip,transform.position);
				state = 2;
				last_state = 2;
				time_start = Time.realtimeSinceStartup;
			}
        } else if (state == 7) {
            drawCoinsPurchase();
        } else if (state == 8) {
            drawProposeUnlock();
        } else if (state == 9) {
            drawCredits();
        } else if (state == 10) {
            // State 10 exists only to trigger startCredits, which switches straight to state 9.
            startCredits();
        } else if (state == 11) {
			showHelp();
		} else if (state == 12) {
			showAbout();
		}

		// State 4 draws the coin bar itself once its fade ends, so it is excluded here.
		if (state >= 2 && state != 4)
			showCoins();

        GUI.enabled = true;
        showAlerta();

        // Preview overlay drawn above everything else, alert included; tapping it hides it.
        if(show_preview_full)
        {
            buttonstyle.normal.background = (Texture2D) tex_preview;
            if(GUI.Button(rect_preview, string.Empty, buttonstyle))
            {
                show_preview_full = false;
            }
            showLabel(rect_preview.xMin+rect_preview.width*0.1f,rect_preview.yMin+rect_preview.height*0.1f, rect_preview.width*0.8f, rect_preview.height*0.2f, 24,LocaleManager.getLiteral("PREVIEW_FULL"));
        }
    }

    private float credits_time;
    /// <summary>
    /// Shows the title in the upper half and the matching entry in the lower half for index
    /// current. The alpha comes from anim_alpha, which the iTween callbacks update. The back button
    /// returns to the main menu.
    /// </summary>
    public virtual void drawCredits()
    {
        GUI.Button(rect_logo, string.Empty, logostyle);
        
        GUI.color = new Color(1f,1f,1f,1f);
        buttonstyle.normal.background = (Texture2D) tex_backbutton;
        if(GUI.Button(rect_button_back, string.Empty, buttonstyle))
        {
            AudioSource.PlayClipAtPoint(click_clip,transform.position);
            state = 2;
            last_state = 9;
            time_start = Time.realtimeSinceStartup;
        }

        Color c1 = GUI.color;
        c1.a = anim_alpha;
        GUI.color = c1;
        default_color = new Color(1,0.48f,0.03f);
        default_anchor = TextAnchor.LowerCenter;
        showLabel(0, 0, Screen.width, Screen.height/2, 42, LocaleManager.getLiteral(titles[current]));
        default_color = Color.white;
        default_anchor = TextAnchor.UpperCenter;
        showLabel(0, Screen.height/2, Screen.width, Screen.height/2, 42, LocaleManager.getLiteral(credits[current]));

        
    }
    
    /// <summary>
    /// titles and credits are parallel arrays of 12 indexed by current. Every entry is passed
    /// through getLiteral before display.
    /// </summary>
    private string[] titles = new string[12]{string.Empty, "GAME_DESIGN", "PROGRAMMING", "2D_ART", "3D_art", "SOUND_EFFECTS", "MUSIC", "QA_TESTERS", "MARKETING", "COMMUNITY_SUPPORT",
		string.Empty, string.Empty};
    private string[] credits = new string[12]{ "RENMETRA_PRODUCTION", "Alan Brook & Ben Carter", "Ben Carter, Carl Dunn, Dan Ellis & Ed Fox", "Frank Gale", "Gus Hill",
		"Hank Irwin", "Hank Irwin","Ian Jones, Jack King & Kate Lane", "Lou Moss","Kate Lane & Mia Nash","POWERED_UNITY", ("2012 Example Studio")};
    private float anim_pos;
    private float anim_alpha;
    private int current;
    private int next;
    
    /// <summary>
    /// iTween update callback, receiving the tweened value from 1 down to 0. It copies next into
    /// current, so the shown pair changes once the new tween starts updating.
    /// </summary>
    public virtual void startAnimUpdate(float size)
    {
        current = next;
        anim_pos = size;
    }

    public virtual void start2AnimAlpha()
    {
        anim_alpha = 0;
    }
    
    public virtual void startAnimAlpha(float size)
    {
        anim_alpha = size;
    }
    
    /// <summary>
    /// Completion callback that keeps the credits cycling: it advances next, wrapping to 0 after
    /// the last pair, then schedules a 2 s tween after a 3 s delay whose completion calls this
    /// method again, plus a 1 s alpha fade-in. iTween calls these methods by name on this
    /// GameObject, so renaming them breaks the loop.
    /// </summary>
    public virtual void startAnimComplete()
    {
        next = current+1;
        if(next >= credits.Length) next = 0;
        Hashtable ht = new Hash();
        ht.Add("from",1.0f);
        ht.Add("to",0.0f);
        ht.Add("onupdate","startAnimUpdate");
        ht.Add("oncomplete","startAnimComplete");
        ht.Add("onstart","start2AnimAlpha");
        ht.Add("time",2);
        ht.Add("delay",3);
        ht.Add("easetype","easeOutElastic");
        iTween.ValueTo(gameObject, ht);
        
        Hashtable ht2 = new Hash();
        ht2.Add("from",0.0f);
        ht2.Add("to",1.0f);
        ht2.Add("onupdate","startAnimAlpha");
        ht2.Add("onstart","start2AnimAlpha");
        ht2.Add("time",1);
        ht2.Add("delay",3);
        ht2.Add("easetype","easeOutQuad");
        iTween.ValueTo(gameObject, ht2);
    }
    
    /// <summary>
    /// Switches to state 9 at once, so OnGUI calls this only on the single frame spent in state 10.
    /// It then starts the first text tween and the alpha fade without delay.
    /// </summary>
    public virtual void startCredits()
    {
        state = 9;
        last_state = 1;
        credits_time = Time.time;
        current = 0;
        next = 0;
        anim_pos = 1;
        Hashtable ht = new Hash();
        ht.Add("from",1.0f);
        ht.Add("to",0.0f);
        ht.Add("onupdate","startAnimUpdate");
        ht.Add("onstart","start2AnimAlpha");
        ht.Add("oncomplete","startAnimComplete");
        ht.Add("time",2);
        ht.Add("delay",0);
        ht.Add("easetype","easeOutElastic");
        iTween.ValueTo(gameObject, ht);
        
        anim_alpha = 0;
        Hashtable ht2 = new Hash();
        ht2.Add("from",0.0f);
        ht2.Add("to",1.0f);
        ht2.Add("onstart","start2AnimAlpha");
        ht2.Add("onupdate","startAnimAlpha");
        ht2.Add("time",1);
        ht2.Add("delay",0.5f);
        ht2.Add("easetype","easeOutQuad");
        iTween.ValueTo(gameObject, ht2);
    }

	//用于网游排行榜的逻辑
    public static void showPaySuccessUI()
    {
        Debug.Log(("show pay success window"));
    }

    /// <summary>
    /// Posts the hash code of the device identifier, the player name and the total stars earned
    /// over all worlds to GlobalData.RankURL, with a wait view shown during the request. On success
    /// the rank panel opens and the name is stored as "MYNAME"; on error a toast appears. The
    /// response text is handed to the JSON parser in both cases.
    /// </summary>
    public static IEnumerator getRankInfo ()
    {
        InAppPayments.ShowWaitView();

		string url = GlobalData.RankURL;
        Debug.Log(("get getRankInfo  url:" + url));
        WWWForm form = new WWWForm();
        form.AddField("imie",SystemInfo.deviceUniqueIdentifier.GetHashCode());
        form.AddField("name",MyPlayerName);
        form.AddField("score",countTotalEarnedStars());
        WWW www = new WWW(url, form);
        yield return www;
        
        
        if(www.error != null)
        {
            Debug.Log((www.error));
            AndroidManager.GetInstance().ShowToast(LocaleManager.getLiteral("GETRANKDATA_FAIL"));
        }
        else
        {
            Debug.Log((www.text));
            isShowPlayerRank = true;
            PlayerPrefs.SetString("MYNAME",MyPlayerName);
        }
        InAppPayments.UnShowWaitView();

        Debug.Log(("get getRankInfo  url:" + www.text));
        AndroidManager.GetInstance().ParseJson(www.text);
        
    }

    /// <summary>
    /// Draws the panel only when the parsed result code is "0". The "toplist" rows show name and
    /// score and the "rangelist" rows show rank, name and score. Field 0 equal to "1" marks the
    /// player's own row, drawn in yellow. Rows are 10.2% of screen height apart, so row 0 is at 35%
    /// and row 3 at 65.6%.
    /// </summary>
    public virtual void showRank()
    {
        GUI.DrawTexture(rect_pRank_bg, tex_pRank_bg);
        buttonstyle.normal.background = (Texture2D) tex_backbutton;
        if(GUI.Button(GetRealRect(10, 640, 173, 95), string.Empty, buttonstyle))
        {
            isShowPlayerRank = false;
        }

        if(AndroidManager.GetInstance().getRankInfoResultCode() == "0")
        {
            string myrank = string.Empty;
            string myname = string.Empty;
            string myscore = string.Empty;
            string ismy = "0";
            string ListName = "toplist";
            int count = AndroidManager.GetInstance().getPlayersCount(ListName);
            for(int i = 0;i < count;i++)
            {
                ismy = AndroidManager.GetInstance().getPlayerInfo(ListName, i, 0);
                myname = AndroidManager.GetInstance().getPlayerInfo(ListName, i, 2);
                myscore = AndroidManager.GetInstance().getPlayerInfo(ListName, i, 3);
                // default_color is set again before every label because showLabel resets it to
                // white.
                default_color = ismy == "1" ? Color.yellow : Color.white;
                showLabel((Screen.width * 0.22f),(Screen.height * (0.35f + i * 0.102f)),(Screen.width*0.13f),(Screen.height*0.05f),40,myname);
                default_color = ismy == "1" ? Color.yellow : Color.white;
                showLabel((Screen.width * 0.32f),(Screen.height * (0.352f + i * 0.102f)),(Screen.width*0.1f),(Screen.height*0.05f),40,myscore);
            }

            string ListName1 = "rangelist";
            int count1 = AndroidManager.GetInstance().getPlayersCount(ListName1);
            for(int j = 0;j<count1;j++)
            {
                ismy = AndroidManager.GetInstance().getPlayerInfo(ListName1, j, 0);
                myrank = AndroidManager.GetInstance().getPlayerInfo(ListName1, j, 1);
                myname = AndroidManager.GetInstance().getPlayerInfo(ListName1, j, 2);
                myscore = AndroidManager.GetInstance().getPlayerInfo(ListName1, j, 3);
                default_color = ismy == "1" ? Color.yellow : Color.white;
                showLabel((Screen.width * 0.5f),(Screen.height * (0.35f + j * 0.102f)),(Screen.width*0.1f),(Screen.height*0.05f),40,myrank);
                default_color = ismy == "1" ? Color.yellow : Color.white;
                showLabel((Screen.width * 0.62f),(Screen.height * (0.35f + j * 0.102f)),(Screen.width*0.13f),(Screen.height*0.05f),40,myname);
                default_color = ismy == "1" ? Color.yellow : Color.white;
                showLabel((Screen.width * 0.72f),(Screen.height * (0.352f + j * 0.102f)),(Screen.width*0.1f),(Screen.height*0.05f),40,myscore);
                
            }
        }
    }

    /// <summary>
    /// Also drawn under the fading splash in state 1 and during transitions. There, about, help and
    /// play only move the menu to state 2, and the mute button reacts only in state 2.
    /// </summary>
    public virtual void drawMainMenu()
    {
        buttonstyle.normal.background = (Texture2D) ((audio_active ==0) ? tex_mute : tex_unmute);
        if(GUI.Button(rect_button_mute, string.Empty, buttonstyle) && state == 2)
        {
            AudioSource.PlayClipAtPoint(click_clip,transform.position);
            if (audio_active == 0)
                audio_active = 1;
            else 
                audio_active = 0;
            
            PlayerPrefs.SetInt("GameAudio", audio_active);
            PlayerPrefs.Save();
            if (audio_active == 0) {
                AudioListener.volume = 0;
                AudioListener.pause = true;
            } else {
                AudioListener.volume = 1;
                AudioListener.pause = false;
            }
        }

        buttonstyle.normal.background = (Texture2D) tex_rankBtn;
        if(GUI.Button(rect_button_rank, string.Empty, buttonstyle))
        {
            Debug.Log(("rank ...."));
            
            // The ranking needs a stored name. Without one the player is asked for it, and Update
            // starts the request once the name comes back.
            MyPlayerName = PlayerPrefs.GetString("MYNAME", string.Empty);
            if(MyPlayerName == string.Empty)
            {
                Debug.Log(("please submit your name...."));
                InAppPayments.SubmitPlayerNameFunc();
            }
            else
            {
                StartCoroutine_Auto(getRankInfo());
            }
            
        }
		buttonstyle.normal.background = (Texture2D) tex_aboutBtn;
		if(GUI.Button(rect_button_about, string.Empty, buttonstyle))
		{
            if(state == 2) {
			MonoBehaviour.print("Draw Info!");
			state = 12;
			AudioSource.PlayClipAtPoint(click_clip,transform.position);
            } else {
			last_state = 1;
			state = 2;
			time_start = Time.realtimeSinceStartup;
            }
		}
		// With an empty rectangle and text this draws nothing. Its lasting effects are showLabel's
		// reset of default_anchor and default_color, and creating textstyle if no label was drawn
		// yet.
		showLabel(0,0,0,0, 30, string.Empty);
		buttonstyle.normal.background = (Texture2D) tex_helpBtn;
		if(GUI.Button(rect_button_help, string.Empty, buttonstyle))
		{
            if(state == 2) {
			AudioSource.PlayClipAtPoint(click_clip,transform.position);
			state = 11;
            } else {
			last_state = 1;
			state = 2;
			time_start = Time.realtimeSinceStartup;
            }
		}
		showLabel(0,0,0,0, 30, string.Empty);

		// Both the play button and the logo open the world carousel.
		if(GUI.Button(rect_button_play, string.Empty, playbuttonstyle) || GUI.Button(rect_logo, string.Empty, logostyle))
      	{
				if(state == 2) {
		                AudioSource.PlayClipAtPoint(click_clip,transform.position);
		                state = 3;
		                last_state = 2;
				} else {
					last_state = 1;
					state = 2;
				}
				time_start = Time.realtimeSinceStartup;
        }

        buttonstyle.normal.background = (Texture2D) tex_exchangecode;
        if(GUI.Button(rect_exchangecode, string.Empty, buttonstyle))
        {
            Debug.Log(("exchange code......."));
            InAppPayments.UseExchangeCodeFunc();
        }

        buttonstyle.normal.background = (Texture2D) tex_wxsharebtn;
        if(GUI.Button(rect_wxsharebtn, string.Empty, buttonstyle))
        {
            Debug.Log(("share....."));
            InAppPayments.GoWXShareFunc();
        }
        
        // Handles the leave-game prompt once it closes: yes quits the application, no clears the
        // request and shows the gift panel again if today's gift is still unclaimed.
        if(waiting_result && !alerta_visible)
        {
            if(alerta_result == true) 
                Application.Quit();
            else
            {
                waiting_result = false;
                if(state == 2)
                {
                    string key = ("time_" + System.DateTime.Now.Month) + "_" + System.DateTime.Now.Day;
                    int value = PlayerPrefs.GetInt(key, 0);
                    if(value == 0 && HadGetGiftTimes < 7) IsShowDayGift = true;
                }
              
            }
        }
    }

    /// <summary>
    /// Lays out one button per world. The width is 0.9 of a slot and the height keeps the aspect
    /// ratio of world 0's thumbnail.
    /// </summary>
    public virtual void drawWorldSelection(float alpha)
    {
        float x1 = 0;
        int i;
        Rect rect1;
        
        bw = 0.9f * bw_w;
        bh = 0.9f * bw * tex_worlds[0].height/tex_worlds[0].width;
        
        if(state == 3)
        {
            // Eases scrollOffset toward scrollDest by deltaTime * 5 of the remaining gap per
            // frame. At 30 fps that is one sixth of the gap, so a 600 px gap closes 100 px on the
            // first frame. The easing stops within 1 px and pauses while a finger is down.
            if(!scrolling && Mathf.Abs(scrollDest - scrollOffset) > 1)
            {
                scrollOffset += Time.deltaTime * 50 * (scrollDest - scrollOffset)/10;
            }
            // Offset that centres the current world: the scroll position plus half the screen
            // width minus half a button. Outside state 3 the row starts at x = 0 under the
            // transition matrix.
            x1 = scrollOffset + scrollCurrent + (Screen.width)/2 -  bw / 2;
        }

        for (i = 0; i < LevelSelection.LevelCount.Length; ++i) {
            if (LevelSelection.LevelCount[i] == 0)
                GUI.color = new Color(0.7f,0.7f,0.7f,alpha*0.6f);
            else
				GUI.color = new Color(1,1,1,alpha);
            // Finds the nearest earlier world that has levels, skipping worlds with none, and
            // reads the record of its last level; nonzero means that world was finished. For world
            // 3 with world 2 empty, world 1's last level is checked.
            int previous_complete = 1;
            if (i > 0)
            {
                int previous_world = i-1;
                while(LevelSelection.LevelCount[previous_world] == 0) { previous_world--; }
                previous_complete = PlayerPrefs.GetInt("LevelComplete_"+previous_world+"_"+LevelSelection.LevelCount[previous_world],0);
            }
            rect1 = new Rect(i * (bm + bw) + x1, (Screen.height - bh)/2 - bh*0.05f, bw, bh);

            buttonstyle.normal.background = (Texture2D) tex_worlds[i];
            // A click counts only when no drag is in progress and the carousel has settled within
            // 1 px, so releasing a drag over a world does not open it.
            if(GUI.Button(rect1, string.Empty, buttonstyle) && scrollCurrent == 0 && Mathf.Abs(scrollDest - scrollOffset) < 1)
            {
                if(LevelSelection.LevelCount[i] > 0)
                {
                    // A world whose bundle file is missing or not marked loaded opens a download
                    // prompt; mERA_State 1 to 3 tells showAlertaWindow which download scene to
                    // open.
                    if((i == 1 || i == 2) && !(File.Exists(mainpath0) && PlayerPrefs.GetInt("LoadComplete0") == 1))
                    {
                        if(!File.Exists(mainpath0))
                            Debug.Log("XXXXXXXXXXXXXXXXXXXXXXXX  Path:" + mainpath0);
                        if(PlayerPrefs.GetInt("LoadComplete0") != 1)
                            Debug.Log("XXXXXXXXXXXXXXXXXXXXXXXX  LoadComplete0:" + PlayerPrefs.GetInt("LoadComplete0"));

                        createAlerta(LocaleManager.getLiteral("DOUWN_NEED"));
                        alerta_buttons=true;
                        mERA_buttons=true;
                        mERA_State = 1;
                        return;
                    }
                    else if((i == 3 || i == 4) && !(File.Exists(mainpath1) && PlayerPrefs.GetInt("LoadComplete1") == 1))
                    {
						createAlerta(LocaleManager.getLiteral("DOUWN_NEED"));
						alerta_buttons=true;
						mERA_buttons=true;
						mERA_State = 2;
						return;
                    }
                    else if((i == 5 || i == 6) && !(File.Exists(mainpath2) && PlayerPrefs.GetInt("LoadComplete2") == 1))
                    {
						createAlerta(LocaleManager.getLiteral("DOUWN_NEED"));
						alerta_buttons=true;
						mERA_buttons=true;
						mERA_State = 3;
						return;
                    }

                    // World 0 needs no bundle; other worlds pass if the matching load flag allows
                    // their range. They then open if the previous world is finished or was bought
                    // with coins; otherwise an error sound plays and a 5000-coin purchase is
                    // offered.
                    if(i == 0 ||(PlayerPrefs.GetInt("LoadComplete0") == 1&& i < 3) ||(PlayerPrefs.GetInt("LoadComplete1") == 1&& i < 5) || (PlayerPrefs.GetInt("LoadComplete2") == 1&& i < 7))
                    {
                        if(previous_complete > 0)
                        {
                            Debug.Log("XXXXXXXXX World " + i +" complete is :"+ previous_complete);
                            AudioSource.PlayClipAtPoint(click_clip,transform.position);
                            currentWorld = i;
                            state = 4;
                            last_state = 3;
                            time_start = Time.realtimeSinceStartup;
                            world_selected_to_purchase = i;
                        }
                        else
                        {

                            AudioSource.PlayClipAtPoint(error_clip,transform.position);
                            if(PlayerPrefs.GetInt("GoldPayERA"+ i +"Open") != 1)
                            {
                                createAlerta(LocaleManager.getLiteral("ERA_BUY"));
                                alerta_buttons=true;
                                mERA_buttons_Buy = true;
                                mERA_State = i;
                            }
                            else
                            {
                                Debug.Log("XXXXXXXXX World " + i +" complete is :"+ previous_complete);
                                AudioSource.PlayClipAtPoint(click_clip,transform.position);
                                currentWorld = i;
                                state = 4;
                                last_state = 3;
                                time_start = Time.realtimeSinceStartup;
                                world_selected_to_purchase = i;
                            }
                        }
                    }
                }
                else
                {
                    AudioSource.PlayClipAtPoint(error_clip,transform.position);
                    createAlerta(LocaleManager.getLiteral("NEW_LEVELS"));
                }
                

            }
            

            if(state == 3) {
				default_anchor = TextAnchor.LowerCenter;
				showLabel(rect1.x + rect1.width * 0.05f,rect1.y, rect1.width * 0.8f, rect1.height*1.15f, 60,LocaleManager.getLiteral(("NAME_WORLD_"+(i+1))));
			}

			// Worlds with new levels get a square badge, 30% of the thumbnail width, at its
			// top-left corner.
			if(LevelSelection.LevelsNew[i] > 0 )
			{
				rect_levels.x = rect1.x;
				rect_levels.y = rect1.y;
				rect_levels.width = rect1.width*0.3f;
				rect_levels.height = rect_levels.width;
				GUI.DrawTexture(rect_levels, tex_new_levels);
			}

			if(i>0)
			{
				// A padlock is drawn when the previous world is unfinished and not bought, and a
				// "no resource" image covers worlds whose bundle is not marked loaded.
				rect1 = new Rect(rect1.x-rect1.width*0.13f,rect1.y*0.86f, tex_candau.width*bh*2 / tex_candau.height, bh* 1.08f);
				Rect rect2 = new Rect(rect1.x+rect1.width*0.4f,rect1.y*2f, 0.5f*tex_candau.width*bh / tex_candau.height, 0.5f*bh );
				if(previous_complete == 0 && PlayerPrefs.GetInt("GoldPayERA"+ i +"Open") != 1)
					GUI.DrawTexture(rect2, tex_candau);
				if(PlayerPrefs.GetInt("LoadComplete0") != 1)
				{
					if(i == 1 || i ==2) 
						GUI.DrawTexture(rect1, tex_noresource);
				}
				if(PlayerPrefs.GetInt("LoadComplete1") != 1)
				{
					if(i == 3 || i ==4) 
						GUI.DrawTexture(rect1, tex_noresource);
				}
				if(PlayerPrefs.GetInt("LoadComplete2") != 1)
				{
					if(i == 5 || i ==6) 
						GUI.DrawTexture(rect1, tex_noresource);
				}
			}
        }
        if(state == 3) GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one );

        GUI.color = new Color(1,1,1,alpha);
        buttonstyle.normal.background = (Texture2D) tex_backbutton;
        float back_size = Screen.width * 0.09f;
        float back_margin = Screen.height*0.03f;
        // The back button scales with screen width: at 1280x720 it is 172.8 x 115.2 px at x =
        // 21.6, y ≈ 606.2.
        Rect rect_back = new Rect(back_margin,Screen.height-back_margin-back_size*0.8f,back_size*1.5f, back_size);
        if(GUI.Button(rect_back, string.Empty, buttonstyle))
        {
            AudioSource.PlayClipAtPoint(click_clip,transform.position);
            state = 2;
            last_state = 3;
            time_start = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// Returns true for every world; drawLevelSelection stores the result in world_unlocked, which
    /// loadNextLevel reads.
    /// </summary>
    public virtual bool isWorldUnlocked(int num)
    {
        return true ;
    }

    public virtual void unLockLevel(int level) {
        int value = PlayerPrefs.GetInt("LevelComplete_0_0");
        Debug.Log(("value:"+value));
        PlayerPrefs.SetInt("LevelComplete_"+currentWorld+"_"+(level-1),1);
    }

    /// <summary>
    /// Draws up to six levels per row. Level index i goes to design column i % 6 and row i / 6, so
    /// index 7 sits at (323, 270). stars_acum adds record - 1 for every played level before the
    /// current one; records 3, 2, 0 give 2 + 1 = 3 stars after three levels. A level needs
    /// stars_acum to reach its LevelStarsNeeded entry.
    /// </summary>
    public virtual void drawLevelSelection()
    {
        world_unlocked = isWorldUnlocked(currentWorld);
        int i;

        levelbuttonstyle.padding.top = (int) (bh * 0.3f);
        levelbuttonstyle.padding.right = (int) (bw * 0.2f);

        bw = Screen.width * 0.15f;
        bh = bw * tex_level_complete.height/tex_level_complete.width;
        bm = Screen.width * 0.005f;
        bm2 = (Screen.width - 6 * bw - 5 * bm)/2;

        bm3 = (Screen.height - 4*bh - 3 * bm)*0.8f;

        
        int earned_stars = 0;
        bool previous_unlocked = true;
        int stars_acum = 0;
		
        string lvl_text = null;
        for (i = 0; i < LevelSelection.LevelCount[currentWorld]; ++i) {
            // Once a level load has begun, the grid is no longer drawn.
            if(is_changingScene)
            {
                break;
            }
            rect_level = GetRealRect((i % 6) * 160 + 163, (i / 6) * 108 + 162, 154, 100);
            if (i < LevelSelection.LevelsUnlocked[currentWorld]) {
                earned_stars = PlayerPrefs.GetInt("LevelComplete_"+currentWorld+"_"+(i+1), 0);
                // Unplayed level after another unplayed one: shown locked, grey if the stars are
                // also short, and a click offers to buy opening the whole world.
                if (earned_stars == 0 && (!previous_unlocked))
                {
					levelbuttonstyle.normal.background = (Texture2D) tex_level_blocked;
					if(stars_acum < LevelSelection.LevelStarsNeeded[currentWorld][i])
						levelbuttonstyle.normal.background = (Texture2D) tex_level_blocked_grey;
                    if( GUI.Button(rect_level, string.Empty, levelbuttonstyle) && !alerta_visible)
                    {
                        createAlerta(LocaleManager.getLiteral("OPENALL_HINTWORDS"));
                        alerta_buttons=true;
                        mERA_buttons_openAll=true;
                    }
                    if(LevelSelection.LevelStarsNeeded[currentWorld][i] > 0)
                    {
                        rect_star = new Rect(rect_level.xMin+bw*0.58f, rect_level.yMax-bw*0.22f, bw*0.13f, bw*0.13f);
                        levelbuttonstyle.normal.background = (Texture2D) tex_star;
						GUI.Button(rect_star, string.Empty, levelbuttonstyle);
						if(state == 4) {
							default_anchor = TextAnchor.MiddleLeft;
							showLabel(rect_level.xMin + bw*0.13f, rect_level.yMax-bw*0.22f, rect_level.width, bw*0.15f,25, LocaleManager.getLiteral("STARS_NEEDED_2", "stars", string.Empty + LevelSelection.LevelStarsNeeded[currentWorld][i]));
						}
                    }
                }
                else
                {
					levelbuttonstyle.normal.background = (Texture2D) tex_level_complete;
                    lvl_text = string.Empty + (i+1);
					// Playable position but too few stars: a click records currentLevel and offers
					// the 5000-coin single-level unlock handled in showAlertaWindow.
					if(earned_stars == 0 && stars_acum < LevelSelection.LevelStarsNeeded[currentWorld][i]) 
					{
						levelbuttonstyle.normal.background = (Texture2D) tex_level_blocked_grey;
						if( GUI.Button(rect_level, string.Empty, levelbuttonstyle))
						{
							AudioSource.PlayClipAtPoint(error_clip,transform.position);
							currentLevel = i+1;
							createAlerta(LocaleManager.getLiteral("NOT_ENOUGH_STARS"));
							alerta_buttons=true;
							alerta_buttons_Buy = true;
						}
                        rect_star = new Rect(rect_level.xMin+bw*0.1f, rect_level.yMax-bw*0.15f, bw*0.15f, bw*0.15f);
                        levelbuttonstyle.normal.background = (Texture2D) tex_star;
						GUI.Button(rect_star, string.Empty, levelbuttonstyle);
						if(state == 4) {
							default_anchor = TextAnchor.MiddleLeft;
							showLabel(rect_level.xMin + bw*0.25f, rect_level.yMax-bw*0.15f, rect_level.width, bw*0.15f,14, LocaleManager.getLiteral("STARS_NEEDED", "stars", string.Empty + LevelSelection.LevelStarsNeeded[currentWorld][i]));
						}
					}
					else
					{
						// Starting a level only records the choice; the code below, driven by
						// next_level, fades out and loads the scene.
						if( GUI.Button(rect_level, string.Empty, levelbuttonstyle) && !alerta_visible)
						{
							AudioSource.PlayClipAtPoint(click_clip,transform.position);
                            currentLevel = i+1;
                            last_state = 4;
                            next_level = i+1;
                            next_level_time = Time.realtimeSinceStartup;
						}
						if(state == 4) showLabel(rect_level.left + rect_level.width*0.02f, rect_level.top, rect_level.width*0.8f, rect_level.height, 55, lvl_text);
					}
                    
					// Draws record - 1 star icons stacked upward on the right of the button; a
					// record of 3 gives two stars.
					for(int j = 0;j < earned_stars-1;j++)
					{
						rect_star = new Rect(rect_level.xMax-bw*0.21f, rect_level.y+rect_level.height*0.55f-bw*0.12f*j, bw*0.15f, bw*0.15f);
						levelbuttonstyle.normal.background = (Texture2D) tex_star;
						GUI.Button(rect_star, string.Empty, levelbuttonstyle);
					}
                }
            }
            else
            {
                // Levels beyond LevelsUnlocked are drawn half transparent. On Android or iPhone a
                // click offers a coin unlock when the balance is above era_unlock_price, otherwise
                // it opens the coin purchase screen; other platforms open the store.
                Color initial_color = GUI.color;
                GUI.color = new Color(1,1,1,0.5f*initial_color.a);
				levelbuttonstyle.normal.background = (Texture2D) tex_level_blocked;
				if(stars_acum < LevelSelection.LevelStarsNeeded[currentWorld][i]) 
				{
					levelbuttonstyle.normal.background = (Texture2D) tex_level_blocked_grey;
				}

				if( GUI.Button(rect_level, string.Empty, levelbuttonstyle) && !alerta_visible)
				{
					AudioSource.PlayClipAtPoint(click_clip,transform.position);

					if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
						if(LevelSelection.coins_manager.GetPoints() > LevelSelection.era_unlock_price) {
							alerta_buttons=true;
							alerta_waiting = true;
							createAlerta(LocaleManager.getLiteral("UNLOCK_ERA_COINS", "coins", (LevelSelection.coins_manager.GetPoints()) + string.Empty, "price", LevelSelection.era_unlock_price + string.Empty));
						} else {
							AudioSource.PlayClipAtPoint(click_clip,transform.position);
							last_state = 4; state = 7; time_start = Time.realtimeSinceStartup;
						}
					else LevelSelection.goToAppStore();
				}
				
				if(LevelSelection.LevelStarsNeeded[currentWorld][i] > 0)
				{
					rect_star = new Rect(rect_level.xMin+bw*0.1f, rect_level.yMax-bw*0.15f, bw*0.15f, bw*0.15f);
					levelbuttonstyle.normal.background = (Texture2D) tex_star;
					GUI.Button(rect_star, string.Empty, levelbuttonstyle);
					default_anchor = TextAnchor.MiddleLeft;
					if(state == 4) showLabel(rect_level.xMin + bw*0.25f, rect_level.yMax-bw*0.15f, rect_level.width, bw*0.15f,14, LocaleManager.getLiteral("STARS_NEEDED", "stars", string.Empty + LevelSelection.LevelStarsNeeded[currentWorld][i]));
				}
                
                GUI.color = initial_color;
            }
            if(earned_stars == 0) previous_unlocked = false;
            else
            {
                previous_unlocked = true;
                stars_acum += earned_stars-1;
            }
        }
        
        // Header with the world name and the star total gathered over the grid.
        if(state == 4) {
			default_anchor = TextAnchor.UpperRight;
			showLabel((Screen.width * 0.4f),(Screen.height * 0.13f),(Screen.width*0.2f),(Screen.height*0.1f),70,LocaleManager.getLiteral(("NAME_WORLD_"+(currentWorld+1))));
			default_anchor = TextAnchor.UpperRight;
			showLabel((Screen.width * 0.52f),(Screen.height * 0.147f),(Screen.width*0.25f),(Screen.height*0.1f),50, LocaleManager.getLiteral("YOU_HAVE_STARS","stars",string.Empty + stars_acum));
            rect_star = new Rect(Screen.width * 0.78f+Screen.height*0.03f,Screen.height*0.14f,bw*0.2f,bw*0.2f);
            levelbuttonstyle.normal.background = (Texture2D)tex_star;
            GUI.Button(rect_star, string.Empty, levelbuttonstyle);
        }

		float back_size = Screen.width * 0.09f;
		float back_margin = Screen.height*0.03f;
		Rect rect_back = new Rect(back_margin,Screen.height-back_margin-back_size*0.8f,back_size*1.5f, back_size);
		buttonstyle.normal.background = (Texture2D) tex_backbutton;
		if(GUI.Button(rect_back, string.Empty, buttonstyle))
		{
			AudioSource.PlayClipAtPoint(click_clip,transform.position);
			state = 3;
			last_state = 4;
			time_start = Time.realtimeSinceStartup;
		}

        // Level-load sequence: for 2 s the listener volume falls linearly from 1 to 0 if sound is
        // on. After that, level 1 of worlds 0 to 3 opens the world's intro scene and other levels
        // load once through preloadLevel, with all_black preventing repeats. A full-screen image
        // and the tip cover the grid meanwhile.
        if(next_level > 0)
        {
            float elapsed = Time.realtimeSinceStartup - next_level_time;
            if(elapsed < 2) {
                all_black = false;
                if (audio_active == 1)
                    AudioListener.volume = 1-elapsed;
            }
            else
            {
                if(currentLevel == 1 && currentWorld <= 3)
                {
                    Application.LoadLevel(LevelSelection.LevelPath[currentWorld] + "intro"); 
                }else
            if(!alerta_visible && !all_black) preloadLevel();
                
                all_black = true;
            }
            
            buttonstyle.normal.background = (Texture2D) tex_renmetra;
            is_changingScene = true;
            // This button only covers the screen; a click does nothing but log.
            if(GUI.Button(rect_full, string.Empty, buttonstyle)) Debug.Log("no exec .........");
            
			buttonstyle.normal.background = (Texture2D) tex_gameTipsBg;
			GUI.Box(rect_gameTipsBg, string.Empty, buttonstyle);
            showLabel(0, Screen.height*0.73f, Screen.width, Screen.height*0.1f,70,LocaleManager.getLiteral(gameTipsWords));
        }
    }

	
	/// <summary>
	/// Scales text relative to an 800-pixel-wide reference: sc = fs / 80 * width / 800, so fs 50 on
	/// a 1280-wide screen gives sc = 1.0 and fs 70 gives 1.4. The rectangle is divided by sc and
	/// the GUI matrix scaled by sc, so the position stays in screen pixels while the text grows. It
	/// restores the previous matrix afterwards.
	/// </summary>
	public static void showLabel(float x, float y, float w, float h, float fs, string text)
	{
		if(textstyle == null) {
		textstyle = new GUIStyle();
		textstyle.fontSize = (int)fs;
		textstyle.normal.textColor = Color.white;
		textstyle.wordWrap = true;
		}
		textstyle.alignment = default_anchor;
		float sc = fs/80 * Screen.width/800;
		Rect label_position = new Rect(x/sc,y/sc,w/sc,h/sc);
		Matrix4x4 tempMatrix = GUI.matrix;
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one*sc );
		// The outline step is 0.001 of the screen width after scaling, 1.28 px at 1280. Tracing
		// the offsets: one black copy at (+2, +2) as a drop shadow, four black copies at (-1, 0),
		// (+1, 0), (0, -1) and (0, +1), then the coloured text at (-0.2, -0.2).
		float outline = 0.001f/sc*Screen.width;
		textstyle.normal.textColor = new Color(0,0,0,1);
		label_position.x += (2*outline);
		label_position.y += (2*outline);
		GUI.Label(label_position, text, textstyle);
		label_position.x -= (3*outline);
		label_position.y -= (2*outline);
		GUI.Label(label_position, text, textstyle);
		label_position.x += outline*2;
		GUI.Label(label_position, text, textstyle);
		label_position.x -= outline;
		label_position.y -= outline;
		GUI.Label(label_position, text, textstyle);
		label_position.y += outline*2;
		GUI.Label(label_position, text, textstyle);
		textstyle.normal.textColor = default_color;
		label_position.y -= outline;
	    label_position.y -= outline*0.2f;
		label_position.x -= outline*0.2f;
		GUI.Label(label_position, text, textstyle);
		
		GUI.matrix = tempMatrix;
		default_anchor = TextAnchor.MiddleCenter;
		default_color = Color.white;
	}

    public virtual void preloadLevel()
    {
        loadLevel();
    }

    /// <summary>
    /// Maps the one-based level through LevelNumbers to a scene number padded to two digits, so 7
    /// becomes "07" and 12 stays "12". It then loads LevelPath[world] followed by that number.
    /// </summary>
    public static void loadLevel()
    {
        string path = string.Empty;
        int level_bis = LevelSelection.LevelNumbers[currentWorld][currentLevel-1];
        if (level_bis < 10) path = path + ("0");
        path = path + level_bis;
        
        Application.LoadLevel(LevelSelection.LevelPath[currentWorld] + path);
    }

    /// <summary>
    /// Sums record - 1 over the played levels of currentWorld; records 3, 1, 0, 4 give 2 + 0 + 0 +
    /// 3 = 5 stars.
    /// </summary>
    public static int countEarnedStars()
    {
        int r = 0;
        int i;

        int complete;
        for (i = 0;i < LevelSelection.LevelCount[currentWorld];i++)
        {
            complete = PlayerPrefs.GetInt("LevelComplete_"+currentWorld+"_"+(i+1), 0);
            if(complete>0)r += complete-1;
        }
        
       return r;
    }

    /// <summary>
    /// Same sum over every world; getRankInfo submits it as the leaderboard score.
    /// </summary>
    public static int countTotalEarnedStars()
    {
        int r = 0;
        int i;
        int complete;
        int k;
        for(k = 0;k < LevelSelection.LevelCount.Length;k++)
        {
            for (i = 0;i < LevelSelection.LevelCount[k];i++)
            {
                complete = PlayerPrefs.GetInt("LevelComplete_"+k+"_"+(i+1), 0);
                if(complete>0)r += complete-1;
            }
        }
        return r;
    }


    /// <summary>
    /// Called after a level ends. At the last level of the world it sets the state the menu will
    /// reopen in and loads "intro_level": credits (state 10) after the last world, the carousel if
    /// the next world has no levels, otherwise the next world with the carousel destination moved.
    /// Otherwise it moves on to the next level.
    /// </summary>
    public static void loadNextLevel()
    {
        if(currentLevel >= LevelSelection.LevelCount[currentWorld] || (!world_unlocked && currentLevel >= LevelSelection.LevelsUnlocked[currentWorld]))
        { 
                if(!world_unlocked && currentLevel >= LevelSelection.LevelsUnlocked[currentWorld])
                {
                    state = 4; last_state = 4;
                    UnityEngine.Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!1");
                }
                else
                {
                    state = 3;
                    last_state = 3;
                    UnityEngine.Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!2");
                    if(currentWorld >= LevelSelection.LevelCount.Length - 1)
                    {
                        state = 10;
                        last_state = 2;
                        UnityEngine.Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!3");
                    }
                    else if(LevelSelection.LevelCount[currentWorld + 1] == 0)
                    {
                        state = 3; last_state = 3;
                        UnityEngine.Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!4");
                        
                    }
                    else 
                    {
                        currentWorld++;
                        scrollDest = (1-currentWorld) * (bw_w + bm);
                        unlocking_level = currentWorld;
                        time_start = Time.realtimeSinceStartup;
                        UnityEngine.Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!5");
                    }
                }

            Application.LoadLevel("intro_level");
        }
        else
        {
            currentLevel++;
            
            // After the increment, currentLevel - 1 is the zero-based index of the new level. For
            // example, moving to level 6 uses entry 5.
            int stars_needed = LevelSelection.LevelStarsNeeded[currentWorld][currentLevel - 1];
            
            int starsCounter = countEarnedStars();
            
            // With too few stars the next level still loads if it was already completed; otherwise
            // play returns to "intro_level".
            if (stars_needed > starsCounter)
            {
                Debug.Log((((("!!!!!!!!!!!!!!!!!!!!!!!LoadLevel [" + currentWorld) + "] [") + currentLevel) + "]"));
                if(PlayerPrefs.GetInt((((("LevelComplete_" + currentWorld) + "_") + currentLevel)), 0) > 0){
                    loadLevel();
                }
                else
                {
                    Application.LoadLevel("intro_level");
                }
            }
            else
            {
                UnityEngine.Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!7");
                loadLevel();
            }
        }
    }

    /// <summary>
    /// If the balance already covers era_unlock_price it jumps straight back to the level grid.
    /// Otherwise it shows the balance, the price and an unlock button that returns to the grid for
    /// world_selected_to_purchase; the back button also returns to the grid.
    /// </summary>
    public virtual void drawCoinsPurchase()
    {
        if(LevelSelection.coins_manager.GetPoints() >= LevelSelection.era_unlock_price)
        {
            state = 4;
            last_state = 3;
            return;
        }
        default_anchor = TextAnchor.UpperCenter;
		showLabel((Screen.width * 0.22f),(Screen.height * 0.1f),(Screen.width*0.5f),(Screen.height*0.1f),25,LocaleManager.getLiteral("YOU_HAVE_STARS","stars",string.Empty+LevelSelection.coins_manager.GetPoints()));
        
        rect_star = new Rect(Screen.width*0.6f, Screen.height*0.1f, bw*0.2f, bw*0.2f);
		levelbuttonstyle.normal.background = (Texture2D) tex_coins;
		GUI.Button(rect_star, string.Empty, levelbuttonstyle);
        
        
        default_anchor = TextAnchor.UpperCenter;
		showLabel((Screen.width * 0.2f),(Screen.height * 0.2f),(Screen.width*0.6f),(Screen.height*0.3f),20,LocaleManager.getLiteral("YOU_NEED_COINS","coins",string.Empty+LevelSelection.era_unlock_price));
        
        default_anchor = TextAnchor.UpperCenter;
		showLabel((Screen.width * 0.2f),(Screen.height * 0.6f),(Screen.width*0.6f),(Screen.height*0.3f),25,LocaleManager.getLiteral("UNLOCK_GOOGLE_PLAY"));
        levelbuttonstyle.normal.background = (Texture2D) tex_unlock;
        if (GUI.Button(new Rect(Screen.width*0.3f ,Screen.height*0.7f, Screen.width * 0.4f, (Screen.width * 0.4f) * tex_get_free.height / tex_get_free.width), string.Empty, levelbuttonstyle))
        {
			currentWorld = world_selected_to_purchase;
			state = 4; last_state = 3; time_start = Time.realtimeSinceStartup;
			waiting_result = false;

        }
		showLabel((Screen.width * 0.3f),(Screen.height * 0.7f),(Screen.width*0.4f),(Screen.width * 0.4f) * tex_get_free.height / tex_get_free.width,46,LocaleManager.getLiteral("UNLOCK_ERA"));
        buttonstyle.normal.background = (Texture2D) tex_backbutton;
        if(GUI.Button(rect_button_back, string.Empty, buttonstyle))
        {
            AudioSource.PlayClipAtPoint(click_clip,transform.position);
            state = 4;
            last_state = 7;
            time_start = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// Unlock offer: with enough coins the button opens a yes/no confirmation, otherwise it opens
    /// the coin purchase screen. The back button reopens the carousel positioned for currentWorld,
    /// then advances currentWorld and sets scrollDest one slot further, so the carousel eases
    /// toward the next world.
    /// </summary>
    public virtual void drawProposeUnlock()
    {
        default_anchor = TextAnchor.UpperCenter;
		showLabel((Screen.width * 0.22f),(Screen.height * 0.2f),(Screen.width*0.5f),(Screen.height*0.2f), 30, LocaleManager.getLiteral("YOU_HAVE_STARS","stars",string.Empty + LevelSelection.coins_manager.GetPoints()));
        
        rect_star = new Rect(Screen.width*0.57f, Screen.height*0.2f, bw*0.4f, bw*0.4f);
        levelbuttonstyle.normal.background = (Texture2D)tex_coins;
        GUI.Button(rect_star, string.Empty, levelbuttonstyle);
        
        default_anchor = TextAnchor.UpperCenter;
		showLabel((Screen.width * 0.2f),(Screen.height * 0.4f),(Screen.width*0.6f),(Screen.height*0.3f),20,LocaleManager.getLiteral("YOU_CAN_UNLOCK","price",string.Empty+LevelSelection.era_unlock_price));
        levelbuttonstyle.normal.background = (Texture2D) tex_unlock;
        if (GUI.Button(new Rect(Screen.width*0.25f ,Screen.height*0.56f, Screen.width * 0.5f, (Screen.width * 0.5f) * tex_unlock.height / tex_unlock.width), string.Empty, levelbuttonstyle))
        {
			if(LevelSelection.coins_manager.GetPoints() >= LevelSelection.era_unlock_price)
			{
				alerta_buttons=true;
				alerta_waiting = true;
				createAlerta(LocaleManager.getLiteral("UNLOCK_ERA_COINS", "coins", (LevelSelection.coins_manager.GetPoints()) + string.Empty, "price", LevelSelection.era_unlock_price+string.Empty));
			}
			else
			{
				AudioSource.PlayClipAtPoint(click_clip,transform.position);
				last_state = 4; state = 7; time_start = Time.realtimeSinceStartup;
			}
        }
		showLabel((Screen.width*0.25f), (Screen.height * 0.56f),(Screen.width*0.5f),(Screen.width * 0.5f) * tex_unlock.height / tex_unlock.width,46,LocaleManager.getLiteral("UNLOCK_ERA"));

        buttonstyle.normal.background = (Texture2D) tex_backbutton;
        if(GUI.Button(rect_button_back, string.Empty, buttonstyle))
        {
            AudioSource.PlayClipAtPoint(click_clip,transform.position);
            time_start = Time.realtimeSinceStartup;
            state = 3;
            last_state = 3;
            scrollOffset = -currentWorld * (bw_w + bm);
            scrollCurrent = -currentWorld * (bw_w + bm);
            currentWorld++;
            scrollDest = -currentWorld * (bw_w + bm);
            
            unlocking_level = currentWorld;
        }
    }

	/// <summary>
	/// Help and about both draw a full panel image with a back button to the main menu.
	/// </summary>
	public virtual void showHelp()
	{
				GUI.DrawTexture(GetRealRect(180, 122, 900, 576), tex_help);
		buttonstyle.normal.background = (Texture2D) tex_backbutton;
        if(GUI.Button(rect_button_back, string.Empty, buttonstyle))
        {
			AudioSource.PlayClipAtPoint(click_clip,transform.position);
			state = 2;
			last_state = 2;
			time_start = Time.realtimeSinceStartup;
        }
	}

	public virtual void showAbout()
	{
				GUI.DrawTexture(GetRealRect(180, 122, 900, 576), tex_about);
		buttonstyle.normal.background = (Texture2D) tex_backbutton;
        if(GUI.Button(rect_button_back, string.Empty, buttonstyle))
        {
			AudioSource.PlayClipAtPoint(click_clip,transform.position);
			state = 2;
			last_state = 2;
			time_start = Time.realtimeSinceStartup;
        }
	}
	/// <summary>
	/// Draws a dark strip at 55% of the given alpha, then leaves GUI.color white with that alpha so
	/// the controls drawn next share the fade.
	/// </summary>
	public virtual void showBG3(float alpha)
	{
		GUI.color = new Color(0,0,0,0.55f*alpha);
		buttonstyle.normal.background = (Texture2D) tex_ready3;
		GUI.DrawTexture(rect_bg3, tex_ready3, ScaleMode.StretchToFill);
		GUI.color = new Color(1,1,1,alpha);
	}

    public virtual void Main()
    {
    }
}
