using System;
using System.Collections.Generic;
using System.Reflection;
using Meldabex.Core.Attributes;

namespace Meldabex.Core.Services.Implementation
{
    /// <summary>
    /// Deeplink names map to view model types through the [Deeplink] attribute on each type.
    /// Names are matched exactly, case included.
    /// </summary>
    public class ViewModelLookupService : IViewModelLookupService
    {
        private readonly Dictionary<string, Type> _deeplinks = new Dictionary<string, Type>();

        /// <summary>
        /// Registers the type under the scheme of its [Deeplink] attribute; a later type with the
        /// same scheme replaces the earlier one, and a type without the attribute has no scheme.
        /// </summary>
        public void RegisterDeeplink(Type viewModelType)
        {
            var attribute = viewModelType.GetCustomAttribute<DeeplinkAttribute>();
            if (attribute != null)
                _deeplinks[attribute.Scheme] = viewModelType;
        }

        public bool IsRegisteredDeeplink(string deeplink)
        {
            return _deeplinks.ContainsKey(deeplink);
        }

        public Type ResolveDeeplink(string deeplink)
        {
            return _deeplinks[deeplink];
        }
    }
}
