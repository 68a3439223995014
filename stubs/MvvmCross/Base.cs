// Stand-in for MvvmCross (not served here): written from this app's callers.
using System.Globalization;

namespace MvvmCross.Base
{
    /// <summary>
    /// Holds the one instance of TInterface; the instance is set by its constructor.
    /// </summary>
    public abstract class MvxSingleton<TInterface> where TInterface : class
    {
        public static TInterface Instance { get; private set; }

        protected MvxSingleton()
        {
            Instance = this as TInterface;
        }
    }

    public interface IMvxSingletonCache
    {
        IMvxStringToTypeParser Parser { get; }
    }

    /// <summary>Created by MvxSetup.</summary>
    public class MvxSingletonCache : MvxSingleton<IMvxSingletonCache>, IMvxSingletonCache
    {
        public IMvxStringToTypeParser Parser { get; } = new MvxStringToTypeParser();
    }

    public interface IMvxStringToTypeParser
    {
        object ReadValue(string rawValue, Type targetType, string fieldOrParameterName);
    }

    /// <summary>
    /// Turns a bundle's string value into the property's type: strings as they are, enums by name
    /// or number, Guid, and the primitive types in the invariant culture. Empty text gives null for
    /// a nullable type; text that does not parse gives the type's default.
    /// </summary>
    public class MvxStringToTypeParser : IMvxStringToTypeParser
    {
        public object ReadValue(string rawValue, Type targetType, string fieldOrParameterName)
        {
            if (targetType == typeof(string) || targetType == typeof(object))
                return rawValue;

            var underlying = Nullable.GetUnderlyingType(targetType);
            if (underlying != null)
            {
                if (string.IsNullOrEmpty(rawValue))
                    return null;
                targetType = underlying;
            }

            try
            {
                if (targetType.IsEnum)
                    return Enum.Parse(targetType, rawValue, true);
                if (targetType == typeof(Guid))
                    return Guid.Parse(rawValue);
                return System.Convert.ChangeType(rawValue, targetType, CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidCastException || e is OverflowException)
            {
                // Bundle text comes from deeplinks too, so a bad value leaves the default.
                Console.WriteLine($"[Mvx] Cannot read '{rawValue}' as {targetType.Name} for {fieldOrParameterName}: {e.Message}");
                return targetType.IsValueType ? Activator.CreateInstance(targetType) : null;
            }
        }
    }

    public class MvxValueEventArgs<T> : EventArgs
    {
        public MvxValueEventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; }
    }

    public static class MvxDelegateExtensions
    {
        public static void Raise(this EventHandler eventHandler, object sender)
            => eventHandler?.Invoke(sender, EventArgs.Empty);

        public static void Raise<T>(this EventHandler<MvxValueEventArgs<T>> eventHandler, object sender, T value)
            => eventHandler?.Invoke(sender, new MvxValueEventArgs<T>(value));
    }

    public static class MvxDisposableExtensions
    {
        public static void DisposeIfDisposable(this object thing)
            => (thing as IDisposable)?.Dispose();
    }
}
