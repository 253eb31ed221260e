/*
 * Converts values to and from fixed byte layouts: UTF-8 strings with trailing NULs trimmed, IP
 * addresses, hex strings, compact and RTC timestamps, hour-minute times, booleans, shorts and
 * two-byte decimals. Writers and readers share layouts in pairs, such as GetBytes(DateTime) with
 * ReadDate, GetBytesForRtc with ReadRtcDateWithSeconds, GetBytes(double) with ReadDouble and
 * GetBytes(TimeSpan) with ReadTimeSpan, so changing one side means changing its partner. Some
 * methods log exceptions through Logger.LogException and return zero bytes or an empty string. The
 * rest let parse and index errors reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace MobileControls.Common.Utils
{
    public static class ByteArrayHelper
    {
        /// <summary>
        /// Null or empty input gives an empty array; GetBytes(string) does the same.
        /// </summary>
        public static byte[] GetByteArrayForString(string strValue)
        {
            return string.IsNullOrEmpty(strValue) ? new byte[0] : Encoding.UTF8.GetBytes(strValue);
        }

        /// <summary>
        /// A null original gives false; newArray must be non-null because SequenceEqual is called
        /// on it.
        /// </summary>
        public static bool AreArraysEqual(byte[] original, byte[] newArray)
        {
            var returnValue = false;
            if (original != null && newArray.SequenceEqual(original))
            {
                returnValue = true; 
            }

            return returnValue;
        }

        /// <summary>
        /// Compares copies of both arrays with the listed positions removed; every index must be
        /// valid in both arrays, and the caller's arrays are not modified.
        /// </summary>
        public static bool AreArraysEqual(byte[] original, byte[] newArray,
            List<int> removeIndexes)
        {
            var originalWithoutIndexes = original.ToList();
            // Removing from the highest index down keeps lower indexes pointing at their original
            // elements: for {1, 3} on five bytes, positions 0, 2 and 4 remain. A repeated index
            // removes two different elements.
            foreach (var index in removeIndexes.OrderByDescending(i => i))
            {
                originalWithoutIndexes.RemoveAt(index);
            }

            original = originalWithoutIndexes.ToArray();

            var newArrayWithoutIndexes = newArray.ToList();
            foreach (var index in removeIndexes.OrderByDescending(i => i))
            {
                newArrayWithoutIndexes.RemoveAt(index);
            }

            newArray = newArrayWithoutIndexes.ToArray();

            var returnValue = false;
            if (original != null && newArray.SequenceEqual(original))
            {
                returnValue = true;
            }

            return returnValue;
        }

        /// <summary>
        /// Parses two hex digits per byte, so "0AFF" gives {10, 255}; an odd length throws
        /// ArgumentException and a non-hex pair throws FormatException.
        /// </summary>
        public static byte[] ConvertHexStringToByteArray(string hexString)
        {
            if (hexString.Length % 2 != 0)
            {
                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "The binary key cannot have an odd number of digits: {0}", hexString));
            }

            byte[] returnBytes = new byte[hexString.Length / 2];
            for (int i = 0; i < returnBytes.Length; i++)
            {
                string currentHex = hexString.Substring(i * 2, 2);
                returnBytes[i] = byte.Parse(currentHex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }
            return returnBytes;
        }
        
        /// <summary>
        /// Sums the first size bytes into a short and returns its two's-complement negation, so sum
        /// plus checksum is zero modulo 65536: for {1, 2, 3} the sum is 6, ~6 is -7 and the result
        /// is -6.
        /// </summary>
        public static short CalcChecksum(byte[] buffer, short size)
        {
            short checksum = 0;

            while (size > 0)
            {
                checksum += buffer[size - 1];
                size--;
            }
            return (short)(1+ (short)~checksum);
        }

        /// <summary>
        /// Returns the address bytes in network order, a.b.c.d as {a, b, c, d}, reversed by
        /// ToLittleEndian only on big-endian hosts; an IPv6 string yields 16 bytes.
        /// </summary>
        public static byte[] GetByteArrayForIPAddress(string strValue)
        {
            if (!string.IsNullOrWhiteSpace(strValue))
            {
                try
                {
                    var ipAddress = IPAddress.Parse(strValue);
                    var addressAsBytes = ipAddress.GetAddressBytes();
                    return ToLittleEndian(addressAsBytes);
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex, nameof(GetByteArrayForIPAddress), typeof(ByteArrayHelper).ToString());
                }
            }

            // Blank or unparseable input ends here with four zero bytes, which ReadIp turns back
            // into an empty string.
            return new byte[4];
        }
        /// <summary>
        /// Reads the GetBytesForRtc layout up to the minute byte; seconds become zero.
        /// </summary>
        public static DateTime ReadRtcDate(byte[] input) 
        {
            var century = input[0];
            var year = input[1];
            var month = input[2];
            var day = input[3];
            var hour = input[4];
            var minute = input[5];
            // Century and year are joined as decimal text with the year padded to two digits: 20
            // and 7 give 2007.
            var fullYear = Convert.ToInt32(string.Format("{0}{1:00}",century,year));

            return new DateTime(fullYear, month, day, hour, minute, 0);
        }
        public static byte[] GetBytes(byte input)
        {
            var returnValue = new byte[] { input };

            return returnValue;
        }

        /// <summary>
        /// Accepts 4 or 16 bytes; other lengths or null make the IPAddress constructor throw, which
        /// is logged and yields an empty string, as does an all-zero IPv4 address.
        /// </summary>
        public static string ReadIp(byte[] ipAddressBytes)
        {
            var returnValue = string.Empty;

            try
            {
                var ipAddress = new IPAddress(ipAddressBytes);
                var readableString = ipAddress.ToString();

                returnValue = readableString == "0.0.0.0" ? string.Empty : readableString;

            }
            catch (Exception ex)
            {
                 Logger.LogException(ex, nameof(ReadIp), typeof(ByteArrayHelper).ToString());
            }

            return returnValue;
        }

        public static byte[] GetBytes(string input)
        {
            return string.IsNullOrEmpty(input) ? new byte[0] : Encoding.UTF8.GetBytes(input);
        }

        /// <summary>
        /// Five bytes: year modulo 100, month, day, hour, minute; ReadDate restores the century as
        /// 20.
        /// </summary>
        public static byte[] GetBytes(DateTime input)
        {
            var yearPart = (byte)(input.Year % 100);
            var monthPart = (byte)(input.Month);
            var dayPart = (byte)(input.Day);
            var hourPart = (byte)(input.Hour);
            var minutesPart = (byte)(input.Minute);
            return new[] { yearPart, monthPart, dayPart, hourPart, minutesPart };
        }

        /// <summary>
        /// Eight bytes: constant century byte 20, two-digit year, month, day, hour, minute, DST
        /// flag, then seconds, which is why ReadRtcDateWithSeconds skips index 6 and reads seconds
        /// from index 7.
        /// </summary>
        public static byte[] GetBytesForRtc(DateTime input)
        {
            var startChars = (byte)(20);
            var yearPart = (byte)(input.Year % 100);
            var monthPart = (byte)(input.Month);
            var dayPart = (byte)(input.Day);
            var hourPart = (byte)(input.Hour);
            var minutesPart = (byte)(input.Minute);
            var secondsPart = (byte)(input.Second);
            var dstPart = BitConverter.GetBytes(input.IsDaylightSavingTime())[0];
            return new[]
            {
                startChars, yearPart, monthPart, dayPart, hourPart, minutesPart, dstPart,secondsPart
            };
        }

        /// <summary>
        /// GetBytesForRtc without the seconds byte; ReadRtcDate reads these seven bytes.
        /// </summary>
        public static byte[] GetBytesForRtcNoSeconds(DateTime input)
        {
            var startChars = (byte)(20);
            var yearPart = (byte)(input.Year % 100);
            var monthPart = (byte)(input.Month);
            var dayPart = (byte)(input.Day);
            var hourPart = (byte)(input.Hour);
            var minutesPart = (byte)(input.Minute);
            var dstPart = BitConverter.GetBytes(input.IsDaylightSavingTime())[0];
            return new[]
            {
                startChars, yearPart, monthPart, dayPart, hourPart, minutesPart, dstPart
            };
        }

        public static byte[] GetBytes(bool input)
        {
            return (BitConverter.GetBytes(input));
        }

        /// <summary>
        /// Packs the integer part and the digits after the point as two bytes: 21.5 has invariant
        /// text "21.5", removing "21." leaves "5", giving {21, 5}, which ReadDouble reads back as
        /// 21.5. Whole values keep the second byte at zero.
        /// </summary>
        public static byte[] GetBytes(double input)
        {
            var firstPart = (short)(input);
            short secondPart = 0;
            var secondPartString = input == firstPart ? string.Empty : input.ToString(CultureInfo.InvariantCulture).Replace(firstPart + ".", string.Empty);
            if (!string.IsNullOrEmpty(secondPartString))
            {
                secondPart =  Convert.ToInt16(secondPartString);
            }
            
            var returnBytes = new[] { (byte)firstPart, (byte)secondPart};

            return returnBytes;
        }

        /// <summary>
        /// Uses current-culture text and strips both '.' and ',': 21.5 formats as "21.5" or "21,5",
        /// dropping the two integer digits leaves ".5" or ",5", and either gives 5.
        /// </summary>
        public static byte[] GetBytesForFlameConnect(double input)
        {
            var firstPart = (short)(input);
            short secondPart = 0;
            var secondPartString = input.ToString().Substring(firstPart.ToString().Length).Replace(".",string.Empty).Replace(",",string.Empty);
            if (!string.IsNullOrEmpty(secondPartString))
            {
                secondPart =  Convert.ToInt16(secondPartString);
            }

            var returnBytes = new[] { (byte)firstPart, (byte)secondPart};

            return returnBytes;
        }

        /// <summary>
        /// Host byte order by default; msb reverses it, so on a little-endian host 0x1234 gives
        /// {0x34, 0x12}, or {0x12, 0x34} with msb.
        /// </summary>
        public static byte[] GetBytes(Int16 input, bool msb = false)
        {
            if (msb)
            {
                return BitConverter.GetBytes(input).Reverse().ToArray();
            }
            return (BitConverter.GetBytes(input));
        }

        /// <summary>
        /// Keeps only the low byte: 300 gives 44.
        /// </summary>
        public static byte[] GetBytesConfigR(short input)
        {
            return new[] { (byte)input };
        }

        /// <summary>
        /// Days, seconds and milliseconds are dropped; ReadTimeSpan rebuilds the value with zero
        /// seconds.
        /// </summary>
        public static byte[] GetBytes(TimeSpan input)
        {
            var hoursPart = (byte)(input.Hours);
            var minutesPart = (byte)(input.Minutes);

            return new[] { hoursPart, minutesPart };
        }

        /// <summary>
        /// Trailing NUL padding is trimmed, so "abc" followed by two NUL bytes reads as "abc"; null
        /// or empty input gives an empty string.
        /// </summary>
        public static string ReadString(byte[] input)
        {
            return input == null || input.Length <= 0 ? string.Empty : Encoding.UTF8.GetString(input).TrimEnd('\0');
        }

        /// <summary>
        /// Same logic as ReadIp, logged under its own method name.
        /// </summary>
        public static string ReadIpFromByteArray(byte[] ipAddressBytes)
        {
            var returnValue = string.Empty;

            try
            {
                var ipAddress = new IPAddress(ipAddressBytes);
                var readableString = ipAddress.ToString();

                returnValue = readableString == "0.0.0.0" ? string.Empty : readableString;

            }
            catch (Exception ex)
            {
                 Logger.LogException(ex, nameof(ReadIpFromByteArray), typeof(ByteArrayHelper).ToString());
            }

            return returnValue;
        }

        /// <summary>
        /// Any nonzero byte reads as true.
        /// </summary>
        public static bool ReadBool(byte input)
        {
            return (BitConverter.ToBoolean(new[] { input }, 0));
        }

        /// <summary>
        /// Reverses GetBytes(DateTime): the year byte is padded to two digits and prefixed with 20,
        /// so 7 becomes 2007.
        /// </summary>
        public static DateTime ReadDate(byte[] input)
        {
            var year = input[0];
            var month = input[1];
            var day = input[2];
            var hour = input[3];
            var minutes = input[4];
            var fullYear = Convert.ToInt32("20" + year.ToString("00"));
            return new DateTime(fullYear, month, day, hour, minutes, 0);
        }

        /// <summary>
        /// Needs at least eight bytes, the full GetBytesForRtc layout.
        /// </summary>
        public static DateTime ReadRtcDateWithSeconds(byte[] input)
        {
            var century = input[0];
            var year = input[1];
            var month = input[2];
            var day = input[3];
            var hour = input[4];
            var minute = input[5];
            var second = input[7];
            var fullYear = Convert.ToInt32(string.Format("{0}{1:00}", century, year));
            return new DateTime(fullYear, month, day, hour, minute, second);
        }


        /// <summary>
        /// Non-empty input needs at least two bytes, hours then minutes.
        /// </summary>
        public static TimeSpan ReadTimeSpan(byte[] bytes)
        {
            return bytes == null || bytes.Length <= 0 ? TimeSpan.Zero : new TimeSpan(bytes[0], bytes[1], 0);
        }

        /// <summary>
        /// Parses "first.second" with the invariant culture: {21, 5} gives 21.5.
        /// </summary>
        public static double ReadDouble(byte[] input)
        {
            var firstPart = input[0].ToString();
            var secondPart = input[1].ToString();
            var handledInput = firstPart+"."+secondPart;
            var returnValue = Convert.ToDouble(handledInput, CultureInfo.InvariantCulture);

            return returnValue;
        }

        /// <summary>
        /// Swaps '.' or ',' for the current culture's separator before parsing in that culture, so
        /// {21, 5} reads as 21.5 under a comma-decimal culture too.
        /// </summary>
        public static double ReadDoubleWithCulture(byte[] input)
        {
            var firstPart = input[0].ToString();
            var secondPart = input[1].ToString();
            var handledInput = firstPart + "." + secondPart;
            var separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            var returnValue = Convert.ToDouble(Regex.Replace(handledInput, @"[.,]", separator));

            return returnValue;
        }

        /// <summary>
        /// Blank input gives two zero bytes; non-numeric text or values above 65535 are logged and
        /// also give two zero bytes. On a little-endian host 258 gives {2, 1}.
        /// </summary>
        public static byte[] GetByteArrayForU16Int(string strValue)
        {
            var value = new byte[2];

            if (!string.IsNullOrWhiteSpace(strValue))
            {
                try
                {
                    value = BitConverter.GetBytes(UInt16.Parse(strValue));
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex, nameof(GetByteArrayForU16Int), typeof(ByteArrayHelper).ToString());
                }
            }
            return ToLittleEndian(value);
        }

        /// <summary>
        /// Reads the first two bytes in host order, so {2, 1} gives "258" on a little-endian host;
        /// null or shorter input is logged and gives an empty string.
        /// </summary>
        public static string UInt16StringFromBytes(byte[] bytes)
        {
            try
            {
                return BitConverter.ToUInt16(bytes,0).ToString();
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, nameof(UInt16StringFromBytes), typeof(ByteArrayHelper).ToString());
            }

            return string.Empty;
        }
        public static string StringFromBytes(byte[] bytes)
        {
            try
            {
                return bytes == null || bytes.Length <= 0 ? string.Empty : Encoding.UTF8.GetString(bytes).TrimEnd('\0');
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, nameof(StringFromBytes), typeof(ByteArrayHelper).ToString());
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the same array instance on little-endian hosts and a reversed copy otherwise.
        /// </summary>
        public static byte[] ToLittleEndian(this byte[] bytes)
        {
            return BitConverter.IsLittleEndian ? bytes : bytes.Reverse().ToArray();
        }


        /// <summary>
        /// Strips spaces and colons, parses the first 32 hex digits as 16 bytes and returns them
        /// reversed, so the last pair becomes byte 0; null or empty input gives one zero byte.
        /// </summary>
        public static byte[] StringToReversedByteArray(string input)
        {
            if (string.IsNullOrEmpty(input)) return new byte[1];
            var byteIndex = new byte[16];
            var reverseOrderBytes = new byte[16];
            input = input.Replace(" ", string.Empty);
            input = input.Replace(":", string.Empty);
            for (var i = 0; i <= 15; i++)
            {
                byteIndex[i] = Convert.ToByte(input.Substring((i * 2), 2), 16);
            }

            for (var i = 0; i <= 15; i++)
            {
                reverseOrderBytes[i] = byteIndex[15 - i];
            }
            return reverseOrderBytes;
        }

        /// <summary>
        /// Parses hex pairs at even offsets, so "0A1B" gives {10, 27}; the length must be even.
        /// </summary>
        public static byte[] StringToByteArray(string input)
        {
            if (string.IsNullOrEmpty(input)) return new byte[0];
            return Enumerable.Range(0, input.Length).Where(x => x % 2 == 0).Select(x => Convert.ToByte(input.Substring(x, 2), 16)).ToArray();
        }

        /// <summary>
        /// Reverses the order of the chunks from the Split(2) extension and joins them; null or
        /// empty input gives an empty string.
        /// </summary>
        public static string ReverseBytesString(string input)
        {
            if (string.IsNullOrEmpty(input)) return string.Empty;
            IEnumerable<string> split = input.Split(2);
            split = split.Reverse();
            return string.Join(string.Empty,split.Select(o => o.ToString()).ToArray());
        }

        public static byte[] GetBytesMsbLsb(short input)
        {
                return (BitConverter.GetBytes(input));
        }
    }
}
