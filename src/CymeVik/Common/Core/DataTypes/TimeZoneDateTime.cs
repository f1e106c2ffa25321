using System;

namespace CymeVik.Common.Core.DataTypes
{
	/// <summary>
	/// Represents a DateTime value and the timezone abbreviation of 
	/// the time value
	/// </summary>
	public class TimeZoneDateTime
	{
		/// <summary>
		/// Null means not yet computed; the getter fills it from Value on first read.
		/// </summary>
		private string _timezone;

		/// <summary>
		/// Gets or sets the timezone.
		/// </summary>
		/// <value>The timezone.</value>
		public string Timezone
		{
			get
			{
				// The abbreviation is computed once and cached, so changing Value later does not
				// update it. Setting Timezone to null forces a fresh lookup on the next read.
				return _timezone ?? (_timezone = this.GetTimeZoneAbbreviation());
			}
			set
			{
				_timezone = value;
			}
		}

		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <value>The value.</value>
		public DateTime Value { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="TimeZoneDateTime"/> class.
		/// </summary>
		public TimeZoneDateTime()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TimeZoneDateTime"/> class.
		/// </summary>
		/// <param name="value">The value.</param>
		private TimeZoneDateTime(DateTime value)
		{
			Value = value;
		}

		/// <summary>
		/// Creates the instance from the provided DateTime value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public static TimeZoneDateTime Create(DateTime value)
		{
			return new TimeZoneDateTime(value);
		}

		/// <summary>
		/// Creates the TimeZoneDateTime from the provided DateTime?.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public static TimeZoneDateTime Create(DateTime? value)
		{
			// A null input gives a null instance rather than one holding a default DateTime.
			if(value == null){
				return null;
			}
			return new TimeZoneDateTime(value.Value);
		}
		
		/// <summary>
		/// Creates a string representation of the DateTime and TimeZone.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// The short date and time formats follow the current culture, so this text changes
			// with the thread culture.
			return Value.ToShortDateString() + " " + Value.ToShortTimeString() + " " + Timezone;
		}

		// Gets the timezone abbreviation (EST, PST, GMT) for the current value
		private string GetTimeZoneAbbreviation()
		{
			// Value is always read against the machine's local zone, whatever its Kind.
			return GetTimeZoneAbbreviation(TimeZoneInfo.Local, Value);
		}

		internal static string GetTimeZoneAbbreviation(TimeZoneInfo zone, DateTime value)
		{
			string timeZoneAbbreviation = ConvertTimeZoneNameToAbbreviation(zone, value);

			// Zones in the name table get a letter abbreviation; every other zone falls back to a
			// numeric offset.
			if(timeZoneAbbreviation != null) {
				return timeZoneAbbreviation;
			}

			TimeSpan daylightSavingsTimeOffset = GetDaylightSavingsTimeOffset(zone, value);

			// For example, a base offset of -05:00 plus a one-hour daylight delta gives -04:00.
			TimeSpan totalOffset = zone.BaseUtcOffset.Add(daylightSavingsTimeOffset);

			// The "hh\:mm" format never prints a TimeSpan's sign, so the sign is added by hand;
			// -04:00 becomes "-04:00".
			return (totalOffset < TimeSpan.Zero ? "-" : "+") + totalOffset.ToString("hh\\:mm");
		}

		internal static TimeSpan GetDaylightSavingsTimeOffset(TimeZoneInfo timeZoneInfo, DateTime date)
		{
			// If not daylight savings, the offset is 0
			if(!timeZoneInfo.IsDaylightSavingTime((date))) {
				return TimeSpan.Zero;
			}

			// The rule whose date range covers the value supplies the extra daylight offset.
			foreach(var rule in timeZoneInfo.GetAdjustmentRules()) {
				if(rule.DateStart <= date && rule.DateEnd >= date) {
					return rule.DaylightDelta;
				}
			}

			// If no rule covers the value, no extra offset is added, even though the zone reports
			// daylight time.
			return TimeSpan.Zero;
		}

		// Tries to convert time zone name to abbreviation if the system is a know system 
		private static string ConvertTimeZoneNameToAbbreviation(TimeZoneInfo zone, DateTime value)
		{
			// StandardName must equal these English names exactly. Any other text, including a
			// localized name, falls through to the numeric offset.
			switch(zone.StandardName) {
				case "Alaskan Standard Time": // Alaskan Standard Time
					return zone.IsDaylightSavingTime(value) ? "AKDT" : "AKST";

				case "Atlantic Standard Time": // Atlantic Standard Time
					return zone.IsDaylightSavingTime(value) ? "ADT" : "AST";

				case "AUS Central Standard Time": // AUS Central Standard Time
					// Cases without a daylight check always return the same abbreviation, whatever
					// the date.
					return "ACST";

				case "Aus Central W. Standard Time": // Aus Central W. Standard Time
					return "CWST";

				case "AUS Eastern Standard Time": // AUS Eastern Standard Time
					return zone.IsDaylightSavingTime(value) ? "AEDT" : "AEST";

				case "Cen. Australia Standard Time": // Cen. Australia Standard Time
					return zone.IsDaylightSavingTime(value) ? "ACDT" : "ACST";

				case "Central European Standard Time": // Central European Standard Time
					return zone.IsDaylightSavingTime(value) ? "CEST" : "CET";

				case "Central Standard Time": // Central Standard Time
					return zone.IsDaylightSavingTime(value) ? "CDT" : "CST";

				case "E. Australia Standard Time": // E. Australia Standard Time
					return "AEST";

				case "E. Europe Standard Time": // E. Europe Standard Time
					return zone.IsDaylightSavingTime(value) ? "EEST" : "EET";

				case "Eastern Standard Time": // Eastern Standard Time
					return zone.IsDaylightSavingTime(value) ? "EDT" : "EST";

				case "GMT Standard Time": // GMT Standard Time
					return zone.IsDaylightSavingTime(value) ? "BST" : "GMTDT";

				case "Mountain Standard Time": // Mountain Standard Time
					return zone.IsDaylightSavingTime(value) ? "MDT" : "MST";

				case "New Zealand Standard Time":  // New Zealand Standard Time
					return zone.IsDaylightSavingTime(value) ? "NZDT" : "NZST";

				case "Hawaiian Standard Time": //Hawaiian Standard Time
					return "HST";

				case "Pacific Standard Time":  // Pacific Standard Time
					return zone.IsDaylightSavingTime(value) ? "PDT" : "PST";

				case "Tokyo Standard Time": // Tokyo Standard Time
					return "JST";

				case "W. Australia Standard Time":  // W. Australia Standard Time
					return zone.IsDaylightSavingTime(value) ? "WDT" : "WST";
			}
			// Null tells the caller to build a numeric offset instead.
			return null;
		}
	}
}
