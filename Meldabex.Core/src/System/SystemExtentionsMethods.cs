/*
 * Extension helpers declared in the System namespace, so any file importing System gets them:
 * emptiness checks, iteration, exception flattening, expression negation, and checks on strings
 * and cultures.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Text.RegularExpressions;

namespace System
{
    public static class SystemExtentionsMethods
    {
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> self)
        {
            // Any stops at the first element, so a lazy sequence is not fully enumerated.
            return self == null || !self.Any();
        }

        public static void ForEach<T>(this IEnumerable<T> self, Action<T> action)
        {
            foreach (T item in self)
                action(item);
        }

        public static string BuildAllMessagesAndStackTrace(this Exception exception)
        {
            var innerException = exception;

            var exceptionBuilder = new StringBuilder();

            exceptionBuilder.AppendLine("Builded exception stack trace:\nMessage:" + exception.Message + " \n\n" + exception.StackTrace);

            // Walks the InnerException chain to its end, appending one message and stack trace per
            // level; an exception with two nested inner exceptions yields three blocks.
            while (innerException.InnerException != null)
            {
                innerException = innerException.InnerException;

                exceptionBuilder.AppendLine(innerException.Message + " \n " + innerException.StackTrace);
            }

            return exceptionBuilder.ToString();
        }

        public static Expression<Func<T, bool>> Not<T>(this Expression<Func<T, bool>> one)
        {
            var parameter = one.Parameters[0];
            // Reuses the original parameter so the negated body stays bound to it; x => x > 5
            // becomes x => !(x > 5).
            return Expression.Lambda<Func<T, bool>>(Expression.Not(one.Body), parameter);
        }

        /// <summary>
        /// True when the string contains at least one digit anywhere; "a1" gives true.
        /// </summary>
        public static bool IsDigit(this string self) => Regex.IsMatch(self, @"\d");

        /// <summary>
        /// Lower-cases before comparing, so "ru-RU" matches but the neutral "ru" does not; a null
        /// culture gives false.
        /// </summary>
        public static bool IsRussianLanguage(this CultureInfo cultureInfo) => cultureInfo?.Name.ToLower() == "ru-ru";
    }
}
