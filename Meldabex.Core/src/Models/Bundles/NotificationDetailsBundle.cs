using System.Collections.Generic;
using Meldabex.Core.Attributes;

namespace Meldabex.Core.Models.Bundles
{
    /// <summary>
    ///  Бандл для детального просмотра ув
    /// </summary>
    public class NotificationDetailsBundle : BaseBundle
    {
        ///<summary>
        ///  Id увед
        ///</summary>
        [DeeplinkProperty("id")]
        public string NotificationId { get; set; }

        /// <summary>
        ///  Конструктор
        /// </summary>
        public NotificationDetailsBundle() { }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="notificationId">Id общего увед</param>
        /// <param name="navigationType">Тип навигации</param>
        public NotificationDetailsBundle(string notificationId, NavigationType navigationType) :
            base(navigationType, new Dictionary<string, string> {
                { "NotificationId", notificationId },
            })
        {
        }
    }
}
