/*
 * Declares registering a device's push token against a user GUID.
 */
using System;
using System.Threading.Tasks;

namespace Meldabex.API.Services
{
    public interface IPushService
    {
        Task RegisterDevice(string pushToken, Guid userGuid);
    }
}
