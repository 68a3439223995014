/*
 * Analytics message that carries an AppState value alongside the data dictionary kept by
 * BaseAnalyticsMessage.
 */
using System.Collections.Generic;
using WellaNor.Base.Core.Models.Analytics;

namespace WellaNor.Base.Core.Messages.Analytics
{
	public class AppAnalyticsMessage : BaseAnalyticsMessage
	{
		public AppState State { get; private set; }

		public AppAnalyticsMessage(object sender, AppState state, Dictionary<string, string> data) : base(sender, data)
		{
			State = state;
		}
	}
}
