/*
 * Sends analytics events to a list of tracking back ends. The constructor creates four plugin
 * objects. Initialize then initializes the transaction tracker and starts the Flurry and Facebook
 * sessions, and only after that puts the Flurry and Analytics wrappers into biWrappers. Every
 * logging method builds an event name, and sometimes a parameter dictionary, from an enum value,
 * then hands the same strings to each wrapper in that list. The Facebook plugin and the
 * transaction tracker are never added to the list, so they get none of these events. The nested
 * enums supply the event and parameter names as their member and type names.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class BIManager
{

	/// <summary>
	/// The four plugin fields are readonly and set only in the constructor. Callers reach them
	/// through the read-only properties below.
	/// </summary>
	private readonly FlurryPluginWrapper _flurryBAImplementation = null;
	private readonly AnalyticsPluginWrapper _analyticsBAImplementation = null;
	private readonly TransactionTracker _transactionTracker = null;
	private readonly FacebookPlugin _facebookBAImplementation = null;

	/// <summary>
	/// Holds the targets every LogEvent variant loops over. It stays empty until StartSession runs,
	/// so events logged before Initialize reach no back end. Each further call to Initialize
	/// appends the same two wrappers again, and every event is then sent to each of them once per
	/// append.
	/// </summary>
	private List<BIWrapper> biWrappers = null;
	public LOGIN_REASON loginReason;

	/// <summary>
	/// Only creates the plugin objects here. No session is started and nothing can receive events
	/// until Initialize is called.
	/// </summary>
	public BIManager()
	{
		biWrappers = new List<BIWrapper>();

		_analyticsBAImplementation = new AnalyticsPlugin();
		// The Flurry field is typed as the wrapper, but the constructor always builds the Android
		// implementation.
		_flurryBAImplementation = new FlurryPluginAndroid();
		_facebookBAImplementation = new FacebookPlugin();
		_transactionTracker = new TransactionTracker();

	}


	public FlurryPluginWrapper FlurryImplementation { get { return _flurryBAImplementation; } }

	public AnalyticsPluginWrapper AnalyticsImplementation { get { return _analyticsBAImplementation; } }

	public FacebookPlugin FacebookPlugin { get { return _facebookBAImplementation; } }

	public TransactionTracker TransactionTracker { get { return _transactionTracker; } }

	/// <summary>
	/// Order matters: the tracker is initialized before sessions start, and StartSession is what
	/// fills biWrappers. The handler is then attached to the scene manager's level event.
	/// </summary>
	public void Initialize()
	{
		TransactionTracker.Initialize();
		StartSession();

		Singleton.SceneManager.OnLevelStaticManagers += SceneManager_OnLevelStaticManagers;
	}

	void SceneManager_OnLevelStaticManagers(SceneManager.LevelStatePhase phase)
	{
	}


	/// <summary>
	/// Starts the Flurry session with a key string and the Facebook session, then registers exactly
	/// two wrappers in this order: Flurry first, then Analytics.
	/// </summary>
	void StartSession()
	{
		_flurryBAImplementation.StartSession("FLURRY_API_KEY_PLACEHOLDER");
		_facebookBAImplementation.StartSession();

		biWrappers.Add(_flurryBAImplementation);
		biWrappers.Add(_analyticsBAImplementation);
	}

	/// <summary>
	/// Has no struct constraint, so any value can be used. The name is its string form, an
	/// underscore, and the upper-cased postfix. For example, ADS_BANNER with "main" gives
	/// "ADS_BANNER_MAIN", and a null eventToLog gives "_MAIN".
	/// </summary>
	public void LogEventWithPostfix<T>(T eventToLog, string postfix)
	{
		biWrappers.ForEach(biWrapper =>
		{
			// postfix.ToUpper() runs inside the loop, so a null postfix throws on the first
			// wrapper, and not at all when the list is empty.
			biWrapper.LogEvent(eventToLog + "_" + postfix.ToUpper());
		});
	}


	/// <summary>
	/// This is for enums which have no parameters
	/// </summary>
	public void LogEvent<T>(T eventToLog) where T : struct
	{
		// The event name is just the enum member's name. Renaming a member changes the logged
		// string, while reordering members does not.
		biWrappers.ForEach(biWrapper =>
		{
			biWrapper.LogEvent(eventToLog.ToString());
		});
	}

	/// <summary>
	/// The name is built once before the loop, by joining the value's text, "_" and whatever
	/// GetDeviceType returns. For example, APPLICATION_DEVICE becomes "APPLICATION_DEVICE_"
	/// followed by the device type text.
	/// </summary>
	public void LogEventWithDevicePostfix<T>(T eventToLog) where T : struct
	{
		var eventString = string.Concat(eventToLog, "_", Singleton.DataViewer.DeviceData.GetDeviceType());
		 
		biWrappers.ForEach(biWrapper =>
		{
			biWrapper.LogEvent(eventString);
		});
	}

	/// <summary>
	/// This is for enums which have one parameters
	/// </summary>
	public void LogEvent<T>(T eventToLog, string parameterName, string parameterValue) where T : struct
	{
		// One dictionary is built per call and the same instance is passed to every wrapper. A
		// null parameterName throws when the dictionary is built, before any wrapper is called.
		var parametersDict = new Dictionary<string, string>() { {parameterName, parameterValue} };
		biWrappers.ForEach(biWrapper =>
		{
			biWrapper.LogEvent(eventToLog.ToString(), parametersDict);
		});


	}

	public void LogEvent<T>(T eventToLog, string parameter1Name, string parameter1Value, string parameter2Name, string parameter2Value) where T : struct
	{
		// The collection initializer calls Add, so two equal parameter names throw
		// ArgumentException and nothing is logged. The three- and four-parameter overloads below
		// behave the same way.
		var parametersDict = new Dictionary<string, string>() { { parameter1Name, parameter1Value }, { parameter2Name, parameter2Value } };
		biWrappers.ForEach(biWrapper =>
		{
			biWrapper.LogEvent(eventToLog.ToString(), parametersDict);
		});

	}

	public void LogEvent<T>(T eventToLog,
													string parameter1Name, string parameter1Value,
													string parameter2Name, string parameter2Value,
													string parameter3Name, string parameter3Value) where T : struct
	{
		var parametersDict = new Dictionary<string, string>()
		{
			{ parameter1Name, parameter1Value },
			{ parameter2Name, parameter2Value },
			{ parameter3Name, parameter3Value }
		};

		biWrappers.ForEach(biWrapper =>
		{
			biWrapper.LogEvent(eventToLog.ToString(), parametersDict);
		});
	}

	public void LogEvent<T>(T eventToLog,
													string parameter1Name, string parameter1Value,
													string parameter2Name, string parameter2Value,
													string parameter3Name, string parameter3Value,
													string parameter4Name, string parameter4Value) where T : struct
	{
		var parametersDict = new Dictionary<string, string>()
		{
			{ parameter1Name, parameter1Value },
			{ parameter2Name, parameter2Value },
			{ parameter3Name, parameter3Value },
			{ parameter4Name, parameter4Value }
		};

		biWrappers.ForEach(biWrapper =>
		{
			biWrapper.LogEvent(eventToLog.ToString(), parametersDict);
		});
	}

	/// <summary>
	/// Takes the event name from the enum's type, not from the value. For
	/// LOOT_BOX_SEARCH_BAEVENT.THEME, the parameter is LOOT_BOX_SEARCH_BAEVENT = THEME and the
	/// event is LOOT_BOX_SEARCH.
	/// </summary>
	public void LogEventParameter<T>(T parameter) where T : struct
	{

		var parametersDict = new Dictionary<string, string>();

		// For a nested enum, Type.Name is the simple name without the outer class, so keys look
		// like "ADS_PLACES", not "BIManager+ADS_PLACES".
		string name = typeof(T).Name;
		string value = parameter.ToString();


		parametersDict.Add(name, value);


		// Cuts at the last underscore. If there is no underscore (-1), or the only one is at index
		// 0, the full type name is used. ADS_PLACES therefore gives event "ADS", and
		// LOGIN_BA_EVENT gives "LOGIN_BA".
		var lastUnderscore = name.LastIndexOf("_");
		var eventName = lastUnderscore > 0 ? name.Substring(0, lastUnderscore) : name;

		biWrappers.ForEach(biWrapper =>
		{
			biWrapper.LogEvent(eventName, parametersDict);
		});
	}

	/// <summary>
	/// Works the same way as LogEventParameter. Only the parameter value gets the device suffix;
	/// the key and the event name stay the bare type name and its trimmed prefix.
	/// </summary>
	public void LogEventParameterWithDevicePostfix<T>(T parameter) where T : struct
	{

		var parametersDict = new Dictionary<string, string>();

		string name = typeof(T).Name;
		// string.Concat boxes the enum and uses its member name. For example, ITEM becomes "ITEM_"
		// followed by the device type text.
		string value = string.Concat(parameter, "_", Singleton.DataViewer.DeviceData.GetDeviceType());

		parametersDict.Add(name, value);


		var lastUnderscore = name.LastIndexOf("_");
		var eventName = lastUnderscore > 0 ? name.Substring(0, lastUnderscore) : name;

		biWrappers.ForEach(biWrapper =>
		{
			biWrapper.LogEvent(eventName, parametersDict);
		});
	}


	/// <summary>
	/// Attaches the player's current soft and hard currency, read from the profile viewer at the
	/// moment of the call, as two string parameters.
	/// </summary>
	public void LogEventWithCurrency<T>(T eventToLog) where T : struct
	{
		var parametersDict = new Dictionary<string,string>();

		parametersDict.Add("CURRENT_SOFT", Singleton.DataManager.ProfileManager.Viewer.GetSoft().ToString());

		parametersDict.Add("CURRENT_HARD", Singleton.DataManager.ProfileManager.Viewer.GetHard().ToString());

		biWrappers.ForEach(biWrapper =>
		{
			biWrapper.LogEvent(eventToLog.ToString(), parametersDict);
		});

	}

	/// <summary>
	/// The caller's parameter is added first. If parameterName is "CURRENT_SOFT" or "CURRENT_HARD",
	/// the later Add throws ArgumentException and nothing is logged.
	/// </summary>
	public void LogEventWithCurrency<T>(T eventToLog, string parameterName, string parameterValue) where T : struct
	{
		var parametersDict = new Dictionary<string, string>() { { parameterName, parameterValue } };
		parametersDict.Add("CURRENT_SOFT", Singleton.DataManager.ProfileManager.Viewer.GetSoft().ToString());

		parametersDict.Add("CURRENT_HARD", Singleton.DataManager.ProfileManager.Viewer.GetHard().ToString());

		biWrappers.ForEach(biWrapper =>
		{
			biWrapper.LogEvent(eventToLog.ToString(), parametersDict);
		});
	}


	/// <summary>
	/// Every enum here declares int explicitly with implicit values counting from 0. Only the
	/// member and type names reach the wrappers, because the methods above use ToString and
	/// typeof(T).Name.
	/// </summary>
	public enum ABTEST_BAEVENT : int
	{
		ABTEST_ECONOMY,
	}


	public enum ADS_BAEVENT : int
	{
		ADS_INTERSTITIAL,
		ADS_BANNER,
		ADS_REWARD_VIDEO,
	}

	public enum ADS_FILL_BAEVENT : int
	{
		ADS_INTERSTITIAL_FILL,
		ADS_BANNER_FILL,
		ADS_REWARD_VIDEO_FILL
	}

	/// <summary>
	/// Places where ads are shown. If this is passed to LogEventParameter, the key is "ADS_PLACES"
	/// and the event is "ADS".
	/// </summary>
	public enum ADS_PLACES : int
	{
		MAIN_MENU,
		TAB_SWITCH,
		WHATS_NEW_AFTER_APP_OPENED,
		SHOW_WHATS_NEW,
		AFTER_CLICK_BUTTON_MENU,
		AFTER_CLICK_BUTTON_NEXT,
		AFTER_CLICK_BUTTON_RESTART,
		AFTER_CLICK_BUTTON_RESTART_GAME,
		CLOSE_GIFTBOX_WINDOW,
		CLOSE_LEVEL_WINDOW,
		CLOSE_SHOP_WINDOW,
		GAME_PAUSE_REQUEST_EVENT,
		GAME_PAUSE_ON_APPLICATION_PAUSE,
		WATCH_VIDEO_WINDOW,
		ENERGY_REFILL,
		LEVEL_PROMOTION,
		REVIVE_WINDOW,
		REWARD_WINDOW,
		FREE_BOOSTER,
	}
	public enum APPLICATION_BAEVENT : int
	{
		APPLICATION_DATA_DOWNLOADING,
		APPLICATION_ECONOMY_DOWNLOADING,
		APPLICATION_CONFIG_DOWNLOADING,
		APPLICATION_PROFILE_DOWNLOADING,
		APPLICATION_DEVICE,
		APPLICATION_DEVICE_NOTSUPPORTED,
		APPLICATION_DEVICE_PREHISTORIC,
		APPLICATION_MEMORY_WARNING
	}


	public enum BONUS_BAEVENT : int
	{
		BONUS_COMMUNITY_GIFT,
		BONUS_PAYBACK_GIFT
	}

	public enum BOOSTER_BAR_RANDOM_CLICKED_BAEVENT : int
	{
		BOOSTER_CLICK
	}

	public enum BOOSTER_BAR_SHOWED_BAEVENT : int
	{
		BOOSTER_SHOW
	}

	public enum COMMUNITY_BAEVENT : int
	{
		COMMUNITY_PLAY,
		COMMUNITY_COMPLETE,
	}

	public enum DELETE_LEVEL_BAEVENT : int
	{
		DELETE_LEVEL_SHAKE,
		DELETE_LEVEL_SHAKE_CROSS_BT,
		DELETE_LEVEL_SHAKE_CANCEL,
		DELETE_LEVEL_CONFIRM_YES,
		DELETE_LEVEL_CONFIRM_NO,
	}

	public enum DISCOUNT_BAEVENT : int
	{
		DISCOUNT_SHOW,
		DISCOUNT_BUY
	}
	public enum FIRST_TIME_BAEVENT : int
	{
		FIRST_LAUNCH,
		FIRST_LOGIN,
		FIRST_CHOOSE_PLAY,
		FIRST_CHOOSE_CREATE,
		FIRST_PLAY_COMMUNITY,
		FIRST_PLAY_HYBRID,
		FIRST_LEVEL_CREATE,
		FIRST_LEVEL_PUBLISH,
		FIRST_LEVEL_LIKE,
		FIRST_LEVEL_COMMENT,
		FIRST_BUY_IAP,
		FIRST_BOUGHT_AFTER_IAP,
		FIRST_BOUGHT_AFTER_REWARD,
	}
	public enum GAME_BAEVENT : int
	{
		GAME_FREEMOVE_BT,
		GAME_PAINT_BT,
		GAME_ERASER_BT,
		GAME_INVENTORY_SHOW_BT,
		GAME_INVENTORY_CLOSE_BT,
		GAME_PLAY_BT,
		GAME_PAUSE_BT,
	}

	public enum GAME_ITEM_BAEVENT : int
	{
		ITEM_ADDED,
		ITEM_CREATE,
		ITEM_PAINT,
		ITEM_DUPLICATE,
		ITEM_REMOVE,
		ITEM_FLIP,
	}

	public enum GAME_MENU_EDIT_BAEVENT : int
	{
		GAME_MENU_EDIT_RESUME,
		GAME_MENU_EDIT_SAVE,
		GAME_MENU_EDIT_EXIT,
		GAME_MENU_EDIT_HELP,
	}

	public enum GAME_MENU_PLAY_BAEVENT : int
	{
		GAME_MENU_PLAY_RESUME,
		GAME_MENU_PLAY_RESTART,
		GAME_MENU_PLAY_EXIT,
		GAME_MENU_PLAY_HELP,
	}

	public enum GAME_MENU_SUMMARY_BAEVENT : int
	{
		GAME_MENU_SUMMARY_QUIT,
		GAME_MENU_SUMMARY_RESTART,
		GAME_MENU_SUMMARY_NEXT,
	}

	public enum GAME_PROGRESS_BAEVENT : int
	{
		LEVEL_UP,
	}
	public enum HACK_BAEVENT : int
	{
		HACK_PROFILE_SOFT,
		HACK_PROFILE_HARD,
		HACK_PROFILE_DUST,
		HACK_PROFILE_HASH,
		HACK_PROFILE_ID,
		HACK_PROFILE_PULL
	}

	public enum HYBRID_BAEVENT : int
	{
		HYBRID_PLAY,
		HYBRID_COMPLETE
	}

	public enum INVITE_BAEVENT : int
	{
		INVITE_SMS,
		INVITE_EMAIL,
		INVITE_FACEBOOK,
		INVITE_WHATSAPP,
	}

	public enum ITEM_LIMITER_TYPE_BAEVENT : int
	{
		LIMITED,
		UNLIMITED
	}

	/// <summary>
	/// Several origin enums reuse member names such as GAMEMENU_PAUSE and MAIN_MENU. Only the type
	/// name, which becomes the parameter key, tells them apart.
	/// </summary>
	public enum LIKE_ORIGIN : int
	{
		MAINMENU_PLAY,
		MAINMENU_PLAY_LEVEL_PROPERTIES,
		GAMEMENU_PAUSE,
		GAMEMENU_SUMMARY,
	}
	public enum LOGIN_BAEVENT : int
	{
		LOGIN_START,
		LOGIN_END,
	}



	/// <summary>
	/// Unlike LOGIN_BAEVENT, this type name has an underscore before EVENT, so LogEventParameter
	/// trims it to "LOGIN_BA" rather than "LOGIN".
	/// </summary>
	public enum LOGIN_BA_EVENT : int
	{
		LOGIN_CREATE_USER_SHOW,
		LOGIN_CREATE_USER_SUCCESS,
		LOGIN_CREATE_USER_FAIL,
		LOGIN_CREATE_USER_FACEBOOK_SUCCESS,
		LOGIN_CREATE_USER_FACEBOOK_FAIL,

		LOGIN_PLAYED_BEFORE_SHOW,
		LOGIN_PLAYED_BEFORE_SUCCESS,
		LOGIN_PLAYED_BEFORE_FAIL,
		LOGIN_PLAYED_BEFORE_ICLOUD,

		LOGIN_SECURE_ACCOUNT_SHOW,
		LOGIN_SECURE_ACCOUNT_SUCCESS,
		LOGIN_SECURE_ACCOUNT_FAIL,

		LOGIN_AVATAR_CHANGE,

	}

	/// <summary>
	/// Type of the public loginReason field declared at the top of the class.
	/// </summary>
	public enum LOGIN_REASON : int
	{
		FIRST_LOGIN,
		SECURE_ACCOUNT,
		CHANGE_NAME,
		SECURE_ACCOUNT_SKIP,

	}






	public enum LOOT_BOX_ADDED_SOURCE_BAEVENT : int
	{
		LOOT_BOX_SHOP,
		LOOT_BOX_BONUS,
		LOOT_BOX_REWARD,
		LOOT_BOX_LEVEL_UP,
		LOOT_BOX_VIDEO_ADS,
	}


	/// <summary>
	/// Member names are bare words such as ITEM and THEME, so through LogEvent they would log
	/// without any prefix to show their group.
	/// </summary>
	public enum LOOT_BOX_SEARCH_BAEVENT : int
	{
		ITEM,
		TERRAIN,
		THEME,
		LEVEL_PREFAB,
		CHARACTER,
		BACKGROUND,
		DECOR
	}
	public enum MAIN_MENU_CROSS_PROMOTION : int
	{
		CASTLE_REVENGE_AD_CLICK,
	}
	public enum MENU_CHOOSE_PREFAB_BAEVENT : int
	{
		MENU_CHOOSE_PREFAB_BACK_ARROW_BT,
		MENU_CHOOSE_PREFAB_CHOSEN,
	}

	public enum MENU_CHOOSE_THEME_BAEVENT : int
	{
		MENU_CHOOSE_THEME_BACK_ARROW_BT,
		MENU_CHOOSE_THEME_CHOSEN,
	}

	/// <summary>
	/// The trailing text comments are labels beside each member. They are never logged; only the
	/// member names are.
	/// </summary>
	public enum MENU_CREATE_BAEVENT : int
	{
		MENU_CREATE_NEWLEVEL_ICON_BT,               //"New Prefab",
				MENU_CREATE_SYNC_BT,                        //"Sync",
	        MENU_CREATE_EDIT_LEVEL_BT,                  //"Edit",
	        MENU_CREATE_PLAY_LEVEL_BT,                  //"Play",
	        MENU_CREATE_FILTR_MYLEVELS,                 //"Details My Levels",
	        MENU_CREATE_FILTR_TUTORIAL,
	        MENU_CREATE_USER_PROFILE,                   //"Select User Profile",
	}

	public enum MENU_CREATE_LEVEL_PROPERTIES_BAEVENT : int
	{
		MENU_CREATE_LEVEL_PROPERTIES_PLAY_ICON_BT,    //"Play Level",
	
	        MENU_CREATE_LEVEL_PROPERTIES_DELETE_BT,       //"Delete Level",
	        MENU_CREATE_LEVEL_PROPERTIES_UPDATE_BT,     //"Update Level",
	        MENU_CREATE_LEVEL_PROPERTIES_PUBLISH_BT,    //"Publish Level",
	        MENU_CREATE_LEVEL_PROPERTIES_UNPUBLISH_BT,  //"Unpublish Level",
	        MENU_CREATE_LEVEL_PROPERTIES_EDIT_BT,       //"Edit Level",
	        MENU_CREATE_LEVEL_PROPERTIES_USER_PROFILE,  //"Select User Profile",
	}
	public enum MENU_MAIN_BAEVENT : int
	{
		MENU_MAIN_PLAY_BT,                          //"Go to Play Menu",
				MENU_MAIN_CREATE_BT

	}


	public enum MENU_PLAY_BAEVENT : int
	{
		MENU_PLAY_SEARCH_BT,                        //"Search Level",
		MENU_PLAY_LEVEL_PLAY,

	}

	public enum MENU_PLAY_LEVEL_PROPERTIES_BAEVENT : int
	{
		MENU_PLAY_LEVEL_PROPERTIES_PLAY_ICON_BT,    //"Play Level",

	}

	public enum PROFILE_SYNC_BAEVENT : int
	{
		PROFILE_PUSH,
		PROFILE_PULL,
		PROFILE_SYNC
	}

	public enum RECEIPT_VALIDATION_BAEVENT : int
	{
		RECEIPT_VALIDATION_ERROR,
		RECEIPT_VALID,
		RECEIPT_NOT_VALID,
		RECEIPT_NOT_VALID_LOCAL,
		RECEIPT_TRANSCATION_ERROR,
		RECEIPT_ERROR,
	}

	public enum REPORT_ORIGIN : int
	{
		GAME,
		USER,
		COMMENT
	}

	/// <summary>
	/// Through LogEventParameter this trims to "SHARE_EVERYPLAY", keyed by the full type name.
	/// </summary>
	public enum SHARE_EVERYPLAY_ORIGIN : int
	{
		GAMEMENU_PAUSE,
		MAIN_MENU,
		SUMMARY_SCREEN,
	}
	public enum SHARE_FACEBOOK_ORIGIN : int
	{
		GAMEMENU_PAUSE,
		MAIN_MENU,
		SUMMARY_SCREEN,
		PROPERTY_WINDOW,
		GAME_WINDOW_EDIT,
	}
	public enum SHARE_TWITTER_ORIGIN : int
	{
		GAMEMENU_PAUSE,
		MAIN_MENU,
		SUMMARY_SCREEN,
		PROPERTY_WINDOW,
		GAME_WINDOW_EDIT,
	}

	public enum SHOP_LAUNCH_ORIGIN : int
	{
		MENU_MAIN_SHOP_BUTTON,
		STATUSBAR_COINS
	}
	public enum SHOP_PURCHASE_BAEVENT : int
	{
		SHOP_PURCHASE_AVATAR,
		SHOP_PURCHASE_THEME,
		SHOP_PURCHASE_PREFAB,
		SHOP_PURCHASE_ITEM,
		SHOP_PURCHASE_IAP_CLICK,
		SHOP_PURCHASE_IAP_SUCCESS,
		SHOP_PURCHASE_TERRAIN,
		SHOP_PURCHASE_PROFILE_BACKGROUND,
		SHOP_PURCHASE_PROFILE_DECOR,
		SHOP_PURCHASE_ENERGY,
		SHOP_PURCHASE_SLOT,
		SHOP_PURCHASE_PARALLAX,
		SHOP_PURCHASE_PROMOTION,
		SHOP_PURCHASE_CONSUMABLE,
		SHOP_PURCHASE_BUNDLE,
		SHOP_PURCHASE_LOOT_BOX,
		SHOP_PURCHASE_OTHER,
		SHOP_RESTORE,
	}
	public enum STATS_BAEVENT : int
	{
		STATS_LEVELS_PLAYED,
		STATS_LEVELS_CREATED,
	}

	public enum TUTORIAL_BAEVENT : int
	{
		TUTORIAL_CREATE
	}
	/// <summary>
	/// The members follow the tutorial's step names. With LogEventParameter the event is "TUTORIAL"
	/// and the key is "TUTORIAL_PROGRESS".
	/// </summary>
	public enum TUTORIAL_PROGRESS : int
	{
		TUTORIAL_CREATE_START,
		TUTORIAL_CREATE_PROFFESOR_BUILD_TERRAIN,
		TUTORIAL_CREATE_DRAW_STAIRS,
		TUTORIAL_CREATE_DRAW_STAIRS_FINISH,
		TUTORIAL_CREATE_PLACE_COLLECTIBLE,
		TUTORIAL_CREATE_CLICK_PLAY,
		TUTORIAL_CREATE_EVERYTHING_RETURNED,
		TUTORIAL_CREATE_PLACE_ORB,
		TUTORIAL_CREATE_PLAY_AGAIN,
		TUTORIAL_CREATE_CUTSCENE_START,
		TUTORIAL_CREATE_FEEL_POWER,
		TUTORIAL_CREATE_PLACE_FLAG,
		TUTORIAL_CREATE_GOTO_FLAG,
		TUTORIAL_CREATE_PUBLISH,
		TUTORIAL_CREATE_SKIP_PUBLISH,
		TUTORIAL_CREATE_FALCON,
		TUTORIAL_CREATE_FINISH,
		TUTORIAL_CREATE_SKIP,
	}


	/// <summary>
	/// Only the left, right and top edges have members, each with an extend and a shrink value.
	/// </summary>
	public enum WORLDRESIZE_BAEVENT : int
	{
		WORLD_EXTEND_LEFT,
		WORLD_SHRINK_LEFT,
		WORLD_EXTEND_RIGHT,
		WORLD_SHRINK_RIGHT,
		WORLD_EXTEND_TOP,
		WORLD_SHRINK_TOP,
	}
}
