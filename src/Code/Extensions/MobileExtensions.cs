/*
 * String and date helpers for display and URLs. Each format fixes its culture, so the output does
 * not change with device settings.
 */
using System;
using System.Globalization;
using System.Net;

namespace DaltaFen.Code.Extensions
{
    public static class MobileExtensions
    {
        /// <summary>
        /// Same test as IsEmpty: true for null, empty or whitespace-only text.
        /// </summary>
        public static bool IsEmptyString(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        public static bool IsEmpty(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        /// <summary>
        /// Always shown as US dollars whatever the device culture; for example, 12.5 gives $12.50.
        /// </summary>
        public static string DisplayCost(double cost)
        {
            return cost.ToString("C2", CultureInfo.GetCultureInfo("en-US"));
        }

        public static string EncodeParameter(this string value)
        {
            // Null becomes an empty string, so the result is never null, and spaces become +.
            return WebUtility.UrlEncode(value ?? string.Empty);
        }

        /// <summary>
        /// Month and day are padded to two digits, with slashes between the parts.
        /// </summary>
        public static string DisplayDateOnly(this DateTime date)
        {
            return date.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
        }

        public static string DisplayDate(this DateTime date)
        {
            return date.ToString("ddd, MMM d, yyyy", CultureInfo.InvariantCulture);
        }

        public static string DisplayDate(this DateTime? date)
        {
            // A null date shows as an empty string.
            return date.HasValue ? date.Value.DisplayDate() : string.Empty;
        }
    }
}
