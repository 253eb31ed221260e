/*
 * Sends events to App Center Analytics and errors to App Center Crashes, each with a dictionary of
 * context properties. The static selected hub, site, zone and appliance ids are shared state that
 * the string-named overloads add when non-empty, together with the CurrentUserId and UserIsGuest
 * fields read by reflection from the running Xamarin.Forms Application. The caller-object
 * overloads skip that context and swallow any failure. Each LogException creates a GUID errorId,
 * records the error, then logs an event carrying the same id so the two can be matched.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;

namespace MobileControls.Common.Utils
{
    public static class Logger
    {
        public static string CurrentSelectedSiteId { get; set; }
        public static string CurrentSelectedHubId { get; set; }
        public static string CurrentSelectedApplianceId { get; set; }
        public static string CurrentSelectedZoneId { get; set; }

        /// <summary>
        /// Method and class names are passed in; file path and line come from the compiler. There
        /// is no catch here, so a failure in the reflection or in Analytics reaches the caller.
        /// </summary>
        public static void LogEvent(string eventMessage, string methodName, string className, string errorId = "",
            [CallerFilePath] string fileName = "", [CallerLineNumber] int lineNumber = 0)
        {
                var currentUserId = "";
                bool? userIsGuest = null;

                // Only fields are searched, not properties, so a value exposed as a property named
                // CurrentUserId is not found; private fields declared in base classes are not
                // returned either.
                var properties = Application.Current.GetType().GetFields(
                    BindingFlags.FlattenHierarchy | BindingFlags.Instance | BindingFlags.NonPublic |
                    BindingFlags.Public | BindingFlags.Static);
                // Matching is by name, so renaming the field drops the value from logs without any
                // error.
                if (properties != null && properties.Any(x => x.Name == "CurrentUserId"))
                {
                    currentUserId = properties.First(x => x.Name == "CurrentUserId").GetValue(Application.Current)
                        ?.ToString() ?? "";
                }

                if (properties != null && properties.Any(x => x.Name == "UserIsGuest"))
                {
                    // The unboxing cast requires the field to hold a bool; null or another type
                    // throws.
                    userIsGuest =
                        (bool) properties.First(x => x.Name == "UserIsGuest").GetValue(Application.Current);
                }

                // Date uses the current culture's default format.
                var valuesDictionary = new Dictionary<string, string>
                {
                    {"Date", DateTime.Now.ToString()},
                    {"ClassName", className},
                    {"MethodName", methodName},
                    {"CurrentUserId", currentUserId}
                };

                if (!string.IsNullOrEmpty(CurrentSelectedHubId))
                {
                    valuesDictionary.Add("CurrentSelectedHubId", CurrentSelectedHubId);
                }

                if (!string.IsNullOrEmpty(CurrentSelectedSiteId))
                {
                    valuesDictionary.Add("CurrentSelectedSiteId", CurrentSelectedSiteId);
                }

                if (!string.IsNullOrEmpty(CurrentSelectedZoneId))
                {
                    valuesDictionary.Add("CurrentSelectedZoneId", CurrentSelectedZoneId);
                }

                if (!string.IsNullOrEmpty(CurrentSelectedApplianceId))
                {
                    valuesDictionary.Add("CurrentSelectedApplianceId", CurrentSelectedApplianceId);
                }

                if (userIsGuest.HasValue)
                {
                    valuesDictionary.Add("isGuest", userIsGuest.Value.ToString());
                }

                valuesDictionary.Add("lineNumber", lineNumber.ToString());
                valuesDictionary.Add("Filename", fileName);

                // Empty unless called from LogException, which passes its GUID.
                valuesDictionary.Add("ErrorId", errorId);

                Analytics.TrackEvent(eventMessage, valuesDictionary);

        }

        /// <summary>
        /// A string caller is used as the class name as is; any other object contributes its
        /// runtime type name, and methodName defaults to the calling member.
        /// </summary>
        public static void LogEvent(string eventMessage, object caller, string errorId = "",
            [CallerMemberName] string methodName ="", [CallerFilePath] string fileName = "", [CallerLineNumber] int lineNumber = 0)
        {
            // A null caller or an Analytics failure is swallowed, so the event is simply not sent.
            try
            {
                System.Console.WriteLine("@@ Message: "+ eventMessage);
                var objectTypeString = caller as string ?? caller.GetType().ToString();
                var valuesDictionary = new Dictionary<string, string>
                {
                    {"Date", DateTime.Now.ToString(CultureInfo.CurrentCulture)},
                    {"Filename", fileName},
                    {"ClassName", objectTypeString},
                    {"MethodName", methodName},
                    {"lineNumber", lineNumber.ToString()},
                    {"errorId", errorId}
                };
                Analytics.TrackEvent(eventMessage, valuesDictionary);
            }
            catch
            {
            }

        }

        /// <summary>
        /// Class and method names are passed explicitly; extraInfo goes only into the crash
        /// properties, not into the follow-up event.
        /// </summary>
        public static void LogException(Exception ex, string methodName, string className, string extraInfo = "",
            [CallerFilePath] string fileName = "", [CallerLineNumber] int lineNumber = 0)
        {

                // New on each call, shared by the crash report and the follow-up event.
                var errorId = Guid.NewGuid().ToString();

                var currentUserId = "";
                bool? userIsGuest = null;

                var properties = Application.Current.GetType().GetFields(
                    BindingFlags.FlattenHierarchy | BindingFlags.Instance | BindingFlags.NonPublic |
                    BindingFlags.Public | BindingFlags.Static);

                if (properties != null && properties.Any(x => x.Name == "CurrentUserId"))
                {
                    currentUserId = properties.First(x => x.Name == "CurrentUserId").GetValue(Application.Current)
                        ?.ToString() ?? "";
                }

                if (properties != null && properties.Any(x => x.Name == "UserIsGuest"))
                {
                    userIsGuest =
                        (bool) properties.First(x => x.Name == "UserIsGuest").GetValue(Application.Current);
                }

                var valuesDictionary = new Dictionary<string, string>
                {
                    {"Date", DateTime.Now.ToString()},
                    {"ClassName", className},
                    {"MethodName", methodName},
                    {"CurrentUserId", currentUserId},
                    {"extraInfo", extraInfo}


                };

                if (!string.IsNullOrEmpty(CurrentSelectedHubId))
                {
                    valuesDictionary.Add("CurrentSelectedHubId", CurrentSelectedHubId);
                }

                if (!string.IsNullOrEmpty(CurrentSelectedSiteId))
                {
                    valuesDictionary.Add("CurrentSelectedSiteId", CurrentSelectedSiteId);
                }

                if (!string.IsNullOrEmpty(CurrentSelectedZoneId))
                {
                    valuesDictionary.Add("CurrentSelectedZoneId", CurrentSelectedZoneId);
                }

                if (!string.IsNullOrEmpty(CurrentSelectedApplianceId))
                {
                    valuesDictionary.Add("CurrentSelectedApplianceId", CurrentSelectedApplianceId);
                }

                if (userIsGuest.HasValue)
                {
                    valuesDictionary.Add("isGuest", userIsGuest.Value.ToString());
                }

                valuesDictionary.Add("lineNumber", lineNumber.ToString());
                valuesDictionary.Add("Filename", fileName);

                valuesDictionary.Add("ErrorId", errorId);

                Crashes.TrackError(ex, valuesDictionary);
                // Resolves to the string-named LogEvent, so the event repeats the user context,
                // but its file and line are filled in from this call inside Logger rather than
                // from the original caller.
                LogEvent(ex.Message, methodName, className, errorId);
        }


        /// <summary>
        /// Unlike the string-named overload, any failure here, including a null caller, is
        /// swallowed.
        /// </summary>
        public static void LogException(Exception ex, object caller, string extraInfo = "",
            [CallerMemberName] string methodName = "", [CallerFilePath] string fileName = "", [CallerLineNumber] int lineNumber = 0)
        {
            try
            {
                System.Console.WriteLine("@@ Exception: " + ex.Message);
                var objectTypeString = caller as string ?? caller.GetType().ToString();
                var errorId = Guid.NewGuid().ToString();

                var valuesDictionary = new Dictionary<string, string>
                {
                    {"Date", DateTime.Now.ToString(CultureInfo.CurrentCulture)},
                    {"Filename", fileName},
                    {"ClassName", objectTypeString},
                    {"MethodName", methodName},
                    {"lineNumber", lineNumber.ToString()},
                    {"errorId", errorId},
                    {"extraInfo", extraInfo}
                };

                Crashes.TrackError(ex, valuesDictionary);
                // Named arguments route to the caller-object LogEvent and forward the original
                // file, line and member, so both records point at the same call site.
                LogEvent(ex.Message, caller: objectTypeString, errorId: errorId, methodName: methodName, fileName: fileName, lineNumber: lineNumber);
            }
            catch 
            {

            }
        }
    }
}
