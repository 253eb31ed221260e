/*
 * Exercises the shared utility helpers through xUnit facts. They cover the byte-array encoding and
 * decoding of addresses, dates, numbers and strings, plus string extensions, cloning, logging,
 * permission checks, screen-reader text lookup and a conditional regular-expression validation
 * attribute. Several facts change process-wide state of the PhoneStandIn host, such as the thread
 * culture, the logger's hub id, the permission request answer or the phone's culture, and restore
 * it in a finally block. Console output is captured with Host.Console, and the assertions look for
 * the lines the helpers write there.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Threading;
using MobileControls.Attributes;
using MobileControls.Common.Utils;
using PhoneStandIn;
using Xamarin.Essentials;
using Xunit;

namespace MobileControls.Tests
{
    public class UtilityTests
    {
        /// <summary>
        /// Holds a reference-typed list, so the clone fact can tell a separate deep copy from one
        /// that shares the list.
        /// </summary>
        public class Settings
        {
            public string Name { get; set; }
            public List<int> Levels { get; set; }
        }

        [Fact]
        public void ByteArrayHelperIpAddresses()
        {
            var bytes = ByteArrayHelper.GetByteArrayForIPAddress("192.0.2.10");
            Assert.Equal(new byte[] { 192, 0, 2, 10 }, bytes);
            Assert.Equal("192.0.2.10", ByteArrayHelper.ReadIp(bytes));
            Assert.Equal("", ByteArrayHelper.ReadIpFromByteArray(new byte[4]));

            Host.Start();
            // An unparsable address does not throw. The helper leaves four zero bytes and reports
            // a FormatException through the crash log, which shows up in the captured console.
            var console = Host.Console(() => bytes = ByteArrayHelper.GetByteArrayForIPAddress("not an address"));
            Assert.Equal(new byte[4], bytes);
            Assert.Contains("Crashes error: FormatException", console);
        }

        [Fact]
        public void ByteArrayHelperDatesAndTimes()
        {
            var date = new DateTime(2026, 3, 4, 5, 6, 7);
            // GetBytes for a date keeps it only to the minute, so the seconds read back as zero.
            Assert.Equal(new DateTime(2026, 3, 4, 5, 6, 0), ByteArrayHelper.ReadDate(ByteArrayHelper.GetBytes(date)));
            var rtc = ByteArrayHelper.GetBytesForRtc(date);
            // The RTC layout splits the year into its first two and last two digits, then month,
            // day, hour and minute, a zero byte, and the seconds last. ReadRtcDateWithSeconds
            // restores all of them.
            Assert.Equal(new byte[] { 20, 26, 3, 4, 5, 6, 0, 7 }, rtc);
            Assert.Equal(date, ByteArrayHelper.ReadRtcDateWithSeconds(rtc));
            Assert.Equal(new DateTime(2026, 3, 4, 5, 6, 0), ByteArrayHelper.ReadRtcDate(ByteArrayHelper.GetBytesForRtcNoSeconds(date)));

            // A year whose last two digits are below ten checks that the split year still decodes
            // to the same value in both layouts.
            var early = new DateTime(2005, 1, 2, 3, 4, 0);
            Assert.Equal(early, ByteArrayHelper.ReadDate(ByteArrayHelper.GetBytes(early)));
            Assert.Equal(early, ByteArrayHelper.ReadRtcDate(ByteArrayHelper.GetBytesForRtc(early)));

            Assert.Equal(new TimeSpan(7, 45, 0), ByteArrayHelper.ReadTimeSpan(ByteArrayHelper.GetBytes(new TimeSpan(7, 45, 0))));
            // A null input yields a zero span instead of an exception.
            Assert.Equal(TimeSpan.Zero, ByteArrayHelper.ReadTimeSpan(null));
        }

        [Fact]
        public void ByteArrayHelperNumbers()
        {
            // Doubles are written as the whole part and then the fraction digits as written, not
            // as tenths. For example, 21.5 gives 21 and 5, 18.75 gives 18 and 75, and 21.0 gives a
            // zero second byte.
            Assert.Equal(new byte[] { 21, 5 }, ByteArrayHelper.GetBytes(21.5));
            Assert.Equal(new byte[] { 18, 75 }, ByteArrayHelper.GetBytes(18.75));
            Assert.Equal(new byte[] { 21, 0 }, ByteArrayHelper.GetBytes(21.0));
            Assert.Equal(new byte[] { 21, 5 }, ByteArrayHelper.GetBytesForFlameConnect(21.5));
            Assert.Equal(new byte[] { 5, 5 }, ByteArrayHelper.GetBytesForFlameConnect(5.5));
            // The FlameConnect encoding matches this for these inputs, so 1.1 gives 1 and 1.
            Assert.Equal(new byte[] { 1, 1 }, ByteArrayHelper.GetBytesForFlameConnect(1.1));
            Assert.Equal(21.5, ByteArrayHelper.ReadDouble(new byte[] { 21, 5 }));
            var culture = Thread.CurrentThread.CurrentCulture;
            // German culture uses a comma as the decimal separator, and the block checks that
            // reading and writing still give the same bytes and values under it.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(21.5, ByteArrayHelper.ReadDoubleWithCulture(new byte[] { 21, 5 }));
                Assert.Equal(21.5, ByteArrayHelper.ReadDouble(new byte[] { 21, 5 }));
                Assert.Equal(new byte[] { 21, 5 }, ByteArrayHelper.GetBytes(21.5));
                Assert.Equal(new byte[] { 21, 5 }, ByteArrayHelper.GetBytesForFlameConnect(21.5));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            // Unsigned 16-bit strings are stored low byte first: 258 is 1*256+2, so the bytes are
            // 2 then 1. The value 40000 checks numbers past the signed 16-bit range.
            Assert.Equal(new byte[] { 2, 1 }, ByteArrayHelper.GetByteArrayForU16Int("258"));
            Assert.Equal("258", ByteArrayHelper.UInt16StringFromBytes(new byte[] { 2, 1 }));
            Assert.Equal("513", ByteArrayHelper.UInt16StringFromBytes(ByteArrayHelper.GetByteArrayForU16Int("513")));
            Assert.Equal("40000", ByteArrayHelper.UInt16StringFromBytes(ByteArrayHelper.GetByteArrayForU16Int("40000")));
            Host.Start();
            // Text that is not a number gives two zero bytes and logs a FormatException instead of
            // throwing.
            Assert.Contains("Crashes error: FormatException", Host.Console(() => Assert.Equal(new byte[2], ByteArrayHelper.GetByteArrayForU16Int("many"))));
            // By default a short is written low byte first, so 0x0201 gives 1 then 2. Passing true
            // reverses the order.
            Assert.Equal(new byte[] { 1, 2 }, ByteArrayHelper.GetBytes((short)0x0201));
            Assert.Equal(new byte[] { 2, 1 }, ByteArrayHelper.GetBytes((short)0x0201, true));
            // Only the first three bytes count here: -6 matches the negated sum 1+2+3, with the
            // trailing 9 left out.
            Assert.Equal(-6, ByteArrayHelper.CalcChecksum(new byte[] { 1, 2, 3, 9 }, 3));
        }

        [Fact]
        public void ByteArrayHelperStringsAndHex()
        {
            Assert.Equal(new byte[] { 0x0A, 0x1B }, ByteArrayHelper.ConvertHexStringToByteArray("0A1B"));
            // A hex string of odd length cannot form whole bytes and throws ArgumentException.
            Assert.Throws<ArgumentException>(() => ByteArrayHelper.ConvertHexStringToByteArray("0A1"));
            Assert.Equal(new byte[] { 0x0A, 0x1B }, ByteArrayHelper.StringToByteArray("0a1b"));
            // Reverses the order of the two-character byte pairs, not of the single characters.
            Assert.Equal("C3B2A1", ByteArrayHelper.ReverseBytesString("A1B2C3"));
            // Parses sixteen colon-separated bytes and returns them in reverse, so 0 to 15 becomes
            // 15 down to 0.
            var reversed = ByteArrayHelper.StringToReversedByteArray("00:01:02:03:04:05:06:07:08:09:0A:0B:0C:0D:0E:0F");
            Assert.Equal(Enumerable.Range(0, 16).Reverse().Select(i => (byte)i), reversed);
            // The trailing zero bytes are not part of the returned string.
            Assert.Equal("abc", ByteArrayHelper.ReadString(new byte[] { 97, 98, 99, 0, 0 }));
            Assert.Equal("abc", ByteArrayHelper.StringFromBytes(ByteArrayHelper.GetBytes("abc")));
            // The list names indices to ignore, so a difference at index 1 (9 against 7) still
            // counts as equal. Without a list the same arrays differ.
            Assert.True(ByteArrayHelper.AreArraysEqual(new byte[] { 1, 9, 3 }, new byte[] { 1, 7, 3 }, new List<int> { 1 }));
            Assert.True(ByteArrayHelper.AreArraysEqual(new byte[] { 1, 9, 3, 8, 5 }, new byte[] { 1, 7, 3, 6, 5 }, new List<int> { 1, 3 }));
            Assert.False(ByteArrayHelper.AreArraysEqual(new byte[] { 1, 9, 3 }, new byte[] { 1, 7, 3 }));
        }

        [Fact]
        public void StringExtensionSecuresPadsAndSplits()
        {
            Assert.Equal(3, "abc".ToSecureString().Length);
            // A null string gives null rather than throwing.
            Assert.Null(((string)null).ToSecureString());
            // Each run of digits is left-padded with zeros to ten characters, so 7 becomes
            // 0000000007 and 123 becomes 0000000123. Letters pass through unchanged.
            Assert.Equal("a0000000007b0000000123", StringExtension.PadNumbers("a7b123"));
            Assert.Equal("", StringExtension.PadNumbers(null));
            // Cuts into chunks of the given size; the leftover e, shorter than a chunk, is
            // dropped.
            Assert.Equal(new[] { "ab", "cd" }, "abcde".Split(2));
            // ToList inside the lambda makes sure the sequence is enumerated while Assert.Throws
            // is watching.
            Assert.Throws<ArgumentException>(() => "".Split(2).ToList());
        }

        [Fact]
        public void CloneGivesAnEqualSeparateCopy()
        {
            var settings = new Settings { Name = "Living room", Levels = new List<int> { 1, 2 } };
            var copy = settings.Clone();
            Assert.NotSame(settings, copy);
            Assert.Equal("Living room", copy.Name);
            // Adding to the copy's list leaves the original list unchanged, which shows the list
            // was copied too.
            copy.Levels.Add(3);
            Assert.Equal(new[] { 1, 2 }, settings.Levels);
        }

        /// <summary>
        /// The logger reads these members of the current app, as the logged user id and isGuest
        /// values show.
        /// </summary>
        public class UserApp : TestApp
        {
            public string CurrentUserId = "user-7";
            public bool UserIsGuest = true;
        }

        [Fact]
        public void LoggerSendsEventsAndErrorsToAppCenter()
        {
            Phone.Start(() => new UserApp());
            // The hub id is static logger state, so the finally resets it for later facts.
            Logger.CurrentSelectedHubId = "hub-1";
            try
            {
                // The arguments are event name, method name and class name, as the logged
                // ClassName=Settings and MethodName=Save show.
                var console = Host.Console(() => Logger.LogEvent("Saved", "Save", "Settings"));
                Assert.Contains("Analytics event: Saved", console);
                Assert.Contains("ClassName=Settings, MethodName=Save, CurrentUserId=user-7, CurrentSelectedHubId=hub-1, isGuest=True", console);

                // An exception is logged twice: as a crash line with its type and message, and as
                // an analytics event named by its message.
                console = Host.Console(() => Logger.LogException(new TimeoutException("no reply"), "Read", "Device"));
                Assert.Contains("Crashes error: TimeoutException: no reply", console);
                Assert.Contains("MethodName=Read, CurrentUserId=user-7, CurrentSelectedHubId=hub-1, isGuest=True", console);
                Assert.Contains("Analytics event: no reply", console);
            }
            finally
            {
                Logger.CurrentSelectedHubId = null;
            }

            // This overload takes the class name from the passed object's type and the method name
            // from the calling member, and appends the extra text.
            var caller = Host.Console(() => Logger.LogException(new TimeoutException("late"), this, "retry 2"));
            Assert.Contains($"ClassName={GetType()}, MethodName=LoggerSendsEventsAndErrorsToAppCenter", caller);
            Assert.Contains("extraInfo=retry 2", caller);
            Assert.Contains("Analytics event: late", caller);

            Phone.Start(() => new UserApp { CurrentUserId = null });
            // A null user id is written as an empty value, not as the word null.
            Assert.Contains("CurrentUserId=,", Host.Console(() => Logger.LogEvent("Saved", "Save", "Settings")));
            Assert.Contains("CurrentUserId=,", Host.Console(() => Logger.LogException(new TimeoutException("no reply"), "Read", "Device")));
        }

        [Fact]
        public void LocationPermissionNeedsLocationSwitchedOn()
        {
            Host.Start();
            Permissions.Statuses.Clear();
            Permissions.RequestAnswer = PermissionStatus.Granted;
            Phone.Location.Enabled = false;
            try
            {
                // With the location switch off, both calls report no grant, and Statuses stays
                // empty, showing no request was recorded.
                Assert.False(PermissionsExtension.IsLocationPermissionGranted().Result);
                Assert.Equal(PermissionStatus.Disabled, PermissionsExtension.CheckAndRequestLocationPermission().Result);
                Assert.Empty(Permissions.Statuses);

                Phone.Location.Enabled = true;
                // Passing false gives Unknown and grants nothing. The next default call asks and
                // receives the Granted answer, after which the check succeeds.
                Assert.Equal(PermissionStatus.Unknown, PermissionsExtension.CheckAndRequestLocationPermission(false).Result);
                Assert.False(PermissionsExtension.IsLocationPermissionGranted().Result);
                Assert.Equal(PermissionStatus.Granted, PermissionsExtension.CheckAndRequestLocationPermission().Result);
                Assert.True(PermissionsExtension.IsLocationPermissionGranted().Result);
            }
            finally
            {
                Permissions.RequestAnswer = PermissionStatus.Denied;
            }
        }

        [Fact]
        public void CameraAndStorageAreRequestedOnlyUntilGranted()
        {
            Host.Start();
            Permissions.Statuses.Clear();
            // With the current request answer, the camera request comes back Denied.
            Assert.Equal(PermissionStatus.Denied, PermissionsExtension.CheckAndRequestCameraPermission().Result);
            Permissions.RequestAnswer = PermissionStatus.Granted;
            try
            {
                Assert.Equal(PermissionStatus.Granted, PermissionsExtension.CheckAndRequestCameraPermission().Result);
                Assert.Equal(PermissionStatus.Granted, PermissionsExtension.CheckAndRequestStoragePermission().Result);
            }
            finally
            {
                Permissions.RequestAnswer = PermissionStatus.Denied;
            }
            // Once granted, the stored status is returned even after the request answer goes back
            // to Denied.
            Assert.Equal(PermissionStatus.Granted, PermissionsExtension.CheckAndRequestCameraPermission().Result);
        }

        [Fact]
        public void ScreenReaderTextComesFromTheAppResourcesInThePhoneCulture()
        {
            Host.Start();
            // Text is a resource key. An unknown key or an unset Text gives an empty string.
            Assert.Equal("Double tap to select", new ScreenReaderExtension { Text = "DoubleTapToSelect" }.ProvideValue(null));
            Assert.Equal("", new ScreenReaderExtension { Text = "NoSuchKey" }.ProvideValue(null));
            Assert.Equal("", new ScreenReaderExtension().ProvideValue(null));
            // The phone's culture selects the localized resource, and the finally puts it back to
            // en-GB.
            Phone.Localize.Culture = new CultureInfo("fr-FR");
            try
            {
                Assert.Equal("Touchez deux fois pour sélectionner", new ScreenReaderExtension { Text = "DoubleTapToSelect" }.ProvideValue(null));
            }
            finally
            {
                Phone.Localize.Culture = new CultureInfo("en-GB");
            }
        }

        public class Code
        {
            /// <summary>
            /// The digits-only pattern applies to Value only while IsNumeric is true.
            /// </summary>
            [RegularExpressionIf("^[0-9]+$", nameof(IsNumeric))]
            public string Value { get; set; }
            public bool IsNumeric { get; set; }
        }

        public class BadCode
        {
            /// <summary>
            /// One flag name does not exist and the other names a string property. Both are
            /// reported with the same could-not-find message.
            /// </summary>
            [RegularExpressionIf("^[0-9]+$", "Missing")]
            public string Other { get; set; }

            [RegularExpressionIf("^[0-9]+$", nameof(Other))]
            public string Third { get; set; }
        }

        static List<string> Errors(object code)
        {
            var results = new List<ValidationResult>();
            // Passing true validates all properties, so property-level attributes such as
            // RegularExpressionIf run. The helper returns only the error messages.
            Validator.TryValidateObject(code, new ValidationContext(code), results, true);
            return results.Select(result => result.ErrorMessage).ToList();
        }

        [Fact]
        public void RegularExpressionIfChecksOnlyWhileItsFlagIsTrue()
        {
            Assert.Empty(Errors(new Code { Value = "abc" }));
            // With the flag set, non-digit text yields exactly one error.
            Assert.Single(Errors(new Code { Value = "abc", IsNumeric = true }));
            Assert.Empty(Errors(new Code { Value = "123", IsNumeric = true }));
            Assert.Equal(new[] { "Could not find a property named 'Missing'.", "Could not find a property named 'Other'." },
                Errors(new BadCode { Other = "1", Third = "2" }));
        }
    }
}
