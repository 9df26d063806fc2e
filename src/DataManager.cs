/*
 * Reads game data at startup and answers lookups over it. The constructor fills the economy and
 * sound tables from XML assets under Resources through LoadXml, and builds the other managers
 * directly. The sound getters search the deserialized tables by uid. The nested ProfileDataViewer
 * wraps one ProfileData and answers unlock, progress, tutorial and sharing queries; some of these
 * also read the temporary manager's in-creation lists or the economy prices through Singleton. The
 * remaining nested classes are XmlSerializer shapes, both for profile sections and for reading
 * named elements out of a stored profile document.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

public partial class DataManager
{
	/// <summary>
	/// The setters are private, so outside code can read these managers but cannot swap one out.
	/// </summary>
	public ProfileDataManager ProfileManager { get; private set; }
	public TemporaryDataManager TemporaryManager { get; private set; }
	public EconomyDataManager Economy { get; private set; }
	public ConfigDataManager ConfigManager { get; private set; }
	public BundlesDataManager Bundles { get; private set; }
	public DeviceConfigDataManager DeviceConfigManager { get; private set; }
	public LevelStatsData LevelStats { get; private set; }

	/// <summary>
	/// Sound table read once in the constructor. The three sound getters below search its Tracks,
	/// Sounds and RandomGroups lists.
	/// </summary>
	private SoundsData _sounds;

	/// <summary>
	/// Reads the game's data files; the profile is read by ProfileManager.Load.
	/// </summary>
	public DataManager()
	{
		// Economy and sounds are deserialized from XML assets; the other managers are built by
		// their own constructors. A missing or malformed asset makes LoadXml throw here, which
		// aborts construction.
		Economy = LoadXml<EconomyDataManager>( "Data/economy" );
		ConfigManager = new ConfigDataManager();
		Bundles = new BundlesDataManager();
		TemporaryManager = new TemporaryDataManager();
		DeviceConfigManager = new DeviceConfigDataManager();
		LevelStats = new LevelStatsData();
		_sounds = LoadXml<SoundsData>( "Data/sounds" );
		ProfileManager = new ProfileDataManager();
	}

	/// <summary>
	/// The Resources path of a music track, or null for an unknown uid.
	/// </summary>
	public string GetTrackData( string musicUid )
	{
		// List.Find scans in order and returns the first entry whose UID matches exactly
		// (case-sensitive), or null. With duplicate uids the first one wins, and the null result
		// becomes the null path returned.
		SoundsData.Entry track = _sounds.Tracks.Find( t => t.UID == musicUid );
		return track != null ? track.Path : null;
	}

	/// <summary>
	/// The Resources path of a sound, or null for an unknown uid.
	/// </summary>
	public string GetSoundData( string soundUid )
	{
		SoundsData.Entry sound = _sounds.Sounds.Find( s => s.UID == soundUid );
		return sound != null ? sound.Path : null;
	}

	/// <summary>
	/// The variants of a random sound group, or null when the uid is no group.
	/// </summary>
	public List<RandomSoundData> GetRandomSoundData( string uid )
	{
		// Returns the group's own Variants list rather than a copy, so changes a caller makes show
		// up in later lookups.
		SoundsData.RandomGroup group = _sounds.RandomGroups.Find( g => g.UID == uid );
		return group != null ? group.Variants : null;
	}

	/// <summary>
	/// Reads an XML data file from the Resources folder.
	/// </summary>
	public static T LoadXml<T>( string resourcePath )
	{
		// Resources.Load takes a path relative to a Resources folder, without the file extension.
		// It returns null for a missing asset, so asset.text then throws NullReferenceException. A
		// non-text asset fails the cast with InvalidCastException.
		TextAsset asset = (TextAsset)Resources.Load( resourcePath );
		using ( var reader = new System.IO.StringReader( asset.text ) )
		{
			// A new serializer is built on every call. Deserialize throws
			// InvalidOperationException when the XML is malformed or its root does not match T.
			// The using block disposes the reader even when deserialization throws.
			return (T)new XmlSerializer( typeof( T ) ).Deserialize( reader );
		}
	}

	public partial class ProfileDataManager
	{
		public partial class ProfileDataViewer
		{
			/// <summary>
			/// Every query reads through this reference. RefreshReferences replaces it, so an
			/// existing viewer reflects a newly loaded profile without being rebuilt.
			/// </summary>
			private ProfileData _profileRawData;
			
			
			public ProfileDataViewer( ProfileData profileRawData )
			{
				RefreshReferences( profileRawData );
			}
			
			public void RefreshReferences( ProfileData profileRawData )
			{
				_profileRawData = profileRawData;
			}
			
			/// <summary>
			/// The profile counts as initialized only when all three InitData flags are true; the
			/// first false flag returns at once.
			/// </summary>
			public bool IsProfileFullyInitialized()
			{
				if ( _profileRawData.InitData.Data == false )
				{
					return false;
				}
				if ( _profileRawData.InitData.Config == false )
				{
					return false;
				}
				if ( _profileRawData.InitData.Economy == false )
				{
					return false;
				}
				return true;
			}
			
			
			/// <summary>
			/// For a tag of "abc" the result is "_abc". A null tag still gives "_", because string
			/// concatenation treats null as empty.
			/// </summary>
			public string GetEconomyFilePostfix()
			{
				return "_" + _profileRawData.EconomyProfileData.tag;
			}
			
			/// <summary>
			/// A null or empty stored choice falls back to the fixed uid "characterRigged11"
			/// instead of returning nothing.
			/// </summary>
			public string GetChoosenCharacter()
			{
				if ( string.IsNullOrEmpty( _profileRawData.ShopData.ChoosenCharacter.Value ) == false )
				{
					return _profileRawData.ShopData.ChoosenCharacter.Value;
				}
				else
				{
					return "characterRigged11";
				}
			}

			public string GetChoosenCharacterRunner()
			{
				// Drops the first 15 characters, the length of "characterRigged", and appends the
				// rest to the runner prefix. For example, "characterRigged11" becomes "11" and
				// then "characterRiggedRunner11". A chosen uid shorter than 15 characters makes
				// Substring throw ArgumentOutOfRangeException.
				return "characterRiggedRunner" + GetChoosenCharacter().Substring(15, GetChoosenCharacter().Length - 15);
            }
			
			public bool IsCharacterUnlocked( string characterUID )
			{
				return _profileRawData.ShopData.UnlockCharacters.ContainsEntry( characterUID );
			}
			
			public int GetUnlockCharactersCount()
			{
				return _profileRawData.ShopData.UnlockCharacters.UnlockList.Count;
			}
			
			public bool IsCurrentSlotUnlocked()
			{
				return _profileRawData.ShopData.LevelSlotData.Available;
			}
			
			public bool IsUniqueGiftUnlocked( string uniqueGiftUID )
			{
				return _profileRawData.UniqueGifts.ContainsEntry( uniqueGiftUID );
			}

			public bool IsUniqueMessageUnlocked( string uniqueMessageUID )
			{
				return _profileRawData.UniqueMessages.ContainsEntry( uniqueMessageUID );
			}

			public bool IsThemeUnlocked( string themeUID )
			{
				return _profileRawData.ShopData.UnlockThemes.ContainsEntry( themeUID );
			}
			
			public bool IsThemeWithParallaxUnlocked( string themeUID, string parallaxUID )
			{
				if ( IsThemeUnlocked( themeUID ) == false )
				{
					return false;
				}
				if ( IsParallaxUnlocked( parallaxUID ) == false )
				{
					return false;
				}
				return true;
			}

			public bool IsLevelPrefabUnlocked( string levelPrefabUID )
			{
				return _profileRawData.ShopData.UnlockLevelPrefabs.ContainsEntry( levelPrefabUID );
			}
			
			/// <summary>
			/// An entry in the profile's terrain quantity list counts as unlocked even when its
			/// quantity is 0. If no entry matches, the terrains currently in creation, read from
			/// the singleton's TemporaryManager, also count as unlocked.
			/// </summary>
			public bool IsTerrainUnlocked( string terrainUID )
			{
				foreach ( QuantityDataEntry quantityData in _profileRawData.ShopData.TerrainQuantities.QuantityDataList )
				{
					if ( quantityData.UID == terrainUID )
					{
						return true;
					}
				}
				List< DataManager.TemporaryDataManager.QuantityDataEntry > sectorInCreationList = Singleton.DataManager.TemporaryManager.Viewer.GetAllTerrainInCreationContainer();
				foreach ( DataManager.TemporaryDataManager.QuantityDataEntry quantityData in sectorInCreationList )
				{
					if ( quantityData.UID == terrainUID )
					{
						return true;
					}
				}
			
				return false;
			}
			
			/// <summary>
			/// Reads only the profile's quantity list, not the in-creation list, and returns the
			/// first match. A missing terrain also gives 0, so callers cannot tell "absent" apart
			/// from "zero".
			/// </summary>
			public int GetTerrainQuantity( string terrainUID )
			{
				foreach ( QuantityDataEntry quantityData in _profileRawData.ShopData.TerrainQuantities.QuantityDataList )
				{
					if ( quantityData.UID == terrainUID )
					{
						return quantityData.Quantity;
					}
				}
				return 0;
			}	
						
			public bool IsInAppUnlocked( string inAppUID )
			{
				return _profileRawData.ShopData.UnlockInApp.ContainsEntry( inAppUID );
			}		
			
			/// <summary>
			/// Same two-stage search as IsTerrainUnlocked: first owned item quantities (any
			/// quantity counts), then items in creation from the TemporaryManager.
			/// </summary>
			public bool IsItemUnlocked( string itemUID )
			{
				foreach ( QuantityDataEntry quantityData in _profileRawData.ShopData.ItemQuantities.QuantityDataList )
				{
					if ( quantityData.UID == itemUID )
					{
						return true;
					}
				}
				List< DataManager.TemporaryDataManager.QuantityDataEntry > itemInCreationList = Singleton.DataManager.TemporaryManager.Viewer.GetAllItemsInCreationContainer();
				foreach ( DataManager.TemporaryDataManager.QuantityDataEntry quantityData in itemInCreationList )
				{
					if ( quantityData.UID == itemUID )
					{
						return true;
					}
				}			
				return false;
			}			
			
			/// <summary>
			/// First match in the profile's item list; 0 when absent, just as for a real quantity
			/// of 0.
			/// </summary>
			public int GetItemQuantity( string itemUID )
			{
				foreach ( QuantityDataEntry quantityData in _profileRawData.ShopData.ItemQuantities.QuantityDataList )
				{
					if ( quantityData.UID == itemUID )
					{
						return quantityData.Quantity;
					}
				}
				return 0;
			}
			
			/// <summary>
			/// An Icon set on the economy price entry takes priority. A missing entry or an empty
			/// Icon falls back to deriving the name from the uid itself.
			/// </summary>
			public string GetChoosenProfileBackgroundTextureName( string profileBackgroundUID )
			{
				string result = string.Empty;
				PriceBonusData priceData = Singleton.DataManager.Economy.ProfileBackgroundPrices.GetPriceBonusDataWithUID( profileBackgroundUID );
				if ( priceData != null )
				{
					result = priceData.Icon;
				}
				if ( string.IsNullOrEmpty( result ) == true )
				{
					result = TranslateBackgroundUIDToTextureName( profileBackgroundUID );
				}
				return result;
			}
			
			/// <summary>
			/// Needs at least 4 characters, a "bg" prefix and an integer after it. For example,
			/// "bg12" gives "profileBackground_12", while "bg5" (too short) and "bgx1" (not a
			/// number) give an empty string. The suffix is copied as written, so "bg-5" parses and
			/// gives "profileBackground_-5".
			/// </summary>
			private string TranslateBackgroundUIDToTextureName( string profileBackgroundUID )
			{
				string result = string.Empty;
				if ( profileBackgroundUID.Length >= 4 && profileBackgroundUID.StartsWith( "bg" ) == true )
				{
					int val = -1;
					string valStr = profileBackgroundUID.Substring( 2, profileBackgroundUID.Length - 2 );
					if ( int.TryParse( valStr, out val ) == true )
					{
						result = "profileBackground_" + valStr;
					}
				}
				return result;
			}		
			
			public string GetChoosenProfileBackground()
			{
				return _profileRawData.ShopData.ChoosenProfileBackground.Value;
			}				
			
			public bool IsProfileBackgroundUnlocked( string profileUID )
			{
				return _profileRawData.ShopData.UnlockProfileBackground.ContainsEntry( profileUID );
			}
						
			/// <summary>
			/// Same priority as backgrounds: the Icon from the economy decor price entry first,
			/// then the uid-based name when that Icon is missing or empty.
			/// </summary>
			public string GetChoosenProfileDecorTextureName( string profileDecorUID )
			{
				string result = string.Empty;
				PriceBonusData priceData = Singleton.DataManager.Economy.ProfileDecorPrices.GetPriceBonusDataWithUID( profileDecorUID );
				if ( priceData != null )
				{
					result = priceData.Icon;
				}
				if ( string.IsNullOrEmpty( result ) == true )
				{
					result = TranslateDecorUIDToTextureName( profileDecorUID );
				}
				return result;
			}
			
			/// <summary>
			/// Needs at least 6 characters and a "deco" prefix. For example, "deco12" gives
			/// "profileDecor_12". "deco1" is rejected by the length test even though "1" would
			/// parse, so it yields an empty string.
			/// </summary>
			private string TranslateDecorUIDToTextureName( string profileDecorUID )
			{
				string result = string.Empty;
				if ( profileDecorUID.Length >= 6 && profileDecorUID.StartsWith( "deco" ) == true )
				{
					int val = -1;
					string valStr = profileDecorUID.Substring( 4, profileDecorUID.Length - 4 );
					if ( int.TryParse( valStr, out val ) == true )
					{
						result = "profileDecor_" + valStr;
					}
				}
				return result;
			}

			public string GetChoosenProfileDecor()
			{
				return _profileRawData.ShopData.ChoosenProfileDecor.Value;
			}			
			
			public bool IsProfileDecorUnlocked( string decorUID )
			{
				return _profileRawData.ShopData.UnlockProfileDecor.ContainsEntry( decorUID );
			}
			
			public bool IsParallaxUnlocked( string parallaxUID )
			{
				return _profileRawData.ShopData.UnlockParallax.ContainsEntry( parallaxUID );
			}	
			
			/// <summary>
			/// Only two purchase uids map to flags here; any other uid is reported as not unlocked.
			/// </summary>
			public bool IsPermanentConsumableUnlocked( string purchaseUID )
			{
				switch ( purchaseUID )
				{
				case "conXPUltimate":
					return IsUltimateXPMarked();
				case "conReviveInstant":
					return IsInstantReviveMarked();
				default:
					return false;
				}
			}
			
			/// <summary>
			/// Only the ads-removal purchase is recognised; every other uid returns false.
			/// </summary>
			public bool IsPremamentInAppUnlocked( string purchaseUID )
			{
				switch ( purchaseUID )
				{
					case "inAppRemoveAds":
						return AreAdsremoved();
					default:
						return false;
				}
			}
		
			/// <summary>
			/// A trailing "Promo" or "promo" (five characters) is cut first, so "starterPromo" is
			/// checked as "starter". The bundle must also not be an in-app consumable according to
			/// the economy data; an unlocked consumable bundle still returns false.
			/// </summary>
			public bool IsBundleUnlocked( string bundleUID )
			{
				if ( string.IsNullOrEmpty( bundleUID ) == false )
				{
					if ( bundleUID.EndsWith( "Promo" ) == true || bundleUID.EndsWith( "promo" ) == true)
					{
						bundleUID = bundleUID.Remove(bundleUID.Length - 5, 5);
					}
				}
				if ( _profileRawData.ShopData.UnlockBundles.ContainsEntry( bundleUID ) == true && Singleton.DataViewer.EconomyData.IsThisInAppConsumableWithUID( bundleUID ) == false )
				{
					return true;
				}
				return false;
			}
			
			/// <summary>
			/// Tries each unlock category in turn and returns on the first hit. The outcome does
			/// not depend on the order, but the item and terrain checks scan lists and the
			/// in-creation containers, so later checks cost more.
			/// </summary>
			public bool IsPurchaseUnlocked( string purchaseUID )
			{
				if ( IsThemeUnlocked( purchaseUID ) == true )
				{
					return true;
				}
				if ( IsCharacterUnlocked( purchaseUID ) == true )
				{
					return true;
				}
				if ( IsInAppUnlocked( purchaseUID ) == true )
				{
					return true;
				}
				if ( IsLevelPrefabUnlocked( purchaseUID ) == true )
				{
					return true;
				}
				if ( IsItemUnlocked( purchaseUID ) == true )
				{
					return true;
				}			
				if ( IsTerrainUnlocked( purchaseUID ) == true )
				{
					return true;
				}
				if ( IsProfileBackgroundUnlocked( purchaseUID ) == true )
				{
					return true;
				}
				if ( IsProfileDecorUnlocked( purchaseUID ) == true )
				{
					return true;
				}	
				if ( IsParallaxUnlocked( purchaseUID ) == true )
				{
					return true;
				}
				if ( IsPermanentConsumableUnlocked( purchaseUID ) == true )
				{
					return true;
				}
				if ( IsPremamentInAppUnlocked( purchaseUID ) == true )
				{
					return true;
				}	
				if ( IsBundleUnlocked( purchaseUID ) == true )
				{
					return true;
				}					
				return false;
			}
			
			/// <summary>
			/// Finished means progress exceeds the number of levels. For example, with 5 levels a
			/// progress of 6 is finished and 5 is not. A campaign with no level list, or an empty
			/// one, is never finished.
			/// </summary>
			public bool IsCampaignFinished( string campaignUID )
			{
				string[] levelUIDs = Singleton.DataViewer.EmbeddedCreations.GetCampaignLevels( campaignUID );
				if ( levelUIDs == null )
				{
					return false;
				}
				if ( levelUIDs.Length == 0 )
				{
					return false;
				}
				return GetCampaignProgress( campaignUID ) > levelUIDs.Length;
			}
			
			/// <summary>
			/// An index that does not resolve to a campaign uid counts as not finished.
			/// </summary>
			public bool IsCampaignFinished( int iCampaignIndex )
			{
				string campaignUID = Singleton.DataViewer.EmbeddedCreations.GetCampaignUIdFromIndex( iCampaignIndex );
				if ( string.IsNullOrEmpty( campaignUID ) == true )
				{
					return false;
				}
				return IsCampaignFinished( campaignUID );
			}

			/// <summary>
			/// Linear scan of the stored campaign entries, returning the first uid match. A
			/// campaign absent from the profile yields defaultValue (0 unless given).
			/// </summary>
			public int GetCampaignProgress( string campaignUID, int defaultValue = 0 )
			{
				for ( int i = 0; i < _profileRawData.FlowData.CampaignProgress.CampaignProgressList.Count; ++i )
				{
					if ( _profileRawData.FlowData.CampaignProgress.CampaignProgressList[i].CampaignUID.Equals( campaignUID ) == true )
					{
						return _profileRawData.FlowData.CampaignProgress.CampaignProgressList[i].Progress;
					}
				}
				return defaultValue;
			}

			/// <summary>
			/// An index with no campaign uid returns 0 whatever defaultValue is. Only a known
			/// campaign that is missing from the profile returns defaultValue.
			/// </summary>
			public int GetCampaignProgress( int iCampaignIndex, int defaultValue = 0 )
			{
				string campaignUID = Singleton.DataViewer.EmbeddedCreations.GetCampaignUIdFromIndex( iCampaignIndex );
				if ( string.IsNullOrEmpty( campaignUID ) == true )
				{
					return 0;
				}
				return GetCampaignProgress( campaignUID, defaultValue );
			}	
			
			/// <summary>
			/// Becomes true once at least 5 levels have been started, and stays true until the
			/// QuestionCommunity flag is set.
			/// </summary>
			public bool ShouldShowQuestionAfterCommunities()
			{
				if ( _profileRawData.StatsData.LevelsStarted.Value >= 5 )
				{
					if ( _profileRawData.FlowData.QuestionCommunity.Value == false )
					{
						return true;
					}
				}
				return false;
			}
			
			#region //Tutorials
	
			/// <summary>
			/// These checks read the tutorial phase from the singleton's current profile viewer,
			/// not from this instance, and compare with &gt;=. Reaching a later phase therefore
			/// counts as having passed every earlier one in the enum's order.
			/// </summary>
			public bool WasPlayTutorialStarted()
			{
				return Singleton.DataManager.ProfileManager.Viewer.GetTutorialPhase() >= ProfileDataViewer.ETutorialPhase.PLAY_STARTED;
			}
	
			public bool WasPlayTutorialCompleted()
			{
				return Singleton.DataManager.ProfileManager.Viewer.GetTutorialPhase() >= ProfileDataViewer.ETutorialPhase.PLAY_COMPLETED;
			}
	
			public bool WasCreationTutorialStarted()
			{
				return Singleton.DataManager.ProfileManager.Viewer.GetTutorialPhase() >= ProfileDataViewer.ETutorialPhase.CREATE_STARTED;
			}
	
			public bool WasCreationTutorialCompleted()
			{
				return Singleton.DataManager.ProfileManager.Viewer.GetTutorialPhase() >= ProfileDataViewer.ETutorialPhase.CREATE_COMPLETED;
			}
	
			public bool WasGalaxyViewed()
			{
				return Singleton.DataManager.ProfileManager.Viewer.GetTutorialPhase() >= ProfileDataViewer.ETutorialPhase.GALAXY_VIEWED;
			}
 	
			public bool WasUserFirstChoose()
			{
				// Strictly greater: the user counts as having chosen only after leaving
				// WAIT_FOR_USER_CHOOSE, not while still in it.
				return Singleton.DataManager.ProfileManager.Viewer.GetTutorialPhase() > ProfileDataViewer.ETutorialPhase.WAIT_FOR_USER_CHOOSE;
			}
	
			/// <summary>
			/// Any phase other than BEGIN counts as started.
			/// </summary>
			public bool IsTutorialStarted()
			{
				return !( Singleton.DataManager.ProfileManager.Viewer.GetTutorialPhase() == ProfileDataManager.ProfileDataViewer.ETutorialPhase.BEGIN );
			}		
	
			/// <summary>
			/// Uses equality rather than &gt;=, so only the exact END phase counts as completed.
			/// </summary>
			public bool IsTutorialCompleted()
			{
				return Singleton.DataManager.ProfileManager.Viewer.GetTutorialPhase() == ProfileDataManager.ProfileDataViewer.ETutorialPhase.END;
			}
	
			#endregion
			
			/// <summary>
			/// Reads the stored share flag directly; nothing here sets it.
			/// </summary>
			public bool DidWeSharedAppOnFacebook()
			{
				return _profileRawData.FlowData.FacebookShareApp.Value;
			}
			
			public bool DidWeSharedAppOnTwitter()
			{
				return _profileRawData.FlowData.TwitterShareApp.Value;
			}

			#region //Social
			
			/// <summary>
			/// All six social counters pass their own network's event record to the shared
			/// GetShareEventInRow helper, so they differ only in the field they read.
			/// </summary>
			public int GetFacebookShareEventInRow()
			{
				return GetShareEventInRow( _profileRawData.EventData.FacebookShare );
			}

			public int GetTwitterShareEventInRow()
			{
				return GetShareEventInRow( _profileRawData.EventData.TwitterShare );
			}

			public int GetEveryplayShareEventInRow()
			{
				return GetShareEventInRow( _profileRawData.EventData.EveryplayShare );
			}

			public int GetWhatsAppShareEventInRow()
			{
				return GetShareEventInRow( _profileRawData.EventData.WhatsAppShare );
			}
			
			public int GetEMailShareEventInRow()
			{
				return GetShareEventInRow( _profileRawData.EventData.EMailShare );
			}

			public int GetIMessageShareEventInRow()
			{
				return GetShareEventInRow( _profileRawData.EventData.IMessageShare );
			}

			#endregion // Social
		}
		
		/// <summary>
		/// Seen-state lists per shop category, each stored as a child element under the given name.
		/// Each nested data class here declares a parameterless constructor, which XmlSerializer
		/// needs in order to create it.
		/// </summary>
		public class BadgesData
		{
			[XmlElementAttribute( "seenAvatars" )]
			public UnlockDataContainer	SeenAvatars;
			[XmlElementAttribute( "seenBanners" )]
			public UnlockDataContainer 	SeenBanners;
			[XmlElementAttribute( "seenDecors" )]
			public UnlockDataContainer 	SeenDecors;
			[XmlElementAttribute( "seenPrefabs" )]
			public UnlockDataContainer 	SeenPrefabs;
			[XmlElementAttribute( "seenThemes" )]
			public UnlockDataContainer 	SeenThemes;
			[XmlElementAttribute( "seenInApps" )]
			public UnlockDataContainer 	SeenInApps;
			[XmlElementAttribute( "seenItems" )]
			public UnlockDataContainer 	SeenItems;

			public BadgesData()
			{}
		}

		#region PromotedLevels

		/// <summary>
		/// Each repeated "promoted" element becomes one list entry, with no wrapper element around
		/// them.
		/// </summary>
		public class PromotedLevelsData
		{
			[ XmlElementAttribute( "promoted" ) ]
			public List < PromotedLevelEntryData > PromotedList;
			
			public PromotedLevelsData ()
			{}
		}
		
		/// <summary>
		/// EndTime is kept as the raw attribute string; nothing in this class parses it into a
		/// time.
		/// </summary>
		public class PromotedLevelEntryData
		{
			[ XmlAttributeAttribute( "levelUID" ) ]
			public string	LevelUID;  
			[ XmlAttributeAttribute( "promotionUID" ) ]
			public string	PromotionUID;  
			[ XmlAttributeAttribute( "endTime" ) ]
			public string	EndTime;  
			
			public PromotedLevelEntryData ()
			{}
		}

		#endregion
		
		/// <summary>
		/// Three integer attributes on a single element: level, xp and the xp accumulator.
		/// </summary>
		public class ExperienceData
		{
			[XmlAttributeAttribute( "level" )]
			public int	Level;
			[XmlAttributeAttribute( "xp" )]
			public int	XP;			
			[XmlAttributeAttribute( "xpAccumulator" )]
			public int	XPAccumulator;	
			
			public ExperienceData()
			{}
		}

		
		public class LifeData
		{
			[XmlAttributeAttribute( "revives" )]
			public int	Revives;
			
			public LifeData()
			{}
		}
		
		/// <summary>
		/// Entries sit inside a "consumable" wrapper element. "baseCons" elements become
		/// ConsumableData and "advCons" elements become ConsumableTimedData. Another subclass
		/// stored in this list needs its own XmlArrayItem mapping, or XmlSerializer rejects it as
		/// an unexpected type.
		/// </summary>
		public class Consumables
		{
			[ XmlArrayItemAttribute( Type = typeof( ConsumableData ), ElementName = "baseCons" ) ]
			[ XmlArrayItemAttribute( Type = typeof( ConsumableTimedData ), ElementName = "advCons" ) ]			
			[XmlArrayAttribute( "consumable" )]			
			public List<ConsumableData> ConsumableDataList;		
			
			public Consumables()
			{}
		}
		
		public class ConsumableData
		{		
			[XmlAttributeAttribute( "uid" )]
			public string	UID;
			[XmlAttributeAttribute( "quantity" )]
			public int		Quantity;			
			
			public ConsumableData()
			{}
		}

		/// <summary>
		/// Adds an end time, kept as a string, to the uid and quantity it inherits.
		/// </summary>
		public class ConsumableTimedData : ConsumableData
		{		
			[XmlAttributeAttribute( "endTime" )]			
			public string	EndTime;						
			
			public ConsumableTimedData()
			{}
		}

		/// <summary>
		/// Each permanent purchase flag is wrapped in ValueWrap&lt;bool&gt; and stored as a child
		/// element.
		/// </summary>
		public class PermanentInAppsData
		{
			[XmlElementAttribute( "InstantRevive" )]
			public ValueWrap<bool>	InstantRevive;
			[XmlElementAttribute( "UltimateXP" )]
			public ValueWrap<bool>	UltimateXP;
			
			public PermanentInAppsData()
			{}
		}

		/// <summary>
		/// XmlElement on the list writes entries as repeated "campaign" elements with no wrapper.
		/// GetCampaignProgress scans them in document order.
		/// </summary>
		public class CampaignProgressContainer
		{
			[XmlElement( "campaign" )]
			public List<CampaignProgressEntry> CampaignProgressList;
			
			public CampaignProgressContainer()
			{}
		}
		
		public class CampaignProgressEntry
		{
			[XmlAttributeAttribute( "uid" )]			
			public string CampaignUID;
			[XmlAttributeAttribute( "value" )]			
			public int    Progress;
			
			public CampaignProgressEntry()
			{}
		}

		/// <summary>
		/// Repeated "quantityData" elements; the terrain and item lookups in the viewer scan these
		/// lists.
		/// </summary>
		public class QuantityDataContainer
		{
			[XmlElement( "quantityData" )]
			public List<QuantityDataEntry> QuantityDataList;
			
			public QuantityDataContainer()
			{}
		}
		
		/// <summary>
		/// An entry's presence is what the viewer's unlock checks test. Quantity is read only by
		/// the Get…Quantity methods.
		/// </summary>
		public class QuantityDataEntry
		{
			[XmlAttributeAttribute( "uid" )]			
			public string UID;
			[XmlAttributeAttribute( "quantity" )]			
			public int    Quantity;
			
			public QuantityDataEntry()
			{}
		}

		#region Conversion

		/// <summary>
		/// Each class rooted at "profile" with an empty namespace picks only its listed elements
		/// out of a profile document. XmlSerializer skips unknown elements by default, so the same
		/// file can be parsed by several of these classes.
		/// </summary>
		[ XmlRootAttribute( ElementName="profile", Namespace="" ) ]
		public class ProfileDataConversionTo_1_40
		{
			/// progress
			[ XmlElement( "progress" ) ]
			public ProgressData ProgressDataOld;

			/// spent
			[ XmlElement( "spent" ) ]
			public SpentData SpentDataOld;

			/// options
			[ XmlElement( "options" ) ]
			public OptionsData OptionsDataOld;
			

			/// <summary>
			/// Three integer attributes on the "spent" element: soft, hard and energy.
			/// </summary>
			public class SpentData
			{
				/// soft
				[ XmlAttributeAttribute( "soft" ) ]
				public int Soft;

				/// hard
				[ XmlAttributeAttribute( "hard" ) ]
				public int Hard;

				/// energy
				[ XmlAttributeAttribute( "energy" ) ]
				public int Energy;
			}

			/// <summary>
			/// Five integer attributes on the "progress" element; "exp" and "expLevel" map to
			/// Experience and ExpLevel.
			/// </summary>
			public class ProgressData
			{
				/// soft
				[ XmlAttributeAttribute( "soft" ) ]
				public int Soft;

				/// hard
				[ XmlAttributeAttribute( "hard" ) ]
				public int Hard;
				
				/// exp
				[ XmlAttributeAttribute( "exp" ) ]
				public int Experience;

				/// expLevel
				[ XmlAttributeAttribute( "expLevel" ) ]
				public int ExpLevel;

				/// energy
				[ XmlAttributeAttribute( "energy" ) ]
				public int Energy;
			}
			
			/// <summary>
			/// The "ControlType" attribute is capitalised, unlike the other attributes here; XML
			/// names are case-sensitive, so it must match exactly.
			/// </summary>
			public class OptionsData
			{
				/// inventoryPin
				[ XmlAttributeAttribute( "inventoryPin" ) ]
				public bool InventoryPin;
				
				/// inventoryHelp
				[ XmlAttributeAttribute( "inventoryHelp" ) ]
				public bool InventoryHelp;				
							
				/// musicVolume
				[ XmlAttributeAttribute( "musicVolume" ) ]
				public float MusicVolume;
				
				/// soundVolume
				[ XmlAttributeAttribute( "soundVolume" ) ]
				public float SoundVolume;
				
				/// controls
				[ XmlAttributeAttribute( "ControlType" ) ]
				public string ControlType;
			}
		}

		/// <summary>
		/// Reads only the "flow" element, whose children are six boolean flags named after the
		/// viewer-style questions they hold.
		/// </summary>
		[ XmlRootAttribute( ElementName="profile", Namespace="" ) ]
		public class ProfileDataConversionTo_1_44
		{
			/// flow
			[ XmlElement( "flow" ) ]
			public FlowData FlowDataOld;
			
			
			public class FlowData
			{				
				/// WasCreationTutorialStarted
				[ XmlElement( "WasCreationTutorialStarted" ) ]
				public ValueWrap<bool> WasCreationTutorialStarted;	

				/// WasPlayTutorialStarted
				[ XmlElement( "WasPlayTutorialStarted" ) ]
				public ValueWrap<bool> WasPlayTutorialStarted;	
				
				/// questionAfterCreationChallenges
				[ XmlElement( "WasQuestionAfterCreationChallengesShown" ) ]
				public ValueWrap<bool> WasQuestionAfterCreationChallengesShown;		
				
				/// questionCommunity
				[ XmlElement( "WasQuestionAfterCommunitiesShown" ) ]
				public ValueWrap<bool> WasQuestionAfterCommunitiesShown;					
				
				/// twitterAppShared
				[ XmlElement( "DidWeSharedAppOnTwitter" ) ]
				public ValueWrap<bool> DidWeSharedAppOnTwitter;
				
				/// facebookAppShared
				[ XmlElement( "DidWeSharedAppOnFacebook" ) ]
				public ValueWrap<bool> DidWeSharedAppOnFacebook;					
			}
		}

		/// <summary>
		/// Reads the "rankSystem" element's three integer attributes: rank, totalStars and
		/// rankStars.
		/// </summary>
		[ XmlRootAttribute( ElementName="profile", Namespace="" ) ]
		public class ProfileDataConversionTo_1_73
		{
			[ XmlElement( "rankSystem" ) ]
			public RankSystemDataOld rankSystemDataOld;			
			
			public class RankSystemDataOld
			{
				/// Rank
				[ XmlAttributeAttribute( "rank" ) ]
				public int Rank;					

				/// TotalAccuredStars
				[ XmlAttributeAttribute( "totalStars" ) ]
				public int TotalStars;
				
				/// RankStars
				[ XmlAttributeAttribute( "rankStars" ) ]
				public int RankStars;
			}
		}
		
		/// <summary>
		/// Reads seven uid lists out of "flow". Each list is one child element holding repeated
		/// "unlocked" entries.
		/// </summary>
		[ XmlRootAttribute( ElementName="profile", Namespace="" ) ]
		public class ProfileDataConversionTo_1_77
		{
			/// flows
			[ XmlElement( "flow" ) ]
			public FlowDataOld FlowData;			

			public class FlowDataOld
			{
				/// CompletedCommunities
				[ XmlElement( "communityLevel" ) ]
				public UnlockDataOld CompletedCommunities;		
				
				/// LikedLevels
				[ XmlElement( "likedLevel" ) ]
				public UnlockDataOld LikedLevels;	
				
				/// FollowedUsers
				[ XmlElement( "followedUser" ) ]
				public UnlockDataOld FollowedUsers;	
							
				/// IgnoredLevels
				[ XmlElement( "ignoredLevel" ) ]
				public UnlockDataOld IgnoredLevels;		
							
				/// BlockedUsers
				[ XmlElement( "blockedUser" ) ]
				public UnlockDataOld BlockedUsers;	
				
				/// SharedLevelsOnFacebook
				[ XmlElement( "sharedLevelOnFacebook" ) ]
				public UnlockDataOld SharedLevelsOnFacebook;		
				
				/// SharedLevelsOnTwitter
				[ XmlElement( "sharedLevelOnTwitter" ) ]
				public UnlockDataOld SharedLevelsOnTwitter;	
			}

			/// <summary>
			/// This helper type belongs to ProfileDataConversionTo_1_77; the other conversion
			/// classes declare their own types with the same names, so these are distinct types.
			/// </summary>
			public class UnlockDataOld
			{
				/// Unlocked
				[ XmlElement( "unlocked" ) ]
				public List<UnlockEntryDataOld> UnlockList;
			}

			public class UnlockEntryDataOld
			{
				/// UID
				[ XmlAttributeAttribute( "uid" ) ]
				public string UID;
			}
		}
		
		/// <summary>
		/// Reads only the "hybridLevel" uid list from "flow", using its own nested unlock types.
		/// </summary>
		[ XmlRootAttribute( ElementName="profile", Namespace="" ) ]
		public class ProfileDataConversionTo_1_78
		{
			/// flows
			[ XmlElement( "flow" ) ]
			public FlowDataOld FlowData;			

			public class FlowDataOld
			{
				/// CompletedHybrids
				[ XmlElement( "hybridLevel" ) ]
				public UnlockDataOld CompletedHybrids;
			}

			public class UnlockDataOld
			{
				/// Unlocked
				[ XmlElement( "unlocked" ) ]
				public List<UnlockEntryDataOld> UnlockList;
			}

			public class UnlockEntryDataOld
			{
				/// UID
				[ XmlAttributeAttribute( "uid" ) ]
				public string UID;
			}
		}
		
		/// <summary>
		/// Reads two boolean tutorial flags from the "flow" element.
		/// </summary>
		[ XmlRootAttribute( ElementName="profile", Namespace="" ) ]
		public class ProfileDataConversionTo_1_91
		{
			/// flows
			[ XmlElement( "flow" ) ]
			public FlowDataOld FlowData;			

			public class FlowDataOld
			{
				/// TutorialPlayStarted
				[ XmlElement( "TutorialPlayStarted" ) ]
				public ValueWrap<bool> TutorialPlayStarted;
				
				/// TutorialCreationStarted
				[ XmlElement( "TutorialCreationStarted" ) ]
				public ValueWrap<bool> TutorialCreationStarted;
			}
		}
		
		/// <summary>
		/// The ABTestData member is mapped to the "flow" element, so the economy model is read from
		/// a "flow/economy" child.
		/// </summary>
		[ XmlRootAttribute( ElementName="profile", Namespace="" ) ]
		public class ProfileDataConversionTo_2_04
		{
			/// flows
			[ XmlElement( "flow" ) ]
			public ABTestDataOld ABTestData;			

			public class ABTestDataOld
			{
				/// Economy model
				[ XmlElement( "economy" ) ]
				public ValueWrap<string> EconomyModel;
			}
		}
		
		/// <summary>
		/// Reads a single boolean flag from "flow".
		/// </summary>
		[ XmlRootAttribute( ElementName="profile", Namespace="" ) ]
		public class ProfileDataConversionTo_2_08
		{
			/// flows
			[ XmlElement( "flow" ) ]
			public FlowDataOld FlowData;			

			public class FlowDataOld
			{
				/// InitialGiftsAndValuesGiven
				[ XmlElement( "InitialGiftsAndValuesGiven" ) ]
				public ValueWrap<bool> InitialGiftsAndValuesGiven;
			}
		}
		
		/// <summary>
		/// Reads the uid list held in the "boughtLevelPromotions" element under "shop".
		/// </summary>
		[ XmlRootAttribute( ElementName="profile", Namespace="" ) ]
		public class ProfileDataConversionTo_2_13
		{
			/// shop
			[ XmlElement( "shop" ) ]
			public ShopDataOld ShopData;
			
			public class ShopDataOld
			{
				/// BoughtLevelPromotions
				[ XmlElement( "boughtLevelPromotions" ) ]
				public UnlockDataContainerOld BoughtLevelPromotions;
			}
			
			public class UnlockDataContainerOld
			{
				/// Unlocked
				[ XmlElement( "unlocked" ) ]
				public List<UnlockEntryDataOld> UnlockList;
			}

			public class UnlockEntryDataOld
			{
				/// UID
				[ XmlAttributeAttribute( "uid" ) ]
				public string UID;
			}
		}
		
		/// <summary>
		/// Reads the item and terrain uid lists, "unlockItem" and "unlockTerrain", from the "shop"
		/// element.
		/// </summary>
		[ XmlRootAttribute( ElementName="profile", Namespace="" ) ]
		public class ProfileDataConversionTo_2_14
		{
			/// shop
			[ XmlElement( "shop" ) ]
			public ShopOldData ShopData;
			
			public class ShopOldData
			{
				/// Items
				[ XmlElement( "unlockItem" ) ]
				public UnlockDataOld unlockItemsOld;

				/// Terrains
				[ XmlElement( "unlockTerrain" ) ]
				public UnlockDataOld unlockTerrainOld;
			}
			
			public class UnlockDataOld
			{
				/// Unlocked
				[ XmlElement( "unlocked" ) ]
				public List<UnlockEntryDataOld> UnlockList;
			}

			public class UnlockEntryDataOld
			{
				/// UID
				[ XmlAttributeAttribute( "uid" ) ]
				public string UID;
			}
		}

		/// <summary>
		/// Unlike the other conversion classes, this one uses the FlowDataOld type declared
		/// directly inside ProfileDataManager, not a nested copy.
		/// </summary>
		[ XmlRootAttribute( ElementName="profile", Namespace="" ) ]
		public class ProfileDataConversionTo_2_34
		{
			/// flows
			[ XmlElement( "flow" ) ]
			public FlowDataOld FlowData;
		}

		/// <summary>
		/// The sale timestamp is read as a DateTime through ValueWrap, so its text must be in the
		/// date format XmlSerializer accepts.
		/// </summary>
		public class FlowDataOld
		{
			/// lastSaleTimeStamp
			[ XmlElement( "lastSaleTimeStamp" ) ]
			public ValueWrap<DateTime> OldLastSaleTimeStamp;

			/// sessionsSinceLastSale
			[ XmlElement( "sessionsSinceLastSale" ) ]
			public ValueWrap<int> OldSessionsSinceLastSale;
		}

		#endregion
	}
}
