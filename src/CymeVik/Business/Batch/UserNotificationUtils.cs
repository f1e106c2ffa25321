/*
 * Parses and checks the h:m:s strings that set how often user notifications run and when the first
 * run starts.
 */
using System.Text.RegularExpressions;
using System;

using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Batch
{
	public static class UserNotificationUtils
	{
		/// <summary>
		/// Anchored at both ends, with one or two digits per part; ranges are not checked, so
		/// 99:99:99 passes.
		/// </summary>
		public const string ValidationRegEx = @"\A[0-9]{1,2}:[0-9]{1,2}:[0-9]{1,2}\z";

		public static TimeSpan GetUserNotificationInterval(string setting)
		{
			int[] parts = ArrayUtils.Split<int>(setting, ':');
			// TimeSpan carries overflow into the next unit, so "1:90:0" becomes 2 hours 30
			// minutes.
			return new TimeSpan(0, parts[0], parts[1], parts[2]);
		}

		public static DateTime GetUserNotificationStartTime(string setting)
		{
			if (string.IsNullOrEmpty(setting))
			{
				// No start time means start at once, one second in the past.
				return DateTime.Now.AddSeconds(-1);
			}
			else
			{
				int[] parts = ArrayUtils.Split<int>(setting, ':');
				DateTime now = DateTime.Now;
				// The DateTime constructor throws for an hour above 23 or a minute or second above
				// 59.
				DateTime startTime = new DateTime(now.Year, now.Month, now.Day, parts[0], parts[1], parts[2]);
				// A time already passed today moves to tomorrow: at 14:00, "09:30:00" gives 09:30
				// the next day.
				if (startTime < now)
				{
					startTime = startTime.AddDays(1);
				}
				return startTime;
			}
		}

		public static Boolean IsValid(ICymeVikDbSettings cymeVikDbSettings)
		{
			return IsValidIntervalString(cymeVikDbSettings.UserNotificationIntervalString)
					&& IsValidStartTimeString(cymeVikDbSettings.UserNotificationStartTimeString);
		}

		public static Boolean IsValidIntervalString(string intervalString)
		{
			if (string.IsNullOrEmpty(intervalString))
			{
				return false;
			}
			return Regex.IsMatch(intervalString, ValidationRegEx);
		}

		/// <summary>
		/// An empty start time is valid, unlike an empty interval.
		/// </summary>
		public static Boolean IsValidStartTimeString(string startTimeString)
		{
			if (string.IsNullOrEmpty(startTimeString))
			{
				return true;
			}
			return Regex.IsMatch(startTimeString, ValidationRegEx);
		}
	}
}
