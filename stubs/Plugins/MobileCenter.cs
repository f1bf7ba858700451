// Stand-in for the Mobile Center SDK (Microsoft.Azure.Mobile), which the registry does not serve:
// each analytics event prints one line to standard output.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Azure.Mobile
{
    public static class MobileCenter
    {
        public static void Start(params Type[] services)
        {
        }
    }
}

namespace Microsoft.Azure.Mobile.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            var values = properties?.Select(p => p.Key + "=" + p.Value) ?? Enumerable.Empty<string>();
            Console.WriteLine("[event] " + name + " " + string.Join(", ", values));
        }
    }
}

namespace Microsoft.Azure.Mobile.Crashes
{
    public static class Crashes
    {
    }
}
