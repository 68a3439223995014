// Stand-in for Realm (not served here): the attributes this app's models use.
using System;

namespace Realms
{
    /// <summary>
    /// Marks the property that identifies an object: Add with update replaces the stored object
    /// with the same key, and Find looks objects up by it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryKeyAttribute : Attribute
    {
    }

    /// <summary>
    /// Keeps a member from being trimmed; nothing is trimmed here.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class PreserveAttribute : Attribute
    {
    }
}
