using Meldabex.Core.Models;

namespace Meldabex.Core.Extentions
	{
		public static class AFBannerPositionExtensions
			{
				/// <summary>
				/// Relies on the match-center positions being contiguous from OverflowPost to
				/// PendingPlayerstat, inclusive.
				/// </summary>
				public static bool IsFromMatchCenter(this AFBannerPosition dateTimeOffset)
					{
						return (int) dateTimeOffset >= (int) AFBannerPosition.OverflowPost &&
						       (int) dateTimeOffset <= (int) AFBannerPosition.PendingPlayerstat;
					}
			}
	}
