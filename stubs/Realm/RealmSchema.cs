// Stand-in for Realm (not served here): the default schema.
using System;
using System.Collections.Generic;

namespace Realms.Schema
{
    public class RealmSchema
    {
        internal static readonly List<Type> DefaultTypes = new List<Type>();

        /// <summary>
        /// The given types are read from the file as soon as it loads; other RealmObject types
        /// are read when first asked for.
        /// </summary>
        public static void AddDefaultTypes(Type[] types)
        {
            lock (DefaultTypes)
            {
                DefaultTypes.AddRange(types);
            }
        }
    }
}
