// Stand-in for MvvmCross's type helpers (MvvmCross.IoC, not served here): written from this app's callers.
using System;
using System.Linq;
using System.Reflection;

namespace MvvmCross.IoC
{
    public static partial class MvxTypeExtensions
    {
        /// <summary>The assembly's types; when some cannot be loaded, the ones that can.</summary>
        public static Type[] ExceptionSafeGetTypes(this Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null).ToArray();
            }
        }
    }
}
