using System;

namespace Meldabex.Core.Services
{
    /// <summary>
    /// Finds the view model registered for a deeplink name, the text before "://".
    /// </summary>
    public interface IViewModelLookupService
    {
        bool IsRegisteredDeeplink(string deeplink);

        /// <summary>
        /// The view model type registered under the name; an unregistered name throws.
        /// </summary>
        Type ResolveDeeplink(string deeplink);
    }
}
