/*
 * Sets the UI culture and fetches localized strings by resource name or by resource type, plus a
 * property name.
 */
using System;
using System.Globalization;

namespace Meldabex.Core.Services
{
    public interface ILocalizationService
    {
        void SetCurrentUICulture(CultureInfo currentUiCulture);

        string GetLocalizableString(string resourceName, string propertyName);
        string GetLocalizableString(Type resourceType, string name);
    }
}
