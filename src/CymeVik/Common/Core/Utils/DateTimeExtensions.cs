/*
 * Extension helpers that combine a date with a time of day, measure the time elapsed from a moment
 * up to now or a given instant, abbreviate the machine's local time zone name, and read a
 * DateTime's position within its day. Nullable inputs give null or an empty string instead of
 * throwing.
 */
using System;

namespace CymeVik.Common.Core.Utils
{
    public static class DateTimeExtensions
    {
        public static DateTime? SetTime(this DateTime? date, DateTime? time)
        {
            if (!date.HasValue)
            {
                return null;
            }

            // A null time gives the date at midnight, whereas CopyTime would return null. A date
            // at midnight combined with time 14:30:05.250 gives that same day at 14:30:05.250.
            if (!time.HasValue)
            {
                return date.Value.Date;
            }

            return date.CopyTime(time);
        }

        public static DateTime? CopyTime(this DateTime? dateTime, DateTime? time)
        {
            if (!dateTime.HasValue || !time.HasValue)
            {
                return null;
            }

            // The result's Kind is Unspecified whatever the Kind of either input.
            return new DateTime(dateTime.Value.Year, dateTime.Value.Month, dateTime.Value.Day, time.Value.Hour, time.Value.Minute, time.Value.Second, time.Value.Millisecond);
        }

        public static TimeSpan? DurationSince(this DateTime? dateTime, DateTime? since = null)
        {
            if (!dateTime.HasValue)
            {
                return null;
            }

            return DurationSince(dateTime.Value, since);
        }

        /// <summary>
        /// The result is positive when dateTime lies before since. since defaults to the local
        /// DateTime.Now, so dateTime is compared with local time.
        /// </summary>
        public static TimeSpan DurationSince(this DateTime dateTime, DateTime? since = null)
        {
            if (!since.HasValue)
            {
                since = DateTime.Now;
            }

            return since.Value - dateTime;
        }

        public static string TimeZoneName(this DateTime? value)
        {
            if (!value.HasValue)
            {
                return "";
            }

            // The zone is the machine's current zone, not one tied to value; value only decides
            // whether the daylight or the standard name is used.
            System.TimeZone zone = TimeZone.CurrentTimeZone;
            if (zone.StandardName == "Coordinated Universal Time")
            {
                return "UTC";
            }

            string fullName = (zone.IsDaylightSavingTime(value.Value) ? zone.DaylightName : zone.StandardName);
            string shortName = "";
            // Takes the initial of each word, so "Eastern Standard Time" gives "EST"; empty parts
            // from repeated spaces are skipped.
            foreach (string fullNamePart in fullName.Split(' '))
            {
                if (fullNamePart.Length >= 1)
                {
                    shortName += fullNamePart.Substring(0, 1);
                }
            }
            return shortName;
        }

        /// <summary>
        /// Only the time of day counts, with fractions cut: 01:00:00.5 gives 3600500 milliseconds
        /// here and 3600 in TotalSeconds. The largest value, 86399999, fits the int cast.
        /// </summary>
        public static long TotalMilliseconds(this DateTime dateTime)
        {
            return (int)dateTime.TimeOfDay.TotalMilliseconds;
        }

        public static long TotalSeconds(this DateTime dateTime)
        {
            return (int)dateTime.TimeOfDay.TotalSeconds;
        }
    }
}
