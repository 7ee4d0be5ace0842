/*
 * Runs one level scene. On Start it loads textures, clips and layout rects, picks the opening
 * state from the current world and level plus PlayerPrefs flags, and restores the intent count
 * from a saved timestamp. After that the static `state` field steers OnGUI each frame through one
 * of five screens: the teaching prop screen, prop selection, the ready prompt, the pause menu, or
 * the running level with its HUD and win or fail panels. Time.timeScale stays 0 until startLevel
 * applies the speed picked on the prop screen; pause and the Android keys set it back to 0. Shop,
 * coin popup, alert and ranking screens are raised by flags set in one frame and drawn on later
 * OnGUI calls, and intents are spent in startLevel and refilled in intentsTimer.
 */
using UnityEngine;
using System;

[System.Serializable]
public class WorldUpdater : MonoBehaviour {
	
	/// <summary>
	/// Values for the static `state`. OnGUI tests the other four by name, so StatePlaying, or any
	/// unlisted value, falls into its final else branch, which runs the level.
	/// </summary>
	const int StateReady = 0;
	const int StatePlaying = 1;
	const int StatePause = 2;
	const int StateSelectProps = 3;
	const int StateTutorial = 4;
	
	/// <summary>
	/// Selects which button pair showAlertWindow draws; stored in alert_type by createAlert.
	/// </summary>
	const int AlertTypeBuyIntents = 0;
	const int AlertTypeBuyZBYZ = 1;
	const int AlertTypeBuySkip = 2;
	const int AlertTypeNeedMoreCoins = 3;
	const int AlertTypeNeedMoreLifes = 4;
	const int AlertTypeSpendIntentHint = 5;
	const int AlertTypeOnlyOneIntentLeft = 6;
	
	/// <summary>
	/// TeachLevelIndex03 and StartLevelIndex share the value 7. Start tests levels 7 and 8 of world
	/// 0 first, so level 7 takes the teaching path before the "below StartLevelIndex" test can
	/// apply.
	/// </summary>
	const int TeachWorld = 0;
	const int TeachLevelIndex03 = 7;
	const int TeachLevelIndex04 = 8;
	const int StartLevelIndex = 7;
	const int LevelIndex09 = 9;
	const int LevelIndex10 = 10;
	const int LevelIndex11 = 11;
	
	/// <summary>
	/// Holds a locale key. Start replaces it with the localized text, or with null when it is
	/// empty, and sets is_tutorial only in the first case.
	/// </summary>
	public string tutorial;
	public Texture tutorial_image;

	/// <summary>
	/// Stars are 3 - (num_clicks - minClicks), clamped to 0..3. With minClicks 4 and 5 clicks the
	/// player gets 2 stars; 4 or fewer clicks give 3.
	/// </summary>
	public int minClicks;
	/// <summary>
	/// Copied into num_tnt_restantes on Start. A value above 0 sets has_tnt, and only then does the
	/// HUD show the bomb counter.
	/// </summary>
	public int numTNT;
	/// <summary>
	/// checkFinal fails the level with NOT_ENOUGH_MONEY when gold_earned is below this. The HUD
	/// shows the gold counter only when it is above 0.
	/// </summary>
	public int targetMoney;
	/// <summary>
	/// Required passengers per type. Entries of 0 are skipped by checkFinal and showHUD. The length
	/// 4 must match passengers_earned and tex_passengers, which are indexed by the same loop.
	/// </summary>
	public int[] targetPassengers = new int[4];
	/// <summary>
	/// Seconds until the next intent, recomputed by intentsTimer on every call while intents are
	/// below the default.
	/// </summary>
	public double SurplusTime;
	/// <summary>
	/// 0 means the star result is not fixed yet. The first win frame stores the computed stars
	/// here, so the star row and the HUD stop changing even if num_clicks moves afterwards.
	/// </summary>
	public int FinishStarNumber;
	
	/// <summary>
	/// Static, so it outlives the component between scenes; Start resets it to false before reading
	/// `tutorial`.
	/// </summary>
	[System.NonSerialized] public static bool is_tutorial;
	Rect tutorial_img_rect;
	bool has_tnt;
	bool willShowShareTeache;

	/// <summary>
	/// Start zeroes this; the win panel and the HUD derive the star count from it.
	/// </summary>
	[System.NonSerialized] [HideInInspector] public static int num_clicks;
	[System.NonSerialized] [HideInInspector] public static int num_tnt_restantes;
	
	[System.NonSerialized] public static float  time_last_bomb;

	/// <summary>
	/// Both counters are zeroed in Start and compared against targetMoney and targetPassengers in
	/// checkFinal.
	/// </summary>
	[System.NonSerialized] [HideInInspector] public static float gold_earned;
	[System.NonSerialized] [HideInInspector] public static int[] passengers_earned = new int[4];
	
	float moveSpeed = 3;
	
	[HideInInspector] public bool finish;
	[HideInInspector] public int finish_result;
	/// <summary>
	/// Filled in Start from objects tagged "Player". checkFinal, cameraWin and the prop code read
	/// each one's TrainMovement fields directly, so every such object must carry that component.
	/// </summary>
	GameObject[] respawns;
	/// <summary>
	/// Objects tagged "car". A non-empty result sets hay_coches, and prop 4 deactivates all of them
	/// when the level starts.
	/// </summary>
	GameObject[] respawns_cars;
	GameObject txt;
	
	GUIStyle textstyle;
	GUIStyle butstyle;
	
	public GUIStyle tutstyle;
	/// <summary>
	/// Set once checkFinal reports an end or the solution close button is pressed. While it is
	/// true, checkFinal is no longer called and OnGUI draws the finish panels instead of the HUD.
	/// </summary>
	[System.NonSerialized] public static bool finished;
	
	/// <summary>
	/// Last result of checkFinal: 0 still running, 1 failed, 2 won. The hint buttons reset it to 0
	/// before reloading the scene.
	/// </summary>
	int end;
	
	Rect rect_title;
	Rect rect_tut;
	Rect rect_tutplay;
	Rect rect_button_levels;
	Rect rect_button_usehint;
	Rect rect_button_restart;
	Rect rect_button_next;
	Rect rect_button_skip;
	Rect rect_button_pause;
	Rect rect_button_lupa;
	
	Rect rect_tutorial_bottom;
	Rect rect_tutorial_bottom_original;
	
	Rect rect_remove_ads;
	Rect rect_remove_ads_button;
	Rect rect_button_back;
	
	Texture tex_levels;
	Texture tex_restart;
	Texture tex_usehint;
	Texture tex_next;
	Texture tex_skip;
	Texture tex_goon;
	Texture tex_rankbtn;
	Rect rect_rankbtn;
	Texture tex_wxsharebtn;
	Rect rect_wxsharebtn;
	Texture tex_play;
	Texture tex_no;
	Texture tex_pause;
	Texture tex_star;
	Texture tex_bomb;
	Texture tex_gold;
	Texture tex_icon1;
	Texture tex_icon2;
	Texture tex_icon3;
	Texture tex_arrow;
	
	Rect rect_propsBg;
	Texture tex_buyintentsleftbtn;
	Rect rect_button_buyintentsleft;

	Texture tex_leftTopBg;
	Texture tex_rightTopBg;
	Rect rect_rightTopBg;
	Rect rect_leftTopBg;

	Texture tex_shopButton;
	Rect rect_shopButton;
	
	Texture tex_backLevelButton;
	Rect rect_backLevelButton;
	
	Texture tex_entergameButton;
	Rect rect_entergameButton;
	
	Texture[] tex_props;
	Texture[] tex_props_selected;
	/// <summary>
	/// Each entry is 0 or 1, and indexes 0 to 2 are kept exclusive by selectSpeedControl. Index 2
	/// starts at 1, but Start overwrites entries 0 to 4 from PlayerPrefs outside the teaching
	/// state, so that default survives only in teaching. Index 5 is never loaded from PlayerPrefs.
	/// </summary>
	int[] selectedProps;//0:Speeddown2,1:Speeddown1,2:Normalspeed,3:Removeblacktrain,4:Removecar,5:Hint
	/// <summary>
	/// PlayerPrefs keys in the same order as selectedProps; saveBuyProps writes 1 and delBuyProps
	/// writes 0 under them.
	/// </summary>
	string[] localStoreSelectedPropsKey;
	
	/// <summary>
	/// Current arrow position for showArrow. Setting x to 0 makes showArrow restart it from
	/// rect_arrow_from.
	/// </summary>
	Rect rect_arrow;
	/// <summary>
	/// Arrow step direction, +1 toward the target and -1 back toward the start.
	/// </summary>
	int rect_x_value = 1;
	Rect rect_arrow_from;
	Rect rect_arrow_target;
	/// <summary>
	/// Teaching progress on level 7 of world 0: 1 until the free speed prop is taken, then 2, which
	/// unlocks the enter button.
	/// </summary>
	int teach_7_step = 1;
	
	Texture tex_teacher_bg;
	/// <summary>
	/// Static flag polled by Update every frame; SkipCurrentPoint clears it, so each true value
	/// causes one skip.
	/// </summary>
	[System.NonSerialized] public static bool Purches_skipSuccess;

	Texture tex_teacherwordbg;
	
	Texture tex_bg;
	Texture tex_ready;
	Texture tex_ready3;
	Texture tex_level_complete;
	
	Texture[] tex_passengers;
	
	Texture tex_close;
	Texture tex_close_ads;
	Texture tex_button_close_ads;
	
	Texture tex_back;
	Texture tex_get_free;
	
	Rect rect_next;
	
	float time_to_start = 5;
	
	/// <summary>
	/// Realtime reference for OnGUI's elapsed time `t`. Start sets it and startLevel resets it, so
	/// the half-second fade of the ready text and the delayed pause button count from the moment
	/// play begins.
	/// </summary>
	[System.NonSerialized] public static float start_time;
	[System.NonSerialized] public static int  state; 
	
	AudioClip click_clip;
	AudioClip ding_clip;
	AudioClip yahoo_clip;
	AudioClip try_again_clip;
	/// <summary>
	/// Stops the win or lose clip from being replayed on later OnGUI calls once end is non-zero.
	/// </summary>
	bool is_yahoo;
	
	GUIStyle buttonstyle;
	
	/// <summary>
	/// Realtime of the win; star k of the result row appears 0.5*k seconds after it.
	/// </summary>
	float time_finish;
	
	Rect rect_bg;
	Rect rect_bg2;
	Rect rect_bg3;
	Rect rect_play2; 
	
	/// <summary>
	/// Makes sure the win rewards and PlayerPrefs writes run on only one OnGUI call per win.
	/// </summary>
	bool finish_done;
	
	GUIStyle alertstyle;
	/// <summary>
	/// While this is true OnGUI disables every control drawn before showAlert, so the alert's
	/// window buttons are the only ones that respond.
	/// </summary>
	bool alert_visible;
	string alert_text;
	int alert_type=0;
	Rect rect_alert;
	Rect rect_alert_ok;
	Rect rect_alert_no;
	private bool bannerHidden = true;
	/// <summary>
	/// frames counts OnGUI-independent Update calls; each time updateInterval (1 s) of realtime
	/// passes, the count is copied to fps and restarted.
	/// </summary>
	int frames;
	int fps;
	float updateInterval = 1.0f;
	double lastInterval;

	int skips_left;
	/// <summary>
	/// Speed chosen on the prop screen and applied to Time.timeScale by startLevel and by resume.
	/// It stays 1 unless prop 0 (0.7) or prop 2 (a per-level table value) is used.
	/// </summary>
	float timeScale = 1F;
	
	/// <summary>
	/// Set in Start when any train has color 0; only then does the prop screen offer prop 3.
	/// </summary>
	bool hay_fantasmas;
	/// <summary>
	/// Set in Start when any "car" object exists; only then does the prop screen offer prop 4.
	/// </summary>
	bool hay_coches;
	bool fantasmas_eliminados;
	bool coches_eliminados;
	/// <summary>
	/// True during a solution replay. startLevel then spends no intent, the pause button becomes a
	/// close button, and finishing reloads the scene instead of showing the result panels.
	/// </summary>
	bool solucion_activa;
	SolutionRecorder solutionRecorder;
	/// <summary>
	/// After a replay finishes it grows by Time.deltaTime and the scene reloads at 5. The close
	/// button starts it at 4, so the reload comes about one second later; a natural finish starts
	/// it at 0, so the reload takes about five seconds.
	/// </summary>
	float solution_end_timer;
	
	Rect intents_rect;
	/// <summary>
	/// Timestamp in "yyyy-MM-dd H:mm:ss" form, parsed back with DateTime.Parse. An empty value
	/// makes Start reset intents to the default.
	/// </summary>
	string intents_left_last_time = string.Empty;

	Texture tex_intent_no;
	Texture tex_intent_yes;

	/// <summary>
	/// Both counts are zeroed in Start.
	/// </summary>
	[System.NonSerialized] public static int num_trenes_equibocados;
	[System.NonSerialized] public static int num_trenes_descarrilados;
	
	/// <summary>
	/// Start clears it. setErrorCause keeps only the first cause, while checkFinal assigns it
	/// directly.
	/// </summary>
	[System.NonSerialized] private static string error_cause = string.Empty;

	Texture tex_zbyz_bg;
	Texture tex_zbyz_btn;
	Texture tex_zbyz_close;
	Rect rect_zbyz_bg;
	Rect rect_zbyz_btn;
	Rect rect_zbyz_close;
	/// <summary>
	/// Set in Start on world 0 levels 9 to 11 until the "isHadZbyz" pref is non-zero, and never
	/// while a solution replay is pending. While true, OnGUI disables the other controls and
	/// showZBYZ draws the popup last.
	/// </summary>
	bool show_zbyz_bool;

	Texture tex_pRank_bg;
	Rect rect_pRank_bg;
	Texture tex_backbutton;
	Texture tex_addcoins;

	Texture tex_shlibaobg;
	Rect rect_shlibaobg;
	Rect rect_quxiao;
	Rect rect_buchong;
	/// <summary>
	/// -1 means the popup has not been decided yet. The existing note gives the other two values;
	/// once it is 1, the fail-mode popup is not raised again.
	/// </summary>
	int isShowSHLiBao = -1;//0(show),1(hide)
	/// <summary>
	/// Set when a prop or hint can't be afforded. OnGUI then draws only showSHLiBao(false) until
	/// one of its buttons clears it.
	/// </summary>
	bool isNeedCoins = false;
	/// <summary>
	/// Seconds needed to regain one intent, copied from MainMenu. It is used as a divisor and
	/// modulus in Start and intentsTimer, so it must be non-zero.
	/// </summary>
	public int RecoveryOneIntentLeftTime = MainMenu.RecoveryOneIntentLeftTime;

