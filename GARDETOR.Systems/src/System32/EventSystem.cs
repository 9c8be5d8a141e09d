using System;
using System.Diagnostics;

namespace GARDETOR.Systems.System32
{
	/// <summary>
	/// Event log of the program: one line per call on the trace listeners, under the log name.
	/// </summary>
	public static class EventSystem
	{
		public static void Log(string logName, Type source, EventType type, string message)
		{
			Log(logName, source, string.Empty, type, message);
		}

		public static void Log(string logName, Type source, string method, EventType type, string message)
		{
			Trace.WriteLine(String.Format("{0:yyyy-MM-dd HH:mm:ss} {1} {2}.{3}: {4}", DateTime.Now, type, source == null ? string.Empty : source.FullName, method, message), logName);
		}
	}
}
