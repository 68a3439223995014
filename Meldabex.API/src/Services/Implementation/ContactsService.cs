/*
 * Loads stadium and office contact details from the v2 host, each as a ContactInfo through
 * BaseService.Get.
 */
using System.Threading.Tasks;
using ConnectionBase.Services;
using Meldabex.API.Models;
using Meldabex.API.Services.ApiCache;

namespace Meldabex.API.Services.Implementation
{
    /// <summary>
    /// Contacts change rarely, so both are cached for an hour.
    /// </summary>
    public class ContactsService : BaseService, IContactsService
    {
        #region -- Private helpers --

        /// <summary>
        /// Appended to the v2 host string with no separator added.
        /// </summary>
        private const string STADIUM_URL = "contacts/stadium";
        private const string OFFICE_URL = "contacts/office";

        #endregion

        #region -- Public constructors --

        public ContactsService(IConnectionService connectionService, IApiCache apiCache) : base(connectionService,
            apiCache)
        {
        }

        #endregion

        #region -- IContactsService implementation --

        public async Task<ContactInfo> LoadStadiumInfo()
        {
            // The arguments after the url mean no tuning, no token, caching on and 3600 seconds.
            // With no token, the caller cannot cancel these loads.
            return await Get<ContactInfo>(ApiSettings.HostWithVersion("v2") + STADIUM_URL, null, null, true, 3600);
        }

        public async Task<ContactInfo> LoadOfficeInfo()
        {
            return await Get<ContactInfo>(ApiSettings.HostWithVersion("v2") + OFFICE_URL, null, null, true, 3600);
        }

        #endregion
    }
}
