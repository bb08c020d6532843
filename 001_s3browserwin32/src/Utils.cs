/*
 * Maps three numeric status codes to named strings from StringTable and back, logging a warning
 * for any unrecognised value.
 */
using System;

public class RequestContext
{
	public String Name;
	public DateTime Timestamp;
}

public static class StatusCodes
{
	public static String GetStatusName(int statusCode)
	{
		switch(statusCode)
		{
			case 0: return StringTable.Get(35919);
			case 1: return StringTable.Get(35958);
			case 2: return StringTable.Get(27642);
			default: Logger.Instance.LogWarning(StringTable.Get(27618)); break;
		}

		return StringTable.Get(27195);
	}

	public static int GetStatusCode(String statusName)
	{
		if (statusName != null)
		{
			if (statusName == StringTable.Get(35919)) return 0;
			if (statusName == StringTable.Get(35958)) return 1;
			if (statusName == StringTable.Get(27642)) return 2;
		}

		// A null or unknown name logs a warning and returns 3, a code GetStatusName does not map
		// back.
		Logger.Instance.LogWarning(StringTable.Get(27171) + statusName);

		return 3;
	}
}
