/*
 * Fills a new object from an MvvmCross bundle's string pairs. The object is built with its
 * parameterless constructor, then each public writable property whose key is found is converted by
 * the MvvmCross parser and set. Properties with no matching key keep their defaults, and keys with
 * no matching property are ignored.
 */
using System;
using System.Linq;
using System.Reflection;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.ViewModels;
using Meldabex.Core.Attributes;

namespace Meldabex.Core.Extentions
{
    public static class MvxBundleExtentions
    {
        static object Read(System.Collections.Generic.IDictionary<string, string> data, Type type)
        {
            var instance = Activator.CreateInstance(type);

            var properties = type.GetProperties(BindingFlags.FlattenHierarchy | BindingFlags.Instance | BindingFlags.Public).Where(p => p.CanWrite);
            foreach (var property in properties)
            {
                var attribute = property.GetCustomAttribute<DeeplinkPropertyAttribute>()?.Name;
                // Key lookup example: a Title marked [DeeplinkProperty("t")] is read from "t"
                // first and then from "Title"; without the attribute, both tries use "Title".
                if (data.TryGetValue(attribute ?? property.Name, out string value) || data.TryGetValue(property.Name, out value))
                {
                    // The parser comes from MvvmCross's singleton cache, which must be set up
                    // before any read.
                    var val = MvxSingleton<IMvxSingletonCache>.Instance.Parser.ReadValue(value, property.PropertyType, property.Name);

                    // Decimals are reparsed with the current culture. A value that fails to parse
                    // keeps the parser's result and does not throw.
                    if (property.PropertyType.Equals(typeof(decimal)))
                    {
                        if (Decimal.TryParse(value, out decimal result))
                            val = result;
                    }

                    property.SetValue(instance, val);
                }
            }

            return instance;
        }

        /// <summary>
        /// new() checks for the parameterless constructor at compile time; the Type overload only
        /// fails at run time, from Activator.
        /// </summary>
        public static T ReadAs<T>(this IMvxBundle bundle) where T : new()
        {
            return (T) Read(bundle.Data, typeof(T));
        }

        public static object ReadAs(this IMvxBundle bundle, Type type)
        {
            return Read(bundle.Data, type);
        }
    }
}
