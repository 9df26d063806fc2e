/*
 * Keeps the player profile in memory and moves it to and from an XML file under the application's
 * persistent data path, and declares the classes that shape that XML. Load reads or creates the
 * ProfileData tree, fills its null class-typed fields by reflection, stamps the current version
 * and hands the tree to one shared viewer and writer. Save writes the tree back. Fetching the
 * writer marks the profile dirty, and SaveIfDirty saves only when that flag is set. After Load,
 * CheckForApplicationUpdate compares the version read from the file with the current one and
 * raises OnApplicationUpdate when the file's is lower.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Part of DataManager
/// </summary>
public partial class DataManager
{
    public partial class ProfileDataManager
    {
        #region Getters/Setters:

        /// <summary>
        /// Read access to the current profile; unlike Writer, fetching it leaves the dirty flag
        /// alone. It stays null until the first Load creates it.
        /// </summary>
        public ProfileDataViewer Viewer
        {
            get { return _profileDataViewer; }
        }

        public ProfileDataWriter Writer
        {
            // Every fetch sets the dirty flag, even when the caller only reads through the writer,
            // so the next SaveIfDirty will write the file.
            get
            {
                MarkProfileAsDirty();
                return _profileDataWriter; 
            }
        }
        #endregion

        #region Loading and saving:
        /// <summary>
        /// Written as both version strings on every Load, stored as BaseVersion in a new profile,
        /// and compared with the version read from the file to detect an older save.
        /// </summary>
        public const float PROFILE_DATA_VERSION = 2.34f;

        /// <summary>
        /// Built once and shared, because constructing an XmlSerializer generates serialization
        /// code for the whole ProfileData type tree.
        /// </summary>
        private static readonly XmlSerializer _serializer = new XmlSerializer(typeof(ProfileData));

        private ProfileDataViewer _profileDataViewer;
        private ProfileDataWriter _profileDataWriter;
        /// <summary>
        /// The tree that Save serializes; it is replaced on each Load and stays null until the
        /// first one.
        /// </summary>
        private ProfileData _profileData;
        /// <summary>
        /// Set by each Writer fetch and by Load for a new profile. Cleared by Load for a profile
        /// read from file and by each Save that finishes.
        /// </summary>
        private bool _isDirty;
        /// <summary>
        /// Version parsed from the file at the last Load, or PROFILE_DATA_VERSION when that profile
        /// was new.
        /// </summary>
        private float _loadedVersion;

        /// <summary>
        /// Receives the older version that was read from the file, for example 2.3 while the
        /// current version is 2.34.
        /// </summary>
        public event System.Action<float> OnApplicationUpdate;
        /// <summary>
        /// Raised at the end of each Load with the new tree, after the viewer and writer already
        /// point at it.
        /// </summary>
        public event System.Action<ProfileData> OnProfileDataRefresh;

        /// <summary>
        /// Load and Save both build this path, so they always use the same file.
        /// </summary>
        public static string ProfileFilePath
        {
            get { return System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, "profile.xml"); }
        }

        private void MarkProfileAsDirty()
        {
            _isDirty = true;
        }

        /// <summary>
        /// Reads the saved profile, or makes a fresh one when none is saved. Every container and
        /// value a saved profile lacks is added; the volumes a profile lacks are the switched-on ones.
        /// </summary>
        public void Load()
        {
            // With no file on disk, data stays null and the new-profile branch below runs.
            ProfileData data = null;
            if (System.IO.File.Exists(ProfileFilePath))
            {
                using (var stream = System.IO.File.OpenRead(ProfileFilePath))
                {
                    // Deserialize throws on a malformed file, and Load does not catch it, so the
                    // previous profile, viewer and writer stay as they were.
                    data = (ProfileData)_serializer.Deserialize(stream);
                }
            }
            // Deserialize can also return null, and that case is handled the same way as a missing
            // file.
            bool isNew = data == null;
            if (isNew)
            {
                data = new ProfileData();
                data.InitData = new InitializationData();
                data.InitData.BaseVersion = PROFILE_DATA_VERSION;
                // The "s" format writes UTC time as yyyy-MM-ddTHH:mm:ss, with no zone marker.
                data.InitData.Created = System.DateTime.UtcNow.ToString("s");
            }
            // These checks must run before AddMissingContainers. That call fills the null fields,
            // and afterwards an added value could not be told from a saved one.
            bool noMusicVolume = data.OptionsData == null || data.OptionsData.MusicVolume == null;
            bool noSoundVolume = data.OptionsData == null || data.OptionsData.SoundVolume == null;
            bool noCurrency = data.CurrencyData == null;
            // Afterwards every class-typed field in the tree has a value, so the assignments below
            // cannot hit a null container.
            AddMissingContainers(data);
            if (noMusicVolume)
            {
                data.OptionsData.MusicVolume.Value = Singleton.DataViewer.ApplicationSettings.GetMusicVolumeForMode(true);
            }
            if (noSoundVolume)
            {
                data.OptionsData.SoundVolume.Value = Singleton.DataViewer.ApplicationSettings.GetSoundVolumeForMode(true);
            }
            if (noCurrency)
            {
                // Only a currency block that was just created gets a hash here, computed from its
                // own Soft, Hard and Dust values. A saved block keeps the hash it was read with.
                data.CurrencyData.Hash = Usefull.Hash.GetHashCode(data.CurrencyData.Soft, data.CurrencyData.Hard, data.CurrencyData.Dust);
            }
            // Parsing uses the invariant culture to match how the string is written. A file whose
            // version attribute is absent keeps the field default "0.0", so it loads as 0 and
            // counts as older. A non-numeric string makes float.Parse throw.
            _loadedVersion = isNew ? PROFILE_DATA_VERSION : float.Parse(data.version, System.Globalization.CultureInfo.InvariantCulture);
            // After this line, the next save records the current version. The invariant culture
            // keeps the decimal point as ".": in a comma locale the value would otherwise be
            // written as "2,34", and the invariant parse above would then fail on it.
            data.version = data.appVersion = PROFILE_DATA_VERSION.ToString(System.Globalization.CultureInfo.InvariantCulture);
            _profileData = data;
            // The viewer and writer are created only once. Later loads rebind them with
            // RefreshReferences, so any code still holding them keeps working against the new
            // tree.
            if (_profileDataViewer == null)
            {
                _profileDataViewer = new ProfileDataViewer(data);
                _profileDataWriter = new ProfileDataWriter(data);
            }
            else
            {
                _profileDataViewer.RefreshReferences(data);
                _profileDataWriter.RefreshReferences(data);
            }
            // A new profile is marked dirty so that SaveIfDirty writes it to disk. A profile read
            // from file starts clean, even though its version strings and added containers changed
            // only in memory.
            _isDirty = isNew;
            DebugUtils.Log(isNew ? "New profile" : "Profile loaded: version " + _loadedVersion.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (OnProfileDataRefresh != null)
            {
                OnProfileDataRefresh(data);
            }
        }

        /// <summary>
        /// Raises OnApplicationUpdate when the loaded profile was saved by an older version; called
        /// once the managers that listen have started.
        /// </summary>
        public void CheckForApplicationUpdate()
        {
            // The event fires only when the parsed version is strictly lower. A file written with
            // "2.34" parses to the same float as the constant, so it does not fire.
            if (_loadedVersion < PROFILE_DATA_VERSION && OnApplicationUpdate != null)
            {
                OnApplicationUpdate(_loadedVersion);
            }
        }

        public void SaveIfDirty()
        {
            if (_isDirty)
            {
                Save();
            }
        }

        /// <summary>
        /// Writes whatever tree the last Load installed. File.Create replaces any existing file.
        /// </summary>
        public void Save()
        {
            using (var stream = System.IO.File.Create(ProfileFilePath))
            {
                _serializer.Serialize(stream, _profileData);
            }
            // The dirty flag is cleared only after Serialize returns, so an exception leaves it
            // set.
            _isDirty = false;
        }

        /// <summary>
        /// Walks the public instance fields of an object, including inherited ones, and recursively
        /// gives each null field a new instance. Strings, non-class types, abstract types and types
        /// without a public parameterless constructor are skipped. For example, a null OptionsData
        /// gets an instance and is then walked itself; a null GiftBoxList becomes an empty list;
        /// and a DateTime in TimeSaleInfo is left alone because it is a struct.
        /// </summary>
        private static void AddMissingContainers(object data)
        {
            foreach (var field in data.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
            {
                System.Type type = field.FieldType;
                // Any field that Activator.CreateInstance could not build from a parameterless
                // constructor is excluded here, including the abstract BaseGiftData.
                if (!type.IsClass || type == typeof(string) || type.IsAbstract || type.GetConstructor(System.Type.EmptyTypes) == null)
                {
                    continue;
                }
                object value = field.GetValue(data);
                // Values that are already set are kept, but they are still walked below, so gaps
                // inside a loaded container get filled too.
                if (value == null)
                {
                    value = System.Activator.CreateInstance(type);
                    field.SetValue(data, value);
                }
                // Lists, both new and loaded, are not walked, so the items they hold are never
                // filled in.
                if (!(value is System.Collections.IList))
                {
                    AddMissingContainers(value);
                }
            }
        }
        #endregion

        #region Profile Structure:
        /// <summary>
        /// Uses the same root name and both version attributes as ProfileData. A serializer for
        /// this type can therefore read just those attributes from the profile file, because
        /// XmlSerializer ignores elements it does not know.
        /// </summary>
        [XmlRoot(ElementName = "profile", Namespace = "")]
        public class ProfileDataVersion
        {
            [XmlAttribute("version")]
            public string version = "0.0";

            [XmlAttribute("appVersion")]
            public string appVersion = "0.0";
        }

        /// <summary>
        /// The root of profile.xml. Each class-typed field becomes a child element, and Load
        /// ensures every such field is non-null.
        /// </summary>
        [XmlRoot(ElementName = "profile", Namespace = "")]
        public class ProfileData
        {
            [XmlAttribute("version")]
            public string version = "0.0";

            [XmlAttribute("appVersion")]
            public string appVersion = "0.0";

            [XmlElement("credentials")] public CredentialsData CredentialsData;
            [XmlElement("init")] public InitializationData InitData;
            /// <summary>
            /// Server sync and file sync share the SyncData shape, but they are stored under
            /// separate elements.
            /// </summary>
            [XmlElement("serverSync")] public SyncData ServerSyncData;
            [XmlElement("fileSync")] public SyncData FileSyncData;
            [XmlElement("economy")] public EconomyProfileData EconomyProfileData;
            [XmlElement("update")] public UpdateData UpdateData;
            [XmlElement("ads")] public AdsData AdsData;
            [XmlElement("currency")] public CurrencyData CurrencyData;
            [XmlElement("experience")] public ExperienceData ExperienceData;
            [XmlElement("energy")] public EnergyData EnergyData;
            [XmlElement("life")] public LifeData LifeData;
            [XmlElement("options")] public OptionsData OptionsData;
            [XmlElement("stats")] public StatsData StatsData;
            [XmlElement("bi")] public BIData BIData;
            [XmlElement("abTests")] public ABTestData ABTestData;
            [XmlElement("flow")] public FlowData FlowData;
            [XmlElement("uniqueGifts")] public UnlockDataContainer UniqueGifts;
            [XmlElement("uniqueMessages")] public UnlockDataContainer UniqueMessages;
            /// <summary>
            /// Each XmlArrayItem maps an element name to a concrete gift class, so the subclass
            /// survives a save and reload. Serializing a subclass that is not listed here throws.
            /// </summary>
            [XmlArray("giftBox")]
            [XmlArrayItem(ElementName = "freeGift", Type = typeof(FreeGiftData))]
            [XmlArrayItem(ElementName = "communityGift", Type = typeof(CommunityGiftData))]
            [XmlArrayItem(ElementName = "paybackGift", Type = typeof(PaybackGiftData))]
            public List<BaseGiftData> GiftBoxList;
            [XmlArray("lootData")]
            [XmlArrayItem(ElementName = "lootBox", Type = typeof(LootBoxSerializationData))]
            public List<LootBoxSerializationData> LootBoxDataList;
            [XmlElement("newsBox")] public NewsBoxData NewsBoxData;
            [XmlElement("shop")] public ShopData ShopData;
            [XmlElement("questSystem")] public QuestSystemData QuestSystemData;
            [XmlElement("event")] public EventData EventData;
            [XmlElement("rate")]public RateData RateData;
        }

        #endregion

        #region Component:
        /// <summary>
        /// Flags and metadata for the profile itself. Load sets Created and BaseVersion only when
        /// the profile is first made.
        /// </summary>
        public class InitializationData
        {
            [XmlAttribute("data")]
            public bool Data;
            [XmlAttribute("config")]
            public bool Config;
            [XmlAttribute("economy")]
            public bool Economy;
            [XmlAttribute("created")]
            public string Created;
            [XmlAttribute("configGifts")]
            public bool ConfigGifts;
            [XmlAttribute("timeZoneOffset")]
            public int TimeZoneOffset;
            /// <summary>
            /// Keeps the version the profile was created with, while the root attributes are
            /// overwritten with the current version on every Load.
            /// </summary>
            [XmlAttribute("baseVersion")]
            public float BaseVersion;
        }

        public class SyncData
        {
            [XmlAttribute("date")]
            public string date;
            [XmlAttribute("revision")]
            public int revision;
            [XmlAttribute("change")]
            public int change;
            [XmlAttribute("changeSet")]
            public int changeSet;
        }
        public class EconomyProfileData
        {
            [XmlAttribute("tag")]
            public string tag;
            [XmlAttribute("version")]
            public string version;
        }

        public class UpdateData
        {
            [XmlAttribute("updateGiftsCollected")]
            public bool updateGiftsCollected;
        }

        public class AdsData
        {
            [XmlAttribute("skipAds")]
            public bool SkipAds;
            [XmlAttribute("lastAd")]
            public string LastAd;
            [XmlAttribute("adsCountPerHour")]
            public int AdsCountPerHour;
            [XmlAttribute("adsCountPerDay")]
            public int AdsCountPerDay;
        }

        public class CurrencyData
        {
            [XmlAttribute("soft")]
            public int Soft;
            [XmlAttribute("softSpent")]
            public int SoftSpent;
            [XmlAttribute("softBonus")]
            public int SoftBonus;
            [XmlAttribute("softBought")]
            public int SoftBought;
            [XmlAttribute("hard")]
            public int Hard;
            [XmlAttribute("hardSpent")]
            public int HardSpent;
            [XmlAttribute("hardBonus")]
            public int HardBonus;
            [XmlAttribute("hardBought")]
            public int HardBought;
            [XmlAttribute("dust")]
            public int Dust;
            [XmlAttribute("dustSpent")]
            public int DustSpent;
            [XmlAttribute("dustBonus")]
            public int DustBonus;
            [XmlAttribute("dustShattered")]
            public int DustShattered;
            /// <summary>
            /// Load computes this only for a newly created currency block; the other fields here
            /// are stored as given.
            /// </summary>
            [XmlAttribute("hash")]
            public int Hash;
        }

        public class EnergyData
        {
            [XmlAttribute("energy")]
            public float Energy;
            [XmlAttribute("refillAt")]
            public string RefillAt;
        }

        public class OptionsData
        {
            [XmlElement("inventoryPin")]
            public ValueWrap<bool> InventoryPin;
            [XmlElement("inventoryHelp")]
            public ValueWrap<bool> InventoryHelp;
            [XmlElement("musicVolume")]
            public ValueWrap<float> MusicVolume;
            [XmlElement("soundVolume")]
            public ValueWrap<float> SoundVolume;
            [XmlElement("parentalInApp")]
            public ValueWrap<bool> ParentalInApp;
            [XmlElement("parentalComments")]
            public ValueWrap<bool> ParentalComments;
            [XmlElement("parentalPIN")]
            public ValueWrap<int> ParentalPIN;
        }

        public class GiftBoxData
        {
        }

        public class StatsData
        {
            [XmlElement("LevelsStarted")]
            public ValueWrap<int> LevelsStarted;
            [XmlElement("LevelsStartedWithCharacter")]
            public ValueWrap<int> LevelsStartedWithCharacter;
            [XmlElement("CreationsUnpublished")]
            public ValueWrap<int> CreationsUnpublished;
            [XmlElement("CreationsPublished")]
            public ValueWrap<int> CreationsPublished;
            [XmlElement("CreationsRepublished")]
            public ValueWrap<int> CreationsRepublished;
            [XmlElement("CreationsUniqueSaves")]
            public ValueWrap<int> CreationsUniqueSaves;
            [XmlElement("Comments")]
            public ValueWrap<int> Comments;
            [XmlElement("ShareFacebook")]
            public ValueWrap<int> ShareFacebook;
            [XmlElement("ShareTwitter")]
            public ValueWrap<int> ShareTwitter;
            [XmlElement("ShareEveryplay")]
            public ValueWrap<int> ShareEveryplay;
            [XmlElement("ShareWhatsApp")]
            public ValueWrap<int> ShareWhatsApp;
            [XmlElement("ShareEMail")]
            public ValueWrap<int> ShareEMail;
            [XmlElement("ShareIMessage")]
            public ValueWrap<int> ShareIMessage;
            [XmlElement("VideoAdsWatched")]
            public ValueWrap<int> VideoAdsWatched;
            [XmlElement("VideoAdsWatchedBox")]
            public ValueWrap<int> VideoAdsWatchedBox;
            [XmlElement("PropertiesWindowShowCount")]
            public ValueWrap<int> PropertiesWindowShowCount;
            [XmlElement("BoughtIAPs")]
            public ValueWrap<int> BoughtIAPs;
            [XmlElement("LootBoxesGenerated")]
            public ValueWrap<int> LootBoxesGenerated;
        }

        public class BIData
        {
            [XmlElement("FirstLogin")]
            public ValueWrap<bool> FirstLogin;
            [XmlElement("FirstPlayCommunity")]
            public ValueWrap<bool> FirstPlayCommunity;
            [XmlElement("FirstPlayHybrid")]
            public ValueWrap<bool> FirstPlayHybrid;
            [XmlElement("FirstLevelCreate")]
            public ValueWrap<bool> FirstLevelCreate;
            [XmlElement("FirstLevelPublish")]
            public ValueWrap<bool> FirstLevelPublish;
            [XmlElement("FirstLevelLike")]
            public ValueWrap<bool> FirstLevelLike;
            [XmlElement("FirstLevelComment")]
            public ValueWrap<bool> FirstLevelComment;
            [XmlElement("FirstBuyIAP")]
            public ValueWrap<bool> FirstBuyIAP;
            [XmlElement("BoughtIAP")]
            public ValueWrap<bool> BoughtIAP;
            [XmlElement("GotReward")]
            public ValueWrap<bool> GotReward;
        }
        public class ABTestData
        {
        }

        /// <summary>
        /// UnlockList is public and inherited, so AddMissingContainers also gives each
        /// UnlockDataContainer an empty list.
        /// </summary>
        public class UnlockDataContainerBase
        {
            [XmlElement("unlocked")]public List<UnlockDataEntry> UnlockList;
        }

        public class UnlockDataContainer : UnlockDataContainerBase
        {
            /// <summary>
            /// Linear scan using ordinal string equality. It relies on UnlockList being non-null,
            /// which holds after Load.
            /// </summary>
            public bool ContainsEntry(string uid)
            {
                foreach (var element in UnlockList)
                {
                    if (element.UID == uid)
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// The full scan prevents a second entry with the same uid, so each add costs time
            /// proportional to the list length.
            /// </summary>
            public void AddUniqueEntry(string uid)
            {
                if (ContainsEntry(uid) == true)
                {
                    return;
                }
                UnlockList.Add(new UnlockDataEntry(uid));
            }

            /// <summary>
            /// Removes only the first entry whose UID equals the argument and then stops; a uid
            /// that is not in the list leaves the list unchanged.
            /// </summary>
            public void RemoveUniqueEntry(string uid)
            {
                for (int i = 0; i < UnlockList.Count; i++)
                {
                    if (UnlockList[i].UID.Equals(uid))
                    {
                        UnlockList.RemoveAt(i);
                        return;
                    }
                }
            }
        }

        public class UnlockDataEntry
        {
            [XmlAttribute("uid")]
            public string UID;

            /// <summary>
            /// XmlSerializer needs this public parameterless constructor to create entries while
            /// reading.
            /// </summary>
            public UnlockDataEntry()
            {

            }

            public UnlockDataEntry(string uid)
            {
                UID = uid;
            }
        }

        /// <summary>
        /// Being abstract keeps AddMissingContainers from trying to instantiate this type, and it
        /// is not listed among the gift-box item types.
        /// </summary>
        public abstract class BaseGiftData
        {
            /// <summary>
            /// Each subclass turns its stored fields into a runtime BonusManager gift by passing
            /// itself to that gift's constructor.
            /// </summary>
            public abstract BonusManager.BaseGift Deserialize();
        }

        public class FreeGiftData : BaseGiftData
        {
            [XmlAttribute("bonusUID")]
            public string bonusUID;

            public override BonusManager.BaseGift Deserialize()
            {
                return new BonusManager.FreeGift(this);
            }
        }

        public class CommunityGiftData : BaseGiftData
        {
            [XmlAttribute("levelUID")]
            public string levelUID;
            [XmlAttribute("min")]
            public int min;

            public override BonusManager.BaseGift Deserialize()
            {
                return new BonusManager.CommunityGift(this);
            }
        }

        public class PaybackGiftData : BaseGiftData
        {
            [XmlAttribute("exp")]
            public int exp;

            public override BonusManager.BaseGift Deserialize()
            {
                return new BonusManager.PaybackGift(this);
            }
        }

        public class LootBoxSerializationData
        {
            [XmlAttribute("lootBoxUID")]
            public string lootBoxUID;
            /// <summary>
            /// Each loot box stores its own list of loot, and each item is written as a "loot"
            /// element.
            /// </summary>
            [XmlArray("lootList")]
            [XmlArrayItem(ElementName = "loot", Type = typeof(LootUidAndType))]
            public List<LootUidAndType> LootUidAndTypeList;
        }

        public class LootUidAndType
        {
            /// <summary>
            /// XmlSerializer writes an enum attribute by its member name, so renaming a
            /// LootCategory member makes saved files unreadable.
            /// </summary>
            [XmlAttribute("type")]
            public LootManager.LootBoxCombinedData.LootCategory type;
            [XmlAttribute("uid")]
            public string uid;
            [XmlAttribute("quantity")]
            public int quantity;
        }

        public class FlowData
        {
            [XmlElement("TutorialPhase")]
            public ValueWrap<int> TutorialPhase;
            [XmlElement("TutorialFalconShow")]
            public ValueWrap<int> TutorialFalconShow;
            [XmlElement("TutorialZorballShow")]
            public ValueWrap<int> TutorialZorballShow;
            [XmlElement("TutorialSlingShotShow")]
            public ValueWrap<int> TutorialSlingShotShow;
            [XmlElement("TutorialDraggableShow")]
            public ValueWrap<int> TutorialDraggableShow;
            [XmlElement("QuestionCreationChallenges")]
            public ValueWrap<bool> QuestionCreationChallenges;
            [XmlElement("QuestionCommunity")]
            public ValueWrap<bool> QuestionCommunity;
            [XmlElement("TwitterShareApp")]
            public ValueWrap<bool> TwitterShareApp;
            [XmlElement("TwitterFollowApp")]
            public ValueWrap<bool> TwitterFollowApp;
            [XmlElement("FacebookShareApp")]
            public ValueWrap<bool> FacebookShareApp;
            [XmlElement("FacebookLikeApp")]
            public ValueWrap<bool> FacebookLikeApp;
            [XmlElement("campaignProgress")]
            public CampaignProgressContainer CampaignProgress;
            [XmlElement("canCommentConverted")]
            public ValueWrap<bool> CanCommentConverted;
            [XmlElement("InitialGiftsAndValuesGiven")]
            public ValueWrap<bool> InitialGiftsAndValuesGiven;
            [XmlElement("OverwriteProfileEconomyTagFromSerwer")]
            public ValueWrap<bool> OverwriteProfileEconomyTagFromSerwer;
            [XmlElement("PauseCreationClicks")]
            public ValueWrap<int> PauseCreationClicks;
            [XmlElement("FirstSaleShowed")]
            public ValueWrap<bool> FirstSaleShowed;
            [XmlElement("FirstSaleInShopShowed")]
            public ValueWrap<bool> FirstSaleInShopShowed;
            [XmlElement("InEditSales")]
            public TimeSaleInfo InEditSales;
            [XmlElement("InMenuThemeSale")]
            public TimeSaleInfo InMenuThemeSale;
        }

        public class TimeSaleInfo
        {
            /// <summary>
            /// A struct, so AddMissingContainers leaves it at DateTime's default value, and
            /// XmlSerializer writes it in xs:dateTime form.
            /// </summary>
            [XmlAttribute("LastSaleTimeStamp")]
            public System.DateTime LastSaleTimeStamp;
            [XmlAttribute("SessionsSinceLastSale")]
            public int SessionsSinceLastSale;
        }

        public class NewsBoxData
        {
            /// <summary>
            /// A const, so it is not written to the XML.
            /// </summary>
            public const int NEWS_BOX_MAX_CAPACITY = 100;
            [XmlAttribute("lastUpdate")]
            public string LastUpdate;
            [XmlAttribute("lastUID")]
            public int LastUID;
            /// <summary>
            /// The base class itself is listed too, so plain BaseNewsFeedData items round-trip as
            /// baseNewsFeed.
            /// </summary>
            [XmlArray("newsBoxList")]
            [XmlArrayItem(ElementName = "baseNewsFeed", Type = typeof(BaseNewsFeedData))]
            [XmlArrayItem(ElementName = "simpleNewsFeed", Type = typeof(SimpleNewsFeedData))]
            [XmlArrayItem(ElementName = "complexNewsFeed", Type = typeof(ComplexNewsFeedData))]
            public List<BaseNewsFeedData> NewsBoxList;
        }

        public class ShopData
        {
            [XmlElement("choosenCharacter")]
            public ValueWrap<string> ChoosenCharacter; 
            [XmlElement("choosenProfileBackground")]
            public ValueWrap<string> ChoosenProfileBackground;
            [XmlElement("choosenProfileDecor")]
            public ValueWrap<string> ChoosenProfileDecor;
            [XmlElement("levelSlot")] public LevelSlotData LevelSlotData;  
            [XmlElement("unlockCharacter")]
            public UnlockDataContainer UnlockCharacters;
            [XmlElement("unlockTheme")]
            public UnlockDataContainer UnlockThemes;
            [XmlElement("unlockLevelPrefabs")]
            public UnlockDataContainer UnlockLevelPrefabs;
            [XmlElement("terrainQuantities")]
            public QuantityDataContainer TerrainQuantities;
            [XmlElement("itemQuantities")]
            public QuantityDataContainer ItemQuantities;
            [XmlElement("unlockInApp")]
            public UnlockDataContainer UnlockInApp;
            [XmlElement("unlockProfileBackground")]
            public UnlockDataContainer UnlockProfileBackground;
            [XmlElement("unlockProfileDecor")]
            public UnlockDataContainer UnlockProfileDecor;
            [XmlElement("unlockParallax")]
            public UnlockDataContainer UnlockParallax;
            [XmlElement("bagdes")]
            public BadgesData Badges;
            [XmlElement("levelPromotionQuantites")]
            public QuantityDataContainer LevelPromotionQuantities;
            [XmlElement("promotedLevels")]
            public PromotedLevelsData PromotedLevels;
            [XmlElement("consumables")]
            public Consumables Consumables;
            [XmlElement("permanentInApps")]
            public PermanentInAppsData PermanentInApps;
            [XmlElement("unlockBundle")]
            public UnlockDataContainer UnlockBundles;
        }

        public class LevelSlotData
        {
            [XmlAttribute("slotID")]
            public int SlotID;
            [XmlAttribute("available")]
            public bool Available;
        }

        public class QuestSystemData
        {
            /// <summary>
            /// As with the gift box, the element name chosen for each quest decides which progress
            /// class is created when reading.
            /// </summary>
            [XmlArray("currentQuests")]
            [XmlArrayItem(ElementName = "baseQuest", Type = typeof(QuestProgressBaseData))]
            [XmlArrayItem(ElementName = "quantityQuest", Type = typeof(QuestProgressWithQuantityData))]
            [XmlArrayItem(ElementName = "serverLevelQuest", Type = typeof(QuestProgressWithServerLevelData))]
            [XmlArrayItem(ElementName = "scoreOnServerLevelQuest", Type = typeof(QuestProgressWithScoreOnServerLevelData))]
            public List<QuestProgressBaseData> CurrentQuests;
        }

        public class QuestProgressBaseData
        {
            [XmlAttribute("uid")]
            public string QuestUID;
            [XmlAttribute("achieved")]
            public bool IsAchieved;
            [XmlAttribute("collected")]
            public bool Collected;
        }
        public class QuestProgressWithQuantityData : QuestProgressBaseData
        {
            [XmlAttribute("quantity")]
            public int quantity;
        }
        public class QuestProgressWithServerLevelData : QuestProgressBaseData
        {
            /// <summary>
            /// Both server-level quest classes store levelID under the same serverID attribute
            /// name.
            /// </summary>
            [XmlAttribute("serverID")]
            public string levelID;
        }
        public class QuestProgressWithScoreOnServerLevelData : QuestProgressBaseData
        {
            [XmlAttribute("serverID")]
            public string levelID;
            [XmlAttribute("score")]
            public int score;
        }

        public class EventData
        {
            /// <summary>
            /// These three values are runtime-only. They are not saved and start again from their
            /// defaults on each Load, so ProfileURL is empty again after every Load.
            /// </summary>
            [XmlIgnore]
            public bool IsLogIn;
            [XmlIgnore]
            public System.DateTime LastLogin;
            [XmlIgnore]
            public string ProfileURL = string.Empty;
            [XmlElement("secureAccount")]
            public DailyEventData SecureAccount;
            [XmlElement("inAppDiscount")]
            public DailyEventData InAppDiscount;
            [XmlElement("dailyEvent")]
            public DailyEventData DailyEvent;
            [XmlElement("dailyQuest")]
            public DailyEventData DailyQuest;
            [XmlElement("facebookShare")]
            public DailyEventData FacebookShare;
            [XmlElement("twitterShare")]
            public DailyEventData TwitterShare;
            [XmlElement("everyplayShare")]
            public DailyEventData EveryplayShare;
            [XmlElement("whatsAppShare")]
            public DailyEventData WhatsAppShare;
            [XmlElement("iMessageShare")]
            public DailyEventData IMessageShare;
            [XmlElement("eMailShare")]
            public DailyEventData EMailShare;
            [XmlElement("rewardLootBox")]
            public DailyEventData RewardLootBox;
            [XmlElement("temporarySkipAds")]
            public TemporarySkipAdsData TemporarySkipAds;
            [XmlElement("winOfTheDay")]
            public ValueWrap<string> WinOfTheDay;
            [XmlElement("neverShowAgainDestroyItem")]
            public ValueWrap<bool> NeverShowAgainDestroyItem;
        }
        public class RateData
        {
            [XmlAttribute("lastSession")]
            public string LastDate;
            [XmlAttribute("sessionCount")]
            public int SessionCount;
            [XmlAttribute("shown")]
            public bool Shown;
        }

        public class DailyEventDataBase
        {
            [XmlAttribute("inRow")]
            public int daysInRow;
            [XmlAttribute("lastEvent")]
            public string lastEvent;
        }
        public class DailyEventData : DailyEventDataBase
        {
            /// <summary>
            /// DateTime.Parse uses the current culture and throws on empty or unparsable text, so
            /// callers check IsDateValid first.
            /// </summary>
            public System.DateTime GetDate()
            {
                return System.DateTime.Parse(lastEvent);
            }
            /// <summary>
            /// This only checks that the text is present; it does not check that it parses.
            /// </summary>
            public bool IsDateValid()
            {
                return !string.IsNullOrEmpty(lastEvent);
            }
        }

        public class TemporarySkipAdsData : DailyEventData
        {
            /// <summary>
            /// Skips ads only while a valid date exists and fewer whole days have passed than the
            /// configured count. For example, with 3 configured days, 2 days and 23 hours gives
            /// Days = 2 and returns true, while exactly 3 days returns false.
            /// </summary>
            public bool ShouldSkipAds()
            {
                if (IsDateValid() == false)
                {
                    return false;
                }
                // A stored date that is later than the real UTC time returns false rather than a
                // negative elapsed span.
                if (Singleton.TimeMachine.GetRealUtcTime() < GetDate())
                {
                    return false;
                }
                // TimeSpan.Days truncates toward zero, so partial days do not count.
                if (Singleton.TimeMachine.GetRealUtcTime().Subtract(GetDate()).Days
                    < Singleton.DataManager.ConfigManager.Viewer.GetDaysOfTemporarySkipAds())
                {
                    return true;
                }
                return false;
            }
        }

        public class CredentialsData
        {
            [XmlAttribute("id")]
            public string id;
            [XmlAttribute("name")]
            public string name;
        }
        #endregion
    }
}
