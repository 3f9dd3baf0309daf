// Stand-ins for the Google Play services types that the interfaces in src/Com name, and for the
// SimpleJSON namespace that ScenarioRecords.cs imports. Bare types: nothing calls into them.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }

    public class PendingResult<R> { }

    public class GoogleApiClient { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class Stats_LoadPlayerStatsResultObject { }
}

namespace SimpleJSON
{
    // A namespace only exists in a referenced assembly through a type.
    internal static class NamespaceMarker { }
}
