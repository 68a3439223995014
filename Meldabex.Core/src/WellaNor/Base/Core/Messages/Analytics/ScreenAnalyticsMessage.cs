/*
 * Analytics message naming a screen and its ScreenState; name, state and data are all required
 * constructor arguments, and the data goes to the base.
 */
using System.Collections.Generic;
using WellaNor.Base.Core.Models.Analytics;

namespace WellaNor.Base.Core.Messages.Analytics
{
	public class ScreenAnalyticsMessage : BaseAnalyticsMessage
	{
		public ScreenState ScreenState { get; private set; }

		public string ScreenName { get; private set; }

        public ScreenAnalyticsMessage(object sender, string screenName, ScreenState screenState, Dictionary<string, string> data) : base(sender, data)
        {
            ScreenName = screenName; 
            ScreenState = screenState;
        }
    }
}
