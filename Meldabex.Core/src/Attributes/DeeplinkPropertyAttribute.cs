/*
 * Maps a property to a deeplink parameter name, which the bundle reader looks up before the
 * property's own name.
 */
using System;

namespace Meldabex.Core.Attributes
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class DeeplinkPropertyAttribute : Attribute
    {
        public string Name { get; private set; }

        public DeeplinkPropertyAttribute(string name)
        {
            Name = name;
        }
    }
}
