using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;

namespace CymeVik.Common.Core.Utils
{
    /// <summary>
    /// Date utility methods, particularly parsing and formatting
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
    public static class DateUtils
    {
        #region Constants

        /// <summary>
        /// Why yyyy-MM-dd for SAS, you might ask?
        /// 
        /// From their online help...
        ///     When reading SAS datasets, the ParseCultureInfo is ignored because the date field is created as a SAS date.
        ///     SAS uses the Gregorian calendar with a baseline date of January 1st, 1960 as time zero. 
        ///     Any dates prior to this are stored as negative values.
        /// </summary>
        public const string SasDateFormat = "yyyy-MM-dd";

        /// <summary>
        /// CDISC dates share the SAS layout, ISO-style year-month-day, so the text sorts in date
        /// order and reads the same in every culture.
        /// </summary>
        private const string CdiscDateFormat = "yyyy-MM-dd";
        /// <summary>
        /// Has no fraction or zone part; ParseCdiscDateTimeFormat strips any trailing offset before
        /// using this with ParseExact, and ToCdiscDateTimeFormat appends one afterwards.
        /// </summary>
        private const string CdiscDatetimeFormat = "yyyy-MM-ddTHH:mm:ss";

        /// <summary>
        /// Eight digits with no separators, e.g. 20240305; ParseNeutralDate rejects any other
        /// shape.
        /// </summary>
        private const string NeutralDateFormat = "yyyyMMdd";
        private const string NeutralDateTimeFormat = "yyyy-MM-dd HH:mm:ss";
        /// <summary>
        /// Seven fraction digits keep the full tick precision of a DateTime, so a value written
        /// with this format and read back is unchanged.
        /// </summary>
        private const string TimestampDateTimeFormat = "yyyy-MM-ddTHH:mm:ss.fffffff";

        #endregion Constants

        #region Fields

        /// <summary>
        /// Null means "follow the current thread's culture"; see ParseCulture.
        /// </summary>
        private static CultureInfo _parseCulture;

        #endregion Fields

        /// <summary>
        /// Get the date.
        /// </summary>
        public static DateTime CurrentDate { get { return DateTime.Today; } }

        /// <summary>
        /// Get max date
        /// </summary>
        /// <param name="dates"></param>
        /// <returns></returns>
        public static DateTime Max(params DateTime[] dates)
        {
            // An empty argument list returns DateTime.MinValue rather than throwing.
            var max = DateTime.MinValue;
            foreach (var date in dates)
            {
                if (date > max)
                {
                    max = date;
                }
            }
            return max;
        }

        #region Extension Methods

        /// <summary>
        /// Sets the time portion of a date to 00:00:00.0000000.
        /// </summary>
        public static DateTime MakeBeginningOfDay(this DateTime date)
        {
            return RemoveTimePortion(date);
        }

        /// <summary>
        /// Sets the time portion of a date to 23:59:59.999.
        /// </summary>
        public static DateTime MakeEndOfDay(this DateTime date)
        {
            // Keeps no ticks past the millisecond, so a value such as 23:59:59.9995 on the same
            // day is still later than this result.
            return new DateTime(date.Year, date.Month, date.Day, 23, 59, 59, 999);
        }

        #endregion Extension Methods

        #region Static Methods

        /// <summary>
        /// Get/Set ParseCultureInfo to parse dates.
        /// </summary>
        public static CultureInfo ParseCulture
        {
            get
            {
                // Read on each call, so with no culture set, parsing follows whatever culture the
                // calling thread has at that moment.
                if (_parseCulture == null)
                {
                    return Thread.CurrentThread.CurrentCulture;
                }
                return _parseCulture;
            }
            // This is one static value for the whole process; setting it changes parsing on every
            // thread.
            set { _parseCulture = value; }
        }

        #region Compare

        /// <summary>
        /// Compares two dates.  If no value is passed in as a value it is considered less than a passed value.
        /// If valueOne is null and valueTwo is null, the values are considered equal.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns>Returns a signed number indicating the relative values of this instance and value.</returns>
        public static int CompareWithNull(string x, string y)
        {
            // Both strings are parsed with the thread culture, not ParseCulture; an unparseable
            // non-empty value throws FormatException.
            var dateX = ParseWithNull(x);
            var dateY = ParseWithNull(y);

            // Orders null or empty before any date: (null, d) gives -1, (null, null) gives 0.
            if (!dateX.HasValue)
            {
                return dateY.HasValue ? -1 : 0;
            }
            if (!dateY.HasValue)
            {
                return 1;
            }
            return DateTime.Compare(dateX.Value, dateY.Value);
        }

