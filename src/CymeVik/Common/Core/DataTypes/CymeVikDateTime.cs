using System;

namespace CymeVik.Common.Core.DataTypes
{
    /// <summary>
    /// A stand-alone DateTimeString datatype for serialization functions when a simple implicit operator(DateTime) and CymeVikDateTime is not sufficient.
    /// A direct replacement for the DateTime datatype or DateTimeOffset datatype where we can't use these directly.
    /// DateTime/DateTimeOffset should be used instead where possible.
    /// </summary>
    public class CymeVikDateTime : IEquatable<CymeVikDateTime>
    {
        /// <summary>
        /// A fully integrated dateTimeOffset object
        /// </summary>
        public DateTimeOffset DateTime { get; set; }

        /// <summary>
        /// The abbreviated timezone name relative to UTC, DST included pulled from the system registry for the environment.
        /// See https://en.wikipedia.org/wiki/List_of_time_zone_abbreviations for details on the standardized abbreviations we are using here.
        /// </summary>
        public string TimeZone { get; set; }

        /// <summary>
        /// Create a new staistical container for both a Time Zone and specific moment in time
        /// </summary>
        /// <param name="dateTimeOffset">The specific instance in time</param>
        /// <param name="timeZone">The specific time zone that an instance in time occurs</param>
        public CymeVikDateTime(DateTimeOffset dateTimeOffset, string timeZone)
        {
            // The time zone is stored separately from the offset, so two equal instants can still
            // carry different abbreviations.
            DateTime = dateTimeOffset;
            TimeZone = timeZone;
        }

        /// <summary>
        /// Return the nullable first ordinal representation of the CymeVikDateTime object as a DateTime object
        /// </summary>
        /// <param name="d">The CymeVikDateTime from which to convert if needed</param>
        /// <returns>A nullable DateTime object if one can be extracted</returns>

        public static implicit operator DateTime?(CymeVikDateTime d)
        {
            // Converts to the host's local clock time; the offset and abbreviation are lost.
            return d?.DateTime.LocalDateTime;
        }

        /// <summary>
        /// Return the first ordinal representation of the CymeVikDateTime object as a DateTime object
        /// </summary>
        /// <param name="d">The CymeVikDateTime from which to convert if needed</param>
        /// <returns>A DateTime object</returns>
        public static implicit operator DateTime(CymeVikDateTime d)
        {
            // Throws NullReferenceException when d is null; use the DateTime? conversion for
            // nullable values.
            return d.DateTime.LocalDateTime;
        }

        /// <summary>
        /// Return the first ordinal representation of the CymeVikDateTime object as a CymeVikDateTime object
        /// </summary>
        /// <param name="d">The DateTime from which to convert if needed</param>
        /// <returns>A DateTime object</returns>
        public static implicit operator CymeVikDateTime(DateTime d)
        {
            // if we're dealing with min/max value we transform it to UTC to keep consistency as if it were just a standard DateTime.MinValue that is basically meaningless unless actually mapped to a timezone with an offset
            if (d == System.DateTime.MaxValue ||
                d == System.DateTime.MinValue)
            {
                // Treats the extreme values as UTC so that converting them to a DateTimeOffset
                // does not apply a local offset that could push them out of range.
                d = System.DateTime.SpecifyKind(d, DateTimeKind.Utc);
            }
            // The abbreviation always comes from the host's local zone, whatever the DateTime's
            // Kind; it is null for zones the switch does not list.
            return new CymeVikDateTime(d, ConvertTimeZoneNameToAbbreviation(TimeZoneInfo.Local, d));
        }

        /// <summary>
        /// Check for the instantaneous time and the time zone for equality
        /// </summary>
        /// <param name="other">The object to compare</param>
        /// <returns>True if the objects are equal to each other, false otherwise</returns>
        public bool Equals(CymeVikDateTime other)
        {
            // Requires both the same instant and the same abbreviation; DateTimeOffset equality
            // compares instants, so different offsets for one moment count as equal.
            return this.DateTime.Equals(other?.DateTime) && this.TimeZone == other?.TimeZone;
        }

        /// <summary>
        /// Check for the instantaneous time and the time zone for equality
        /// </summary>
        /// <param name="obj">The object to compare</param>
        /// <returns>True if the objects are equal to each other, false otherwise</returns>
        public override bool Equals(object obj)
        {
            var val = obj as CymeVikDateTime;
            return val != null && DateTime == val.DateTime && TimeZone == val.TimeZone;
        }

        /// <summary>
        /// Get the string representation of the object
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} {1}", DateTime, TimeZone);
        }

        #region TimeZoneConversion

        /// <summary>
        /// C# does not expose these explicitly so we manually configure the possible zone format vs the standardized (these should be native on every system running C#,
        /// Updating them here any time would not achieve much besides creating decentralized dependencieis.
        /// </summary>
        /// <param name="zone">The zone data the host platform has configured</param>
        /// <param name="value">The date to convert on the platform with the configured zone</param>
        /// <returns>A standardized time zone with whatever DST modifiers are configured given the date and the environment</returns>
        private static string ConvertTimeZoneNameToAbbreviation(TimeZoneInfo zone, DateTime value)
        {

            // Matches on Windows standard zone names, so the result depends on the host's zone
            // names; unlisted zones produce null.
            switch (zone.StandardName)
            {
                // For zones that observe DST, the abbreviation is chosen per date, so values from
                // summer and winter get different suffixes.
                case "Alaskan Standard Time": return zone.IsDaylightSavingTime(value) ? "AKDT" : "AKST";
                case "Atlantic Standard Time": return zone.IsDaylightSavingTime(value) ? "ADT" : "AST";
                case "AUS Central Standard Time": return "ACST";
                case "Aus Central W. Standard Time": return "CWST";
                case "AUS Eastern Standard Time": return zone.IsDaylightSavingTime(value) ? "AEDT" : "AEST";
                case "Cen. Australia Standard Time": return zone.IsDaylightSavingTime(value) ? "ACDT" : "ACST";
                case "Central European Standard Time": return zone.IsDaylightSavingTime(value) ? "CEST" : "CET";
                case "Central Standard Time": return zone.IsDaylightSavingTime(value) ? "CDT" : "CST";
                case "Coordinated Universal Time": return "UTC";
                case "E. Australia Standard Time": return "AEST";
                case "E. Europe Standard Time": return zone.IsDaylightSavingTime(value) ? "EEST" : "EET";
                case "Eastern Standard Time": return zone.IsDaylightSavingTime(value) ? "EDT" : "EST";
                case "GMT Standard Time": return zone.IsDaylightSavingTime(value) ? "BST" : "GMTDT";
                case "Mountain Standard Time": return zone.IsDaylightSavingTime(value) ? "MDT" : "MST";
                case "New Zealand Standard Time": return zone.IsDaylightSavingTime(value) ? "NZDT" : "NZST";
                case "Hawaiian Standard Time": return "HST";
                case "Pacific Standard Time": return zone.IsDaylightSavingTime(value) ? "PDT" : "PST";
                case "Tokyo Standard Time": return "JST";
                case "W. Australia Standard Time": return zone.IsDaylightSavingTime(value) ? "WDT" : "WST";
                default: return null;
            }

        }

        #endregion
    }
}
