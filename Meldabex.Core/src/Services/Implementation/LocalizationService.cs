/*
 * Switches the culture of a set of resource types and reads localized strings from them. Strings
 * come either through reflection on a type's static properties or through a ResourceManager for a
 * given type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Meldabex.Core.Services.Implementation
{
	public class LocalizationService : ILocalizationService
	{
		public List<Type> Resources { get; }

		public CultureInfo Culture { get; protected set; }

		public LocalizationService(params Type[] resources)
		{
			Resources = resources.ToList();
		}

		public void SetCurrentUICulture(CultureInfo currentUiCulture)
		{
			Culture = currentUiCulture;
			Resources.ForEach(resource =>
			{
				// The type is passed as the target, which works for a static Culture property; a
				// type without a declared Culture property makes GetDeclaredProperty return null
				// and this call throw.
				resource
					.GetTypeInfo()
					.GetDeclaredProperty("Culture")
					.SetValue(resource, currentUiCulture);
			});
		}

		public string GetLocalizableString(string resourceName, string propertyName)
		{
			string value = string.Empty;

			// Matches by name prefix ignoring case, so "app" finds a type named AppResources. The
			// first match in constructor order wins, and no match returns string.Empty.
			Type resource = Resources.FirstOrDefault(x => x.Name.StartsWith(resourceName, System.StringComparison.OrdinalIgnoreCase));

			if (resource != default)
			{
				value = resource
					.GetTypeInfo()
					.GetDeclaredProperty(propertyName)?
					.GetValue(resource) as string;
			}

			return value;
		}
		
		public string GetLocalizableString(Type resourceType, string name)
		{
			try
			{
				// While Culture is still null, ResourceManager uses the current UI culture; any
				// exception yields null.
				return new System.Resources.ResourceManager(resourceType).GetString(name, Culture);
			}
			catch (Exception)
			{
			}
			
			return null;
		}
	}
}
