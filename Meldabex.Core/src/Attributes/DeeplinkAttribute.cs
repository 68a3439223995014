/*
 * Marks a class with the deeplink scheme it answers to, set once per class through the
 * constructor.
 */
using System;

namespace Meldabex.Core.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public class DeeplinkAttribute : Attribute
    {
        public string Scheme { get; private set; }

        public DeeplinkAttribute(string scheme)
        {
            Scheme = scheme;
        }
    }
}
