using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.OurUtils;
using Com.Google.Android.Gms.Common.Api;
using UnityEngine.SocialPlatforms;
using System.Linq;
using UnityEngine;
using Com.Google.Android.Gms.Common;

namespace GooglePlayGames.BasicApi {
  /// <summary>
  /// Selects whether we should attempt to fetch data from the server ("network") or only use
  /// data that is on local cache ("cache"). Used by APIs that fetch data, such as
  /// ILeaderboardClient.LoadScores and ILeaderboardClient.LoadTopScores.
  /// </summary>
  public enum DataSource {
    /// <summary>
    /// Use the cache if the data is cached, otherwise fetch it over the network and then
    /// cache it.
    /// </summary>
    ReadCacheOrNetwork = 0,

    /// <summary>
    /// Always fetch data over the network and refresh the cache. This guarantees not
    /// getting fast but potentially stale data, but uses more battery, uses the user's
    /// data plan, and is not instantaneous.
    /// </summary>
    ReadNetworkOnly = 1
  }
}
