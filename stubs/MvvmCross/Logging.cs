// Stand-in for MvvmCross (not served here): written from this app's callers.
namespace MvvmCross.Logging
{
    public interface IMvxLog
    {
        void Error(string message);

        void ErrorException(string message, Exception exception);
    }

    /// <summary>Writes to the console.</summary>
    public class MvxConsoleLog : IMvxLog
    {
        public void Error(string message) => Console.WriteLine($"[Mvx] ERROR {message}");

        public void ErrorException(string message, Exception exception) => Console.WriteLine($"[Mvx] ERROR {message}{exception}");
    }
}
