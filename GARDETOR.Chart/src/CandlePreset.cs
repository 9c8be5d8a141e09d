/*
 * Two fixed integer sizes, 5 and 270, as static properties.
 */
namespace GARDETOR.Chart
{
	public struct CandlePreset
	{
		public static int CHART_RIGHT_GAP { get { return 5; } }
		public static int CHART_MAX_WIDTH { get { return 270; } }
	}
}
