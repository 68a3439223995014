/*
 * Converts a DateTimeOffset to whole Unix seconds and formats its clock time, treating exact
 * midnight as having no time.
 */
using System;
namespace Meldabex.Core.Extentions
	{
		public static class DateTimeOffsetExtentions
			{
				/// <summary>
				/// The double-to-long cast truncates toward zero, so 1970-01-01 00:01:30.9 UTC
				/// gives 90.
				/// </summary>
				public static long ToUnixTimeSeconds(this DateTimeOffset dateTimeOffset) => (long) (dateTimeOffset - new DateTimeOffset(year: 1970, month: 1, day: 1, hour: 0, minute: 0, second: 0, offset: TimeSpan.Zero)).TotalSeconds;
				public static string TimeToString(this DateTimeOffset dateTimeOffset)
					{
						// Hour 0 and minute 0 give an empty string whatever the seconds, so
						// 00:00:45 is also empty; 09:05 gives "09:05" in 24-hour form.
						return (dateTimeOffset.Hour == 0 && dateTimeOffset.Minute == 0 ? null : dateTimeOffset.ToString("HH:mm")) ?? "";
					}
			}
	}
