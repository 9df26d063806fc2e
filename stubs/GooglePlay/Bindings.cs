// Stand-in for the Google Play Games plug-in's Android bindings and the Unity social-platform
// namespace: plain types under the names the game uses.
namespace Com.Google.Android.Gms.Common.Api {
    public class GoogleApiClient {
    }

    public class PendingResult<R> {
    }

    public class Status {
    }
}

namespace Com.Google.Android.Gms.Games.Stats {
    public class Stats_LoadPlayerStatsResultObject {
    }
}

namespace GooglePlayGames.OurUtils {
    public class PlayGamesHelperObject : UnityEngine.MonoBehaviour {
    }
}

namespace UnityEngine.SocialPlatforms {
    public interface ILocalUser {
    }
}
