using GARDETOR.Chart;

namespace GARDETOR.Charting
{
	/// <summary>
	/// A plot of one value per bar.
	/// </summary>
	public interface ISequencePlot : IPlot
	{
	}
}
