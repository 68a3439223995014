/*
 * Tells whether a banner position lies in the match-center range by comparing underlying integers
 * between OverflowPost and PendingPlayerstat inclusive, so the result depends on the enum's
 * declaration order.
 */
using Meldabex.Core.Models;

namespace Meldabex.Core.Extentions
	{
		public static class AFBannerPositionExtensions
			{
				public static bool IsFromMatchCenter(this AFBannerPosition position)
					{
						return (int) position >= (int) AFBannerPosition.OverflowPost &&
						       (int) position <= (int) AFBannerPosition.PendingPlayerstat;
					}
			}
	}
