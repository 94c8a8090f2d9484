/*
 * Contract for logging a named analytics event with string parameters.
 */
using System.Collections.Generic;

namespace Valbezo
{
	public interface AnalyticsDriver
	{
		void LogEvent(string sEventName, Dictionary<string, string> oDict);
	}
}
