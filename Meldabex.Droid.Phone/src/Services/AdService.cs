/*
 * Builds the parameter set for an ad banner request at a given AFBannerPosition. It starts from
 * AdParamsHelper's defaults and lets the helper append traffic parameters. It then overwrites the
 * adf_p1 entry with a code chosen by two inputs: whether the app's culture shares its parent
 * language with ru-RU, and the position's integer value. Positions without a case keep whatever
 * the helper put in the dictionary, and the class holds no state between calls.
 */
using System.Collections.Generic;
using Microsoft.Maui.Storage;
using Meldabex.Core;
using Meldabex.Core.Helpers;
using Meldabex.Core.Models;
using Meldabex.Core.Services;
using Meldabex.Droid.Phone.Settings;

namespace Meldabex.Droid.Phone.Services
{
    public class AdService : IAdService
    {
        /// <summary>
        /// Integer values of the AFBannerPosition members this service handles. The switches cast
        /// the enum to int and compare it with these, so each constant has to equal the matching
        /// member's numeric value. Values absent from the list, such as 6, 7, 10 or 11, fall to the
        /// default case and leave adf_p1 untouched.
        /// </summary>
        private const int NewsAdId = 2;
        private const int RssAdId = 3;
        private const int TopAdId = 4;
        private const int BottomAdId = 5;
        private const int HealthAdId = 8;
        private const int LifeAdId = 9;
        private const int NewsTVAdId = 12;
        private const int MatchBannerAdId = 13;
        private const int StatisticsAdId = 14;
        private const int CalendarAdId = 15;
        private const int TeamAdId = 16;
        private const int TicketsAdId = 17;

        public Dictionary<string, string> Parameters(AFBannerPosition position)
        {
            // An explicitly chosen app culture wins; the thread's UI culture is used only when
            // that setting is null.
            var culture = AppSettings.SettingsCulture ?? System.Threading.Thread.CurrentThread.CurrentUICulture;
            var ruCulture = new System.Globalization.CultureInfo("ru-RU");
            // The comparison is on parent cultures, so any regional Russian culture counts: for
            // ru-RU or ru-UA both parents are ru and the flag is true, while for en-US the parent
            // is en and it is false.
            var isRuLanguage = ruCulture.Parent.Name == culture.Parent.Name;

            var parameters = AdParamsHelper.CreateDefaultParameters("ckwxl");

            AdParamsHelper.AppendTrafficIfNeeded(parameters, position, true);

            if (isRuLanguage)
            {
                // Each listed position gets its own code, and the same positions get different
                // codes in the other branch, so adding a position means adding a case to both
                // switches.
                switch ((int)position)
                {
                    case TopAdId:
                        parameters["adf_p1"] = "ckxwb";
                        break;
                    case BottomAdId:
                        parameters["adf_p1"] = "ckwxp";
                        break;
                    case NewsAdId:
                        parameters["adf_p1"] = "ckwxl";
                        break;
                    case RssAdId:
                        parameters["adf_p1"] = "ckwxn";
                        break;
                    case HealthAdId:
                        parameters["adf_p1"] = "cnfox";
                        break;
                    case LifeAdId:
                        parameters["adf_p1"] = "cnfoy";
                        break;
                    case MatchBannerAdId:
                        parameters["adf_p1"] = "cpcyw";
                        break;
                    case NewsTVAdId:
                        parameters["adf_p1"] = "cpcyx";
                        break;
                    case TeamAdId:
                        parameters["adf_p1"] = "cpcyz";
                        break;
                    case CalendarAdId:
                        parameters["adf_p1"] = "cpcza";
                        break;
                    case StatisticsAdId:
                        parameters["adf_p1"] = "cpcyy";
                        break;
                    case TicketsAdId:
                        parameters["adf_p1"] = "cpczb";
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Same positions with the codes used for every other language; for example, a
                // position value of 4 (TopAdId) with an en-US culture lands in the first case
                // here.
                switch ((int)position)
                {
                    case TopAdId:
                        parameters["adf_p1"] = "ckwxz";
                        break;
                    case BottomAdId:
                        parameters["adf_p1"] = "ckwxw";
                        break;
                    case NewsAdId:
                        parameters["adf_p1"] = "ckwxt";
                        break;
                    case RssAdId:
                        parameters["adf_p1"] = "ckwxv";
                        break;
                    case HealthAdId:
                        parameters["adf_p1"] = "cnfov";
                        break;
                    case LifeAdId:
                        parameters["adf_p1"] = "cnfow";
                        break;
                    case MatchBannerAdId:
                        parameters["adf_p1"] = "cpcyq";
                        break;
                    case NewsTVAdId:
                        parameters["adf_p1"] = "cpcyr";
                        break;
                    case TeamAdId:
                        parameters["adf_p1"] = "cpcyt";
                        break;
                    case CalendarAdId:
                        parameters["adf_p1"] = "cpcyu";
                        break;
                    case StatisticsAdId:
                        parameters["adf_p1"] = "cpcys";
                        break;
                    case TicketsAdId:
                        parameters["adf_p1"] = "cpcyv";
                        break;
                    default:
                        break;
                }
            }

            return parameters;
        }
    }
}