        #endregion Compare

        #region Convert

        /// <summary>
        /// Converts a neutral date into a culture sensitive date.
        /// </summary>
        /// <param name="date">date in neutral format</param>
        /// <returns>date in culture sensitive format</returns>
        public static string ConvertNeutralDateToCurrentCulture(string date)
        {
            if (string.IsNullOrEmpty(date))
            {
                return date;
            }
            // The output follows the thread culture, e.g. 20240305 gives 3/5/2024 under en-US.
            return ParseNeutralDate(date).ToShortDateString();
        }

        /// <summary>
        /// Convert a neutral date into a culture sensitive date; null when the date is not a neutral date.
        /// </summary>
        public static string ConvertNeutralDateToCurrentCultureNullIfFail(string date)
        {
            try
            {
                return ConvertNeutralDateToCurrentCulture(date);
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>
        /// Convert a culture sensitive date into a neutral date.
        /// </summary>
        public static string ConvertCurrentCultureDateToNeutral(string date)
        {
            if (string.IsNullOrEmpty(date))
            {
                return date;
            }
            // Parses with the thread culture, so the same input can give different neutral dates
            // on threads with different cultures.
            return GetNeutralDate(DateTime.Parse(date));
        }

        /// <summary>
        /// Create a date from the specified date format and add/subtract the time interval if neceesary.
        /// A date format can be today or 06/19/1980 or 06/19/1980 - 1 day or 06/19/1980 - 1 week or today - 1 day.
        /// Set the default culture to a US culture prior to calling this method and change culture back after this method is completed.
        /// </summary>
        /// <param name="format">date format</param>
        /// <returns>date</returns>
        /// <exception cref="FormatException">If the format is not valid.</exception>
        public static DateTime CreateDateFromFormat(string format)
        {
            // A null format throws NullReferenceException here.
            format = format.Trim().ToLower();

            if (format == "today" || format == "now")
            {
                return DateTime.Today;
            }

            // If nothing matches, all three groups are empty, and the DateTime.Parse of the empty
            // base below throws FormatException.
            var matchGroups = Regex.Match(format, @"^(?<1>[0-9]+/[0-9]+/[0-9]+|today|now)(?:\s?(?<2>-|minus|[+]|plus)\s?(?<3>.+))?$").Groups;
            var parsedFormat_Base = matchGroups[1].Value.ToLower();
            var parsedFormat_Operator = matchGroups[2].Value.ToLower();
            var parsedFormat_Interval = matchGroups[3].Value.ToLower();
            // Any operator other than "+" or "plus" subtracts.
            var operatorValue = (parsedFormat_Operator == "+") || (parsedFormat_Operator == "plus") ? 1 : -1;

            DateTime date;
            if (parsedFormat_Base == "today" || parsedFormat_Base == "now")
            {
                date = DateTime.Today;
            }
            else
            {
                // A slash date such as 06/19/1980 is read in the thread culture, which is why the
                // summary asks for a US culture.
                date = DateTime.Parse(parsedFormat_Base);
            }

            // Every amount in the tail uses the same sign, e.g. "today - 1 week 2 days" goes back
            // 9 days. Units that don't match are skipped without an error.
            foreach (Match match in Regex.Matches(parsedFormat_Interval, @"(?<1>[0-9]+)\s*(?<2>day[s]*|week[s]?|month[s]?|year[s]?)"))
            {
                var intervalValue = int.Parse(match.Groups[1].Value);
                var intervalType = match.Groups[2].Value;
                // Removes one trailing "s", so "days" and "day" both reach the same case.
                if (intervalType.EndsWith("s"))
                {
                    intervalType = intervalType.Substring(0, intervalType.Length - 1);
                }

                switch (intervalType)
                {
                    case "day":
                        date = date.AddDays(operatorValue * intervalValue);
                        break;
                    case "week":
                        // Weeks become days: 2 weeks is operatorValue * 14 days.
                        date = date.AddDays(operatorValue * intervalValue * 7);
                        break;
                    case "month":
                        // AddMonths clamps to the month's last day, e.g. 31 Jan + 1 month gives 28
                        // or 29 Feb.
                        date = date.AddMonths(operatorValue * intervalValue);
                        break;
                    case "year":
                        date = date.AddYears(operatorValue * intervalValue);
                        break;
                }
            }

            return date;
        }

        #endregion Convert

        /// <summary>
        /// Format the datetime to .ToShortDateString if not null
        /// </summary>
        /// <param name="date"></param>
        /// <returns>a string containing the datetime in ToShortDateString format, or string.empty if datetime is null.</returns>
        public static string FormatToShortDate(DateTime? date)
        {
            if (date.HasValue)
            {
                return date.Value.ToShortDateString();
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets the beginning of month date.
        /// </summary>
        public static DateTime GetBeginningOfMonthDate(DateTime date)
        {
            date = new DateTime(date.Year, date.Month, 1);
            return date;
        }

        /// <summary>
        /// Gets the beginning of week date.
        /// </summary>
        public static DateTime GetBeginningOfWeekDate(DateTime date)
        {
            // Weeks run Sunday to Saturday whatever the culture, e.g. Wednesday the 10th gives
            // Sunday the 7th; the time of day is kept.
            date = date.Subtract(new TimeSpan((int)date.DayOfWeek, 0, 0, 0)); // Sunday==0, Saturday==6
            return date;
        }

        /// <summary>
        /// Gets the end of month date.
        /// </summary>
        public static DateTime GetEndOfMonthDate(DateTime date)
        {
            int lastDayInMonth = DateTime.DaysInMonth(date.Year, date.Month);
            date = new DateTime(date.Year, date.Month, lastDayInMonth);
            return date;
        }

        /// <summary>
        /// Gets the end of week date.
        /// </summary>
        public static DateTime GetEndOfWeekDate(DateTime date)
        {
            // Moves forward to Saturday of the same Sunday-based week, keeping the time of day.
            date = date.AddDays(6 - (int)date.DayOfWeek); // Sunday==0, Saturday==6
            return date;
        }

        /// <summary>
        /// Get the neutral date form which is not culture sensitive
        /// </summary>
        /// <param name="dateTime">date</param>
        /// <returns>date in neutral format.</returns>
        public static string GetNeutralDate(DateTime dateTime)
        {
            // Use the neutral date format - yyyyMMdd
            return dateTime.ToString(NeutralDateFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Get the neutral datetime format which is not culture sensitive
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public static string GetNeutralDateTime(DateTime dateTime)
        {
            // Use the neutral datetime format - yyyy-MM-dd HH:mm:ss
            return dateTime.ToString(NeutralDateTimeFormat);
        }

        /// <summary>
        /// Get the nullable neutral datetime format which is not culture sensitive
        /// </summary>
        public static string GetNeutralDateTime(DateTime? dateTime)
        {
            // Returns null, not an empty string, unlike ToTimestamp(DateTime?).
            if (!dateTime.HasValue)
            {
                return null;
            }

            // Use the neutral datetime format - yyyy-MM-dd HH:mm:ss
            return dateTime.GetValueOrDefault().ToString(NeutralDateTimeFormat);
        }

        /// <summary>
        /// Is the specified date in a four (4) digit year format
        /// </summary>
        /// <param name="date">date</param>
        /// <returns>date is in four (4) digit year format</returns>
        public static bool IsFourDigitYear(string date)
        {
            // Get the date parts
            string[] dateParts = date.Split('/');
            // Splits on '-' only when there is no '/' at all; a date mixing both separators fails
            // the length check.
            if (dateParts.Length == 1)
            {
                dateParts = date.Split('-');
            }

            // Validate 4-digit year
            if ((dateParts.Length != 3) || (dateParts[2].Length < 4))
            {
                // Assumes the year comes last, as in 06/19/1980; a year-first value such as
                // 1980-06-19 returns false.
                return false;
            }

            return true;
        }

        /// <summary>
        /// compare value >= begin and value <= end
        /// </summary>
        /// <param name="value">DateTime value to compare.</param>
        /// <param name="begin">Initial DateTime value to compare.</param>
        /// <param name="end">Lost DateTime value to compare.</param>
        /// <returns>true if begin <= value <= end, false otherwise.</returns>
        public static bool IsInRange(this DateTime value, DateTime begin, DateTime end)
        {
            return (value >= begin) && (value <= end);
        }

        /// <summary>
        /// Determines if a string is a DateTime.
        /// </summary>
        /// <param name="value">String to parse.</param>
        /// <returns>Returns true if the string can be converted to DateTime.</returns>
        public static bool IsValidDateTime(string value)
        {
            // Null or empty always valid - it's a null DateTime
            if (string.IsNullOrEmpty(value))
            {
                // Whitespace-only text is not empty here, so it reaches Parse and returns false.
                return true;
            }

            // Try to parse it
            try
            {
                // Uses the thread culture, not ParseCulture, so this can disagree with Parse and
                // TryParse.
                DateTime.Parse(value);
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Consistently parse dates based on the ParseCulture property setting.
        /// </summary>
        /// <param name="date"></param>
        /// <returns>DateTime by parsing the date with the ParseCulture</returns>
        public static DateTime Parse(string date)
        {
            return DateTime.Parse(date, ParseCulture);
        }

        /// <summary>
        /// Parses date in CDISC format YYYY-MM-DD.  Throws FormatException if date can not be parsed.
        /// </summary>
        /// <param name="date"></param>
        /// <returns>DateTime by parsing the date to CDISC format</returns>
        public static DateTime ParseCdiscDateFormat(string date)
        {
            return DateTime.ParseExact(date, CdiscDateFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Parses date in CDISC format YYYY-MM-DDTHH:MM:SS.  Throws FormatException if date can not be parsed.
        /// Can handle time zone offsets in the -xx:xx or +xx:xx format.
        /// </summary>
        /// <param name="date"></param>
        /// <returns>DateTime by parsing the date to CDISC format</returns>
        public static DateTime ParseCdiscDateTimeFormat(string date)
        {
            // Splits off a trailing "+hh:mm" or "-hh:mm". Without one the value is parsed as it
            // stands.
            int offsetStart = IndexOfCdiscUniversalTimeOffsetStart(date);
            if (offsetStart == -1)
            {
                return DateTime.ParseExact(date, CdiscDatetimeFormat, CultureInfo.InvariantCulture);
            }
            var datePortion = date.Substring(0, offsetStart);
            var timeZonePortion = date.Substring(offsetStart);
            var dateValue = DateTime.ParseExact(datePortion, CdiscDatetimeFormat, CultureInfo.InvariantCulture);
            // TimeSpan.Parse takes a leading '-' but not '+', so only '+' is removed.
            var timeZone = TimeSpan.Parse(timeZonePortion.TrimStart('+'));
            var timeZoneOffset = TimeZone.CurrentTimeZone.GetUtcOffset(dateValue);
            // Moves the time from the given offset to local time, e.g. 16:17-07:00 read on a host
            // at UTC+01:00 gives 00:17 the next day. The result is a local time despite the
            // variable name.
            var utcValue = dateValue - timeZone + timeZoneOffset;
            return utcValue;

        }

        /// <summary>
        /// Parse dates for UI using the current thread's culture.
        /// Throws FormatException if the date can not be parsed.
        /// </summary>
        /// <param name="date">Date to parse.</param>
        /// <returns>DateTime by parsing the date with the thread's DateTimeFormat</returns>
        public static DateTime ParseForUI(string date)
        {
            // Uses the thread culture directly, not ParseCulture.
            return DateTime.Parse(date);
        }

        /// <summary>
        /// Parses date in the database format YYYYMMDD.  Throws FormatException if date can not be parsed.
        /// </summary>
        /// <param name="date"></param>
        /// <returns>DateTime by parsing the date to database format</returns>
        public static DateTime ParseNeutralDate(string date)
        {
            // Use the neutral date format - YYYYMMDD
            return DateTime.ParseExact(date, NeutralDateFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Parses date in the database format YYYYMMDD.  Throws FormatException if date can not be parsed.
        /// </summary>
        /// <param name="date"></param>
        /// <returns>DateTime by parsing the date to database format</returns>
        public static DateTime? ParseNullableNeutralDate(string date)
        {
            if (string.IsNullOrEmpty(date))
            {
                return null;
            }
            return DateUtils.ParseNeutralDate(date);
        }

        /// <summary>
        /// Parses date in the database format YYYY-MM-DD HH:MM:SS.  Throws FormatException if date can not be parsed.
        /// </summary>
        /// <param name="date"></param>
        /// <returns>DateTime by parsing the date to database format</returns>
        public static DateTime ParseNeutralDateTime(string date)
        {
            // Use the neutral format - YYYY-MM-DD HH:MM:SS
            return DateTime.ParseExact(date, NeutralDateTimeFormat, null);
        }

        /// <summary>
        /// Parses date.  If the value is nullOrEmpty a nullable DateTime is returned.  
        /// </summary>
        /// <param name="value">The value.</param>
        public static DateTime? ParseWithNull(string value)
        {
            if (string.IsNullOrEmpty(value))
                return null;
            // Thread culture; text that doesn't parse throws FormatException rather than returning
            // null.
            return DateTime.Parse(value);
        }

        /// <summary>
        /// removes milliseconds using the passed in DateTime.
        /// </summary>
        /// <param name="date">The date.</param>
        /// <returns>DateTime with milliseconds removed.</returns>
        public static DateTime RemoveMillisecondPortion(DateTime date)
        {
            // Drops every sub-second tick, and the result's Kind is Unspecified whatever the input
            // had.
            return new DateTime(date.Year, date.Month, date.Day, date.Hour, date.Minute, date.Second);
        }

        /// <summary>
        /// Removes the time portion of a DateTime.  
        /// If DateTime is null 
        /// return null
        /// </summary>
        /// <param name="date"></param>
        /// <returns>Datetime</returns>
        public static DateTime? RemoveTimePortion(DateTime? date)
        {
            if (!date.HasValue)
            {
                return null;
            }

            return date.Value.Date;
        }

        /// <summary>
        /// Removes the time portion of a DateTime.  
        /// </summary>
        /// <param name="date"></param>
        /// <returns>Datetime</returns>
        public static DateTime RemoveTimePortion(this DateTime date)
        {
            return date.Date;
        }

        /// <summary>
        /// ToString the date and time using the millisecond format.
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public static string ToTimestamp(this DateTime? date)
        {
            if (!date.HasValue)
            {
                // Returns an empty string, not null, unlike GetNeutralDateTime(DateTime?).
                return "";
            }
            return ToTimestamp(date.Value);
        }

        /// <summary>
        /// ToString the date and time using the millisecond format.
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public static string ToTimestamp(this DateTime date)
        {
            return date.ToString(TimestampDateTimeFormat);
        }

        /// <summary>
        /// Reads a date and time written by ToTimestamp.
        /// </summary>
        public static DateTime ParseTimestamp(this string timestamp)
        {
            return DateTime.ParseExact(timestamp, TimestampDateTimeFormat, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Converts a date to cdisc date format
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public static string ToCdiscDateFormat(DateTime date)
        {
            return date.ToString(CdiscDateFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts a date to cdisc format including the offset from UTC (Universal Coordinated Time)
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public static string ToCdiscDateTimeFormat(DateTime date)
        {
            // The appended offset is the host's zone offset at this date, so it only describes the
            // value correctly when the value is local time.
            return date.ToString(CdiscDatetimeFormat, CultureInfo.InvariantCulture) + GetOffsetToUniversalTime(date);
        }

        /// <summary>
        /// Get string value of date using DateTime.ToString
        /// </summary>
        public static string ToString(DateTime date)
        {
            return date.ToString();
        }

        /// <summary>
        /// Determines whether the object can be converted to a specified Type, and if it can, returns the value.
        /// </summary>
        /// <param name="date">string to parse</param>
        /// <param name="parsedDate">DateTime value to set after parse.</param>
        /// <returns>
        /// Returns true if the conversion succeeds:
        ///     parsedDate - value of DateTime parameter if the conversion succeeds
        /// Returns false if the conversion fails:
        ///     parsedDate - DateTime.MinValue
        /// </returns>
        public static bool TryParse(string date, out DateTime parsedDate)
        {
            // Uses ParseCulture, so the result can differ from ParseForUI on the same text.
            return DateTime.TryParse(date, ParseCulture.DateTimeFormat, DateTimeStyles.None, out parsedDate);
        }

        #endregion Static Methods

        #region Support Methods

        /// <summary>
        /// Get the UTC offset for the specified date
        /// </summary>
        private static string GetOffsetToUniversalTime(DateTime date)
        {
            var offset = TimeZone.CurrentTimeZone.GetUtcOffset(date);
            var hours = offset.Hours;
            var minutes = offset.Minutes;
            // Hours carry the sign and minutes use Math.Abs, e.g. -3:30 gives "-03:30". A negative
            // offset under one hour, such as -0:30, gives "+00:30".
            return hours.ToString("+00;-00") + Math.Abs(minutes).ToString(":00");
        }

        /// <summary>
        /// Index of the offset start (Universal Time Zone) e.g. -07:00 in "2007-12-07T16:17:00-07:00"
        /// </summary>
        /// <param name="date"></param>
        /// <returns>A value of -1 if no time zone is included, e.g. "2007-12-07T16:17:00"</returns>
        private static int IndexOfCdiscUniversalTimeOffsetStart(string date)
        {
            var tIndex = date.IndexOf('T');
            if (tIndex == -1)
            {
                return -1;
            }
            // Searched only after the 'T', so the dashes in the date part are never taken as an
            // offset; '-' is checked before '+'.
            var offsetStart = date.IndexOf('-', tIndex);
            if (offsetStart == -1)
            {
                offsetStart = date.IndexOf('+', tIndex);
            }
            return offsetStart;
        }

        #endregion Support Methods
    }
}
