/*
 * Extension helpers that find week boundaries, classify an event's start and end as all-day
 * (midnight to exactly 23:59:00) or multi-date (different calendar dates), and build display
 * strings from those checks. The display methods chain: the event formatters test IsAllDayEvent
 * before IsMultiDateEvent, then join DisplayDate, DisplayDateTime or DisplayTime pieces. The rest
 * converts ticks to TimeSpan, formats bare times by placing them on today's date, and reads the
 * current wall-clock time in an IANA time zone through NodaTime.
 */
using System;
using System.Globalization;
using NodaTime;

namespace DaltaFen.Code.Extensions
{
    public static class DateTimeExtensions
    {
       
        public static DateTime StartOfWeek(this DateTime dt, DayOfWeek startOfWeek)
        {
            // Counts the days back to the week's first day, e.g. a Wednesday (3) with a Monday
            // start (1) gives 2.
            int diff = (int)dt.DayOfWeek - (int)startOfWeek;
            // A Sunday (0) with a Monday start gives -1, and adding 7 makes it 6 days back, so the
            // result always lies in 0..6.
            if (diff < 0)
            {
                diff += 7;
            }

            // .Date removes the time of day, so the result is midnight.
            return dt.AddDays(-1 * diff).Date;
        }

        public static DateTime AppendTime(this DateTime date, TimeSpan time)
        {
            // Only the hours, minutes and seconds of time are kept, so its days and milliseconds
            // are dropped; the result has Unspecified kind.
            return new DateTime(date.Year, date.Month, date.Day, time.Hours, time.Minutes, time.Seconds);
        }

        public static DateTime? AppendTime(this DateTime date, TimeSpan? time)
        {
            return null;
        }

        public static DateTime EndOfWeek(this DateTime dt, DayOfWeek startOfWeek)
        {
            // Start of week plus six days at midnight, which is the start of the last day rather
            // than its end.
            return dt.StartOfWeek(startOfWeek).AddDays(6);
        }

        public static bool IsAllDayEvent(this DateTime date, DateTime end)
        {
            // Both times must match exactly: an end of 23:59:59 is not all-day, and the dates are
            // not compared, so a midnight-to-23:59 span over several days still counts.
            if (date.TimeOfDay == new TimeSpan(0, 0, 0, 0) &&
                end.TimeOfDay == new TimeSpan(0, 23, 59, 0))
            {
                return true;
            }

            return false;
        }


        public static bool IsMultiDateEvent(this DateTime date, DateTime end)
        {
            // Only the calendar dates are compared, so any times on the same date are single-date.
            if (date.Date != end.Date)
            {
                return true;
            }

            return false;
        }

        public static string DisplayTime(this DateTime date, IFormatProvider culture = null)
        {
            // A null provider falls back to the current culture; "h:mm tt" gives a 12-hour time
            // without a leading zero, such as "9:05 PM".
            return date.ToString("h:mm tt", culture);
        }

        public static string DisplayDateTime(this DateTime date)
        {
            return date.DisplayDateOnly() + " " + date.ToString("h:mm tt");
        }

        public static string DisplayEventDates(this DateTime start, DateTime end)
        {
            // All-day is tested first, so a multi-day all-day span shows only its start date.
            if (start.IsAllDayEvent(end))
            {
                return start.DisplayDate();
            }

            if (start.IsMultiDateEvent(end))
            {
                return start.DisplayDate() + " - " + end.DisplayDate();
            }

            return start.DisplayDate();
        }
        public static string DisplayEventDates(this DateTime? start, DateTime? end)
        {
            // A missing start shows nothing, and a missing end shows only the start date.
            if(start == null)
                return string.Empty;
            
            if (end == null)
                return start.Value.DisplayDate();

            if (start.Value.IsAllDayEvent(end.Value))
            {
                return start.DisplayDate();
            }

            if (start.Value.IsMultiDateEvent(end.Value))
            {
                return start.DisplayDate() + " - " + end.DisplayDate();
            }

            return start.DisplayDate();
        }

        public static string ToEventTime(this DateTime date, DateTime endDate)
        {
            // No space before the designator, e.g. "9:00AM-10:30AM"; the all-day literal matches
            // only where the current culture uses "AM" and "PM".
            var result = date.ToString("h:mmtt")+"-"+endDate.ToString("h:mmtt");
            return result.Equals("12:00AM-11:59PM")?"ALL DAY EVENT": result;
        }

        public static string DisplayEventDateTimes(this DateTime start, DateTime end)
        {
            if (start.IsAllDayEvent(end))
            {
                return start.DisplayDate() + "  ALL DAY";
            }

            if (start.IsMultiDateEvent(end))
            {
                return start.DisplayDateTime() + " - " + end.DisplayDateTime();
            }

            // Same-date timed event: one date followed by the two times.
            return start.DisplayDate() + " " + start.DisplayTime() + " - " + end.DisplayTime();
        }

        public static bool IsInThePast(this DateTime date)
        {
            // A date counts as past only when it is over a day before now in UTC, whatever its
            // Kind.
            return date < DateTime.UtcNow.AddDays(-1);
        }

        public static bool IsInThePast(this DateTime? date)
        {
            // A missing date is treated as past.
            return date == null ? true : date < DateTime.UtcNow.AddDays(-1);
        }

        public static string Display(this TimeSpan time, string uiCulture = "")
        {
            // The time is placed on today's date only to use the date formatter, in the current
            // culture.
            return DateTime.Now.AppendTime(time).DisplayTime();
        }

        public static string Display(this TimeSpan? time)
        {
            if (time == null)
                return string.Empty;

            return time.Value.Display();
        }

        public static TimeSpan ToTimeSpan(this long time)
        {
            // The number is read as ticks of 100 nanoseconds.
            return TimeSpan.FromTicks(time);
        }

        public static TimeSpan? ToTimeSpan(this long? ticks)
        {
            if (ticks == null)
                return null;

            return TimeSpan.FromTicks(ticks.Value);
        }

        public static string GetDayName(this DateTime date)
        {
            // The fixed en-US culture keeps the day name in English under any current culture.
            return date.ToString("dddd", new CultureInfo("en-US"));
        }

        public static string DisplayTimes(this DateTime start, DateTime end, string uiCulture = null)
        {
            // An empty or null name falls back to the current culture through a null provider.
            var culture = string.IsNullOrEmpty(uiCulture) ? null : new CultureInfo(uiCulture);
            return start.DisplayTime(culture) + " — " + end.DisplayTime(culture);
        }

        public static string DisplayOnlyDate(this DateTime val)
        {
            string culture = CultureInfo.CurrentCulture.ToString();
            // Uses the current culture's short date pattern.
            return val.ToString("d", new CultureInfo(culture));
        }

        public static string DisplayOnlyDate(this DateTime val, string uiCulture)
        {
            return val.ToString("d");
        }

        public static string DisplayOnlyTime(this DateTime val, string culture)
        {
            return val.DisplayTime();
        }

        public static DateTime CurentDateTimeByTimezone(this string t)
        {
            if(string.IsNullOrEmpty(t))
            {
                // A null or empty zone name falls back to New York time.
                t = "America/New_York";
            }
            // The Tzdb indexer throws for an identifier it does not know.
            DateTimeZone curentTimezone = DateTimeZoneProviders.Tzdb[t];
            // FromDateTimeUtc accepts only Utc-kind values; the result is local wall-clock time
            // with Unspecified kind.
            var instant = Instant.FromDateTimeUtc(DateTime.SpecifyKind(DateTime.UtcNow, DateTimeKind.Utc));
            return instant.InZone(curentTimezone).ToDateTimeUnspecified();
        }

    }
}
