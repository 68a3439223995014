/*
 * Polls the MvvmCross container until a T resolves, then passes that instance to the callback.
 */
using MvvmCross.IoC;

namespace Meldabex.Core.Extentions;
public static class IoCProviderExtensions
{
    public static async Task CallbackWhenRegistered<T>(this IMvxIoCProvider provider, Action<T> action)
        where T : class
    {
        // Milliseconds left: at most 70 tries 100 ms apart, and if none succeeds the action never
        // runs.
        var timeout = 7000;
        do
        {
            if (provider.TryResolve<T>(out T test))
            {
                action?.Invoke(test);
                return;
            }

            await Task.Delay(100);
            timeout -= 100;
        } while (timeout > 0);
    }
}
