using System;
using System.Diagnostics;

namespace GARDETOR.Systems.System32
{
	/// <summary>
	/// Debug trace of the program: one line per call on the trace listeners.
	/// </summary>
	public static class DebugSystem
	{
		public static void Log(Type source, string method, string message)
		{
			Log(source, method, message, EventType.Information);
		}

		public static void Log(Type source, string method, string message, EventType type)
		{
			Trace.WriteLine(String.Format("{0:yyyy-MM-dd HH:mm:ss} {1} {2}.{3}: {4}", DateTime.Now, type, source == null ? string.Empty : source.FullName, method, message), "Debug");
		}
	}
}
