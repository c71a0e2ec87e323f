// Stand-in for Unity Analytics: CustomEvent prints one line instead of sending the event.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult
	{
		Ok
	}

	public static class Analytics
	{
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			var pairs = eventData == null ? Enumerable.Empty<string>() : eventData.Select(p => p.Key + "=" + p.Value);
			Console.Out.WriteLine("Analytics: " + customEventName + " {" + string.Join(",", pairs) + "}");
			return AnalyticsResult.Ok;
		}
	}
}
