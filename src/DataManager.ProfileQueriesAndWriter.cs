/*
 * Reads and changes the player's saved profile. The viewer part reads fields of the shared
 * ProfileData and derives values from them, such as time left on promotions, whether a sale may be
 * shown and share streaks. ProfileDataWriter changes that same object. RefreshReferences builds
 * the writer's own ProfileDataViewer over the same ProfileData, so the checks the writer runs
 * before a write (currency hash, unlock state, slot state) see its own earlier writes. ChangeMoney
 * checks a hash over the soft, hard and dust balances before each change and recomputes it
 * afterwards. Several answers also depend on config values and clocks reached through Singleton,
 * so the same profile can give different results at different times.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public partial class DataManager
{
	public partial class ProfileDataManager
	{
		public partial class ProfileDataViewer
		{
			/// <summary>
			/// The profile stores these phases as ints: SetTutorialPhase writes (int)phase and
			/// GetTutorialPhase casts back. Declaration order therefore fixes the saved numbers,
			/// BEGIN being 0 and END 7, and reordering or inserting members changes what existing
			/// saved profiles mean.
			/// </summary>
			public enum ETutorialPhase
			{
				// start
				BEGIN,
				// play tutorial
				PLAY_STARTED,
				PLAY_COMPLETED,
				// create tutorial
				CREATE_STARTED,
				CREATE_COMPLETED,
				// extra
				GALAXY_VIEWED,
				WAIT_FOR_USER_CHOOSE,
				//END
				END,

				/// <summary>
				/// Not a phase: as the last member it takes the number of phases declared above it,
				/// 8.
				/// </summary>
				__PHASE_COUNT
			}

			/// <summary>
			/// Gives a share streak as it stood on the day of the last login. It returns -1 with no
			/// data or no login, the stored daysInRow when the last share fell on the login day,
			/// and 0 when the login day is later, meaning the streak has lapsed. Days are whole
			/// days since the Unix epoch, floored.
			/// </summary>
			private int GetShareEventInRow(DailyEventData ded)
			{
				if (ded == null)
				{
					return -1;
				}
				if (_profileRawData.EventData.IsLogIn == false)
				{
					return -1;
				}
				DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0);
				DateTime lastLoginData = _profileRawData.EventData.LastLogin;
				// Starts equal to the login time, so with no valid share date the two day numbers
				// match and the stored daysInRow is returned.
				DateTime lastShareData = _profileRawData.EventData.LastLogin;

				if (ded.IsDateValid())
				{
					lastShareData = ded.GetDate();
				}

				// Example: login day 19000 with share day 18999 gives 0, and share day 19000 gives
				// daysInRow. A share day later than the login day matches neither branch and falls
				// through to -1.
				int lastLoginDays = Mathf.FloorToInt((float)(lastLoginData - epoch).TotalDays);
				int lastShareDays = Mathf.FloorToInt((float)(lastShareData - epoch).TotalDays);

				// A login on or before the epoch day is treated like no login and yields -1.
				if (lastLoginDays > 0)
				{
					if ((lastLoginDays - lastShareDays) == 0)
					{
						return ded.daysInRow;
					}
					else if (lastLoginDays > lastShareDays)
					{
						return 0;
					}
				}
				
				return -1;
			}

			/// <summary>
			/// Maps the three free-stuff UIDs to their profile flags. Any other UID, null included,
			/// matches no case and returns false. Rate-us counts as used once the rate prompt has
			/// been shown.
			/// </summary>
			public bool DidFreestuffWasUsed(string freestuffUID)
			{
				switch(freestuffUID)
				{
					case "freeFacebook":
						return WasFacebookLikeAppUsed();
					case "freeTwitter":
						return WasTwitterFollowAppUsed();
					case "freeRateUs":
						return _profileRawData.RateData.Shown;
				}

				return false;
			}

			public bool WasFacebookLikeAppUsed()
			{
				return _profileRawData.FlowData.FacebookLikeApp.Value;
			}

			public bool WasTwitterFollowAppUsed()
			{
				return _profileRawData.FlowData.TwitterFollowApp.Value;
			}

            //hash data
            public int CalculateCurrencyHashCode()
            {
                // Only the three balances enter the hash, so bonus and spent counters can change
                // without invalidating it.
                return Usefull.Hash.GetHashCode(_profileRawData.CurrencyData.Soft, _profileRawData.CurrencyData.Hard, _profileRawData.CurrencyData.Dust);
            }
            /// <summary>
            /// ChangeMoney refuses to change balances while this is false. Any code that writes
            /// Soft, Hard or Dust directly must also store a freshly calculated Hash, or the next
            /// ChangeMoney is blocked.
            /// </summary>
            public bool IsCurrencyHashCodeValid()
            {
                return CalculateCurrencyHashCode() == _profileRawData.CurrencyData.Hash;
            }

			//== PromotionData

			public int GetCurentlyWatchedVideosNumber()
			{
				return _profileRawData.StatsData.VideoAdsWatched.Value;
			}

			public int GetCurentlyWatchedVideosBoxNumber()
			{
				return _profileRawData.StatsData.VideoAdsWatchedBox.Value;
			}

			//unique selected...
			public bool IsAvatarSeenByUser(string uid)
			{
				// Each Is...SeenByUser method answers from its own seen list in the shop badges,
				// so a uid recorded as a seen avatar says nothing about banners, decors or other
				// kinds.
				return _profileRawData.ShopData.Badges.SeenAvatars.ContainsEntry(uid);
			}

			public bool IsBannerSeenByUser(string uid)
			{
				return _profileRawData.ShopData.Badges.SeenBanners.ContainsEntry(uid);
			}

			public bool IsDecorSeenByUser(string uid)
			{
				return _profileRawData.ShopData.Badges.SeenDecors.ContainsEntry(uid);
			}

			public bool IsPrefabSeenByUser(string uid)
			{
				return _profileRawData.ShopData.Badges.SeenPrefabs.ContainsEntry(uid);
			}

			public bool IsThemeSeenByUser(string uid)
			{
				return _profileRawData.ShopData.Badges.SeenThemes.ContainsEntry(uid);
			}

			public bool IsInAppSeenByUser(string uid)
			{
				return _profileRawData.ShopData.Badges.SeenInApps.ContainsEntry(uid);
			}

			public bool IsItemSeenByUser(string uid)
			{
				return _profileRawData.ShopData.Badges.SeenItems.ContainsEntry(uid);
			}

			public PromotedLevelEntryData GetPromotedLevelEntryData(string levelUID)
			{
				// Linear search that returns the first entry whose LevelUID matches, or null when
				// none does; a null levelUID matches nothing.
				foreach(PromotedLevelEntryData data in _profileRawData.ShopData.PromotedLevels.PromotedList)
				{
					if(data.LevelUID.Equals(levelUID))
					{
						return data;
					}
				}

				return null;
			}

			//promotion methods...
			public string GetPromotionUIDFromLevel(string levelUID)
			{
				// Returns the promotion UID only while the promotion is running. A missing entry
				// and an entry with zero seconds left both give an empty string.
				PromotedLevelEntryData pled = GetPromotedLevelEntryData(levelUID);

				if(pled == null)
				{
					return string.Empty;
				}

				int promotionTimeLeft = GetRemainingPromotionTimeFromLevel(pled);
				if(promotionTimeLeft <= 0) //promotion not active
				{
					return string.Empty;
				}

				return pled.PromotionUID;
			}

			public int GetRemainingPromotionTimeFromLevel(string levelUID)
			{
				PromotedLevelEntryData pled = GetPromotedLevelEntryData(levelUID);
				return GetRemainingPromotionTimeFromLevel(pled);
			}

			/// <summary>
			/// Gives the seconds left on a promotion, kept between 0 and the configured promotion
			/// length. It returns -1 only for a null entry, so callers can tell "no promotion"
			/// apart from "expired".
			/// </summary>
			public int GetRemainingPromotionTimeFromLevel(PromotedLevelEntryData promotedData)
			{
				if(promotedData == null)
				{
					return -1;
				}

				// DateTime.Parse throws FormatException for an EndTime it cannot read, so every
				// promoted entry needs a parsable end time.
				DateTime endTime = DateTime.Parse(promotedData.EndTime);
				// Measured against TimeMachine's real UTC time, not the device clock.
				TimeSpan diffrence = endTime - Singleton.TimeMachine.GetRealUtcTime();

				// The cast truncates toward zero. A promotion that has already ended gives a
				// negative count, which the next line raises to 0.
				int promotionTimeLeft = (int)(diffrence).TotalSeconds; //in seconds
				promotionTimeLeft = Mathf.Max(0, promotionTimeLeft);

				int promotionTimeFromConfig = Singleton.DataViewer.EconomyData.GetPromotionTime(promotedData.PromotionUID); //in hours
				// Config gives hours, so 24 becomes 86400 seconds. Example: an EndTime two hours
				// ahead with a configured length of 1 hour gives min(7200, 3600) = 3600, so an end
				// time set further out than the config allows never shows extra time.
				int promotionTimeFromConfigInSeconds = promotionTimeFromConfig * 60 * 60;

				promotionTimeLeft = Mathf.Min(promotionTimeLeft, promotionTimeFromConfigInSeconds);

				return promotionTimeLeft;
			}

			/// <summary>
			/// Counts entries of the given type that still have time left; expired entries stay in
			/// the list but are not counted. Time is looked up again by LevelUID, so it comes from
			/// the first entry for that level.
			/// </summary>
			public int GetNumberOfPromotionsOfType(string promotionTypeUID)
			{
				int result = 0;

				foreach(PromotedLevelEntryData pled in _profileRawData.ShopData.PromotedLevels.PromotedList)
				{
					if(pled.PromotionUID.Equals(promotionTypeUID))
					{
						if(GetRemainingPromotionTimeFromLevel(pled.LevelUID) > 0)
							result++;
					}
				}

				return result;
			}

			public int GetPromotionListID(string levelUID)
			{
				// Returns the index in the economy's PromotionPrices list whose UID equals the
				// level's running promotion. The result is -1 when the level has no running
				// promotion or the UID is not in that list.
				string promotionUID = GetPromotionUIDFromLevel(levelUID);

				if(!string.IsNullOrEmpty(promotionUID))//succesfull
				{
					for(int i=0;i<Singleton.DataManager.Economy.PromotionPrices.PriceBonusDataList.Count;i++)
					{
						if(promotionUID == Singleton.DataManager.Economy.PromotionPrices.PriceBonusDataList[i].UID)
						{
							return i;
						}
					}
				}

				return -1;
			}

			public int GetRemainingTimeForCommonPromotion()
			{
				// Uses the first "promoTier3" entry only. The entry is found again through its own
				// level UID, so the -1 of a missing entry cannot come back here; with no such
				// entry the result is 0.
				foreach(PromotedLevelEntryData pled in _profileRawData.ShopData.PromotedLevels.PromotedList)
				{
					if(pled.PromotionUID.Equals("promoTier3"))
					{
						return GetRemainingPromotionTimeFromLevel(pled.LevelUID);
					}
				}

				return 0;
			}

			//== OptionsData

			public bool IsParentalInAppEnabled()
			{
				return _profileRawData.OptionsData.ParentalInApp.Value;
			}
			
			public bool IsParentalCommentsEnabled()
			{
				return _profileRawData.OptionsData.ParentalComments.Value;
			}
			
			public int GetParentalPIN()
			{
				return _profileRawData.OptionsData.ParentalPIN.Value;
			}

			public bool IsMusicEnabled()
			{
				// A volume of 0 means off; any positive volume counts as enabled, and the same
				// holds for sound below.
				return _profileRawData.OptionsData.MusicVolume.Value > 0;
			}

			public bool IsSoundEnabled()
			{
				return _profileRawData.OptionsData.SoundVolume.Value > 0;
			}

			//properties window exclamation mark

			public bool ShouldShowExclamationMarkInPropertiesWindow()
			{
				// True while the properties window has been shown fewer than 5 times.
				return _profileRawData.StatsData.PropertiesWindowShowCount.Value < 5;
			}

			// currency data

			//bonus
			public int GetSoftBonus()
			{
				return _profileRawData.CurrencyData.SoftBonus;
			}

			public int GetHardBonus()
			{
				return _profileRawData.CurrencyData.HardBonus;
			}

			public int GetDustBonus()
			{
				return _profileRawData.CurrencyData.DustBonus;
			}

			public int GetSoft()
			{
				return _profileRawData.CurrencyData.Soft;
			}

			public int GetHard()
			{
				return _profileRawData.CurrencyData.Hard;
			}

			public int GetDust()
			{
				return _profileRawData.CurrencyData.Dust;
			}

			//spent
			public int GetSoftSpent()
			{
				return _profileRawData.CurrencyData.SoftSpent;
			}

			public int GetHardSpent()
			{
				return _profileRawData.CurrencyData.HardSpent;
			}

			public int GetDustSpent()
			{
				return _profileRawData.CurrencyData.DustSpent;
			}

			//number of purchases in last session
			public int GetBoughtIAPsCounter()
			{
				return _profileRawData.StatsData.BoughtIAPs.Value;
			}

			//life data
			public int GetRevivesCount()
			{
				return _profileRawData.LifeData.Revives;
			}

			//xp data
			public int GetCurrentLevel()
			{
				return _profileRawData.ExperienceData.Level;
			}
			// Returns a number of game XP obtained by the user.
			public int GetCurrentExperience()
			{
				return _profileRawData.ExperienceData.XP;
			}
			// XP accumulator to determine XP bonus for the next game
			public int GetXpAccumulator()
			{
				return _profileRawData.ExperienceData.XPAccumulator;
			}

			//event data
			//day of last won game
			public DateTime GetLastFirstWinOfTheDay()
			{
				DateTime result;
				// A missing or unreadable stored string gives DateTime.MinValue, which is earlier
				// than any real date.
				if(!DateTime.TryParse(_profileRawData.EventData.WinOfTheDay.Value, out result))
				{
					result = DateTime.MinValue;
				}

				return result;
			}

			// bi data

			public bool IsFirstLevelCommentMarked()
			{
				return _profileRawData.BIData.FirstLevelComment.Value;
			}

			public bool IsInventoryHelpMarked()
			{
				return _profileRawData.OptionsData.InventoryHelp.Value;
			}
			
			public bool IsInventoryPinMarked()
			{
				return _profileRawData.OptionsData.InventoryPin.Value;
			}
			
			public bool IsFirstLevelCreateMarked()
			{
				return _profileRawData.BIData.FirstLevelCreate.Value;
			}

			public bool IsFirstLevelLikeMarked()
			{
				return _profileRawData.BIData.FirstLevelLike.Value;
			}

			public bool IsFirstPlayCommunityMarked()
			{
				return _profileRawData.BIData.FirstPlayCommunity.Value;
			}

			public bool IsFirstPlayHybridMarked()
			{
				return _profileRawData.BIData.FirstPlayHybrid.Value;
			}

			public bool IsFirstLevelPublishMarked()
			{
				return _profileRawData.BIData.FirstLevelPublish.Value;
			}

			public bool IsFirstLoginMarked()
			{
				return _profileRawData.BIData.FirstLogin.Value;
			}

			public bool IsBoughtIAPMarked()
			{
				return _profileRawData.BIData.BoughtIAP.Value;
			}

			public bool IsFirstBuyIAPMarked()
			{
				return _profileRawData.BIData.FirstBuyIAP.Value;
			}

			public bool IsInstantReviveMarked()
			{
				return _profileRawData.ShopData.PermanentInApps.InstantRevive.Value;
			}

			public bool IsUltimateXPMarked()
			{
				return _profileRawData.ShopData.PermanentInApps.UltimateXP.Value;
			}

			//stats data

			public int GetLevelsStartedWithCharacter()
			{
				return _profileRawData.StatsData.LevelsStartedWithCharacter.Value;
			}

			public int GetLevelsStarted()
			{
				return _profileRawData.StatsData.LevelsStarted.Value;
			}

			public int GetCreationsPublishedCount()
			{
				return _profileRawData.StatsData.CreationsPublished.Value;
			}

			public int GetCreationsRepublishedCount()
			{
				return _profileRawData.StatsData.CreationsRepublished.Value;
			}

			public int GetCreationsUnpublishedCount()
			{
				return _profileRawData.StatsData.CreationsUnpublished.Value;
			}

			public int GetCreationsUniqueSavesCount()
			{
				return _profileRawData.StatsData.CreationsUniqueSaves.Value;
			}

			//user/level slot related

			public int GetLevelSlotDataSlotID()
			{
				return _profileRawData.ShopData.LevelSlotData.SlotID;
			}

			//rate data

			public int GetRateDataSessionCount()
			{
				return _profileRawData.RateData.SessionCount;
			}
			
			public string GetRateDataLastDate()
			{
				return _profileRawData.RateData.LastDate;
			}
			
			public bool IsRataDataShownMarked()
			{
				return _profileRawData.RateData.Shown;
			}

			//some init data

			public bool IsInitDataConfigMarked()
			{
				return _profileRawData.InitData.Config;
			}

			//unlock data

			public string GetUnlockedCharacterUID(int avatarID)
			{
				// Indexes UnlockList by position, not by UID, so avatarID has to be a valid index
				// into that list.
				return _profileRawData.ShopData.UnlockCharacters.UnlockList[avatarID].UID;
			}
            public string GetCredentialsId()
            {
                return _profileRawData.CredentialsData.id;
            }

            public bool IsCredentialsDataIdEmpty()
            {
                // Null and empty ids both count as empty.
                if(string.IsNullOrEmpty(_profileRawData.CredentialsData.id))
                {
                    return true;
                }
                return false;
            }

            // daily quest

            public bool IsDailyQuestDataValid()
            {
                return _profileRawData.EventData.DailyQuest.IsDateValid();
            }

			public int GetDailyQuestInRow()
			{
				return _profileRawData.EventData.DailyQuest.daysInRow;
			}

			public DateTime GetDailyQuestLastEvent()
			{
				return _profileRawData.EventData.DailyQuest.GetDate();
			}

            public bool IsUpdateGiftsCollectedMarked()
            {
                return _profileRawData.UpdateData.updateGiftsCollected;
            }

			public bool IsPermanentSkipAds()
			{
				return _profileRawData.AdsData.SkipAds;
			}

			public bool IsTemporarySkipAds()
			{
				return _profileRawData.EventData.TemporarySkipAds.ShouldSkipAds();
			}

			// tutorial

			public bool IsGotRewardMarked()
			{
				return _profileRawData.BIData.GotReward.Value;
			}

			//iap promotion

			public bool IsThisLevelPromotionAlreadyBought(PriceBonusData pbd)
			{
				// This early return gives the same answer the loop would. The method is true if
				// any entry with the bonus's UID has a positive quantity; an entry left at 0
				// counts as not bought.
				if(_profileRawData.ShopData.LevelPromotionQuantities.QuantityDataList.Count == 0)
					return false;

				foreach(QuantityDataEntry qty in _profileRawData.ShopData.LevelPromotionQuantities.QuantityDataList)
				{
					if(qty.UID == pbd.UID)
					{
						if(qty.Quantity > 0)
							return true;
					}
				}

				return false;
			}

			public int GetLevelPromotionQuantity(PriceBonusData pbd)
			{
				if(_profileRawData.ShopData.LevelPromotionQuantities.QuantityDataList.Count == 0)
					return 0;

				// Returns the quantity of the first entry with the bonus's UID, or 0 when there is
				// none.
				foreach(QuantityDataEntry qty in _profileRawData.ShopData.LevelPromotionQuantities.QuantityDataList)
				{
					if(qty.UID == pbd.UID)
					{
						return qty.Quantity;
					}
				}

				return 0;
			}

			// user/level

			public bool IsUserFromPreviousApplicationVersion()
			{
				// Compares the profile's float BaseVersion with PROFILE_DATA_VERSION; a profile
				// created at a lower data version answers true.
				if(_profileRawData.InitData.BaseVersion < PROFILE_DATA_VERSION)
				{
					return true;
				}

				return false;
			}

			// tutorial phases
			public ETutorialPhase GetTutorialPhase()
			{
				// The stored int is cast without a range check, so a number outside the declared
				// phases still comes back as an ETutorialPhase value that has no named member.
				return (ETutorialPhase)_profileRawData.FlowData.TutorialPhase.Value;
			}

			public int GetTimeZoneOffset()
			{
				return _profileRawData.InitData.TimeZoneOffset;
			}

			//user comments

			public bool CanUserComment()
			{
				// A converted comment permission wins on its own. Otherwise the player's current
				// XP level must reach the configured minimum: level 5 against a minimum of 5
				// passes.
				if(_profileRawData.FlowData.CanCommentConverted.Value == true)
					return true;

				if(Singleton.XPManager.Level >= Singleton.DataManager.ConfigManager.Viewer.GetCommentsAllowedFromLevel())
				{
					return true;
				}

				return false;
			}

			//== AdsData

			//ads removed

			public bool AreAdsremoved()
			{
				// Reads the same SkipAds flag as IsPermanentSkipAds.
				return _profileRawData.AdsData.SkipAds;
			}

			//== EventData

			//user login

			public bool IsUserLogin()
			{
				return _profileRawData.EventData.IsLogIn;
			}

			//== EconomyProfileData

			public string GetEconomyTag()
			{
				return _profileRawData.EconomyProfileData.tag;
			}

			public bool IsEconomyTagInitialized()
			{
				// A null or empty tag means the economy tag is not initialized.
				return !string.IsNullOrEmpty(_profileRawData.EconomyProfileData.tag);
			}

			public string GetEconomyVersion()
			{
				return _profileRawData.EconomyProfileData.version;
			}

			public List<BaseNewsFeedData> GetNewsFeedEntries()
			{
				// Returns the profile's own list object, so changes made through it edit the
				// profile directly.
				return _profileRawData.NewsBoxData.NewsBoxList;
			}

			public int GetLastFeedUID()
			{
				return _profileRawData.NewsBoxData.LastUID;
			}

			public string GetLastUpdateTimestamp()
			{
				return _profileRawData.NewsBoxData.LastUpdate;
			}

			// ads data

			public int GetAdsCountPerHour()
			{
				return _profileRawData.AdsData.AdsCountPerHour;
			}

			public int GetAdsCountPerDay()
			{
				return _profileRawData.AdsData.AdsCountPerDay;
			}

			public string GetLastAdsTimestamp()
			{
				return _profileRawData.AdsData.LastAd;
			}

			//first initial gifts and values given to user

			public bool IsInitialGiftsAndValuesGiven()
			{
				return _profileRawData.FlowData.InitialGiftsAndValuesGiven.Value;
			}

			//rewarded lootbox

			public int GetRewardLootBoxInRow()
			{
				return _profileRawData.EventData.RewardLootBox.daysInRow;
			}

			public DateTime GetRewardLootBoxLastEvent()
			{
				return _profileRawData.EventData.RewardLootBox.GetDate();
			}

			public bool IsRewardLootBoxDataValid()
			{
				return _profileRawData.EventData.RewardLootBox.IsDateValid();
			}

			public float GetBaseProfileVersion()
			{
				return _profileRawData.InitData.BaseVersion;
			}

			public bool GetOverwriteProfileEconomyTagFromSerwer()
			{
				return _profileRawData.FlowData.OverwriteProfileEconomyTagFromSerwer.Value;
			}

			//lootbox general stats

			public int GetLootBoxesGeneratedCounter()
			{
				return _profileRawData.StatsData.LootBoxesGenerated.Value;
			}

			//destroy item - never ask again warning

			public bool GetNeverShowAgainDestroyItem()
			{
				return _profileRawData.EventData.NeverShowAgainDestroyItem.Value;
			}

			// first sale show

			public bool IsShowingSaleInEditPossible()
			{
				// Two rule sets apply. Before the first edit sale, only the pause-click count
				// measured against the first-sale config matters. After it, elapsed time, session
				// count and pause clicks must all pass, checked in that order, against the
				// next-sale config.
				if(IsFirstSaleAlreadyHappend()==false)
				{
					//its first sale
					
					//check pause clicks
					if(_profileRawData.FlowData.PauseCreationClicks.Value >= Singleton.DataManager.ConfigManager.Viewer.GetFirstSaleData().PauseClicks)
					{
						return true;
					}

					return false;
				}
				else
				{
					//not first sale
					
					
					//time check
					if(IsTimeSaleInEditPassed() == true)
					{
						//session check
						if(IsSessionCountSinceLastSaleInEditIsGreaterThanSessionsBetweenSales() == true)
						{
							//pause countdown
							if(_profileRawData.FlowData.PauseCreationClicks.Value >= Singleton.DataManager.ConfigManager.Viewer.GetNextSaleData().PauseClicks)
							{
								// Example: with 3 sessions configured between sales, the fourth
								// session since the last sale is the first to pass, because the
								// session count must be strictly greater.
								return true;
							}

							return false;
						}
						else
						{
							return false;
						}
					}
					else
					{
						return false;
					}
				}
			}

			/// <summary>
			/// Menu theme sales have no first-sale case and no click condition; only elapsed time
			/// and session count decide.
			/// </summary>
			public bool IsShowingSaleInMenuThemesPossible()
			{
				//time check
				if(IsTimeSaleInMenuThemesPassed() == true)
				{
					//session check
					if(IsSessionCountSinceLastSaleInMenuThemesIsGreaterThanSessionsBetweenSales() == true)
					{
						return true;
					}
					else
					{
						return false;
					}
				}
				else
				{
					return false;
				}
			}

			public bool IsFirstSaleAlreadyHappend()
			{
				if(_profileRawData.FlowData.FirstSaleShowed.Value == true)
				{
					return true;
				}

				return false;
			}

			public bool IsTimeSaleInEditPassed()
			{
				// Elapsed time uses the local clock, DateTime.Now, minus the stored stamp. A stamp
				// later than now gives a negative span, which fails any positive interval.
				System.TimeSpan diffrence = System.DateTime.Now - _profileRawData.FlowData.InEditSales.LastSaleTimeStamp;

				// The check is inclusive: with a 30-minute interval, exactly 30 minutes elapsed
				// already passes.
				if(System.TimeSpan.FromMinutes(Singleton.DataManager.ConfigManager.Viewer.GetTimeBetweenSalesInEdit()) <= diffrence)
				{
					return true;
				}

				return false;
			}

			public bool IsTimeSaleInMenuThemesPassed()
			{
				System.TimeSpan diffrence = System.DateTime.Now - _profileRawData.FlowData.InMenuThemeSale.LastSaleTimeStamp;
				
				if(System.TimeSpan.FromMinutes(Singleton.DataManager.ConfigManager.Viewer.GetTimeBetweenSalesInMenuThemes()) <= diffrence)
				{
					return true;
				}

				return false;
			}

			public bool IsFirstSaleInShopAlreadyHappend()
			{
				if(_profileRawData.FlowData.FirstSaleInShopShowed.Value == true)
				{
					return true;
				}

				return false;
			}

			public bool IsSessionCountSinceLastSaleInEditIsGreaterThanSessionsBetweenSales()
			{
				// Strictly greater, so a session count equal to the configured number still fails.
				if(_profileRawData.FlowData.InEditSales.SessionsSinceLastSale > Singleton.DataManager.ConfigManager.Viewer.GetSessionsBetweenSalesInEdit())
				{
					return true;
				}
				return false;
			}

			public bool IsSessionCountSinceLastSaleInMenuThemesIsGreaterThanSessionsBetweenSales()
			{
				if(_profileRawData.FlowData.InMenuThemeSale.SessionsSinceLastSale > Singleton.DataManager.ConfigManager.Viewer.GetSessionsBetweenSalesInMenuThemes())
				{
					return true;
				}
				return false;
			}
		}

		public partial class ProfileDataWriter
		{
			/// <summary>
			/// The profile this writer changes. The viewer below reads the same object.
			/// </summary>
			private ProfileData _profileRawData;
			/// <summary>
			/// Viewer over the same profile, used for the checks made before writes: currency hash,
			/// unlock state and slot state.
			/// </summary>
			private ProfileDataViewer _profileRawDataViewer;

			public ProfileDataWriter(ProfileData profileRawData)
			{
				RefreshReferences(profileRawData);
			}

			/// <summary>
			/// Must be called whenever the profile object is replaced, otherwise writes keep going
			/// to the old one. It rebuilds the viewer at the same time so both stay on the same
			/// profile.
			/// </summary>
			public void RefreshReferences(ProfileData profileRawData)
			{
				_profileRawData = profileRawData;
				_profileRawDataViewer = new ProfileDataViewer(_profileRawData);
			}

			public void ChangeMoney(int soft, int hard, int dust = 0)
			{
                // On a hash mismatch the balances are left untouched and the app switches to a
                // message scene, without throwing.
                if(false == _profileRawDataViewer.IsCurrencyHashCodeValid())
                {
                    Singleton.SceneManager.ChangeToMsgSceneApplicationHack();
                    return;
                }
				// Negative amounts are spends: subtracting a negative adds its size to the spent
				// counter. Example: soft = -30 lowers Soft by 30 and raises SoftSpent by 30, while
				// positive amounts leave the spent counters alone.
				_profileRawData.CurrencyData.Soft += soft;
				if(soft < 0)
				{
					_profileRawData.CurrencyData.SoftSpent -= soft;
				}
				_profileRawData.CurrencyData.Hard += hard;
				if(hard < 0)
				{
					_profileRawData.CurrencyData.HardSpent -= hard;
				}
				_profileRawData.CurrencyData.Dust += dust;
				if(dust < 0)
				{
					_profileRawData.CurrencyData.DustSpent -= dust;
				}

                // Recomputed after all three balances change so the next IsCurrencyHashCodeValid
                // check passes.
                _profileRawData.CurrencyData.Hash = _profileRawDataViewer.CalculateCurrencyHashCode();
			}

			public void SetInventoryHelp(bool helpState)
			{
				_profileRawData.OptionsData.InventoryHelp.Value = helpState;
			}
			
			public void SetInventoryPin(bool pinState)
			{
				_profileRawData.OptionsData.InventoryPin.Value = pinState;
			}

			// unlocks and changes

			public void SetChoosenCharacter(string choosenCharacterUID)
			{
				// A locked character is ignored silently, with no refresh and no server call.
				if(_profileRawDataViewer.IsCharacterUnlocked(choosenCharacterUID) == false)	//onlycharacters can be set
					return;

				string oldAvatarUID = _profileRawData.ShopData.ChoosenCharacter.Value;
				_profileRawData.ShopData.ChoosenCharacter.Value = choosenCharacterUID;

				// The player manager is refreshed only on an actual change.
				if(oldAvatarUID != choosenCharacterUID)
				{
					Singleton.PlayerManger.RefreshCharacterUID();
				}

                // this operation does not require to check has been operation succeded or not
                if (Singleton.CloudManager.Server.CanWriteToServer() && Singleton.CloudManager.User.UserStatus == CloudManager.LoginStatus.USER_SIGNED_IN)
                {
                    Singleton.CloudManager.User.UpdateUserAvatarId(choosenCharacterUID);
                }
			}
			
			public void SetChoosenProfileBackground(string choosenBackgroundUID)
			{
				// Same order as for characters, but there is no local refresh after the change.
				if(_profileRawDataViewer.IsProfileBackgroundUnlocked(choosenBackgroundUID) == false)
					return;

				_profileRawData.ShopData.ChoosenProfileBackground.Value = choosenBackgroundUID;

                // this operation does not require to check has been operation succeded or not
                if (Singleton.CloudManager.Server.CanWriteToServer() && Singleton.CloudManager.User.UserStatus == CloudManager.LoginStatus.USER_SIGNED_IN)
                {
                    Singleton.CloudManager.User.UpdateUserBackgroundId(choosenBackgroundUID);
                }
			}
			
			public void SetChoosenProfileDecor(string choosenDecorUID)
			{
				if(_profileRawDataViewer.IsProfileDecorUnlocked(choosenDecorUID) == false)
					return;

				_profileRawData.ShopData.ChoosenProfileDecor.Value = choosenDecorUID;

                // this operation does not require to check has been operation succeded or not
                if (Singleton.CloudManager.Server.CanWriteToServer() && Singleton.CloudManager.User.UserStatus == CloudManager.LoginStatus.USER_SIGNED_IN)
                {
                    Singleton.CloudManager.User.UpdateUserDecorId(choosenDecorUID);
                }
			}
			
			//user/slot data

			public void UseCurrentSlot()
			{
				// Using a slot requires it to be unlocked. It then moves SlotID on to the next
				// slot and marks it not available, so UnlockCurrentSlot has to run before the next
				// use.
				if(_profileRawDataViewer.IsCurrentSlotUnlocked() == false)
				{
					return;
				}

				_profileRawData.ShopData.LevelSlotData.SlotID ++;
				_profileRawData.ShopData.LevelSlotData.Available = false;
			}

			public void UnlockCurrentSlot()
			{
				// Does nothing when the viewer already reports the slot unlocked.
				if(_profileRawDataViewer.IsCurrentSlotUnlocked() == true)
				{
					return;
				}
				
				_profileRawData.ShopData.LevelSlotData.Available = true;
			}

			public void UnlockUniqueGift(string uniqueGiftUID)
			{
				_profileRawData.UniqueGifts.AddUniqueEntry(uniqueGiftUID);
			}

			public void UnlockUniqueMessage(string uniqueMessageUID)
			{
				_profileRawData.UniqueMessages.AddUniqueEntry(uniqueMessageUID);
			}

			public void UnlockCharacter(string characterUID)
			{
				_profileRawData.ShopData.UnlockCharacters.AddUniqueEntry(characterUID);
			}

			public void UnlockTheme(string themeUID)
			{
				_profileRawData.ShopData.UnlockThemes.AddUniqueEntry(themeUID);
			}

			public void UnlockLevelPrefab(string levelPrefabUID)
			{
				_profileRawData.ShopData.UnlockLevelPrefabs.AddUniqueEntry(levelPrefabUID);
			}

			public void AddTerrainQuantity(string terrainUID, int quantity)
			{
				//check if in quantity list
				foreach(QuantityDataEntry qty in _profileRawData.ShopData.TerrainQuantities.QuantityDataList)
				{
					// Adds to the first entry with that UID; only when none matches is a new entry
					// appended.
					if(qty.UID == terrainUID)
					{
						qty.Quantity += quantity;
						
						// A sum that overflows wraps to a negative number; any negative result
						// here is set to int.MaxValue.
						if(qty.Quantity < 0)
							qty.Quantity = int.MaxValue;
						
						return;
					}
				}
				
				//not in list, create new
				QuantityDataEntry newQty = new QuantityDataEntry();
				newQty.UID = terrainUID;
				// A new entry takes the amount as given, with no clamp.
				newQty.Quantity = quantity;
				
				_profileRawData.ShopData.TerrainQuantities.QuantityDataList.Add(newQty);
			}
			
			public void SubstractTerrainQuantity(string terrainUID, int quantity)
			{
				// Going down to zero or below removes the entry, so asking for more than is held
				// empties it instead of leaving a negative count.
				foreach(QuantityDataEntry terrainQty in _profileRawData.ShopData.TerrainQuantities.QuantityDataList)
				{
					if(terrainQty.UID == terrainUID)
					{
						terrainQty.Quantity -= quantity;
						
						if(terrainQty.Quantity <= 0)
							_profileRawData.ShopData.TerrainQuantities.QuantityDataList.Remove(terrainQty);
						
						// Returning right after Remove means the foreach never advances once the
						// list has changed.
						return;
					}
				}

				// Reached only when no entry carries the UID.
				DebugUtils.LogWarning("jsmith: Terrain had quantity 0, but was being used!");
			}

			public void UnlockInApp(string inAppUID)
			{
				_profileRawData.ShopData.UnlockInApp.AddUniqueEntry(inAppUID);
			}

			public void AddItemQuantity(string itemUID, int quantity)
			{
				//check if in quantity list
				foreach(QuantityDataEntry qty in _profileRawData.ShopData.ItemQuantities.QuantityDataList)
				{
					// Same first-match-or-append rule and negative-to-int.MaxValue clamp as for
					// terrain.
					if(qty.UID == itemUID)
					{
						qty.Quantity += quantity;

						if(qty.Quantity < 0)
							qty.Quantity = int.MaxValue;
						
						return;
					}
				}

				//not in list, create new
				QuantityDataEntry newQty = new QuantityDataEntry();
				newQty.UID = itemUID;
				newQty.Quantity = quantity;

				_profileRawData.ShopData.ItemQuantities.QuantityDataList.Add(newQty);
			}

			public void SubstractItemQuantity(string itemUID, int quantity)
			{
				foreach(QuantityDataEntry itemQty in _profileRawData.ShopData.ItemQuantities.QuantityDataList)
				{
					if(itemQty.UID == itemUID)
					{
						itemQty.Quantity -= quantity;

						// As with terrain, an item at zero or below is removed, and the return
						// that follows ends the loop.
						if(itemQty.Quantity <= 0)
							_profileRawData.ShopData.ItemQuantities.QuantityDataList.Remove(itemQty);

						return;
					}
				}

				DebugUtils.LogWarning("jsmith: Item had quantity 0, but was being used!");
			}

			public void UnlockProfileBackground(string backgroundUID)
			{
				_profileRawData.ShopData.UnlockProfileBackground.AddUniqueEntry(backgroundUID);
			}
			
			public void UnlockProfileDecor(string decorUID)
			{
				_profileRawData.ShopData.UnlockProfileDecor.AddUniqueEntry(decorUID);
			}

			public void UnlockParallax(string parallaxUID)
			{
				_profileRawData.ShopData.UnlockParallax.AddUniqueEntry(parallaxUID);
			}

			// settings

			public void ChangeSoundVolume(float volume)
			{
				// Saved to the profile and applied to the AudioManager at once.
				_profileRawData.OptionsData.SoundVolume.Value = volume;
				Singleton.AudioManager.SoundVolume = volume;
			}

			public void ChangeMusicVolume(float volume)
			{
				_profileRawData.OptionsData.MusicVolume.Value = volume;
				Singleton.AudioManager.MusicVolume = volume;
			}

			public void SetSound(bool bEnable)
			{
				// The on/off choice becomes a volume from application settings and goes through
				// ChangeSoundVolume, so the stored volume and IsSoundEnabled follow it.
				ChangeSoundVolume(Singleton.DataViewer.ApplicationSettings.GetSoundVolumeForMode(bEnable));
			}
			
			public void SetMusic(bool bEnable)
			{
				ChangeMusicVolume(Singleton.DataViewer.ApplicationSettings.GetMusicVolumeForMode(bEnable));
			}

			// campaign

			public void SetCampaignProgress(string campaignUID, int progress)
			{
				for(int i=0;i<_profileRawData.FlowData.CampaignProgress.CampaignProgressList.Count;i++)
				{
					// Overwrites the progress of the first entry with the UID, even with a lower
					// value; an unknown campaign is appended as a new entry.
					if((_profileRawData.FlowData.CampaignProgress.CampaignProgressList[i].CampaignUID.Equals(campaignUID)))
					{
						_profileRawData.FlowData.CampaignProgress.CampaignProgressList[i].Progress = progress;
						return;
					}
				}
				
				CampaignProgressEntry cpe = new CampaignProgressEntry();
				cpe.CampaignUID = campaignUID;
				cpe.Progress = progress;
				
				_profileRawData.FlowData.CampaignProgress.CampaignProgressList.Add(cpe);
			}

			public void UnlockCampaign()
			{
				// Only campaigns already in the list are raised; none are added.
				for(int i = 0; i < _profileRawData.FlowData.CampaignProgress.CampaignProgressList.Count; ++i)
				{
					// set maximum possible progress
					_profileRawData.FlowData.CampaignProgress.CampaignProgressList[i].Progress = 11;
				}
			}

			//after communities

			public void SetQuestionAfterCommunitiesAsShown()
			{
				_profileRawData.FlowData.QuestionCommunity.Value = true;
			}

			// tutorial phases

			public void SetPlayTutorialAsStarted()
			{
				// Each tutorial setter writes its phase only if the step is not yet recorded, so
				// repeating a call does nothing. The check goes through
				// Singleton.DataManager.ProfileManager.Viewer, not this writer's own viewer.
				if(!Singleton.DataManager.ProfileManager.Viewer.WasPlayTutorialStarted())
				{
					SetTutorialPhase(ProfileDataViewer.ETutorialPhase.PLAY_STARTED);
				}
			}

			public void SetPlayTutorialAsCompleted()
			{
				if(!Singleton.DataManager.ProfileManager.Viewer.WasPlayTutorialCompleted())
				{
					SetTutorialPhase(ProfileDataViewer.ETutorialPhase.PLAY_COMPLETED);
				}
			}

			public void SetCreationTutorialAsStarted()
			{
				if(!Singleton.DataManager.ProfileManager.Viewer.WasCreationTutorialStarted())
				{
					SetTutorialPhase(ProfileDataViewer.ETutorialPhase.CREATE_STARTED);
				}
			}

			public void SetCreationTutorialAsCompleted()
			{
				if(!Singleton.DataManager.ProfileManager.Viewer.WasCreationTutorialCompleted())
				{
					SetTutorialPhase(ProfileDataViewer.ETutorialPhase.CREATE_COMPLETED);
				}
			}

			public void SetTutorialAsFinished()
			{
				if(!Singleton.DataManager.ProfileManager.Viewer.IsTutorialCompleted())
				{
					SetTutorialPhase(ProfileDataViewer.ETutorialPhase.END);
				}
			}

			// specific tutorial phases

			public void IncreaseFalconTutorial()
			{
				// These counters only grow, one per call, with no cap.
				_profileRawData.FlowData.TutorialFalconShow.Value ++;
			}
			
			public void IncreaseZorballTutorial()
			{
				_profileRawData.FlowData.TutorialZorballShow.Value ++;
			}
			
			public void IncreaseSlingShotTutorial()
			{
				_profileRawData.FlowData.TutorialSlingShotShow.Value ++;
			}
			
			public void IncreaseDraggableTutorial()
			{
				_profileRawData.FlowData.TutorialDraggableShow.Value ++;
			}

			//social

			public void SetAppAsSharedOnFacebook()
			{
				_profileRawData.FlowData.FacebookShareApp.Value = true;
			}

			public void SetAppAsSharedOnTwitter()
			{
				_profileRawData.FlowData.TwitterShareApp.Value = true;
			}

			public void IncreaseFacebookShareEventInRow()
			{
				// Facebook, Twitter, Everyplay and WhatsApp shares each keep their own
				// DailyEventData, updated by the same day rule.
				IncreaseShareEventInRow(_profileRawData.EventData.FacebookShare);
			}

			public void IncreaseTwitterShareEventInRow()
			{
				IncreaseShareEventInRow(_profileRawData.EventData.TwitterShare);
			}

			public void IncreaseEveryplayShareEventInRow()
			{
				IncreaseShareEventInRow(_profileRawData.EventData.EveryplayShare);
			}

			public void IncreaseWhatsAppShareEventInRow()
			{
				IncreaseShareEventInRow(_profileRawData.EventData.WhatsAppShare);
			}

			private void SetTutorialPhase(ProfileDataViewer.ETutorialPhase phase)
			{
				_profileRawData.FlowData.TutorialPhase.Value = (int)phase;
			}

			/// <summary>
			/// The writer side of GetShareEventInRow: a share on the day after the last one extends
			/// the streak, a later one starts it again at 1, and another share on the same day
			/// changes nothing.
			/// </summary>
			private void IncreaseShareEventInRow(DailyEventData ded)
			{
				DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0);
				DateTime now = Singleton.TimeMachine.GetRealUtcTime();
				// Days are floored whole days since the epoch in TimeMachine's real UTC time.
				// Example: last share day 19000 and today 19001 extend daysInRow by one; today
				// 19003 resets it to 1.
				int today = Mathf.FloorToInt((float)(now - epoch).TotalDays);
				if (ded.IsDateValid())
				{
					int lastDay = Mathf.FloorToInt((float)(ded.GetDate() - epoch).TotalDays);
					if (lastDay == today)
					{
						// A second share on the same day leaves lastEvent unchanged too, so the
						// time of the day's first share is kept.
						return;
					}
					ded.daysInRow = (today - lastDay == 1) ? ded.daysInRow + 1 : 1;
				}
				else
				{
					ded.daysInRow = 1;
				}
				// Written with the "s" pattern, yyyy-MM-ddTHH:mm:ss without an offset.
				ded.lastEvent = now.ToString("s");
			}

			public void IncrementSessionCount()
			{
				_profileRawData.RateData.SessionCount++;
			}

			public void SetRateDataLastDate()
			{
				// UTC time in the same "s" pattern.
				_profileRawData.RateData.LastDate = DateTime.UtcNow.ToString("s");
			}

			public void ResetRateData()
			{
				_profileRawData.RateData.SessionCount = 0;
				// Clears the date to null along with the count and the shown flag.
				_profileRawData.RateData.LastDate = null;
				_profileRawData.RateData.Shown = false;
			}

			/// <summary>
			/// Gives the entry the next news UID; past the news box's capacity the oldest entries go.
			/// </summary>
			public void AddNewsFeedEntry(BaseNewsFeedData entry)
			{
				// Pre-increment, so LastUID holds the newest UID: with LastUID at 7 the entry gets
				// 8 and LastUID becomes 8. Trimming does not lower LastUID, so UIDs are not
				// reused.
				entry.UID = ++_profileRawData.NewsBoxData.LastUID;
				_profileRawData.NewsBoxData.NewsBoxList.Add(entry);
				// Removing index 0 drops the earliest added entry, repeating until the count is
				// back at capacity.
				while (_profileRawData.NewsBoxData.NewsBoxList.Count > NewsBoxData.NEWS_BOX_MAX_CAPACITY)
				{
					_profileRawData.NewsBoxData.NewsBoxList.RemoveAt(0);
				}
			}

			public void SetNumberOfRevives(int count)
			{
				_profileRawData.LifeData.Revives = count;
			}

			/// <summary>
			/// The server account is saved with the profile; the login and its time hold for this run.
			/// </summary>
			public void SetUserLoggedIn(string userId, DateTime loginTime)
			{
				_profileRawData.CredentialsData.id = userId;
				// IsLogIn and LastLogin are what GetShareEventInRow checks, so share streaks
				// report -1 until this runs.
				_profileRawData.EventData.IsLogIn = true;
				_profileRawData.EventData.LastLogin = loginTime;
			}
		}
	}
}
