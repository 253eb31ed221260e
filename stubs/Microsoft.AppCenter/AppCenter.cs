// Stand-in for Microsoft.AppCenter.Analytics and .Crashes, which no registry here serves: what they
// are given is written to the console instead of being sent to the AppCenter service.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            Console.WriteLine($"Analytics event: {name} {Crashes.Crashes.Format(properties)}");
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            Console.WriteLine($"Crashes error: {exception.GetType().Name}: {exception.Message} {Format(properties)}");
        }

        internal static string Format(IDictionary<string, string> properties) =>
            properties == null ? "" : string.Join(", ", properties.Select(p => $"{p.Key}={p.Value}"));
    }
}