	public int bannerheight;
	public int bannerWidth;
	private string onCloseInterstitial;
	
	/// <summary>
	/// True when Start finds exactly one intent left. showReadyButton then raises the one-try-left
	/// alert instead of the ready prompt until one of that alert's buttons clears it.
	/// </summary>
	public bool showing_hint = false;
	
	/// <summary>
	/// Static state for the timed tutorial banner, filled by createTutorialText and drawn by
	/// showTutorialText.
	/// </summary>
	[System.NonSerialized] public static string tutorial_text;
	[System.NonSerialized] public static Rect tutorial_rect;
	[System.NonSerialized] public static Rect tutorial_rect_original;
	[System.NonSerialized] public static Texture tutorial_tex;
	[System.NonSerialized] public static float tutorial_time;
	[System.NonSerialized] public static bool tutorial_on;
	[System.NonSerialized] public static Texture tutorial_img;
	[System.NonSerialized] public static Rect tutorial_img_rect2;
	[System.NonSerialized] public static Rect tutorial_img_rect2_original;
	
	/// <summary>
	/// Amount and start time of the floating "+N" labels drawn by showCoins for three seconds.
	/// </summary>
	int awarded_coins;
	float awarded_coins_time;
	int awarded_stars;
	float awarded_stars_time;
	
	Rect rect_free;
	Rect rect_buy;
	
	/// <summary>
	/// While finished_level is true, Update moves this object from finished_level_start to
	/// finished_level_end over two seconds, turns it toward finished_level_train and narrows the
	/// main camera's field of view from finished_level_fov.
	/// </summary>
	bool finished_level;
	GameObject finished_level_train;
	Vector3 finished_level_start;
	Vector3 finished_level_end;
	float finished_level_fov;
	float finished_level_time;
	
	/// <summary>
	/// Clears the purchase flag first, so Update does not call this again on the next frame.
	/// </summary>
	public virtual void SkipCurrentPoint() {
		Purches_skipSuccess = false;
		end = 0;
		finished = false;
		// LevelComplete_ stores 1 + stars, so 1 marks the level as passed with zero stars. The
		// write happens only when nothing is stored, which keeps any earlier star record.
		if (PlayerPrefs.GetInt("LevelComplete_"+MainMenu.currentWorld+"_"+MainMenu.currentLevel,0) == 0) PlayerPrefs.SetInt("LevelComplete_"+MainMenu.currentWorld+"_"+MainMenu.currentLevel,1);
		PlayerPrefs.Save();
		GoToNextLevel();
	}
	
	
	/// <summary>
	/// Called at the end of OnGUI, after everything else has been drawn. It turns GUI back on,
	/// which OnGUI had disabled while alert_visible, then draws the box and text. Clearing the
	/// style background before GUI.Window leaves the full-screen window transparent, so only the
	/// buttons drawn in showAlertWindow show.
	/// </summary>
	public virtual void showAlert() {
		if (alert_visible) {
			GUI.enabled = true;
			Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
			alertstyle.normal.background = (Texture2D)tex_bg;
			GUI.Box(rect_alert, string.Empty, alertstyle);
			MainMenu.showLabel(Screen.width*0.30f,Screen.height*0.26f,Screen.width*0.41f,Screen.height * 0.3f,70,alert_text);
			alertstyle.normal.background = null;
			
			GUI.Window(1,new Rect(0,0,Screen.width,Screen.height),showAlertWindow,string.Empty,alertstyle);
			
		}
	}
	
	public virtual void closeAlert() {
		alert_visible = false;
	}
	
	/// <summary>
	/// Overwrites any alert already showing. showReadyButton calls this on every OnGUI pass, so
	/// repeated calls only set the same values again.
	/// </summary>
	public virtual void createAlert(string text, int alertType) {
		alert_text = text;
		alert_type = alertType;
		alert_visible = true;
	}
	
	/// <summary>
	/// Window callback for showAlert, drawing one branch per alert type. alertstyle's background is
	/// swapped before each GUI.Button, so every button gets its own texture from the shared style.
	/// OK buttons request a product from InAppPayments and close the alert; cancel buttons only
	/// close it, except for the cases noted below.
	/// </summary>
	public virtual void showAlertWindow(int alertId) {
		if (alert_type == AlertTypeBuyIntents) {
			alertstyle.normal.background = (Texture2D)tex_play;
			if (GUI.Button(rect_alert_ok,string.Empty,alertstyle)) {
				Debug.Log("buy intents   ok!!!!!!");
				InAppPayments.requestPurchase(InAppPayments.buy_coins_8);
				closeAlert();
			}
			
			alertstyle.normal.background = (Texture2D)tex_no;
			if (GUI.Button(rect_alert_no,string.Empty,alertstyle)) {
				Debug.Log("buy intents   cancel!!!!!!");
				closeAlert();
			}
		}else if (alert_type == AlertTypeBuyZBYZ) {
			alertstyle.normal.background = (Texture2D)tex_play;
			if (GUI.Button(rect_alert_ok,string.Empty,alertstyle)) {
				Debug.Log("zbyz intents   ok!!!!!!");
				InAppPayments.requestPurchase(InAppPayments.buy_coins_5);
				closeAlert();
			}
			
			alertstyle.normal.background = (Texture2D)tex_no;
			if (GUI.Button(rect_alert_no,string.Empty,alertstyle)) {
				Debug.Log("zbyz intents   cancel!!!!!!");
				closeAlert();
			}
		}else if (alert_type == AlertTypeBuySkip) {
			alertstyle.normal.background = (Texture2D)tex_play;
			if (GUI.Button(rect_alert_ok,string.Empty,alertstyle)) {
				Debug.Log("skip   ok!!!!!!");
				InAppPayments.requestPurchase(InAppPayments.buy_coins_6);
				closeAlert();
			}
			
			alertstyle.normal.background = (Texture2D)tex_no;
			if (GUI.Button(rect_alert_no,string.Empty,alertstyle)) {
				Debug.Log("skip   cancel!!!!!!");
				closeAlert();
			}
		}else if (alert_type == AlertTypeNeedMoreCoins) {
			alertstyle.normal.background = (Texture2D)tex_play;
			if (GUI.Button(rect_alert_ok,string.Empty,alertstyle)) {
					Debug.Log("need more coins   ok!!!!!!");
					// When the "FirstPayPush" pref is 0, InAppPayments.RMB20FirstPushing is set
					// before the purchase request.
					if (PlayerPrefs.GetInt("FirstPayPush",0) == 0) {
						InAppPayments.RMB20FirstPushing = true;
					}
					InAppPayments.requestPurchase(InAppPayments.buy_coins_3);
					closeAlert();
			}
			
			alertstyle.normal.background = (Texture2D)tex_no;
			if (GUI.Button(rect_alert_no,string.Empty,alertstyle)) {
				Debug.Log("need more coins    cancel!!!!!!");
				closeAlert();
			}
		}else if (alert_type == AlertTypeNeedMoreLifes) {//体力不够
			alertstyle.normal.background = (Texture2D)tex_addcoins;
			if (GUI.Button(rect_alert_ok,string.Empty,alertstyle)) {
				Debug.Log("buy intents   ok!!!!!!");
				InAppPayments.requestPurchase(InAppPayments.buy_coins_8);
				closeAlert();
			}
			
			alertstyle.normal.background = (Texture2D)tex_backbutton;
			if (GUI.Button(rect_alert_no,string.Empty,alertstyle)) {
				Debug.Log("buy intents    cancel!!!!!!");
				closeAlert();
				// Intents are missing here. Cancelling on the ready screen leaves the level for
				// intro_level, because startLevel would refuse to start.
				if (state == StateReady) {
					Application.LoadLevel("intro_level");
				}
			}
		}else if (alert_type == AlertTypeSpendIntentHint) {
			alertstyle.normal.background = (Texture2D)tex_play;
			// The spend-intent hint has a single confirm button at its own rect and no cancel
			// button.
			Rect r = MainMenu.GetRealRect(550,400,172,115);
			if (GUI.Button(r,string.Empty,alertstyle)) {
				Debug.Log("spend intent hint   ok!!!!!!");
				closeAlert();
			}
		}else if (alert_type == AlertTypeOnlyOneIntentLeft) {
			alertstyle.normal.background = (Texture2D)tex_addcoins;
			if (GUI.Button(rect_alert_ok,string.Empty,alertstyle)) {
				Debug.Log("only one left intent   ok!!!!!!");
				InAppPayments.requestPurchase(InAppPayments.buy_coins_8);
				// Both buttons of this alert clear showing_hint; without that, showReadyButton
				// would raise the alert again on the next pass.
				showing_hint = false;
				closeAlert();
			}
			
			alertstyle.normal.background = (Texture2D)tex_no;
			if (GUI.Button(rect_alert_no,string.Empty,alertstyle)) {
				Debug.Log("only one left intent    cancel!!!!!!");
				showing_hint = false;
				closeAlert();
			}
		}
	}


