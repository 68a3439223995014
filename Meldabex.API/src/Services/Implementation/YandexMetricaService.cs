using System;
using System.Diagnostics;

namespace Meldabex.API.Services.Implementation
{
        /// <summary>
        /// Yandex Metrica's reporter is not reachable from this library, so each event name is
        /// written to the trace listeners under the "YandexMetrica" category. The call returns at
        /// once and never throws.
        /// </summary>
        public class YandexMetricaService : IYandexMetricaService
        {
            #region -- IYandexMetricaService implementation --
    
            public void TrackEvent(string eventName)
            {
                Trace.WriteLine(eventName, "YandexMetrica");
            }
    
            #endregion
        }
}
