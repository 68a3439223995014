// Stand-in for MvvmCross (not served here): written from this app's callers.
namespace MvvmCross.Exceptions
{
    public class MvxException : Exception
    {
        public MvxException(string message) : base(message)
        {
        }

        public MvxException(Exception innerException, string message) : base(message, innerException)
        {
        }
    }

    public class MvxIoCResolveException : MvxException
    {
        public MvxIoCResolveException(string message) : base(message)
        {
        }
    }

    public static class MvxExceptionExtensions
    {
        /// <summary>The exception's type, message and stack trace, then the same for each inner exception.</summary>
        public static string ToLongString(this Exception exception)
        {
            var text = new System.Text.StringBuilder();
            for (var current = exception; current != null; current = current.InnerException)
            {
                if (text.Length > 0)
                    text.AppendLine("--- inner exception ---");
                text.AppendLine($"{current.GetType().FullName}: {current.Message}");
                text.AppendLine(current.StackTrace);
            }

            return text.ToString();
        }
    }
}