	/// <summary>
	/// Order matters here. The opening state is decided first, because the prop textures (the _jx
	/// variants) and the restored prop selections both depend on whether state is StateTutorial.
	/// Time.timeScale is set to 0 so nothing moves until startLevel.
	/// </summary>
	public virtual void Start () {
		Debug.Log("Start........");
		is_tutorial = false;
		tutorial_on = false;
		finished = false;
		FinishStarNumber = 0;

// ---------------- 新手教学 start ---------------

		if (MainMenu.currentWorld == TeachWorld && (MainMenu.currentLevel == TeachLevelIndex03 || MainMenu.currentLevel == TeachLevelIndex04)) {
			// A stored 1 means teaching for this level is already done, so the player goes
			// straight to normal prop selection.
			int teacher = PlayerPrefs.GetInt("Teacher_"+ MainMenu.currentWorld +"_"+ MainMenu.currentLevel, 0);
			if (teacher == 1) {
				state = StateSelectProps;
			}else{
				state = StateTutorial;
				if (MainMenu.currentLevel == TeachLevelIndex03) {
					// Start and end points 30 units apart on x; showArrow bounces the arrow
					// between them to point at the prop being taught.
					rect_arrow_from = MainMenu.GetRealRect(350, 80, 90, 90);
					rect_arrow_target = MainMenu.GetRealRect(380, 80, 90, 90);
				}
				if (MainMenu.currentLevel == TeachLevelIndex04) {
					rect_arrow_from = MainMenu.GetRealRect(680, 330, 90, 90);
					rect_arrow_target = MainMenu.GetRealRect(710, 330, 90, 90);
				}
			}
		}else if (MainMenu.currentWorld == TeachWorld && MainMenu.currentLevel < StartLevelIndex) {
			if (LevelSelection.isWillTutorial) {
				state = StateTutorial;
			}else{
				state = StateReady;
			}
			if (PlayerPrefs.GetInt("SpendIntentHint",0) == 0) {
				createAlert(LocaleManager.getLiteral("SPEND_INTENT_HINT"), AlertTypeSpendIntentHint);
				PlayerPrefs.SetInt("SpendIntentHint", 1);
			}
		}else {
			state = StateSelectProps;
		}

// ---------------- 新手教学 end -----------------

		if (MainMenu.currentWorld == 0) {
			if (MainMenu.currentLevel == LevelIndex09 || MainMenu.currentLevel == LevelIndex10 || MainMenu.currentLevel == LevelIndex11) {
				if (PlayerPrefs.GetInt("isHadZbyz",0) == 0 && !LevelSelection.isWillTutorial) {
					show_zbyz_bool = true;
				}
			}
		}
		
		
		
		
		error_cause = string.Empty;
		num_trenes_equibocados = 0;
		num_trenes_descarrilados = 0;
		
		Application.targetFrameRate = 30; //Limits the frame rate to increase battery life
		bannerHidden = true;
		
		// Maps the screen aspect to a 0..1 blend factor. A 16:9 screen (1.7777) gives 0, so the
		// FOV is 14. A 4:3 screen (1.3333) gives -2.25 * -0.4444 = 1.0, so the FOV is 18.
		// Mathf.Lerp clamps the factor, so wider screens stay at 14 and narrower ones at 18.
		float aspect = (float) Screen.width / Screen.height;
		aspect = -2.250000F * (aspect - 1.7777F);

// ---------------- 视野大小 start ---------------
		camera.fieldOfView = Mathf.Lerp(14, 18, aspect);
// ---------------- 视野大小 end -----------------
		
		tex_bg = (Texture)Resources.Load("Textures/pause_bg");
		
		// A second copy is kept as rect_tutorial_bottom_original, so the working rect can be
		// restored after it is changed.
		rect_tutorial_bottom = MainMenu.GetRealRect(0, 576, 1280, 144);
		rect_tutorial_bottom_original = MainMenu.GetRealRect(0, 576, 1280, 144);
		
		rect_bg = MainMenu.GetRealRect(128, 27, 1024, 672);
		
		// Only computed when an image is assigned. drawRectTutorial rebuilds this rect from the
		// bottom strip on every call anyway.
		if(tutorial_image!=null){
			tutorial_img_rect = MainMenu.GetRealRect(64 ,756 ,320, 312);
		}
		
		num_clicks = 0;
		num_tnt_restantes = numTNT;
		gold_earned = 0;
		passengers_earned[0] = 0;
		passengers_earned[1] = 0;
		passengers_earned[2] = 0;
		passengers_earned[3] = 0;
		
		click_clip = (AudioClip)Resources.Load("Audio/click",typeof(AudioClip));
		ding_clip = (AudioClip)Resources.Load("Audio/Rails/Start",typeof(AudioClip));
		yahoo_clip = (AudioClip)Resources.Load("Audio/WinLoose/Level complete con yahoo",typeof(AudioClip));
		// Alternates between two clip names by scene index: even indexes load "Try again1" and odd
		// ones "Try again2".
		try_again_clip = (AudioClip)Resources.Load("Audio/WinLoose/Try again"+(Application.loadedLevel%2+1),typeof(AudioClip));

		tex_addcoins = (Texture)Resources.Load("Buttons/addcoins");
		
		// Audio defaults to on (1); 0 mutes and pauses the AudioListener globally.
		int audioon = PlayerPrefs.GetInt("GameAudio",1);
		if (audioon == 0) {
			AudioListener.volume = 0;
			AudioListener.pause = true;			
		}else {
			AudioListener.volume = 1f;
			AudioListener.pause = false;
		}
		
		// Time.timeScale 0 freezes scaled time until startLevel or resume. OnGUI keeps working
		// because it measures time with realtimeSinceStartup.
		start_time = Time.realtimeSinceStartup;
		Time.timeScale = 0;

		rect_title = MainMenu.GetRealRect(128,144,1024,288);
		rect_button_levels = MainMenu.GetRealRect(210,460,210,90);
		rect_button_restart = MainMenu.GetRealRect(510,460,210,90);
		// The use-hint button shares the restart button's rect, and skip shares next's rect. The
		// fail panel draws one button of each pair, depending on LevelUseHint_, and the win panel
		// draws next.
		rect_button_usehint = MainMenu.GetRealRect(510,460,210,90);
		rect_button_next = MainMenu.GetRealRect(810,460,210,90);
		rect_button_skip = MainMenu.GetRealRect(810,460,210,90);
		rect_button_pause = MainMenu.GetRealRect(22,22,90,90);
		rect_button_lupa = MainMenu.GetRealRect(832,432,128,128);
		rect_tutplay = MainMenu.GetRealRect(576,504,128,128);
		rect_tut = MainMenu.GetRealRect(128,72,1024,576);


//------排行榜 start
		tex_pRank_bg = (Texture)Resources.Load("Textures/rankinglist");
		rect_pRank_bg = MainMenu.GetRealRect(140,40,1026.9f,610.4f);
		tex_backbutton = (Texture)Resources.Load("Buttons/back");
//------排行榜 end
		rect_alert = MainMenu.GetRealRect(344,154,604,361);
		
		
		
//------折百元赢机油 start
		tex_zbyz_bg = (Texture)Resources.Load("Textures/zbyz");
		tex_zbyz_btn = (Texture)Resources.Load("Buttons/zbyz_0");
		tex_zbyz_close = (Texture)Resources.Load("Buttons/close");
		rect_zbyz_bg = MainMenu.GetRealRect(60,100,1100,555);
		rect_zbyz_btn = MainMenu.GetRealRect(530,530,284,109);
		rect_zbyz_close = MainMenu.GetRealRect(1000,100,77,77);
//------折百元赢机油 end

		tex_levels = (Texture)Resources.Load("Buttons/backlevels");
		tex_restart = (Texture)Resources.Load("Buttons/reload");
		tex_usehint = (Texture)Resources.Load("Buttons/solution_use");
		tex_next = (Texture)Resources.Load("Buttons/next");
		tex_skip = (Texture)Resources.Load("Buttons/skip");
		tex_goon = (Texture)Resources.Load("Buttons/goon_button");
		tex_play = (Texture)Resources.Load("Buttons/play");
		tex_no = (Texture)Resources.Load("Buttons/no");
		tex_pause = (Texture)Resources.Load("Buttons/pause");
		tex_star = (Texture)Resources.Load("Buttons/star");
		tex_bomb = (Texture)Resources.Load("Buttons/bomb");
		tex_gold = (Texture)Resources.Load("Buttons/gold");
		tex_icon1 = (Texture)Resources.Load("Buttons/solution_icon");
		tex_icon2 = (Texture)Resources.Load("Buttons/caracol_icon");
		tex_icon3 = (Texture)Resources.Load("Buttons/pause_downicon");
		tex_teacher_bg = (Texture)Resources.Load("Textures/blackBackGround");
		
		
		

//------排行榜 start ----------
		tex_rankbtn = (Texture)Resources.Load("Buttons/ranks");
		rect_rankbtn = MainMenu.GetRealRect(20,601,161,90);
//------排行榜 end ----------

//------分享 start ----------
		tex_wxsharebtn = (Texture)Resources.Load("Buttons/wxshare");
		rect_wxsharebtn = MainMenu.GetRealRect(1000,615,199,57);
//------分享 end ----------
		
		//左上角
		rect_propsBg = MainMenu.GetRealRect(128,101,1024,538);
		tex_buyintentsleftbtn = (Texture)Resources.Load("Buttons/buytrain");
		rect_button_buyintentsleft = MainMenu.GetRealRect(560,6,128,70);
		tex_leftTopBg = (Texture)Resources.Load("Textures/bg_lefttopbk");
		rect_leftTopBg = MainMenu.GetRealRect(0,0,717,80);
		tex_rightTopBg = (Texture)Resources.Load("Textures/bg_righttopbk");
		rect_rightTopBg = MainMenu.GetRealRect(832,0,717,80);
		

		//快速购买 start ---
		tex_shopButton = (Texture)Resources.Load("Buttons/shop");
		rect_shopButton = MainMenu.GetRealRect(1140,6,128,70);
		//快速购买 end ---
		


//---道具购买 start
		tex_props = new Texture[6];
		
		// Props 0 and 5 use _jx texture variants while teaching. The selected texture for prop 5
		// is the same path as the unselected one, so the hint button looks the same either way.
		String tmp_speeddown2_0_path = "Buttons/speeddown2_0";
		String tmp_speeddown2_1_path = "Buttons/speeddown2_1";
		String tmp_solution_use_0_path = "Buttons/solution_0";
		
		if (state == StateTutorial) {
			tmp_speeddown2_0_path = "Buttons/speeddown2_0_jx";
			tmp_speeddown2_1_path = "Buttons/speeddown2_1_jx";
			tmp_solution_use_0_path = "Buttons/solution_0_jx";
		}
		//减速2
		tex_props[0] = (Texture)Resources.Load(tmp_speeddown2_0_path);
		//减速1
		tex_props[1] = (Texture)Resources.Load("Buttons/speeddown1_0");
		//常速
		tex_props[2] = (Texture)Resources.Load("Buttons/speed_normal_0");
		//隐身火车
		tex_props[3] = (Texture)Resources.Load("Buttons/removeblacktrain_0");
		//消极旅客
		tex_props[4] = (Texture)Resources.Load("Buttons/removecar_0");
		//提示
		tex_props[5] = (Texture)Resources.Load(tmp_solution_use_0_path);

		//选择过后对应的图
		tex_props_selected = new Texture[6];
		//减速2
		tex_props_selected[0] = (Texture)Resources.Load(tmp_speeddown2_1_path);
		//减速1
		tex_props_selected[1] = (Texture)Resources.Load("Buttons/speeddown1_1");
		//常速
		tex_props_selected[2] = (Texture)Resources.Load("Buttons/speed_normal_1");
		//隐身火车
		tex_props_selected[3] = (Texture)Resources.Load("Buttons/removeblacktrain_1");
		//消极旅客
		tex_props_selected[4] = (Texture)Resources.Load("Buttons/removecar_1");
		//提示
		tex_props_selected[5] = (Texture)Resources.Load(tmp_solution_use_0_path);
		// Default selection is normal speed (index 2).
		selectedProps = new int[]{0,0,1,0,0,0};
		
		// Key order must match the selectedProps index order.
		localStoreSelectedPropsKey = new String[]{"Prop_SpeedDown2","Prop_SpeedDown1","Prop_SpeedNormal","Prop_RemoveBlackTrain","Prop_RemoveCar","Prop_Hint"};
		
		
		// Restores props bought on an earlier visit. A missing key reads as 0, so outside teaching
		// index 2 becomes 0 unless it was saved as 1.
		if (state != StateTutorial) {
			for (int i=0;i<5;i++) {
				selectedProps[i] = PlayerPrefs.GetInt(localStoreSelectedPropsKey[i],0);
			}
		}

//---道具购买 end

		tex_backLevelButton = (Texture)Resources.Load("Buttons/cancle");
		rect_backLevelButton = MainMenu.GetRealRect(26,644,154,79);
		
		tex_entergameButton = (Texture)Resources.Load("Buttons/play_entergame");
		rect_entergameButton = MainMenu.GetRealRect(1050,648,205,72);
		
		tex_teacherwordbg = (Texture)Resources.Load("Textures/teacherwordbg");
		
		//弹出礼包 start
		tex_shlibaobg = (Texture)Resources.Load("Textures/shenhaolibao");
		rect_shlibaobg = MainMenu.GetRealRect(250,100,825,555);
		
		rect_quxiao = MainMenu.GetRealRect(390,525,172,115);
		rect_buchong = MainMenu.GetRealRect(813,525,172,115);
		//弹出礼包 end

		tex_ready = (Texture)Resources.Load("Textures/ready_bg");
		tex_ready3 = (Texture)Resources.Load("Textures/ready_bg3");
		tex_level_complete = (Texture)Resources.Load("Buttons/levelbg");
		
		tex_get_free = (Texture)Resources.Load("Buttons/get_free");
		
		tex_close = (Texture)Resources.Load("Buttons/close");
		tex_close_ads = (Texture)Resources.Load("Buttons/bannerclose");
		tex_button_close_ads = (Texture)Resources.Load("Buttons/button_close_ads");

		tex_arrow = (Texture)Resources.Load("Textures/arrow");
		rect_arrow = MainMenu.GetRealRect(0,0,0,0);
		
		tex_passengers = new Texture[4];
		tex_passengers[0] = (Texture)Resources.Load("Textures/passenger0");
		tex_passengers[1] = (Texture)Resources.Load("Textures/passenger1");
		tex_passengers[2] = (Texture)Resources.Load("Textures/passenger2");
		tex_passengers[3] = (Texture)Resources.Load("Textures/passenger3");
		
		tutorial_tex = (Texture)Resources.Load("Textures/tutorial_bg");
		tutorial_rect = MainMenu.GetRealRect(128, 547, 1024, 144);
		tutorial_rect_original =  MainMenu.GetRealRect(128, 547, 1024, 144);
		
		rect_bg2 = MainMenu.GetRealRect(0,-76,640,180);
		rect_play2 = MainMenu.GetRealRect(474,12,128,128);
		rect_bg3 = MainMenu.GetRealRect(640,-85,640,190);
		//----------button back
		rect_button_back = MainMenu.GetRealRect(64,590,94,94);

		rect_next = MainMenu.GetRealRect(569,417,143,143);
		
		// Trains are gathered once here; trains hidden later by prop 3 stay in this array and are
		// still examined by checkFinal.
		respawns = GameObject.FindGameObjectsWithTag("Player");
		txt = GameObject.Find("wintext");
		// Uses the legacy GameObject.active property to hide the win text at level start.
		if(txt!=null) txt.active = false;
		
		hay_fantasmas = false;
		// A train with color 0 marks the level as having the kind of train prop 3 removes.
		foreach(GameObject train in respawns) {
			TrainMovement tc = train.GetComponent<TrainMovement>();
			if (tc.color == 0) hay_fantasmas = true;
		}
		respawns_cars = GameObject.FindGameObjectsWithTag("car");
		if (respawns_cars.Length > 0) hay_coches = true;
		
		rect_buy = MainMenu.GetRealRect(723,4,64,64);
		rect_free = MainMenu.GetRealRect(723,4,64,64);					
		
		textstyle = new GUIStyle();
		textstyle.fontSize = 70;
		textstyle.normal.textColor = Color.white;
		textstyle.alignment = TextAnchor.MiddleCenter;
		
		butstyle = new GUIStyle();
		
		buttonstyle = new GUIStyle();
		buttonstyle.normal.textColor = Color.white;
		buttonstyle.alignment = TextAnchor.MiddleCenter;
		
		alertstyle = new GUIStyle();
		alertstyle.normal.textColor = Color.white;
		alertstyle.alignment = TextAnchor.MiddleCenter;
		rect_alert_ok = MainMenu.GetRealRect(720,400,172,115);
		rect_alert_no = MainMenu.GetRealRect(420,400,172,115);
		
		// An empty inspector value means no tutorial; otherwise the key is localized in place.
		if (tutorial == "") tutorial = null;
		else {
			tutorial = LocaleManager.getLiteral(tutorial);
			is_tutorial = true;
		}
		
		if (numTNT >0) has_tnt = true;
		else has_tnt = false;
		
		rect_remove_ads = MainMenu.GetRealRect(0,0,0,0);
		rect_remove_ads_button = MainMenu.GetRealRect(0,0,0,0);
		
		// Skips left, defaulting to 1 when the pref has never been written.
		skips_left = PlayerPrefs.GetInt("NumberSkipsLeft",1);
		
		// Fetched from the same GameObject. OnGUI calls PlaySolution on it whenever a replay is
		// requested, so the component must be present on levels that allow the hint.
		solutionRecorder = (SolutionRecorder) gameObject.GetComponent(typeof(SolutionRecorder) );
		

//---体力处理 start
		intents_left_last_time = MainMenu.intents_left_last_time;
		// With no stored timestamp, intents are reset to the full default and saved.
		if (intents_left_last_time == string.Empty) {
			MainMenu.intents_left = MainMenu.DefaultIntentsLeft;
			PlayerPrefs.SetInt("intents_left",MainMenu.intents_left);
			PlayerPrefs.Save();
		}else MainMenu.intents_left = PlayerPrefs.GetInt("intents_left",MainMenu.DefaultIntentsLeft);
		
		// Refills the intents earned while away. For example, with RecoveryOneIntentLeftTime 600
		// and 1900 seconds since the timestamp, tmp_left is 3, capped at DefaultIntentsLeft. The
		// timestamp is then set to now, so the 100 leftover seconds are not carried forward.
		if (MainMenu.intents_left < MainMenu.DefaultIntentsLeft) {
			DateTime T = DateTime.Parse(intents_left_last_time);
			double tmpSec = (DateTime.Now - T).TotalSeconds;
			int tmp_left = (int)(tmpSec / RecoveryOneIntentLeftTime);// 距离现在  生成多少体力
			MainMenu.intents_left = Mathf.Min(MainMenu.intents_left + tmp_left, MainMenu.DefaultIntentsLeft);
			intents_left_last_time = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
			MainMenu.intents_left_last_time = intents_left_last_time;
			PlayerPrefs.SetString("intentsLeftLastTime",intents_left_last_time);
			PlayerPrefs.Save();
		}
		
		// Saved on every Start, so the regenerated count survives even when no level is played.
		PlayerPrefs.SetInt("intents_left",MainMenu.intents_left);
		PlayerPrefs.Save();
		// Gates both enter buttons and the READY text; intentsTimer sets it true again when an
		// intent returns.
		MainMenu.isCanEnterPlay = (MainMenu.intents_left > 0);
//---体力处理 end

		intents_rect = MainMenu.GetRealRect(220,6,51,51);
		tex_intent_no = (Texture)Resources.Load("Buttons/vida_lost");
		tex_intent_yes = (Texture)Resources.Load("Buttons/vida_on");

		// One remaining intent arms the one-try-left alert on the ready screen.
		if (MainMenu.intents_left == 1) {
			showing_hint = true;
		}
	}

	
	/// <summary>
	/// Runs each frame in this order: fps sampling, any pending paid skip, a rank refresh when a
	/// player name has arrived, the end-of-level camera move, and finally the Android hardware
	/// keys.
	/// </summary>
	public virtual void Update () {
		frames++;
		float now = Time.realtimeSinceStartup;
		if (now >= lastInterval + updateInterval) {
			fps = frames;
            frames = 0;
            lastInterval = now;
        }
		
		if (Purches_skipSuccess) {
			SkipCurrentPoint();
		}
		
		// A non-empty name from AndroidManager is copied and triggers one rank fetch. Clearing it
		// afterwards keeps the fetch from repeating every frame.
		if (AndroidManager.GetInstance().TempMyPlayerName != string.Empty) {
			MainMenu.MyPlayerName = AndroidManager.GetInstance().TempMyPlayerName;
			StartCoroutine(MainMenu.getRankInfo());
			AndroidManager.GetInstance().TempMyPlayerName = string.Empty;
		}
		
		if (finished_level) {
			// Progress over two seconds of scaled Time.time; after 1 second it is 0.5, and past 1
			// the animation stops.
			float percentageComplete = (Time.time - finished_level_time)/2F;
			
			if (percentageComplete <= 1) {
				Vector3 newPos    = new Vector3(iTween.easeOutCubic(finished_level_start.x, finished_level_end.x, percentageComplete),
				                                iTween.easeOutCubic(finished_level_start.y, finished_level_end.y, percentageComplete),
				                                iTween.easeOutCubic(finished_level_start.z, finished_level_end.z, percentageComplete));
				transform.position  = newPos;
				
				Quaternion wantedRotation = Quaternion.LookRotation(finished_level_train.transform.position - transform.position);
				transform.rotation = Quaternion.Slerp(transform.rotation, wantedRotation, iTween.easeOutCubic(0f, 1f, percentageComplete*percentageComplete));
				
				// Narrows the FOV by up to 12 degrees as progress goes from 0 to 1.
				Camera.main.fieldOfView = finished_level_fov - 12 * percentageComplete;
			} else {
				finished_level = false;
			}
		}
		
		if (Application.platform == RuntimePlatform.Android) {
			// Back key handling. An open shop is closed first. The ready, prop and teaching
			// screens leave for intro_level. Pause resumes at the chosen speed. A running level
			// pauses, and a finished one leaves.
			if ( Input.GetKeyUp(KeyCode.Home) || Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Menu) ) {
				if (InAppPayments.is_enabled) InAppPayments.is_enabled = false;
				else {
					if (state == StateReady) {
						AudioSource.PlayClipAtPoint(click_clip,transform.position);
						Application.LoadLevel("intro_level");
					}else if (state == StatePause) {
						Time.timeScale = timeScale;
						state = StatePlaying;
					}else if (state == StateSelectProps || state == StateTutorial) {
						AudioSource.PlayClipAtPoint(click_clip,transform.position);
						Application.LoadLevel("intro_level");
					}else {
						if (!finished) {
							Time.timeScale = 0;
							state = StatePause;
						}else {
							AudioSource.PlayClipAtPoint(click_clip,transform.position);
							Application.LoadLevel("intro_level");
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Keeps only the first cause recorded since Start cleared the field.
	/// </summary>
	public static void setErrorCause (string e) {
		if (error_cause == "") error_cause = e;
	}
	
	/// <summary>
	/// Returns 0 while play continues, 1 for failure and 2 for a win. Derailment wins over every
	/// other outcome. Otherwise the level ends only when every non-wagon train with color above 0
	/// is finalizado; color-0 trains are not waited for. It then checks gold first and passengers
	/// second, and sets error_cause on failure.
	/// </summary>
	public virtual int checkFinal(){
		bool sin_avisar = true;
		bool descarrilado = false;
		bool ok_passengers = true;
		int i = 0;
		
		foreach(GameObject train in respawns) {
			TrainMovement tc = train
				.GetComponent<TrainMovement>();
			// Any coloured engine still running keeps sin_avisar false, so the result stays 0.
			if(tc.color > 0 && tc.is_wagon == false && tc.finalizado == false) {
				sin_avisar = false;
			}
			
			// An engine that finished in the wrong place counts as derailed.
			if(tc.is_wagon == false && tc.finalizado==true &&  tc.finalizado_ok == false){
				descarrilado = true;
				goToTrain(train);
			}
			// A train counts as derailed only after tiempo_descarrilado reaches 3, which leaves a
			// delay before the fail panel.
			if(tc.descarrilado == 1 && tc.tiempo_descarrilado >=3){
				descarrilado = true;
				goToTrain(train);
				
			}
		}
		
		// Runs on every call, so error_cause can be set to MISSING_PASSENGERS while play is still
		// going. total is summed but not used in the result.
		int total = 0;
		for(i=0;i<4;i++) {
			total += passengers_earned[i];
			if (targetPassengers[i] > 0 && passengers_earned[i] < targetPassengers[i]) {
				error_cause = "MISSING_PASSENGERS";
				ok_passengers = false;
			}
		}
		
		if(descarrilado) {
			return 1;
		}else if (sin_avisar) {
			// Example: targetMoney 100 and gold_earned 80 with all trains arrived returns 1 with
			// NOT_ENOUGH_MONEY, even if the passenger quotas are met.
			if (!(gold_earned >= targetMoney)) {
				error_cause = "NOT_ENOUGH_MONEY";
				return 1;
			}else{
				if(ok_passengers) {
					return 2;
				}else{
					error_cause = "MISSING_PASSENGERS";
					return 1;
				}
			}
		}
		return 0;
	}
	
	/// <summary>
	/// The image is 1.2 times as tall as the bottom strip, its width keeps the texture's aspect, it
	/// starts 5% into the strip and rises 10% of the strip height above it. For a strip 144 high
	/// and a 320x312 texture, the rect is 172.8 high and about 177.2 wide.
	/// </summary>
	public virtual void drawRectTutorial(Texture tut_img) {
		float height = rect_tutorial_bottom.height * 1.2f;
		float width = height * tut_img.width / tut_img.height;
		tutorial_img_rect.x = rect_tutorial_bottom.xMin+ rect_tutorial_bottom.width*0.05f;
		tutorial_img_rect.y = rect_tutorial_bottom.yMin - rect_tutorial_bottom.height * 0.1f;
		tutorial_img_rect.width = width;
		tutorial_img_rect.height = height;
		GUI.DrawTexture(tutorial_img_rect, tut_img);
	}
	
	/// <summary>
	/// Returns 0 with no click, 1 when the cost was affordable and has been deducted, and 2 when
	/// coins were short and the shop flag was raised for the next OnGUI call. Passing true for
	/// `enabled` greys the button out; GUI.enabled is forced back to true at the end whatever it
	/// was before.
	/// </summary>
	public virtual int showButtonIAP(Rect rect, string label, int cost, bool enabled) {
		int result = 0;
		
		buttonstyle.normal.background = (Texture2D)tex_get_free;
		if (enabled) GUI.enabled = false;
		if(GUI.Button(rect,string.Empty,buttonstyle)) {
			if (LevelSelection.coins_manager.GetPoints() >= cost) {
				result = 1;
				LevelSelection.coins_manager.SpendPoints(cost);
			}else {
				InAppPayments.is_enabled = true;
				result = 2;
			}
		}
		MainMenu.showLabel(rect.xMin, rect.yMin, rect.width, rect.height,26, LocaleManager.getLiteral(label)+": "+MainMenu.formatNumber(String.Empty + cost));
		GUI.enabled = true;
		
		return result;
		
	}
	
	/// <summary>
	/// Same result codes as the label overload. It also leaves MainMenu.default_anchor at
	/// MiddleCenter for any label drawn after it.
	/// </summary>
	public virtual int showButtonIAP(Rect rect, Texture texture, int cost, bool enabled) {
		Debug.Log("WorldUpdate  showButtonIAP");
		int result = 0;
		buttonstyle.normal.background = (Texture2D)texture;
		if (enabled) GUI.enabled = false;
		if(GUI.Button(rect,string.Empty,buttonstyle)) {
			if (LevelSelection.coins_manager.GetPoints() >= cost) {
				result = 1;
				LevelSelection.coins_manager.SpendPoints(cost);
			}else {//跳出购买窗口
				InAppPayments.is_enabled = true;
				result = 2;
			}
		}
		
		MainMenu.default_anchor = TextAnchor.MiddleCenter;
		MainMenu.showLabel(rect.xMin, rect.yMin, rect.width, rect.height,26, MainMenu.formatNumber(String.Empty + cost));

		GUI.enabled = true;
		
		return result;
	}

	/// <summary>
	/// True when either slowdown prop, index 0 or 1, is selected.
	/// </summary>
	public virtual bool isSpeedDownSelected() {
		bool flag = selectedProps[0] == 1;
		if (!flag) {
			flag = selectedProps[1] == 1;
		}
		return flag;
	}

	/// <summary>
	/// True when selectedProps index 3 or 4 is set.
	/// </summary>
	public virtual bool isRemoveCarSelected () {
		bool flag = selectedProps[3] == 1;
		if (!flag) {
			flag = selectedProps[4] == 1;
		}
		return flag;
	}


	
	/// <summary>
	/// Draws prop button `type` and returns 1 only on the click that buys it. The cost is 0 while
	/// teaching. A prop already selected is not charged again. A shortage sets isNeedCoins so OnGUI
	/// shows the coin popup next; for example, a cost of 200 with 150 coins returns 0. The
	/// `enabled` argument is not read.
	/// </summary>
	public virtual int showButtonIAP_China(int type, bool enabled, bool isTeach) {
		int result = 0;
		int cost = getPropCost(type);
		if (isTeach) cost = 0;
		if (selectedProps[type] == 0) {
			buttonstyle.normal.background = (Texture2D)tex_props[type];
		}else {
			buttonstyle.normal.background = (Texture2D)tex_props_selected[type];
		}

		// The normal-speed button shows as selected whenever neither slowdown is chosen,
		// regardless of selectedProps[2].
		if (type == 2) {//普速按钮
			if (selectedProps[0] == 1 || selectedProps[1] == 1) {
				//上个减速状态被选中了
				buttonstyle.normal.background = (Texture2D)tex_props[type];//置灰
			}else {
				buttonstyle.normal.background = (Texture2D)tex_props_selected[type];
			}
		}

		
		Rect textRect = getPropRect(type);
		
		if(GUI.Button(textRect,string.Empty,buttonstyle)) {
			// Once a slowdown is chosen, clicks on any of the three speed buttons do nothing, so
			// the speed choice cannot be changed on this screen.
			if (type < 3 && isSpeedDownSelected()) {
				//返回
			}else {
				if (selectedProps[type] == 1) {
					//已选择
				}else if (LevelSelection.coins_manager.GetPoints() >= cost) {
					result = 1;
					LevelSelection.coins_manager.SpendPoints(cost);
				}else {
					isNeedCoins = true;
				}
			}
			
		}
		
		return result;
	}


	
	/// <summary>
	/// Moves the arrow one unit per call, right and up, then back, between rect_arrow_from.x and
	/// rect_arrow_target.x. OnGUI can run more than once per frame for separate GUI events, so the
	/// visible speed follows the event count, not the time.
	/// </summary>
	public virtual void showArrow() {
		
		// An x of 0 or below, as set in Start or by the teaching step reset, restarts the arrow at
		// its start point.
		if (rect_arrow.x <= 0) rect_arrow = rect_arrow_from;
		
		if (rect_arrow.x >= rect_arrow_target.x) rect_x_value = -1;
		
		if (rect_arrow.x <= rect_arrow_from.x) rect_x_value = 1;
		
		rect_arrow.x = rect_arrow.x + 1*rect_x_value;
		rect_arrow.y = rect_arrow.y - 1*rect_x_value;
		
		GUI.DrawTexture(rect_arrow, tex_arrow);
	}

	
	/// <summary>
	/// Draws the ranking board. The back button only clears MainMenu.isShowPlayerRank, which makes
	/// OnGUI leave this screen on the next pass.
	/// </summary>
	public virtual void showRank() {
		GUI.DrawTexture(rect_pRank_bg, tex_pRank_bg);
		buttonstyle.normal.background = (Texture2D)tex_backbutton;
		if(GUI.Button(MainMenu.GetRealRect(10,640,173,95),string.Empty,buttonstyle)) {
			MainMenu.isShowPlayerRank = false;
		}

		// Rows are drawn only when AndroidManager reports result code "0". Field 0 flags the
		// current player, whose rows turn yellow; 1 is the rank, 2 the name and 3 the score.
		if (AndroidManager.GetInstance().getRankInfoResultCode() == "0") {
			
			string tmpRankIndex = string.Empty;
			string tmpPlayerName = string.Empty;
			string tmpRankScore = string.Empty;
			string tmpIsMe = "0";

			String tmpKey = "toplist";
			int tmpPlayerCount = AndroidManager.GetInstance().getPlayersCount(tmpKey);
			int i=0;

			// Left column from "toplist", showing name and score. Each row sits 10.2% of the
			// screen height below the previous one.
			for (i=0;i<tmpPlayerCount;i++) {
				tmpIsMe = AndroidManager.GetInstance().getPlayerInfo (tmpKey,i, 0);
				tmpPlayerName = AndroidManager.GetInstance().getPlayerInfo (tmpKey,i, 2);
				tmpRankScore = AndroidManager.GetInstance().getPlayerInfo (tmpKey,i, 3);
				MainMenu.default_color = (tmpIsMe=="1")?Color.yellow:Color.white;
				MainMenu.showLabel(Screen.width*0.22f,Screen.height*(0.363f+i*0.102f),Screen.width*0.13f,Screen.height*0.05f,40,tmpPlayerName);

				MainMenu.default_color = (tmpIsMe=="1")?Color.yellow:Color.white;
				MainMenu.showLabel(Screen.width*0.32f,Screen.height*(0.365f+i*0.102f),Screen.width*0.1f,Screen.height*0.05f,40,tmpRankScore);

			}


			// Right column from "rangelist", which also shows the rank index.
			tmpKey = "rangelist";
			tmpPlayerCount = AndroidManager.GetInstance().getPlayersCount(tmpKey);
			for (i=0;i<tmpPlayerCount;i++) {
				tmpIsMe = AndroidManager.GetInstance().getPlayerInfo (tmpKey,i, 0);
				tmpRankIndex = AndroidManager.GetInstance().getPlayerInfo (tmpKey,i, 1);
				tmpPlayerName = AndroidManager.GetInstance().getPlayerInfo (tmpKey,i, 2);
				tmpRankScore = AndroidManager.GetInstance().getPlayerInfo (tmpKey,i, 3);
				MainMenu.default_color = (tmpIsMe=="1")?Color.yellow:Color.white;
				MainMenu.showLabel(Screen.width*0.5f,Screen.height*(0.363f+i*0.102f),Screen.width*0.1f,Screen.height*0.05f,40,tmpRankIndex);

				MainMenu.default_color = (tmpIsMe=="1")?Color.yellow:Color.white;
				MainMenu.showLabel(Screen.width*0.62f,Screen.height*(0.363f+i*0.102f),Screen.width*0.13f,Screen.height*0.05f,40,tmpPlayerName);

				MainMenu.default_color = (tmpIsMe=="1")?Color.yellow:Color.white;
				MainMenu.showLabel(Screen.width*0.72f,Screen.height*(0.365f+i*0.102f),Screen.width*0.1f,Screen.height*0.05f,40,tmpRankScore);
			}

		}
	}
	
	
	/// <summary>
	/// Two modes share one flag. With true it runs after a failure, and at most once, only while
	/// coins are below 2500. With false it is the coin-shortage popup and always shows. Either
	/// button sets isShowSHLiBao to 1; in coin-shortage mode it also clears isNeedCoins so OnGUI
	/// returns to normal.
	/// </summary>
	public virtual void showSHLiBao(bool isShehao) {
		// The failure mode never appears on world 0 levels below 8, or while a solution replay is
		// pending.
		if (isShehao && MainMenu.currentWorld == 0 && MainMenu.currentLevel < 8) return;

		if (LevelSelection.isWillTutorial) return;

		// Example for the failure mode: with 1800 coins and the flag still -1, it becomes 0 and
		// the popup shows. Once dismissed it is 1, so later failures return at the flag check.
		bool short_of_coins = ((isShehao && LevelSelection.coins_manager.GetPoints() < 2500) || !isShehao);
		bool not_shown_yet = ((isShehao && isShowSHLiBao == -1) || !isShehao);

		if (short_of_coins) {
			if (not_shown_yet) isShowSHLiBao = 0;
		}
		
		// For non-zero values the method draws nothing. The label position below also uses
		// Screen.width for its y value.
		if (isShowSHLiBao != 0) return;
		buttonstyle.normal.background = (Texture2D)tex_shlibaobg;
		GUI.Box(rect_shlibaobg, string.Empty, buttonstyle);
		string tmpString = LocaleManager.getLiteral((!isShehao) ? "NEED_MORE_COINS1": "SHENHAO_LIBAO");
		MainMenu.showLabel(Screen.width * 0.5f, Screen.width*0.2f, Screen.width*0.3f,Screen.width*0.04f,60, tmpString);
		
		alertstyle.normal.background = (Texture2D)tex_no;
		// Cancel still opens the shop by setting InAppPayments.is_enabled.
		if (GUI.Button(rect_quxiao,string.Empty,alertstyle)) {
			Debug.Log("shen hao li bao no!!!!!!");
			InAppPayments.is_enabled = true;
			if (isShehao) {
				isShowSHLiBao = 1;
			}else {
				isShowSHLiBao = 1;
				isNeedCoins = false;
			}
		}

		alertstyle.normal.background = (Texture2D)tex_addcoins;
		if (GUI.Button(rect_buchong,string.Empty,alertstyle)) {
			Debug.Log("shen hao li bao buy!!!!!!");
			InAppPayments.BuySHLiBaoFunc();
			if (isShehao) {
				isShowSHLiBao = 1;
			}else {
				isShowSHLiBao = 1;
				isNeedCoins = false;
			}
		}
	}
	
	/// <summary>
	/// Screens are tried in priority order: the open shop, the coin popup, a pending payment
	/// result, the ranking board, then the current state. Each earlier screen returns before
	/// anything later is drawn. Alerts and the zbyz popup are drawn last, above everything else.
	/// </summary>
	public virtual void OnGUI () {
		Debug.Log("WorldUpdater function OnGUI()  "+MainMenu.firstStart+"  state="+state);
		// Realtime since start_time, used for the ready-text fade and for delaying the pause
		// button.
		float t = Time.realtimeSinceStartup - start_time;
		Rect r;
		
		if (InAppPayments.is_enabled) {
			showCoins();
			showShopButton();
			return;
		}else if (isNeedCoins) {
			showSHLiBao(false);
			return;
		}else if (InAppPayments.PayResultSuccess) return;
		
		if (MainMenu.isShowPlayerRank) {
			showRank();
			return;
		}
		
		// With an alert or the zbyz popup open, every control drawn below is inert until
		// GUI.enabled is restored at the end.
		if (alert_visible || show_zbyz_bool) GUI.enabled = false;
		
		Rect rect;
		rect = new Rect();
		
		if (state == StateTutorial) {
			// A pending replay request is consumed here. The recorded solution starts and the
			// level is force-started, which spends no intent because solucion_activa is already
			// true.
			if (LevelSelection.isWillTutorial) {//用体力换提示
				LevelSelection.isWillTutorial = false;
				solucion_activa = true;
				solutionRecorder.PlaySolution();
				startLevel(true);
				return;
			}
			
			is_tutorial = false;
			
			showTopLeftBk();
			showCheckPoints();
			showIntents();
			showCoins();
			showShopButton();

			//返回
	 		buttonstyle.normal.background = (Texture2D)tex_backLevelButton;
			// In teaching, the back button and the first enter button are drawn but only log; the
			// dark overlay drawn after them covers them.
			if(GUI.Button(rect_backLevelButton,string.Empty,buttonstyle)) Debug.Log("back.......teach....");
			
			if(teach_7_step == 1) {
				buttonstyle.normal.background = (Texture2D)tex_entergameButton;
				if(GUI.Button(rect_entergameButton,string.Empty,buttonstyle)) Debug.Log("enter the game.......teach....");
			}
			
			
			// The background prop images are drawn as plain textures under a full-screen dark
			// overlay. Only the taught prop button and the step-2 enter button are drawn above the
			// overlay and respond.
			showBG(rect_propsBg);
			//减速2
			if (MainMenu.currentLevel == TeachLevelIndex04) 	GUI.DrawTexture(getPropRect(0),tex_props[0]);
			//减速1
			GUI.DrawTexture(getPropRect(1), tex_props[1]);
			//常速
			GUI.DrawTexture(getPropRect(2), tex_props[2]);
			//提示
			if (MainMenu.currentLevel == TeachLevelIndex03) 	GUI.DrawTexture(getPropRect(5), tex_props[5]);
			

			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), tex_teacher_bg);
			
			// The enter button becomes live only after the taught prop has been taken.
			if (teach_7_step == 2) {
				
				
				buttonstyle.normal.background = (Texture2D)tex_entergameButton;
				if(GUI.Button(rect_entergameButton,string.Empty,buttonstyle)) {
					
					Debug.Log("enter the game.......");
					// Without intents the level can't start, and the need-more-lives alert is
					// raised instead.
					if (!MainMenu.isCanEnterPlay) {
						Debug.Log("need more intents left");
						createAlert(LocaleManager.getLiteral("NEED_MORE_LEFT"),AlertTypeNeedMoreLifes);
						return;
					}
					
					if (selectedProps[0] == 1) {
						timeScale = 0.7F;// 减速按钮 不需要使用次数计数
					}
					PlayerPrefs.SetInt("Teacher_"+ MainMenu.currentWorld+"_"+ MainMenu.currentLevel, 1);
					state =  StateReady;
				}
			}
			
			//显示需要消费品
			//减速2
			int tmpTranseProps = -1;
			// Level 7 teaches slowdown prop 0 at no cost. Taking it selects the prop, moves to
			// step 2 and retargets the arrow at the enter button.
			if (MainMenu.currentLevel == TeachLevelIndex03) {
				tmpTranseProps = showButtonIAP_China(0,(timeScale != 1F),true);
				if (tmpTranseProps > 0) {
					if (tmpTranseProps == 1) {
						Debug.Log("教学减速2........");
						if (MainMenu.intents_left > 0) {
							selectSpeedControl(0);
							teach_7_step = 2;
							rect_arrow.x = 0;//箭头复位
							rect_arrow_from = MainMenu.GetRealRect(1150,570,90,90);
							rect_arrow_target = MainMenu.GetRealRect(1180,570,90,90);
						}
					}
				}
			}


			//提示
			if (MainMenu.currentLevel == TeachLevelIndex04) {
				// Level 8 teaches the hint. Buying it marks teaching done and sets isWillTutorial,
				// which the top of this branch turns into solution playback on the next OnGUI
				// pass.
				tmpTranseProps = showButtonIAP_China(5,solucion_activa,true);
				if (tmpTranseProps > 0) {
					if (tmpTranseProps == 1) {
						PlayerPrefs.SetInt("Teacher_"+ MainMenu.currentWorld+"_"+ MainMenu.currentLevel, 1);
						LevelSelection.isWillTutorial = true;
					}
				}
			}
			
			showArrow();
			showTeachWords();

		}else if (state == StateSelectProps) {
			// Same replay hand-off as in teaching: the hint bought on this screen, or on the fail
			// panel before a reload, starts playback at once.
			if (LevelSelection.isWillTutorial) {//用体力换提示
				LevelSelection.isWillTutorial = false;
				solucion_activa = true;
				solutionRecorder.PlaySolution();
				startLevel(true);
				return;
			}
			
			is_tutorial = false;
			
			showTopLeftBk();
			showCheckPoints();
			showIntents();
			showCoins();
			showShopButton();
			

			//返回
	 		buttonstyle.normal.background = (Texture2D)tex_backLevelButton;
			if(GUI.Button(rect_backLevelButton,string.Empty,buttonstyle)) Application.LoadLevel("intro_level");
			
			//进入游戏
	 		buttonstyle.normal.background = (Texture2D)tex_entergameButton;
			// Entering applies the bought props and clears their saved prefs, so each purchase
			// lasts for one play. The selectedProps entries themselves stay set in memory.
			if(GUI.Button(rect_entergameButton,string.Empty,buttonstyle)) {
				Debug.Log("enter the game.......");
				if (!MainMenu.isCanEnterPlay) {
					Debug.Log("need more intents left");
					createAlert(LocaleManager.getLiteral("NEED_MORE_LEFT"),AlertTypeNeedMoreLifes);
					return;
				}
				
				// Only one speed prop applies, checked in the order 0, 1, 2. With none selected
				// timeScale stays 1.
				if(selectedProps[0]==1) {
					timeScale = 0.7F;// 减速按钮
					delBuyProps(0);
				}else if(selectedProps[1]==1){
					timeScale = 1F;
					delBuyProps(1);
				}else if(selectedProps[2]==1){
					timeScale = getTrainNormalSpeed();
					delBuyProps(2);
				}
				// Prop 3 deactivates every color-0 train for this play.
				if(selectedProps[3]==1){
					foreach(GameObject train in respawns) {//隐身火车
						TrainMovement tc=train.GetComponent<TrainMovement>();
						if(tc.color == 0) {
							train.gameObject.SetActive(false);
							delBuyProps(3);
						}
					}
				}
				// Prop 4 deactivates every object tagged "car".
				if(selectedProps[4]==1){
					foreach(GameObject car in respawns_cars) {//消极旅客
						car.SetActive(false);
						delBuyProps(4);
					}
				}
				
				state =  StateReady;
			}
			// The prop buttons are drawn after the enter button, so a purchase made on this pass
			// applies on the next click of enter.
			showCanUseProps();
			
		}else if (state == StateReady) {
			is_tutorial = false;
			showCoins();
			showShopButton();
			// Ready prompt with clicking enabled and full opacity; the player starts play by
			// tapping.
			showReadyButton(true, 1);

		}else if (state == StatePause) {
			// Pause menu: back to the level list, reload the scene, or resume at the chosen speed.
			r = MainMenu.GetRealRect(190,135,850,450);
			showBG(r);

			MainMenu.showLabel(0,0,Screen.width,Screen.height * 0.55F, 120,LocaleManager.getLiteral("PAUSED"));
			GUI.DrawTexture(MainMenu.GetRealRect(360,250,110,110),tex_icon1);
			MainMenu.showLabel(0,0,Screen.width * 1.035F, Screen.height * 0.86F,60,LocaleManager.getLiteral("PAUSE_PROPDESC0"));
			GUI.DrawTexture(MainMenu.GetRealRect(360,330,120,120),tex_icon3);
			MainMenu.showLabel(0,0,Screen.width * 1.1F, Screen.height * 1.1F,60,LocaleManager.getLiteral("PAUSE_PROPDESC1"));
			
			butstyle.normal.background = (Texture2D)tex_levels;
			if(GUI.Button(rect_button_levels,string.Empty,butstyle)) {
				
				AudioSource.PlayClipAtPoint(click_clip,transform.position);
				Application.LoadLevel("intro_level");
			}
			
			butstyle.normal.background = (Texture2D)tex_restart;
			if(GUI.Button(rect_button_restart,string.Empty,butstyle)) {
				
				AudioSource.PlayClipAtPoint(click_clip,transform.position);
				Application.LoadLevel(Application.loadedLevelName);
			}
			
			butstyle.normal.background = (Texture2D)tex_goon;
			if(GUI.Button(rect_button_skip,string.Empty,butstyle)) {
				AudioSource.PlayClipAtPoint(click_clip,transform.position);
				Time.timeScale = timeScale;
				state = StatePlaying;
			}
			
		}else {
			// For the first half second of play the ready text fades out and cannot be tapped. At
			// t = 0.25 its alpha is 0.5.
			if(t < 0.5f) {
				GUI.color = new Color(1,1,1,1-t*2);
				showReadyButton(false, 1-t*2);
				GUI.color = new Color(1,1,1,1);
			}
			
			// checkFinal is polled every pass until it reports an end. The "fallos" pref counts
			// failures, and it grows once per failure because finished is set on the same pass.
			if (!finished) {
				end = checkFinal();
				if (end > 0) {
					finished = true;
					if (end == 1 ) { //1)结局失败信息
						int fallos = PlayerPrefs.GetInt("fallos", 0);
						fallos++;
						PlayerPrefs.SetInt("fallos", fallos);
					}
					
				}
				// is_yahoo makes the win camera, the clip and time_finish happen on only one pass.
				if (end == 2) {
					if (!is_yahoo) {
						cameraWin();
						AudioSource.PlayClipAtPoint(yahoo_clip,transform.position);
						is_yahoo = true;
						time_finish = Time.realtimeSinceStartup;
						
					}
				} else if (end > 0 && !is_yahoo) {
					AudioSource.PlayClipAtPoint(try_again_clip,transform.position);
					is_yahoo = true;
				}

				// The pause button appears after 0.5 s. During a replay, a close button in the
				// same spot ends it instead.
				if (t>0.5f && !solucion_activa) {
					butstyle.normal.background = (Texture2D)tex_pause;
					if(GUI.Button(rect_button_pause,string.Empty,butstyle)) {
						AudioSource.PlayClipAtPoint(click_clip,transform.position);
						Time.timeScale = 0;
						state = StatePause;
					}
				}
				if(solucion_activa == true) {
					butstyle.normal.background = (Texture2D)tex_close;
					if(GUI.Button(rect_button_pause,string.Empty,butstyle)) {
						AudioSource.PlayClipAtPoint(click_clip,transform.position);
						finished = true;
						solution_end_timer = 4;
					}
				}
			}
			
			// The HUD is drawn only while the level is still running.
			if (!finished) showHUD();
			
			if (finished) {
				if (solucion_activa) {
					// Returns before the alert and popup drawing at the end of OnGUI, so nothing
					// else is shown while the replay winds down.
					solution_end_timer = solution_end_timer + 1*Time.deltaTime;
					if (solution_end_timer >= 5) 
						Application.LoadLevel(Application.loadedLevelName);
					return;
				}else{
					tutorial_on = false;
					
					showCoins();
					
					r = MainMenu.GetRealRect(190,135,850,450);
					
					
					if (end == 2) {//胜利
						showBG(r);
						MainMenu.showLabel(0, 0,Screen.width,Screen.height*0.55F,90, LocaleManager.getLiteral("LEVEL_COMPLETE")); 
						
						// The formula is clamped to 0..3 and fixed into FinishStarNumber on the
						// first win pass, so the row and the rewards use one value.
						int stars = 3-(num_clicks-minClicks);
						if (stars < 0) stars = 0; if (stars > 3) stars = 3;
						if (FinishStarNumber == 0) {
							FinishStarNumber = stars;
						}
						int contador = 0;
						float s = Screen.width*0.1f;
						buttonstyle.normal.background = (Texture2D)tex_star;
						float _delay = 0.5f;
						
						float percentage = 0;
						int numStars = FinishStarNumber;
						// Star k appears 0.5*k seconds after time_finish, at x = 330 + 230*k. The
						// percentage is computed but not used in drawing.
						for (contador=0;contador<numStars;contador++) {
							if (!(Time.realtimeSinceStartup - time_finish < _delay*contador)) {
								percentage = (Time.realtimeSinceStartup - time_finish - _delay * contador)/_delay;
								if (percentage > 1) percentage = 1;
								
								rect = MainMenu.GetRealRect(330 +contador*230 ,288, 128,128);
								GUI.Button(rect,string.Empty,buttonstyle);
								// On the first win of world 0 level 8, the last star disables the
								// panel and arms the share teaching overlay, which is drawn at the
								// end of this panel.
								if (contador == numStars - 1 && PlayerPrefs.GetInt("WXShareTeache",0) == 0 && MainMenu.currentWorld == 0 && MainMenu.currentLevel == TeachLevelIndex04) {
									GUI.enabled = false;
									willShowShareTeache = true;
								}
							}
						}
						
						if (!finish_done) {
							int prevStars = PlayerPrefs.GetInt("LevelComplete_"+MainMenu.currentWorld+"_"+MainMenu.currentLevel,0);
							// LevelComplete_ stores 1 + stars, so rewards are paid only on
							// improvement. Example: a stored 3 (2 stars) and a 3-star win (4) pays
							// the full award again: stars * STAR_LEVEL_AWARD + gold_earned *
							// GOLD_LEVEL_AWARD, not the difference.
							if (prevStars < 1+stars ) {
								// AWARD STARS !!
								awardLevelStars(numStars);
								PlayerPrefs.SetInt("LevelComplete_"+MainMenu.currentWorld+"_"+MainMenu.currentLevel,1+stars);
								awardLevelCoins((int)(stars * LevelSelection.STAR_LEVEL_AWARD + gold_earned * LevelSelection.GOLD_LEVEL_AWARD));
								PlayerPrefs.Save();
							}
							if (!solucion_activa) {
								// A first clear that is not a replay gives back one intent.
								if (prevStars == 0) {
									//首次通关关卡
									MainMenu.intents_left =  MainMenu.intents_left + 1;
								}
							}
							// Intents are saved on every win, whether or not the count changed.
							PlayerPrefs.SetInt("intents_left",MainMenu.intents_left);
							PlayerPrefs.Save();
							finish_done = true;
						}
						
						//分享排行榜按钮
						//---需要登陆
						butstyle.normal.background = (Texture2D)tex_rankbtn;
						
						// Without a stored player name, the name submission is requested; Update
						// fetches ranks once AndroidManager hands the name back.
						if(GUI.Button(rect_rankbtn,string.Empty,butstyle)) {
							Debug.Log("rank.....");
							if (MainMenu.MyPlayerName == string.Empty) {
								Debug.Log("please submit your name....");
								InAppPayments.SubmitPlayerNameFunc();
							}else StartCoroutine(MainMenu.getRankInfo());
						}
						
						butstyle.normal.background = (Texture2D)tex_wxsharebtn;
						if(GUI.Button(rect_wxsharebtn,string.Empty,butstyle)) {
							Debug.Log("share.....");
							InAppPayments.GoWXShareFunc();
						}
						
						//enter the next level 
						butstyle.normal.background = (Texture2D)tex_next;
						if(GUI.Button(rect_button_next,string.Empty,butstyle)) {
							AudioSource.PlayClipAtPoint(click_clip,transform.position);
							
							// On the last level of a world, next only shows a toast.
							if (MainMenu.currentLevel >= LevelSelection.LevelCount[MainMenu.currentWorld]) {
								AndroidManager.GetInstance().ShowToast(LocaleManager.getLiteral("WORLDEND_TIPS"));
							}else {
								GoToNextLevel();
							}
						}
						

						butstyle.normal.background = (Texture2D)tex_levels;
						if(GUI.Button(rect_button_levels,string.Empty,butstyle)) {
							
							AudioSource.PlayClipAtPoint(click_clip,transform.position);
							Application.LoadLevel("intro_level");
						}
						
						butstyle.normal.background = (Texture2D)tex_restart;
						if(GUI.Button(rect_button_restart,string.Empty,butstyle)) {
							
							AudioSource.PlayClipAtPoint(click_clip,transform.position);
							Application.LoadLevel(Application.loadedLevelName);
						}

						if(willShowShareTeache) showShareTeache();

					}else if (end == 1) {//失败

						// The failure popup runs first. While it is open the fail panel is skipped
						// entirely for that pass.
						showSHLiBao(true);
						if (isShowSHLiBao == 0)	return;
						
						showBG(r);
						
						MainMenu.showLabel(0, Screen.height * 0.04f,Screen.width, Screen.height*0.5F,90,LocaleManager.getLiteral("FAILED_WORDS1"));

						rect = MainMenu.GetRealRect(340,259,150,150);
						
						butstyle.normal.background = (Texture2D)tex_levels;
						if(GUI.Button(rect_button_levels,string.Empty,butstyle)) {
							
							AudioSource.PlayClipAtPoint(click_clip,transform.position);
							Application.LoadLevel("intro_level");
						}
						
						// The hint, the tap zone and the use-hint button all charge
						// getPropCost(5), set isWillTutorial and reload the scene. After the
						// reload, Start picks a prop or teaching state, and OnGUI turns the flag
						// into solution playback. LevelUseHint_ decides whether restart or
						// use-hint sits in the shared slot.
						if (PlayerPrefs.GetInt("LevelUseHint_"+MainMenu.currentWorld+"_"+MainMenu.currentLevel,0) == 1) {
							butstyle.normal.background = (Texture2D)tex_icon1;
							if(GUI.Button(rect,string.Empty,butstyle)) {
								if (LevelSelection.coins_manager.GetPoints() >= getPropCost(5)) {
									end = 0;
									finished = false;
									LevelSelection.coins_manager.SpendPoints(getPropCost(5));
									LevelSelection.isWillTutorial = true;
									Application.LoadLevel(Application.loadedLevelName);
								}else {
									isNeedCoins = true;
								}
							}
							
							
							MainMenu.showLabel(Screen.width * 0.02f, Screen.height * 0.24f,Screen.width,Screen.height*0.5F,70,LocaleManager.getLiteral("FAILED_WORDS3"));
							
							butstyle.normal.background = (Texture2D)tex_restart;
							if(GUI.Button(rect_button_restart,string.Empty,butstyle)) {
								// Restart is ignored when a replay is already pending from the
								// hint button.
								if (!LevelSelection.isWillTutorial) {
									AudioSource.PlayClipAtPoint(click_clip,transform.position);
									Application.LoadLevel(Application.loadedLevelName);
								}
							}
						}else {//显示提示
							butstyle.normal.background = (Texture2D)tex_icon1;
							if(GUI.Button(rect,string.Empty,butstyle)) {
								if (LevelSelection.coins_manager.GetPoints() >= getPropCost(5)) {
									end = 0;
									finished = false;
									LevelSelection.coins_manager.SpendPoints(getPropCost(5));
									LevelSelection.isWillTutorial = true;
									Application.LoadLevel(Application.loadedLevelName);
									PlayerPrefs.SetInt("LevelUseHint_"+MainMenu.currentWorld+"_"+MainMenu.currentLevel,1);
								}else {
									Debug.Log("need coins........");
									isNeedCoins = true;
								}
							}

							// Holding the mouse inside the (400,315,600,100) area also buys the
							// hint. Input.mousePosition has its origin at the bottom, so y is
							// flipped into GUI coordinates.
							if (Input.GetMouseButton(0)) {
								if (end != 0 && finished) {
									r = MainMenu.GetRealRect(400,315,600,100);
									Vector2 clickPoint = new Vector2(Input.mousePosition.x,Screen.height - Input.mousePosition.y);
									Debug.Log("click x:"+clickPoint.x+" y:"+clickPoint.y);
									if (r.Contains(clickPoint)) {
										if (LevelSelection.coins_manager.GetPoints() >= getPropCost(5)) {
											end = 0;
											finished = false;
											LevelSelection.coins_manager.SpendPoints(getPropCost(5));
											LevelSelection.isWillTutorial = true;
											Application.LoadLevel(Application.loadedLevelName);
											PlayerPrefs.SetInt("LevelUseHint_"+MainMenu.currentWorld+"_"+MainMenu.currentLevel,1);
										}else {
											Debug.Log("need coins........");
											isNeedCoins = true;
										}
									}
								}
							}
							MainMenu.showLabel(Screen.width * 0.03f, Screen.height * 0.24f, Screen.width, Screen.height*0.5F,70,LocaleManager.getLiteral("FAILED_WORDS2"));
							
							butstyle.normal.background = (Texture2D)tex_usehint;
							if(GUI.Button(rect_button_usehint,string.Empty,butstyle)) {
								if (LevelSelection.coins_manager.GetPoints() >= getPropCost(5)) {
									end = 0;
									finished = false;
									LevelSelection.coins_manager.SpendPoints(getPropCost(5));
									LevelSelection.isWillTutorial = true;
									Application.LoadLevel(Application.loadedLevelName);
									PlayerPrefs.SetInt("LevelUseHint_"+MainMenu.currentWorld+"_"+MainMenu.currentLevel,1);
								}else {
									Debug.Log("need coins........");
									isNeedCoins = true;
								}
							}
							// Cost label for the use-hint button, placed from the button rect,
							// with a gold icon drawn beside it.
							MainMenu.showLabel(rect_button_usehint.x * 0.95f, rect_button_usehint.y * 1.12f,rect_button_usehint.width,rect_button_usehint.height,40, String.Empty + getPropCost(5));
							GUI.DrawTexture(MainMenu.GetRealRect(640, 540, 40, 40), tex_gold);
						}
						
						//skip level
						butstyle.normal.background = (Texture2D)tex_skip;
						if(GUI.Button(rect_button_skip,string.Empty,butstyle)) {
							// Skipping is allowed only below the world's unlocked count. A level
							// never completed requires a purchase, while a completed one skips at
							// once through SkipCurrentPoint.
							if (MainMenu.currentLevel < LevelSelection.LevelsUnlocked[MainMenu.currentWorld]) {
								int buyBefore = PlayerPrefs.GetInt("LevelComplete_"+MainMenu.currentWorld+"_"+MainMenu.currentLevel,0);
								if (buyBefore == 0) {
									Debug.Log("需要花费人民币   3元");
									InAppPayments.requestPurchase(InAppPayments.buy_coins_6);
								}else {
									Debug.Log("next points had opened!!!");
									SkipCurrentPoint();	
								}
							}else{
								Debug.Log("the end......");
								AudioSource.PlayClipAtPoint(click_clip,transform.position);
								
								AndroidManager.GetInstance().ShowToast(LocaleManager.getLiteral("WORLDEND_TIPS"));
							}
						}
						
					}
				}
				
			}else {
				// While the level runs, the tutorial banner is shown only when intents remain.
				if(MainMenu.intents_left > 0)
					showTutorialText();
			}
			
		}
		
		// Restores input so that the alert window and the zbyz popup drawn next can respond.
		GUI.enabled = true;

		showAlert();
		showZBYZ();
	}
	
	/// <summary>
	/// Draws above a win panel whose controls were disabled. It turns GUI back on so its share
	/// button works, and darkens the screen behind it.
	/// </summary>
	public virtual void showShareTeache () {
		Debug.Log("show share teache......");
		GUI.enabled = true;
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), tex_teacher_bg);
		
		//分享排行榜按钮
		//---需要登陆
		butstyle.normal.background = (Texture2D)tex_wxsharebtn;
		if(GUI.Button(rect_wxsharebtn,string.Empty,butstyle)) {
			Debug.Log("share.....");
			// The pref keeps the overlay from coming back; clearing willShowShareTeache stops it
			// on this visit.
			PlayerPrefs.SetInt("WXShareTeache",1);
			willShowShareTeache = false;
			GUI.enabled = true;
			InAppPayments.GoWXShareFunc();
		}
		
		// The arrow targets are reset on every call to point at the share button.
		rect_arrow_from = MainMenu.GetRealRect(1150,570,90,90);
		rect_arrow_target = MainMenu.GetRealRect(1180,570,90,90);
		showArrow();
	}
	
	public virtual void GoToNextLevel () {
		// After a world's last level, worlds 0 to 3 load their "final" scene from LevelPath; other
		// worlds and earlier levels go through MainMenu.loadNextLevel.
		if (MainMenu.currentLevel >= LevelSelection.LevelCount[MainMenu.currentWorld]) {
			if (MainMenu.currentWorld <= 3) {
				Application.LoadLevel(LevelSelection.LevelPath[MainMenu.currentWorld]+"final");
			}else {
				MainMenu.loadNextLevel();
			}
		}else {
			MainMenu.loadNextLevel();
		}
	}
	
	/**
	 * 顶部得分信息
	 */
	public virtual void showHUD () {
		// Lays counters out from the right edge toward the left. _x starts at 1, a fraction of the
		// screen width, and each counter shown moves it left: gold by 0.15, bombs by 0.09 and each
		// passenger type by 0.11. Gold plus two passenger types leaves _x at 1 - 0.15 - 0.11 -
		// 0.11 = 0.63. Setting first back to true after each item makes every item shift.
		Debug.Log("showHUD().......");
		Rect display_rect;
		display_rect = new Rect();
		
		bool first = true;
		
		float _x = 1;
		
		int i;

		// Draws the same right-side background that showCoins uses.
		showTopRightBk();

		if (targetMoney > 0) {
			if (first) {
				_x -= 0.15F;
				first = false;
			}
			MainMenu.default_anchor = TextAnchor.UpperLeft;
			MainMenu.showLabel(Screen.width*_x, Screen.height*0.035f,Screen.width*0.19f, Screen.height*0.2f,45,gold_earned+"/"+targetMoney);
			
			display_rect = MainMenu.GetRealRect(1030,15,47,47);
			buttonstyle.normal.background = (Texture2D)tex_gold;
			GUI.Button(display_rect,string.Empty,buttonstyle);
			first = true;
		}
		if(has_tnt) {
			if (first) {
				_x -= 0.09F;
				first = false;
			}
			MainMenu.default_anchor = TextAnchor.UpperLeft;
			MainMenu.showLabel(Screen.width*_x, Screen.height*0.035f,Screen.width*0.1f,Screen.height*0.2f,45,""+num_tnt_restantes);
			display_rect = MainMenu.GetRealRect(1100,15,53,53);
			buttonstyle.normal.background = (Texture2D)tex_bomb;
			GUI.Button(display_rect,string.Empty,buttonstyle);
			first = true;
		}
		for(i=0;i<4;i++) {
			if (targetPassengers[i] > 0) {
				if (first) {
					_x -= 0.11F;
					first = false;
				}
				MainMenu.default_anchor = TextAnchor.UpperLeft;
				MainMenu.showLabel(Screen.width*_x, Screen.height*0.035f,Screen.width*0.1f,Screen.height*0.2f,45,passengers_earned[i]+"/"+targetPassengers[i]);
				
				// The passenger icon is sized in screen-width units: 4.5% of the width high and
				// 150/230 of that wide, placed 4% left of its label.
				display_rect = new Rect(Screen.width*(_x-0.04f),Screen.width*0.002f,Screen.width*0.045f*150/230,Screen.width*0.045f);
				buttonstyle.normal.background = (Texture2D)tex_passengers[i];
				GUI.Button(display_rect,string.Empty,buttonstyle);
				first = true;
			}
		}
		
		if (first) {
			_x -= 0.11F;
			first = false;
		}
		// Uses the fixed result if one exists, otherwise the live estimate from clicks, clamped to
		// 0..3. The star label always sits at 71% of the width, whatever _x ends at.
		int stars = FinishStarNumber != 0 ? FinishStarNumber:(3-(num_clicks-minClicks));
		if (stars < 0) stars = 0; if (stars > 3) stars = 3;
		MainMenu.default_anchor = TextAnchor.UpperLeft;
		MainMenu.showLabel(Screen.width*0.71f, Screen.height*0.035f,Screen.width*0.2f,Screen.height*0.2f,45, stars+"");
		
		display_rect = MainMenu.GetRealRect(838,15,47,47);
		buttonstyle.normal.background = (Texture2D)tex_star;
		GUI.Button(display_rect,string.Empty,buttonstyle);
	}
	
	public virtual void showBGTutorialBottom() {
		buttonstyle.normal.background = (Texture2D)tutorial_tex;
		GUI.Box(rect_tutorial_bottom,string.Empty,buttonstyle);
	}
	
	/// <summary>
	/// Level 8 shows the hint text near the top. Level 7 shows the slowdown text at the bottom,
	/// only during step 1.
	/// </summary>
	public virtual void showTeachWords() {

		buttonstyle.normal.background = (Texture2D)tex_teacherwordbg;
		if (MainMenu.currentLevel == TeachLevelIndex04) {
			GUI.Box(MainMenu.GetRealRect(320,150,640,144), string.Empty, buttonstyle);
			MainMenu.showLabel(Screen.width * 0.34f, Screen.height * 0.2f, Screen.width * 0.3f, Screen.height * 0.2f,55, LocaleManager.getLiteral("TEACH_HINT"));
		}else if (MainMenu.currentLevel == TeachLevelIndex03 && teach_7_step == 1)
		{
			GUI.Box(MainMenu.GetRealRect(320,576,640,144), string.Empty, buttonstyle);
			MainMenu.showLabel(Screen.width * 0.34f, Screen.height * 0.8f, Screen.width * 0.3f, Screen.height * 0.2f,55, LocaleManager.getLiteral("TEACH_SPEEDDOWN"));
		}
	}
	
	public virtual void showBG (Rect rect) {
		buttonstyle.normal.background = (Texture2D)tex_bg;
		GUI.Box(rect,string.Empty,buttonstyle);
	}
	
	
	/// <summary>
	/// Draws the box with a black tint at 55% of alpha, then leaves GUI.color white at that alpha
	/// for whatever is drawn next, so the caller must restore it.
	/// </summary>
	public virtual void showBG2 (float alpha) {
		GUI.color = new Color(0,0,0,0.55f * alpha);
		buttonstyle.normal.background = (Texture2D)tex_ready;
		GUI.Box(rect_bg2,string.Empty,buttonstyle);
		GUI.color = new Color(1,1,1,alpha);
	}
	
	public virtual void showBG3 (float alpha) {
		GUI.color = new Color(0,0,0,0.55f * alpha);
		buttonstyle.normal.background = (Texture2D)tex_ready3;
		GUI.Box(rect_bg3,string.Empty,buttonstyle);
		GUI.color = new Color(1,1,1,alpha);
	}
	
	/// <summary>
	/// `forced` bypasses the intent check, which lets solution replays start with none left. It
	/// applies the chosen speed, enters play and restarts start_time for OnGUI's timers.
	/// </summary>
	public virtual void startLevel (bool forced) {
		if(MainMenu.intents_left>0  || forced) {
			AudioSource.PlayClipAtPoint(ding_clip,transform.position);
			Time.timeScale = timeScale;
			state = StatePlaying;
			start_time = Time.realtimeSinceStartup;
			
			// Regeneration is timed from the moment the count first drops below full. A timestamp
			// already running is kept. Example: with 5 of 5 the timestamp becomes now and 4
			// remain.
			if (MainMenu.intents_left >= MainMenu.DefaultIntentsLeft) {
				intents_left_last_time = System.DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
				MainMenu.intents_left_last_time = intents_left_last_time;
			}

			// Replays spend no intent, and the count never goes below 0.
			if (!solucion_activa) MainMenu.intents_left = Mathf.Max(MainMenu.intents_left - 1,0);
			PlayerPrefs.SetInt("intents_left",MainMenu.intents_left);
			PlayerPrefs.SetString("intentsLeftLastTime",intents_left_last_time);
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// Either the buy button or the close button dismisses the popup for this visit.
	/// </summary>
	public virtual void showZBYZ() {
		if (!show_zbyz_bool) return;
		GUI.DrawTexture(rect_zbyz_bg,tex_zbyz_bg);
		butstyle.normal.background = (Texture2D)tex_zbyz_btn;
		if(GUI.Button(rect_zbyz_btn,string.Empty,butstyle)) {
			Debug.Log("start zbyz.......");
			InAppPayments.requestPurchase(InAppPayments.buy_coins_5);
			show_zbyz_bool = false;
		}
		butstyle.normal.background = (Texture2D)tex_zbyz_close;
		if(GUI.Button(rect_zbyz_close,string.Empty,butstyle)) show_zbyz_bool = false;
	}
	
	/// <summary>
	/// Raises the one-try-left alert while showing_hint is set. Otherwise it shows blinking READY
	/// text, or raises the need-lives alert when entry is not allowed. A held mouse press anywhere
	/// below the top 10% of the screen starts the level when `click` is true and no alert is open.
	/// </summary>
	public virtual void showReadyButton(bool click, float alpha) {
		if (showing_hint) {
			GUI.enabled = true;
			createAlert(LocaleManager.getLiteral("ONLY_ONE_TRY_LEFT"),AlertTypeOnlyOneIntentLeft);
		}else{
			// Alpha follows (1 + cos(6t)) / 2, a full blink every 2π/6, about 1.05 seconds.
			float blink = (1+Mathf.Cos(Time.realtimeSinceStartup*6))/2.0F;
			Color temp_c  = GUI.color;

			temp_c.a = blink;
			GUI.color = temp_c;
			string ready = "";
			// Without intents the text stays empty and the alert is re-raised on each pass.
			if (MainMenu.isCanEnterPlay) {
				ready = LocaleManager.getLiteral("READY");
			}else {
				createAlert(LocaleManager.getLiteral("NEED_MORE_LEFT"),AlertTypeNeedMoreLifes);
			}
			MainMenu.default_anchor = TextAnchor.LowerCenter;
			MainMenu.showLabel(0, 0, Screen.width, Screen.height*0.8F, 90, ready);
			temp_c  = GUI.color;
			temp_c.a = 1;
			GUI.color = temp_c;

			if(Input.GetMouseButton(0)) {
				if (click && !alert_visible) {
					// The top 10% is left out, which leaves the top bar free. Mouse y is flipped
					// to GUI coordinates before the hit test.
					Rect bttn = new Rect(0,Screen.height*0.1f,Screen.width, Screen.height);
					Vector2 clickPoint = new Vector2(Input.mousePosition.x,Screen.height - Input.mousePosition.y);
					if(bttn.Contains(clickPoint)) {
						Debug.Log("star level......");
						startLevel(false);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Banner with no image.
	/// </summary>
	public static void createTutorialText(String t) {
		createTutorialText(t,null);
	}
	
	/// <summary>
	/// Shows a banner for five seconds. With an image, the image matches the banner height, keeps
	/// its aspect, sits 1% in from the left and rises 20% of the banner height above it. The same
	/// rect is kept as the _original copy.
	/// </summary>
	public static void createTutorialText(String t, Texture i) {
		if(i!=null) {
			tutorial_img_rect2 = new Rect(tutorial_rect.xMin+tutorial_rect.width*0.01f,tutorial_rect.yMin - tutorial_rect.height*0.2f,tutorial_rect.height*1.0f*i.width/i.height,tutorial_rect.height*1.0f);
			tutorial_img_rect2_original = new Rect(tutorial_rect.xMin+tutorial_rect.width*0.01f,tutorial_rect.yMin - tutorial_rect.height*0.2f,tutorial_rect.height*1.0f*i.width/i.height,tutorial_rect.height*1.0f);
			tutorial_img = i;
		}else{
			tutorial_img = null;
		}
		tutorial_text = t;
		tutorial_time = Time.realtimeSinceStartup;
		tutorial_on = true;
	}
	
	public static void destroyTutorial() {
		tutorial_on = false;
	}
	
	/// <summary>
	/// Fades in over the first second, using the elapsed seconds as alpha, and switches off after
	/// five seconds. With an image the text starts 10% in from the left, clearing the image.
	/// </summary>
	public static void showTutorialText() {
		if (tutorial_on) {
			tutorial_rect = tutorial_rect_original;
			float time_diff = Time.realtimeSinceStartup-tutorial_time;
			if (time_diff < 1) {
				float alpha = time_diff;
				Color into = GUI.color;
				into.a = alpha;
				GUI.color = into;
			}
			
			if (time_diff > 5) tutorial_on = false;
			GUI.DrawTexture(tutorial_rect,tutorial_tex);
			if(tutorial_img!=null) {
				
				MainMenu.showLabel(tutorial_rect.x+tutorial_rect.width*0.1f, tutorial_rect.y,tutorial_rect.width*0.9f, tutorial_rect.height, 70, tutorial_text);
				GUI.DrawTexture(tutorial_img_rect2,tutorial_img);
			}else{
				
				MainMenu.showLabel(tutorial_rect.x, tutorial_rect.y,tutorial_rect.width, tutorial_rect.height, 70, tutorial_text);
			}
		}
	}
	
	/// <summary>
	/// Runs on each showIntents call while below full. The countdown is R - (elapsed mod R). For R
	/// = 600 and 1450 seconds elapsed, 1450 mod 600 = 250, so 350 s remain, shown as "5:50".
	/// </summary>
	public virtual void intentsTimer() {
		if(MainMenu.intents_left < MainMenu.DefaultIntentsLeft) {
			DateTime T = DateTime.Parse(intents_left_last_time);
			double tmpSec = (DateTime.Now - T).TotalSeconds;
			SurplusTime = RecoveryOneIntentLeftTime - (tmpSec%RecoveryOneIntentLeftTime); 

			// In the last second one intent is added and the timestamp is reset to now, which
			// starts the next cycle from zero.
			if (SurplusTime < 1) {
				MainMenu.intents_left = MainMenu.intents_left + 1;
				MainMenu.isCanEnterPlay = true;
				PlayerPrefs.SetInt("intents_left",MainMenu.intents_left);
				PlayerPrefs.Save();
				
				Debug.Log("增加一点体力..........");

				intents_left_last_time = System.DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
				MainMenu.intents_left_last_time = intents_left_last_time;
				PlayerPrefs.SetString("intentsLeftLastTime",intents_left_last_time);
				PlayerPrefs.Save();
			}

			// Minutes and seconds, with the seconds zero-padded to two digits.
			int printMinutes = (int)Mathf.Floor((float)(SurplusTime/60));
			int printSeconds = (int)Mathf.Floor((float)(SurplusTime-(printMinutes*60)));
			string minutoString = ""+printMinutes+":"+((printSeconds<10) ?"0":string.Empty)+printSeconds+"";
			
			MainMenu.default_anchor = TextAnchor.MiddleLeft;
			MainMenu.showLabel(Screen.width*0.28f, Screen.width*0.011f, Screen.width*0.2f, Screen.width*0.04f, 50, LocaleManager.getLiteral("INTENTS_ADD_WORDS","nivel",minutoString));
		}
	}
	
	public virtual void showTopRightBk() {
		buttonstyle.normal.background = (Texture2D)tex_rightTopBg;
		GUI.Box(rect_rightTopBg,string.Empty,buttonstyle);
	}
	
	public virtual void showTopLeftBk() {
		buttonstyle.normal.background = (Texture2D)tex_leftTopBg;
		GUI.Box(rect_leftTopBg,string.Empty,buttonstyle);
	}
	
	
	/// <summary>
	/// Two-digit level numbers start a little further left, at 1.5% of the width instead of 2%.
	/// </summary>
	public virtual void showCheckPoints() {
		MainMenu.default_anchor = TextAnchor.UpperLeft;
		if (MainMenu.currentLevel > 9) {
			MainMenu.showLabel(Screen.width*0.015f, Screen.height*0.035f, rect_bg2.width, rect_bg2.height * 0.8f, 50, LocaleManager.getLiteral("NIVEL_NUMBER","nivel",String.Empty+MainMenu.currentLevel));		
		}else {
			MainMenu.showLabel(Screen.width*0.02f, Screen.height*0.035f, rect_bg2.width, rect_bg2.height * 0.8f, 50, LocaleManager.getLiteral("NIVEL_NUMBER","nivel",String.Empty+MainMenu.currentLevel));		
		}
	}
	
	/// <summary>
	/// Drawn on the teaching and prop screens; it also drives intentsTimer, so regeneration only
	/// ticks while one of these screens is open.
	/// </summary>
	public virtual void showIntents() {
		intentsTimer();
		GUI.DrawTexture(intents_rect, tex_intent_yes);
		
		MainMenu.default_anchor = TextAnchor.MiddleLeft;
		MainMenu.showLabel(Screen.width*0.12f, Screen.height*0.023f, Screen.width*0.2f, Screen.width*0.04f, 50, LocaleManager.getLiteral("INTENTS_WORD","nivel",""+MainMenu.intents_left));
		
		buttonstyle.normal.background = (Texture2D)tex_buyintentsleftbtn;
		// Buying intents is blocked while teaching; the click only logs.
		if (GUI.Button(rect_button_buyintentsleft, string.Empty, buttonstyle)) {
			if (state == StateTutorial) {
				Debug.Log("正在教学中.....");
			}else {
				Debug.Log("buy intents intentsleft");
				InAppPayments.requestPurchase(InAppPayments.buy_coins_8);
			}
		}
	}
	
	
	/// <summary>
	/// Prices come from LevelSelection.PropCost, indexed like selectedProps, so `type` must be
	/// within that table.
	/// </summary>
	public virtual int getPropCost(int type) {
		return LevelSelection.PropCost[type];
	}

	/// <summary>
	/// Top row: props 0, 1, 2 at x 220, 520, 820, y 107. Bottom row, y 350: prop 3 at 220, hint 5
	/// at 520, prop 4 at 820. Each is 258.4 by 263.2 (323 and 329 scaled by 0.8). Any other type
	/// returns an empty rect.
	/// </summary>
	public virtual Rect getPropRect(int type) {
		float scale = 0.8F;
		int xy=15 ,add_x=100;
		
		Rect rect;
		rect = new Rect();
		switch(type) {
		case 0:
			rect = MainMenu.GetRealRect(120+add_x,92+xy,323 * scale,329 * scale);
			break;
		case 1:
			rect = MainMenu.GetRealRect(420+add_x,92+xy,323 * scale,329 * scale);
			break;
		case 2:
			rect = MainMenu.GetRealRect(720+add_x,92+xy,323 * scale,329 * scale);
			break;
		case 3:
			rect = MainMenu.GetRealRect(120+add_x,350,323 * scale,329 * scale);
			break;
		case 4:
			rect = MainMenu.GetRealRect(720+add_x,350,323 * scale,329 * scale);
			break;
		case 5:
			rect = MainMenu.GetRealRect(520,350,323 * scale,329 * scale);
			break;
		}
		return rect;
	}

	public virtual void selectSpeedControl (int type) {
		// Only the three speed props are exclusive. The others are set directly by
		// showCanUseProps.
		if (type > 2) {
			Debug.Log("type 类型有误  不能大于2");
			return;
		}
		selectedProps[0] = 0;
		selectedProps[1] = 0;
		selectedProps[2] = 0;
		selectedProps[type] = 1;
	}
	
	/// <summary>
	/// Marks a prop as bought so Start restores it if the player leaves before entering.
	/// </summary>
	public virtual void saveBuyProps(int type){
		PlayerPrefs.SetInt(localStoreSelectedPropsKey[type],1);
		PlayerPrefs.Save();
	}
	
	public virtual void delBuyProps(int type){
		PlayerPrefs.SetInt(localStoreSelectedPropsKey[type],0);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Levels share a speed in groups of six: levels 1 to 6 use index 0 and 7 to 12 use index 1.
	/// Level 0 gives -1/6, which truncates to 0.
	/// </summary>
	public virtual float getTrainNormalSpeed() {
		int tmpIndex = ( MainMenu.currentLevel - 1 ) / 6;
		return LevelSelection.TrainNormalSpeed[tmpIndex];
	}
	
	public virtual void showCanUseProps() {
		// The panel grows when prop 3 or 4 will be listed.
		if (hay_fantasmas || hay_coches) rect_propsBg = MainMenu.GetRealRect(128,90,1024,550);
		showBG(rect_propsBg);
		
		// The prop buttons only appear in coin mode.
		if (LevelSelection.usesCoins) {
			int showResult = -1;
			//减速2
			showResult = showButtonIAP_China(0,(timeScale != 1F),false);
			if (showResult > 0) {
				if (showResult == 1) {
					Debug.Log("减速2........");
					// A speed prop bought with no intents left is paid for but not selected.
					if (MainMenu.intents_left > 0) {
						selectSpeedControl(0);
						saveBuyProps(0);
					}
				}
			}
			
			//减速1
			showResult = showButtonIAP_China(1,(timeScale != 1F),false);
			if (showResult > 0) {
				if (showResult == 1) {
					Debug.Log("减速1......");
					if (MainMenu.intents_left > 0) {
						selectSpeedControl(1);
						saveBuyProps(1);
					}
				}
			}
			
			//普速
			showResult = showButtonIAP_China(2,(timeScale != 1F),false);
			if (showResult > 0) {
				if (showResult == 1) {
					Debug.Log("常速......");
					if (MainMenu.intents_left > 0) {
						selectSpeedControl(2);
						saveBuyProps(2);
					}
				}
			}
			
			// Prop 3 and prop 4 are offered only when the level has color-0 trains or cars.
			if(hay_fantasmas) {//隐身火车
				showResult = showButtonIAP_China(3,fantasmas_eliminados,false);
				if (showResult > 0) {
					if (showResult == 1) {
						fantasmas_eliminados = true;
						selectedProps[3] = 1;
						saveBuyProps(3);
					}
				}
			}
			
			if(hay_coches) {//消极旅客
				showResult = showButtonIAP_China(4,coches_eliminados,false);
				if (showResult > 0) {
					if (showResult == 1) {
						coches_eliminados = true;
						selectedProps[4] = 1;
						saveBuyProps(4);
					}
				}
			}
			
			// A bought hint sets isWillTutorial, and on the next pass OnGUI starts solution
			// playback immediately.
			showResult = showButtonIAP_China(5,solucion_activa,false);//Solution
			if (showResult > 0) {
				if (showResult == 1) {
					LevelSelection.isWillTutorial = true;
				}
			}
		}
	}
	
	public virtual void awardLevelStars(int num) {
		awarded_stars = num;
		awarded_stars_time = Time.realtimeSinceStartup;
	}
	
	/// <summary>
	/// Pays the coins at once; the amount and time only drive the floating label in showCoins.
	/// </summary>
	public virtual void awardLevelCoins(int num) {
		awarded_coins = num;
		awarded_coins_time = Time.realtimeSinceStartup;
		LevelSelection.coins_manager.AwardPoints(awarded_coins);
	}
	
	/// <summary>
	/// Opens the shop outside teaching. OnGUI then draws only coins and this button until
	/// InAppPayments.is_enabled is cleared.
	/// </summary>
	public virtual void showShopButton() {
		butstyle.normal.background = (Texture2D)tex_shopButton;
		if(GUI.Button(rect_shopButton,string.Empty,butstyle)) {
			if (state == StateTutorial) {
				Debug.Log("正在教学中.....");
			}else{
				AudioSource.PlayClipAtPoint(click_clip,transform.position);
				InAppPayments.is_enabled = true;
			}
		}
	}
	

	public virtual void showCoins() {
		Rect display_rect;
		display_rect = new Rect();
		
		float _x = 0.65F;
		
		// Nothing is drawn when the game is not using coins.
		if (!LevelSelection.usesCoins) return;
		
		showTopRightBk();

		//------累计星星数
		display_rect = MainMenu.GetRealRect(838, 15, 47, 47);
		GUI.DrawTexture(display_rect, tex_star);
		int stars = MainMenu.countTotalEarnedStars();
		MainMenu.default_anchor = TextAnchor.UpperLeft;
		MainMenu.showLabel(Screen.width*0.71f, Screen.height*0.035f,Screen.width*0.2f,Screen.height*0.2f,45,MainMenu.formatNumber(""+stars));

		//------累计金币数
		display_rect = MainMenu.GetRealRect(960, 15, 47, 47);
		GUI.DrawTexture(display_rect, tex_gold);
		int coins = LevelSelection.coins_manager.GetPoints();
		MainMenu.default_anchor = TextAnchor.UpperLeft;
		MainMenu.showLabel(Screen.width*0.79f, Screen.height*0.035f,Screen.width*0.2f,Screen.height*0.2f,45,MainMenu.formatNumber(""+coins));
		
		butstyle.normal.background = null;
		
		// The floating "+N" rises from 20% of the screen height to the top over three seconds,
		// wobbling sideways and growing. From 2.5 s it fades with alpha (3 - t) * 2, which is 0.5
		// at t = 2.75. After three seconds it clears itself.
		if (awarded_coins > 0) {
			float t = Time.realtimeSinceStartup-awarded_coins_time;
			if (t > 2.5f) {
				float alpha = (3-t)*2;
				Color into = GUI.color;
				into.a = alpha;
				GUI.color = into;
			}
			MainMenu.default_anchor = TextAnchor.UpperCenter;
			MainMenu.default_color = Color.red;
			// Leaves MainMenu.default_color red for labels drawn later.
			MainMenu.showLabel(Screen.width*(0.7f + 0.01F*Mathf.Cos(10*t))
			,Screen.height*(0.2F - 0.2F*(t/3))
			, Screen.width*0.2f, Screen.height*0.2f
			,30+60*t/3,"+"+MainMenu.formatNumber(""+awarded_coins));
			
			Color end_color = GUI.color;
			end_color.a = 1;
			GUI.color = end_color;
			if (t > 3) awarded_coins = 0;
		}
		
		if (awarded_stars > 0) {
			float t = Time.realtimeSinceStartup-awarded_stars_time;
			if (t > 2.5f) {
				float alpha = (3-t)*2;
				Color into = GUI.color;
				into.a = alpha;
				GUI.color = into;
			}
			MainMenu.default_anchor = TextAnchor.UpperCenter;
			MainMenu.default_color = Color.red;
			MainMenu.showLabel(Screen.width*(_x - 0.1F + 0.01F*Mathf.Cos(10*t))
			,Screen.height*(0.2F - 0.2F*(t/3))
			, Screen.width*0.2f, Screen.height*0.2f
			,60+30*t/3,"+"+MainMenu.formatNumber(""+awarded_stars));
			
			Color end_color = GUI.color;
			end_color.a = 1;
			GUI.color = end_color;
			if (t > 3) awarded_stars = 0;
		}
	}
	
	/// <summary>
	/// Only a level in play is paused; the other screens keep their state.
	/// </summary>
	public virtual void OnApplicationPause() {
		if (state == StatePlaying) {
			Time.timeScale = 0;
			state = StatePause;
		}
	}
	
	/// <summary>
	/// Picks the first coloured, non-wagon train that has finished, or null when none has.
	/// goToTrain has an empty body here, so this call and the ones in checkFinal do nothing unless
	/// a subclass overrides it.
	/// </summary>
	public virtual void cameraWin() {
		Debug.Log("WorldUpater cameraWin()");
		GameObject tren = null;
		foreach(GameObject train in respawns) {
			TrainMovement tc = train.GetComponent<TrainMovement>();
			if(tc.color > 0 && !tc.is_wagon && tc.finalizado) {
				tren = train;
				break;
			}
		}
		goToTrain(tren);
	}
	
	public virtual void goToTrain(GameObject train){
	}
}
