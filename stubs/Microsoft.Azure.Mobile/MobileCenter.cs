// Stand-in for the Microsoft.Azure.Mobile (Mobile Center) SDK, an analytics service that cannot be
// reached here: Start does nothing, TrackEvent keeps each event and writes one line to the log.
using System;
using System.Collections.Generic;

namespace Microsoft.Azure.Mobile
{
    public static class MobileCenter
    {
        public static void Start(string appSecret, params Type[] services)
        {
        }
    }
}

namespace Microsoft.Azure.Mobile.Analytics
{
    public static class Analytics
    {
        public static List<KeyValuePair<string, IDictionary<string, string>>> Eventos { get; } = new List<KeyValuePair<string, IDictionary<string, string>>>();

        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            lock (Eventos)
                Eventos.Add(new KeyValuePair<string, IDictionary<string, string>>(name, properties));
            var texto = properties == null ? "" : string.Join(", ", properties);
            System.Diagnostics.Trace.WriteLine($"[analytics] {name} {texto}");
        }
    }
}

namespace Microsoft.Azure.Mobile.Crashes
{
    public static class Crashes
    {
    }
}
