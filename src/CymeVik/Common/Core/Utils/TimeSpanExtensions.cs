/*
 * Formats time spans. One method keeps the minus sign that custom TimeSpan format strings leave
 * out. The other turns a duration into a rough English phrase such as "3 hours ago".
 */
using System;

namespace CymeVik.Common.Core.Utils
{
    public static class TimeSpanExtensions
    {
        public static string FormatNegative(this TimeSpan timeSpan, string format)
        {
            if (timeSpan < TimeSpan.Zero)
            {
                // Custom format strings drop the sign, so minus 1 hour 30 minutes with @"hh\:mm"
                // becomes "-01:30" here instead of "01:30".
                return "-" + timeSpan.ToString(format);
            }

            return timeSpan.ToString(format);
        }

        public static string Translate(this TimeSpan? timeSpan, bool addAgo = true, string zeroTimeDescription="")
        {
            // A missing duration reads as "never", not as the zero description.
            if (!timeSpan.HasValue)
            {
                return "never";
            }

            return Translate(timeSpan.Value, addAgo, zeroTimeDescription);
        }

        public static string Translate(this TimeSpan timeSpan, bool addAgo = true, string zeroTimeDescription="")
        {
            double totalSeconds = timeSpan.TotalSeconds;

            string translated = "";
            // Zero and negative durations return zeroTimeDescription with no " ago" added.
            if (totalSeconds <= 0)
            {
                return zeroTimeDescription;
            }

            // The buckets use fixed thresholds and rounded-down component values: 90 seconds gives
            // "1 minute", 50 minutes "1 hour", 5 h 59 m "5 hours", 36 hours "1 day" and 45 days "1
            // month".
            if (totalSeconds < 60)
            {
                translated = (timeSpan.Seconds == 1) ? "1 second" : timeSpan.Seconds + " seconds";
            }
            else if (totalSeconds < 2 * 60)
            {
                translated = "1 minute";
            }
            else if (totalSeconds < 45 * 60)
            {
                translated = timeSpan.Minutes + " minutes";
            }
            else if (totalSeconds < 90 * 60)
            {
                translated = "1 hour";
            }
            else if (totalSeconds < 24 * 60 * 60)
            {
                translated = timeSpan.Hours + " hours";
            }
            else if (totalSeconds < 2 * 24 * 60 * 60)
            {
                translated = "1 day";
            }
            else if (totalSeconds < 30 * 24 * 60 * 60)
            {
                translated = timeSpan.Days + " days";
            }
            else if (totalSeconds < 12 * 30 * 24 * 60 * 60)
            {
                int months = Convert.ToInt32(Math.Floor((double)timeSpan.Days / 30));
                translated = (months <= 1) ? "1 month" : months + " months";
            }
            else
            {
                // Between 360 and 364 days this branch finds 0 whole years, which is reported as
                // "1 year"; 800 days gives "2 years".
                int years = Convert.ToInt32(Math.Floor((double)timeSpan.Days / 365));
                translated = (years <= 1) ? "1 year" : years + " years";
            }

            if (addAgo)
            {
                translated += " ago";
            }

            return translated;
        }
    }
}
