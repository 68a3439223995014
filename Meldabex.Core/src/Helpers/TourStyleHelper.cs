/*
 * Reports true only for the CrimeanCup and Champions tour styles and false for any other style.
 */
using Meldabex.API.Models;

namespace Meldabex.Core.Helpers {
	public static class TourStyleHelper {

		public static bool IsHaveCustomLayout(TourStyle style) {
			return style == TourStyle.CrimeanCup || style == TourStyle.Champions;
		}

	}
}
