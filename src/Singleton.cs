/*
 * Exposes every manager through static properties, so code reads them as Singleton.X without
 * holding a reference to the component. Each property is null until Awake runs, and Instance
 * points at the last component whose Awake ran. A constructor called in Awake may use only the
 * managers built before it, so the order of those calls is a dependency order. For example, the
 * UndoManager constructor registers with SiEventManager and SceneManager and would fail if moved
 * above them.
 */
using UnityEngine;

/// <summary>
/// The game's composition root, a component of the boot object. Awake creates the managers in
/// dependency order, loads the data and the saved profile and starts the parts nothing else starts;
/// Update drives the managers that need a frame; quitting saves the profile.
/// </summary>
public class Singleton : MonoBehaviour
{
	public static Singleton Instance { get; private set; }
	/// <summary>False before the start and after quitting.</summary>
	public static bool IsValid { get; private set; }

	public static TimeMachine TimeMachine { get; private set; }
	public static SiEventManager SiEventManager { get; private set; }
	public static SceneManager SceneManager { get; private set; }
	public static ApplicationSettingsManager ApplicationSettings { get; private set; }
	public static DataManager DataManager { get; private set; }
	public static DataViewer DataViewer { get; private set; }
	public static XPManager XPManager { get; private set; }
	public static CloudManager CloudManager { get; private set; }
	public static ResourceCacheManager ResourceCacheManager { get; private set; }
	public static AudioManager AudioManager { get; private set; }
	public static ItemManager ItemManager { get; private set; }
	public static UndoManager UndoManager { get; private set; }
	public static LevelManager LevelManager { get; private set; }
	public static PlayerManager PlayerManger { get; private set; }
	public static LifeManager LifeManager { get; private set; }
	public static InputHandler InputHandler { get; private set; }
	public static TextManager TextManager { get; private set; }
	public static BIManager BIManager { get; private set; }
	public static ContentManager ContentManager { get; private set; }
	public static InAppManager InAppManager { get; private set; }
	public static ConsumableManager ConsumableManager { get; private set; }
	public static AdsManager AdsManager { get; private set; }
	public static ItemQuantityManager ItemQuantityManager { get; private set; }
	public static LootManager LootManager { get; private set; }
	public static MenuManager MenuManager { get; private set; }
	public static NewsFeedManager NewsFeedManager { get; private set; }
	public static DrawingAdapterManager DrawingAdapterManager { get; private set; }

	public static RequiredDownloadsManager RequiredDownloadsManager { get; private set; }

	private RateThisAppManager _rateThisAppManager;
	private QualityManager _qualityManager;
	private DeltaDNAInterface _deltaDNA;
	private MessageManager _messageManager;

	private void Awake()
	{
		// IsValid turns true before any manager is built, so constructors running below already
		// see it set.
		Instance = this;
		IsValid = true;
		TimeMachine = new TimeMachine();
		SiEventManager = new SiEventManager();
		SceneManager = new SceneManager();
		ApplicationSettings = new ApplicationSettingsManager();
		DataManager = new DataManager();
		DataViewer = new DataViewer();
		TextManager = new TextManager();
		// The saved profile is loaded after DataManager, DataViewer and TextManager exist and
		// before XPManager and every later manager is constructed.
		DataManager.ProfileManager.Load();
		XPManager = new XPManager();
		CloudManager = new CloudManager();
		ResourceCacheManager = new ResourceCacheManager();
		AudioManager = new AudioManager();
		AudioManager.Initialize();
		ItemManager = new ItemManager();
		UndoManager = new UndoManager();
		LevelManager = new LevelManager();
		PlayerManger = new PlayerManager();
		LifeManager = new LifeManager();
		LifeManager.Initialize();
		InputHandler = new InputHandler();
		ContentManager = new ContentManager();
		InAppManager = new InAppManager();
		ConsumableManager = new ConsumableManager();
		BIManager = new BIManager();
		BIManager.Initialize();
		// The analytics session starts after BIManager is initialised and before the ads, loot and
		// menu managers are created.
		_deltaDNA = new DeltaDNAInterface();
		_deltaDNA.StartSession("DELTADNA_ENVIRONMENT_KEY_PLACEHOLDER", "DELTADNA_HASH_SECRET_PLACEHOLDER");
		_deltaDNA.StartFlushData();
		AdsManager = new AdsManager();
		AdsManager.Initialize();
		ItemQuantityManager = new ItemQuantityManager();
		LootManager = new LootManager();
		MenuManager = new MenuManager();
		NewsFeedManager = new NewsFeedManager();
		DrawingAdapterManager = new DrawingAdapterManager();
		_messageManager = new MessageManager();
		_messageManager.Initialize();

		_rateThisAppManager = new RateThisAppManager();
		_rateThisAppManager.Initialize();
		_qualityManager = new QualityManager();
		_qualityManager.Initalize();
		RequiredDownloadsManager = new RequiredDownloadsManager();
		RequiredDownloadsManager.Initialize();
		// Called only once every manager and the required downloads are set up.
		DataManager.ProfileManager.CheckForApplicationUpdate();

		// The scene change and the sign-in come last, so both run with every manager already in
		// place.
		SceneManager.ChangeScene(SceneManager.ESceneTypeExtended.MAIN_MENU);
		CloudManager.User.SignIn();
	}

	private void Update()
	{
		InputHandler.Update();
		AudioManager.Update();
		RequiredDownloadsManager.Update();
		// SaveIfDirty runs after the other updates, so profile changes they make in this frame are
		// written in the same frame.
		DataManager.ProfileManager.SaveIfDirty();
	}

	private void OnGUI()
	{
		// Unity may call OnGUI several times per frame, and AdsManager receives every call.
		AdsManager.OnGUI();
	}

	private void OnApplicationPause(bool paused)
	{
		// The flag is inverted: RateThisAppManager receives true when the app resumes and false
		// when it pauses.
		_rateThisAppManager.OnApplicationPause(!paused);
	}

	private void OnApplicationQuit()
	{
		// Saves even when the profile is not dirty, then shuts the ads down. IsValid turns false
		// last, so code running during these calls still sees it true.
		DataManager.ProfileManager.Save();
		AdsManager.Deinitialize();
		IsValid = false;
	}
}
