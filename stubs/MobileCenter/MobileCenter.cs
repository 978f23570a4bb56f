// Stand-in for the Visual Studio Mobile Center SDK (analytics and crash reports), which no
// registry here serves. It sends nothing: it keeps each event tracked after Start, with its
// properties, for the device stand-in to show.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Azure.Mobile
{
    public static class MobileCenter
    {
        internal static List<Type> StartedServices { get; } = new();

        public static void Start(string appSecret, params Type[] services) => StartedServices.AddRange(services);
    }
}

namespace Microsoft.Azure.Mobile.Analytics
{
    public static class Analytics
    {
        internal static List<(string Name, IReadOnlyDictionary<string, string> Properties)> TrackedEvents { get; } = new();

        /// <summary>Kept only once Analytics has been started.</summary>
        public static void TrackEvent(string name, IDictionary<string, string>? properties = null)
        {
            if (MobileCenter.StartedServices.Contains(typeof(Analytics)))
            {
                TrackedEvents.Add((name, new Dictionary<string, string>(properties ?? new Dictionary<string, string>())));
            }
        }
    }
}

namespace Microsoft.Azure.Mobile.Crashes
{
    public static class Crashes
    {
    }
}
