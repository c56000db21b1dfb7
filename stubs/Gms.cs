// Stands in for Android Play Services (Com.Google.Android.Gms): empty declarations that src/Com names.
namespace Com.Google.Android.Gms.Common.Api {
    public class Status { }
    public class PendingResult<R> { }
    public class GoogleApiClient { }
}

namespace Com.Google.Android.Gms.Games.Stats {
    public class Stats_LoadPlayerStatsResultObject { }
}
