using System.Drawing;

namespace GARDETOR.Chart
{
	/// <summary>
	/// Anything the chart surface can draw against a pair of physical axes.
	/// </summary>
	public interface IDrawable
	{
		void Draw(Graphics g, PhysicalAxis xAxis, PhysicalAxis yAxis);
	}

	/// <summary>
	/// A drawable that suggests its own axes and shows itself in the legend.
	/// </summary>
	public interface IPlot : IDrawable
	{
		string Label { get; set; }
		bool ShowInLegend { get; set; }
		void DrawInLegend(Graphics g, Rectangle startEnd);
		Axis SuggestXAxis();
		Axis SuggestYAxis();
	}
}
