/*
 * Analytics message carrying an exception's message, its stack trace and whether it was fatal; the
 * data dictionary must be passed explicitly but may be null.
 */
using System.Collections.Generic;

namespace WellaNor.Base.Core.Messages.Analytics
{
	public class ExceptionAnalyticsMessage : BaseAnalyticsMessage
	{
		public string Message { get; }

		public string StackTrace { get; }

		public bool IsFatal { get; }

		public ExceptionAnalyticsMessage(object sender, string message, string stackTrace, bool isFatal, Dictionary<string, string> data) : base(sender, data)
		{
            StackTrace = stackTrace;
            IsFatal = isFatal;
			Message = message;
		}
	}
}
