/*
 * Levels written by name into each DebugSystem and EventSystem trace line.
 */
namespace GARDETOR.Systems.System32
{
	public enum EventType
	{
		None,
		Information,
		Warning,
		Error,
		EventLog,
		System
	}
}
