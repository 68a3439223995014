/*
 * Common base for analytics messages sent through the MvvmCross messenger; it keeps the sender and
 * an optional string dictionary, which is null when omitted.
 */
using System.Collections.Generic;
using MvvmCross.Plugin.Messenger;

namespace WellaNor.Base.Core.Messages.Analytics
{
    public class BaseAnalyticsMessage : MvxMessage
    {
        public Dictionary<string, string> Data { get; }

        public BaseAnalyticsMessage(object sender, Dictionary<string, string> data = null) : base(sender)
        {
            Data = data;
        }
    }
}
