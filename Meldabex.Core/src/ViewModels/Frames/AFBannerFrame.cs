/*
 * Builds ad banner view models and places them in feed lists. Setting a banner's Position fills
 * its Parameters. Most positions take their parameters from the IAdService in the container, while
 * a few use fixed dictionaries defined here. The extension method inserts such banners into a list
 * at a regular interval and continues the spacing left by the last banner already present in
 * currentItems.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross;
using MvvmCross.ViewModels;
using Meldabex.Core;
using Meldabex.Core.Models;
using Meldabex.Core.Services;

namespace Meldabex.Core.ViewModels.Frames
{
    public class AFBannerFrame : BasePageViewModel, IAdFoxViewModel
    {
        public const string BLOCK_ID = "YOUR_AD_BLOCK_ID";

        AFBannerPosition _position;
        /// <summary>
        /// Parameters are recomputed on every assignment. A position not named in the switch leaves
        /// Parameters as it was, which is null on a new instance.
        /// </summary>
        public AFBannerPosition Position
        {
            get => _position;
            set
            {
                _position = value;

                SetParametersByPosition(value);
            }
        }

        /// <summary>
        /// Every banner reports this type, which is how InsertBanners finds the last banner in a
        /// list.
        /// </summary>
        public AFItemType ItemType => AFItemType.Advertisement;

        public Dictionary<string, string> Parameters { get; private set; }

        private void SetParametersByPosition(AFBannerPosition value)
        {
            switch (value)
            {
                case AFBannerPosition.Main:
                case AFBannerPosition.Main2:
                case AFBannerPosition.News:
                case AFBannerPosition.News2:
                case AFBannerPosition.Media:
                case AFBannerPosition.Media2:
                case AFBannerPosition.MatchCenterLiveInGame:
                case AFBannerPosition.MatchCenterLiveBeforeGame:
                case AFBannerPosition.MatchCenterСompositionInGame:
                case AFBannerPosition.MatchCenterStatisticsInGame:
                case AFBannerPosition.MatchCenterStatisticsBeforeGame:
                case AFBannerPosition.MatchCenterMainAfterGame:
                    // IAdService is resolved from the container on each assignment, and its answer
                    // for the position becomes Parameters.
                    Parameters = Mvx.IoCProvider.Resolve<IAdService>().Parameters(value);
                    break;

                // These positions use fixed parameter sets that differ only in a few values; a
                // fresh dictionary is built on each assignment.
                case AFBannerPosition.Photos:
                    Parameters = new Dictionary<string, string>
                    {
                        { "adf_ownerid", "YOUR_ADFOX_OWNER_ID" },
                        { "adf_p1", "byevd" },
                        { "adf_p2", "fhme" },
                        { "adf_pt", "b" },
                        { "adf_pfb", "" },
                        { "adf_plp", "" },
                        { "adf_pli", "" },
                        { "adf_pop", "" },
                        { "adf_pfc", "" }
                    };
                    break;

                case AFBannerPosition.Videos:
                    Parameters = new Dictionary<string, string>
                    {
                        { "adf_ownerid", "YOUR_ADFOX_OWNER_ID" },
                        { "adf_p1", "byeve" },
                        { "adf_p2", "fhme" },
                        { "adf_pt", "b" },
                        { "adf_pfb", "" },
                        { "adf_plp", "" },
                        { "adf_pli", "" },
                        { "adf_pop", "" },
                        { "adf_pfc", "" }
                    };
                    break;

                case AFBannerPosition.MatchInstagram:
                    Parameters = new Dictionary<string, string>
                    {
                        { "adf_ownerid", "YOUR_ADFOX_OWNER_ID" },
                        { "adf_p1", "byevf" },
                        { "adf_p2", "fhmc" },
                        { "adf_pt", "b" },
                        { "adf_pfb", "" },
                        { "adf_plp", "" },
                        { "adf_pli", "" },
                        { "adf_pop", "" },
                        { "adf_pfc", "" }
                    };
                    break;

                case AFBannerPosition.MatchTwitter:
                    Parameters = new Dictionary<string, string>
                    {
                        { "adf_ownerid", "YOUR_ADFOX_OWNER_ID" },
                        { "adf_p1", "byevh" },
                        { "adf_p2", "fhmc" },
                        { "adf_pt", "b" },
                        { "adf_pfb", "" },
                        { "adf_plp", "" },
                        { "adf_pli", "" },
                        { "adf_pop", "" },
                        { "adf_pfc", "" }
                    };
                    break;
            }
        }
    }

    public static class AFBannerFrame_Extensions
    {
        /// <summary>
        /// Inserts banners into self in place. Without an earlier banner, the first one goes at
        /// startPosition, or at adsFrequency when startPosition is negative. Each inserted banner
        /// shifts later items, so stepping by adsFrequency leaves adsFrequency − 1 items between
        /// banners. For example, with 9 items and frequency 5, a banner goes in at index 5, the
        /// count becomes 10, and the next step lands on 10 and appends a banner at the end.
        /// </summary>
        public static void InsertBanners(this IList<IAdFoxViewModel> self, IList<IAdFoxViewModel> currentItems, AFBannerPosition position, int startPosition = -1, int adsFrequency = 5)
        {
            int lastAdsIndex = 0;
            int startIndex = startPosition < 0 ? adsFrequency : startPosition;
            var itemsCount = self.Count;

            if (!currentItems.IsNullOrEmpty())
            {
                var lastAds = currentItems.LastOrDefault(x => x.ItemType == AFItemType.Advertisement);

                if (lastAds != null)
                {
                    lastAdsIndex = currentItems.IndexOf(lastAds);
                }
            }

            // A banner at index 0 counts as no banner. Otherwise the first new banner is placed so
            // the gap carries on from the old list: with 12 current items, the last banner at 10
            // and frequency 5, startIndex is 5 − |10 − 12| = 3.
            if (lastAdsIndex > 0)
            {
                startIndex = adsFrequency - Math.Abs(lastAdsIndex - currentItems.Count);
            }

            // itemsCount is read again after each insert, before the bound check. The bound is
            // inclusive, so a step that lands exactly on the end appends a banner after the last
            // item.
            for (int i = startIndex; i <= itemsCount; itemsCount = self.Count, i += adsFrequency)
            {
                if (i < itemsCount)
                {
                    self.Insert(i, new AFBannerFrame { Position = position });
                }
                else
                {
                    self.Add(new AFBannerFrame { Position = position });
                }
            }
        }
    }
}
