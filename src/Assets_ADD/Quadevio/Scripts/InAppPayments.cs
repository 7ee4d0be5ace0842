/*
 * Runs an in-game coin shop that places orders through a Java bridge on Android. OnGUI draws
 * product tiles from ProductsList, and a tapped tile goes to requestPurchase, which sends an order
 * call through AndroidManager and keeps the pending SKU in the static skuCode. The Java side
 * reports back by setting AndroidManager's Resulte string. Update polls that string about once per
 * real-time second, sends it to the complete, cancel, fail or restore callback, and then resets it
 * to "STATE_PENDING". A completed purchase reaches inAppbillingCallback, which grants coins,
 * intents or flags for that SKU and sets PayResultSuccess, so OnGUI draws the success panel
 * instead of the shop. Start must run before OnGUI or loadItems, because it creates the style and
 * the static arrays they index.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class InAppPayments : MonoBehaviour
{
	// Fields
	[NonSerialized]
	public static bool RMB20FirstPushing;

	/// <summary>
	/// Set by every inAppbillingCallback call, including restore results and unmatched codes. Only
	/// the success panel's back button clears it. While it is true, OnGUI draws nothing but that
	/// panel.
	/// </summary>
	[NonSerialized]
	public static bool PayResultSuccess;

	/// <summary>
	/// The last whole second of realtimeSinceStartup that Update has handled. It starts at 0, so
	/// the first poll happens once a full second has passed.
	/// </summary>
	public int previousTime;

	/// <summary>
	/// None of these constants are read in this class. Update compares Resulte against their names
	/// as strings.
	/// </summary>
	[NonSerialized]
	public const int STATE_COMPLETE_OK = 0;

	[NonSerialized]
	public const int STATE_PENDING = 1;

	[NonSerialized]
	public const int STATE_COMPLETE_CANCEL = 2;

	[NonSerialized]
	public const int STATE_COMPLETE_FAIL = 3;

	[NonSerialized]
	public const int STATE_COMPLETE_RESTORE = 4;

	/// <summary>
	/// Shows or hides the shop. In this class it is cleared by the shop's back button and set on a
	/// failed first-pay purchase.
	/// </summary>
	[NonSerialized]
	public static bool is_enabled;

	/// <summary>
	/// SKU ids that requestPurchase and inAppbillingCallback match by string equality.
	/// requestPurchase writes the literal "coins_N" into skuCode, not these fields.
	/// </summary>
	[NonSerialized]
	public static string buy_coins_0 = "coins_0";

	[NonSerialized]
	public static string buy_coins_1 = "coins_1";

	[NonSerialized]
	public static string buy_coins_2 = "coins_2";

	[NonSerialized]
	public static string buy_coins_3 = "coins_3";

	[NonSerialized]
	public static string buy_coins_4 = "coins_4";

	[NonSerialized]
	public static string buy_coins_5 = "coins_5";

	[NonSerialized]
	public static string buy_coins_6 = "coins_6";

	[NonSerialized]
	public static string buy_coins_7 = "coins_7";

	[NonSerialized]
	public static string buy_coins_8 = "coins_8";

	[NonSerialized]
	public static string buy_coins_9 = "coins_9";

	/// <summary>
	/// Reset to 1 on each request, cancel, error and pending poll. It is not read in this class.
	/// </summary>
	[NonSerialized]
	public static int responseCode = 1;

	/// <summary>
	/// The SKU of the order in flight. Update passes it to the result callback and then empties it.
	/// </summary>
	[NonSerialized]
	public static string skuCode = string.Empty;

	/// <summary>
	/// False from requestPurchase until a complete, cancel or error callback runs. While false,
	/// OnGUI disables the product buttons. The restore callbacks leave it unchanged.
	/// </summary>
	[NonSerialized]
	private static bool response_received = true;

	private Texture tex_level_complete;

	private Texture tex_backbutton;

	private Texture tex_background;

	private GUIStyle butstyle;

	private Rect rect_button_back;

	/// <summary>
	/// Only coins_0 to coins_4 appear as tiles. The other SKUs are bought only through direct
	/// requestPurchase calls, such as BuySHLiBaoFunc. Entry 0 is hidden once its name_literal is
	/// emptied.
	/// </summary>
	[NonSerialized]
	public static InAppProduct[] ProductsList = new InAppProduct[5]
	{
		new InAppProduct(1, buy_coins_0, "0_coins", "0_coins_desc", "0.1 元", "shop_rmb0.1", false),
		new InAppProduct(2, buy_coins_1, "1_coins", "1_coins_desc", "6 元", "shop_rmb6.0", false),
		new InAppProduct(3, buy_coins_2, "2_coins", "2_coins_desc", "10 元", "shop_rmb10.0", false),
		new InAppProduct(4, buy_coins_3, "3_coins", "3_coins_desc", "20 元", "shop_rmb20.0", false),
		new InAppProduct(5, buy_coins_4, "4_coins", "4_coins_desc", "28 元", "shop_rmb28.0", false)
	};

	/// <summary>
	/// Parallel to ProductsList by index. Start allocates them, and they are static so the static
	/// loadItems can fill them.
	/// </summary>
	[NonSerialized]
	private static Texture[] iconTextures;

	[NonSerialized]
	private static Rect[] rectItems;

	[NonSerialized]
	private static Rect[] rectBtns;

	private Texture tex_hotsell;

	private Rect rect_hotsell;

	/// <summary>
	/// Loaded from the "HadBuyHotSell" pref in Start and set by a completed coins_0 purchase. When
	/// true, loadItems switches to the wider layout.
	/// </summary>
	[NonSerialized]
	private static bool isBuyHotSell;

	private Texture tex_successbg;

	private Rect rect_successbg;

	private Texture tex_buttonBack;

	private Rect rect_buttonBack;

	private Texture tex_callphone;

	private Rect rect_callphone;

	// Methods
	public InAppPayments()
	{
	}

	/// <summary>
	/// The entered code's result comes back later through ExchangeCodeResult, which Update hands to
	/// exchangeCodeFuncCallBack.
	/// </summary>
	public static void UseExchangeCodeFunc()
	{
		AndroidManager.GetInstance().CallJavaFunc("showExchangeCodeAlert", "Exchangecode");
	}

	public static void SubmitPlayerNameFunc()
	{
		AndroidManager.GetInstance().CallJavaFunc("showSubmitPlayerNameAlert", "SubmitPlayerNameFunc");
	}

	/// <summary>
	/// coins_9 has no tile, so this is its only entry point here. On completion it grants 60000
	/// coins.
	/// </summary>
	public static void BuySHLiBaoFunc()
	{
		requestPurchase(buy_coins_9);
	}

	public static void GoWXShareFunc()
	{
		AndroidManager.GetInstance().CallJavaFunc("shareWX", string.Empty);
	}

	public static void ShowWaitView()
	{
		AndroidManager.GetInstance().CallJavaFunc("showWaitView", string.Empty);
	}

	public static void UnShowWaitView()
	{
		AndroidManager.GetInstance().CallJavaFunc("closeWaitView", string.Empty);
	}

	/// <summary>
	/// On success the result holds "coins,left": for example "500,3" adds 500 coins and 3 intents.
	/// Otherwise it is a single code: 0 means an invalid code, -1 and -2 show network toasts, and
	/// any other value is only logged.
	/// </summary>
	public virtual void exchangeCodeFuncCallBack()
	{
		int num = AndroidManager.GetInstance().ExchangeCodeResult.IndexOf(",");
		if (num != -1)
		{
			// Only the first two comma-separated fields are read.
			string[] array = AndroidManager.GetInstance().ExchangeCodeResult.Split(",".ToCharArray());
			int num2 = UnityBuiltins.parseInt(array[0]);
			int num3 = UnityBuiltins.parseInt(array[1]);
			Debug.Log((object)(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("get get coin:", num2), " leftNum:"), num3)));
			AddCoins(num2);
			AddIntentsLeft(num3);
			AndroidManager.GetInstance().CallJavaFunc("showToast", "兑换成功");
		}
		else
		{
			int num4 = UnityBuiltins.parseInt(AndroidManager.GetInstance().ExchangeCodeResult);
			if (num4 == 0)
			{
				AndroidManager.GetInstance().CallJavaFunc("showToast", "兑换失败，无效的兑换码");
			}
			else if (num4 == -1)
			{
				AndroidManager.GetInstance().CallJavaFunc("showToast", "网络错误");
			}
			else if (num4 == -2)
			{
				AndroidManager.GetInstance().CallJavaFunc("showToast", "网络故障");
			}
			Debug.Log((object)(RuntimeServices.op_Addition("get get exchangeCodeFuncCallBack:", num4)));
		}
		// Resetting to "-3" stops Update from handling the same result again on its next poll.
		AndroidManager.GetInstance().ExchangeCodeResult = "-3";
	}

	public static void requestPurchase(string name)
	{
		Debug.Log((object)"This is Unity3d Purchase !!");
		// Clearing this before the Java call greys out the shop until a result arrives.
		response_received = false;
		responseCode = 1;
		if (name == buy_coins_0)
		{
			AndroidManager.GetInstance().CallJavaFunc("order0", "Order");
			// Update later passes this value to the result callbacks, so it decides which product
			// is credited.
			skuCode = "coins_0";
		}
		else if (name == buy_coins_1)
		{
			AndroidManager.GetInstance().CallJavaFunc("order1", "Order");
			skuCode = "coins_1";
		}
		else if (name == buy_coins_2)
		{
			AndroidManager.GetInstance().CallJavaFunc("order2", "Order");
			skuCode = "coins_2";
		}
		else if (name == buy_coins_3)
		{
			AndroidManager.GetInstance().CallJavaFunc("order3", "Order");
			skuCode = "coins_3";
		}
		else if (name == buy_coins_4)
		{
			AndroidManager.GetInstance().CallJavaFunc("order4", "Order");
			skuCode = "coins_4";
		}
		else if (name == buy_coins_5)
		{
			AndroidManager.GetInstance().CallJavaFunc("order5", "Order");
			skuCode = "coins_5";
		}
		else if (name == buy_coins_6)
		{
			AndroidManager.GetInstance().CallJavaFunc("order6", "Order");
			skuCode = "coins_6";
		}
		else if (name == buy_coins_7)
		{
			AndroidManager.GetInstance().CallJavaFunc("order7", "Order");
			skuCode = "coins_7";
		}
		else if (name == buy_coins_8)
		{
			AndroidManager.GetInstance().CallJavaFunc("order8", "Order");
			skuCode = "coins_8";
		}
		else if (name == buy_coins_9)
		{
			AndroidManager.GetInstance().CallJavaFunc("order9", "Order");
			skuCode = "coins_9";
		}
		else
		{
			// An unknown name sends no order and leaves no SKU pending.
			skuCode = string.Empty;
			Debug.Log((object)(RuntimeServices.op_Addition("Purchase Name is Wrong: ", name)));
		}
	}

	public virtual void purchaseCompleteCallback(string productId)
	{
		response_received = true;
		// Result 0 marks a fresh purchase, which grants the reward.
		inAppbillingCallback(productId, 0);
	}

	public virtual void purchaseCancelledCallback(string productId)
	{
		response_received = true;
		responseCode = 1;
	}

	public virtual void purchaseErrorCallback(string productId)
	{
		response_received = true;
		responseCode = 1;
	}

	public virtual void purchaseRestoreCallbackSingleProduct(string product)
	{
		// Result 1 grants nothing in inAppbillingCallback; it only sets PayResultSuccess.
		inAppbillingCallback(product, 1);
	}

	public virtual void purchaseRestoreCallback(string productList)
	{
		// Expects a JSON array of product id strings. Each id is granted as a fresh purchase
		// (result 0).
		object obj = JSONParse.JSONParse(productList);
		UnityScript.Lang.Array array = (UnityScript.Lang.Array)((obj as UnityScript.Lang.Array) ?? ((UnityScript.Lang.Array)RuntimeServices.Coerce(obj, typeof(UnityScript.Lang.Array))));
		for (int i = 0; array.Count > i; i++)
		{
			object obj2 = array[i];
			string productId = (string)((obj2 as string) ?? ((object)RuntimeServices.Coerce(obj2, typeof(string))));
			inAppbillingCallback(productId, 0);
		}
	}

	public virtual void productsLoadedCallback()
	{
	}

	/// <summary>
	/// Returns the first ProductsList entry whose name_id matches, or null. getProductByNameID does
	/// the same lookup.
	/// </summary>
	public static InAppProduct getInAppProduct(string productId)
	{
		InAppProduct[] productsList = ProductsList;
		foreach (InAppProduct inAppProduct in productsList)
		{
			if (inAppProduct.name_id == productId)
			{
				return inAppProduct;
			}
		}
		return null;
	}

	public static void AddCoins(int coins)
	{
		LevelSelection.coins_manager.AwardPoints(coins);
	}

	/// <summary>
	/// Saves the new count and a local timestamp in "yyyy-MM-dd H:mm:ss" form, then flushes
	/// PlayerPrefs at once so the grant survives a crash.
	/// </summary>
	public static void AddIntentsLeft(int intents)
	{
		MainMenu.intents_left += intents;
		PlayerPrefs.SetInt("intents_left", MainMenu.intents_left);
		MainMenu.intents_left_last_time = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
		PlayerPrefs.SetString("intentsLeftLastTime", MainMenu.intents_left_last_time);
		PlayerPrefs.Save();
	}

	public static void inAppbillingCallback(string code, int result)
	{
		// Set before the result is checked, so even restores and unmatched codes trigger the
		// success panel.
		PayResultSuccess = true;
		if (result == 0)
		{
			if (code == buy_coins_0)
			{
				// Removes the first tile at once and lays out the rest again. The pref makes this
				// hold after a restart.
				isBuyHotSell = true;
				loadItems();
				PlayerPrefs.SetInt("HadBuyHotSell", 1);
				Debug.Log((object)"Awarding 2000 coins");
				LevelSelection.coins_manager.AwardPoints(2000);
			}
			else if (code == buy_coins_1)
			{
				Debug.Log((object)"Awarding 10000 coins");
				LevelSelection.coins_manager.AwardPoints(10000);
			}
			else if (code == buy_coins_2)
			{
				Debug.Log((object)"Awarding 20000 coins");
				LevelSelection.coins_manager.AwardPoints(20000);
			}
			else if (code == buy_coins_3)
			{
				Debug.Log((object)"Awarding 50000 coins");
				LevelSelection.coins_manager.AwardPoints(50000);
				if (RMB20FirstPushing)
				{
					// Runs once: the flag is cleared and the stored "FirstPayPush" value keeps it
					// that way.
					RMB20FirstPushing = false;
					PlayerPrefs.SetInt("FirstPayPush", 1);
				}
			}
			else if (code == buy_coins_4)
			{
				Debug.Log((object)"Awarding 100000 coins");
				LevelSelection.coins_manager.AwardPoints(100000);
			}
			else if (code == buy_coins_5)
			{
				Debug.Log((object)"ZBYZ Awarding 2000 coins .......");
				PlayerPrefs.SetInt("isHadZbyz", 1);
				LevelSelection.coins_manager.AwardPoints(2000);
			}
			else if (code == buy_coins_6)
			{
				Debug.Log((object)"skip ........");
				WorldUpdater.Purches_skipSuccess = true;
			}
			else if (code == buy_coins_7)
			{
				Debug.Log((object)"open all.....");
				MainMenu.open_allpoints = true;
			}
			else if (code == buy_coins_8)
			{
				MainMenu.isCanEnterPlay = true;
				AddIntentsLeft(20);
				Debug.Log((object)
					RuntimeServices.op_Addition(
						"buy intents Awarding 20 intents .......:",
						MainMenu.intents_left
					)
				);
			}
			else if (code == buy_coins_9)
			{
				Debug.Log((object)"get shen hao li bao ....  add 60000 coins");
				LevelSelection.coins_manager.AwardPoints(60000);
			}
		}
		else if (result == 1)
		{
		}
	}

	/// <summary>
	/// Positions are fractions of the screen. On 1280x720, the title starts at x 268.8, y 100.8.
	/// The one shared butstyle gets a new background before each control that uses it.
	/// </summary>
	public virtual void ShowPaySuccessUI()
	{
		Debug.Log("show pay success ui");
		butstyle.normal.background = (Texture2D)tex_successbg;
		GUI.Box(rect_successbg, string.Empty, butstyle);
		MainMenu.showLabel(Screen.width * 0.21f, Screen.height * 0.14f, Screen.width * 0.6f, Screen.height * 0.3f, 90, LocaleManager.getLiteral("PAY_SUCCESSWORDS"));
		MainMenu.showLabel(Screen.width * 0.13f, Screen.height * 0.31f, Screen.width * 0.4f, Screen.height * 0.2f, 50, LocaleManager.getLiteral("PAY_SUCCESSCONTENT0"));
		MainMenu.showLabel(Screen.width * 0.137f, Screen.height * 0.43f, Screen.width * 0.4f, Screen.height * 0.2f, 50, LocaleManager.getLiteral("PAY_SUCCESSCONTENT1"));
		MainMenu.showLabel(Screen.width * 0.13f, Screen.height * 0.5f, Screen.width * 0.7f, Screen.height * 0.2f, 50, LocaleManager.getLiteral("PAY_SUCCESSCONTENT2"));
		butstyle.normal.background = (Texture2D)tex_buttonBack;
		if (GUI.Button(rect_buttonBack, string.Empty, butstyle))
		{
			Debug.Log("back ......");
			PayResultSuccess = false;
		}
		butstyle.normal.background = (Texture2D)tex_callphone;
		if (GUI.Button(rect_callphone, string.Empty, butstyle))
		{
			Debug.Log("call phone.....");
			AndroidManager.GetInstance().CallJavaFunc("callPhone", "000-00000000");
		}
	}

	public virtual void OnGUI()
	{
		// Panels that both draw at depth 100 have no set order between them.
		GUI.depth = 100;
		// The success panel takes priority over the shop and skips it for this frame.
		if (PayResultSuccess)
		{
			ShowPaySuccessUI();
			return;
		}
		if (!is_enabled)
		{
			return;
		}
		// Tints the background texture black at 0.7 alpha, then resets the color so later controls
		// are not tinted.
		GUI.color = new Color(0f, 0f, 0f, 0.7f);
		GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), tex_background, ScaleMode.StretchToFill);
		GUI.color = Color.white;
		if (!response_received)
		{
			GUI.enabled = false;
		}
		for (int i = 0; i < ProductsList.Length; i++)
		{
			// Hidden entries get no tile.
			if (ProductsList[i].name_literal == string.Empty)
			{
				continue;
			}
			if (iconTextures[i] != null)
			{
				butstyle.normal.background = (Texture2D)iconTextures[i];
				if (GUI.Button(rectItems[i], string.Empty, butstyle))
				{
					requestPurchase(ProductsList[i].name_id);
				}
				// The badge is drawn only over the first tile.
				if (i == 0)
				{
					GUI.DrawTexture(rect_hotsell, tex_hotsell);
				}
			}
			butstyle.normal.background = (Texture2D)tex_level_complete;
			// This button has no action.
			if (GUI.Button(rectBtns[i], string.Empty, butstyle))
			{
			}
		}
		// Re-enabled before the back button, so the shop can always be closed during a pending
		// order.
		GUI.enabled = true;
		butstyle.normal.background = (Texture2D)tex_backbutton;
		if (GUI.Button(rect_button_back, string.Empty, butstyle))
		{
			is_enabled = false;
		}
	}

	public virtual void Start()
	{
		// Both calls are empty in this class.
		retrieveInAppPrices();
		restorePurchases();
		butstyle = new GUIStyle();
		tex_level_complete = (Texture)Resources.Load("Buttons/shop_buy");
		tex_backbutton = (Texture)Resources.Load("Buttons/back");
		tex_background = (Texture)Resources.Load("Textures/blackBackGround");
		tex_successbg = (Texture)Resources.Load("Textures/pause_bg");
		rect_successbg = MainMenu.GetRealRect(204, 150, 870, 450);
		tex_buttonBack = (Texture)Resources.Load("Buttons/cancle");
		rect_buttonBack = MainMenu.GetRealRect(540, 470, 172, 115);
		tex_callphone = (Texture)Resources.Load("Buttons/callphone");
		rect_callphone = MainMenu.GetRealRect(820, 270, 130, 130);
		tex_hotsell = (Texture)Resources.Load("Textures/shop_hot");
		rect_hotsell = MainMenu.GetRealRect(115, 40, 115, 78);
		// Must be read before loadItems, which uses it to choose the layout.
		isBuyHotSell = (PlayerPrefs.GetInt("HadBuyHotSell", 0) == 1);
		if (isBuyHotSell)
		{
			ProductsList[0].name_literal = string.Empty;
		}
		// These arrays must exist before loadItems runs, or its writes would fail.
		iconTextures = new Texture[ProductsList.Length];
		rectItems = new Rect[ProductsList.Length];
		rectBtns = new Rect[ProductsList.Length];
		loadItems();
		rect_button_back = MainMenu.GetRealRect(26, 619, 205, 115);
	}

	/// <summary>
	/// Uses the default layout (left 120, step 220), so tile x values are 120, 340, 560, 780 and
	/// 1000. After the first item is bought (left -155, step 280), index 0 is skipped and tiles 1
	/// to 4 sit at 125, 405, 685 and 965. Buy buttons sit 25 units to the right of their tile.
	/// </summary>
	public static void loadItems()
	{
		int itemLeft = 120;
		int itemStep = 220;
		if (isBuyHotSell)
		{
			itemLeft = -155;
			itemStep = 280;
			ProductsList[0].name_literal = string.Empty;
		}
		for (int i = 0; i < ProductsList.Length; i++)
		{
			// Skipped entries keep any earlier rect and icon, but OnGUI skips them too.
			if (ProductsList[i].name_literal == string.Empty)
			{
				continue;
			}
			rectItems[i] = MainMenu.GetRealRect(itemStep * i + itemLeft, 96, 175, 491);
			rectBtns[i] = MainMenu.GetRealRect(itemStep * i + itemLeft + 25, 480, 130, 61);
			iconTextures[i] = (Texture)Resources.Load("Textures/" + ProductsList[i].icon);
		}
	}

	public virtual void Update()
	{
		// When GlobalData.isAmazon is set, no purchase or exchange-code results are handled at
		// all.
		if (GlobalData.isAmazon)
		{
			return;
		}
		// Limits polling to one check per whole second of real time, whether or not the game is
		// paused.
		if (Mathf.Floor(Time.realtimeSinceStartup) > previousTime)
		{
			previousTime = (int)Mathf.Floor(Time.realtimeSinceStartup);
			if (AndroidManager.GetInstance().Resulte == "STATE_PENDING")
			{
				responseCode = 1;
			}
			// Each branch hands skuCode to its callback before clearing it. It also resets Resulte
			// to "STATE_PENDING", so each result is handled once.
			if (AndroidManager.GetInstance().Resulte == "STATE_COMPLETE_OK")
			{
				purchaseCompleteCallback(skuCode);
				AndroidManager.GetInstance().Resulte = "STATE_PENDING";
				skuCode = string.Empty;
				Debug.Log((object)"Unity STATE_COMPLETE_OK !!");
			}
			else if (AndroidManager.GetInstance().Resulte == "STATE_COMPLETE_CANCEL")
			{
				purchaseCancelledCallback(skuCode);
				AndroidManager.GetInstance().Resulte = "STATE_PENDING";
				skuCode = string.Empty;
				Debug.Log((object)"Unity STATE_COMPLETE_CANCEL !!");
			}
			else if (AndroidManager.GetInstance().Resulte == "STATE_COMPLETE_FAIL")
			{
				purchaseErrorCallback(skuCode);
				AndroidManager.GetInstance().Resulte = "STATE_PENDING";
				skuCode = string.Empty;
				Debug.Log((object)"Unity STATE_COMPLETE_FAIL !!");
				// During the first-pay push, a failed payment reopens the shop.
				if (RMB20FirstPushing)
				{
					is_enabled = true;
				}
			}
			else if (AndroidManager.GetInstance().Resulte == "STATE_COMPLETE_RESTORE")
			{
				purchaseRestoreCallback(skuCode);
				AndroidManager.GetInstance().Resulte = "STATE_PENDING";
				skuCode = string.Empty;
				Debug.Log((object)"Unity STATE_COMPLETE_RESTORE !!");
			}
			// "-3" means there is no exchange result to handle.
			if (AndroidManager.GetInstance().ExchangeCodeResult != "-3")
			{
				exchangeCodeFuncCallBack();
			}
		}
	}

	public static InAppProduct getProductByNameID(string name_id)
	{
		for (int i = 0; i < ProductsList.Length; i++)
		{
			if (ProductsList[i].name_id == name_id)
			{
				return ProductsList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Empty, like restorePurchases, though Start calls both.
	/// </summary>
	public static void retrieveInAppPrices()
	{
	}

	public static void restorePurchases()
	{
	}

	public virtual void Main()
	{
	}
}
