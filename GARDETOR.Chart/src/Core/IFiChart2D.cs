using System.Collections;
using System.Collections.Generic;

namespace GARDETOR.Chart
{
	/// <summary>
	/// What a plot or shape reads from the surface it is drawn on: the bar positions and the
	/// price records kept under an id (BaseId for the chart's own series).
	/// </summary>
	public interface IFiChart2D
	{
		List<string> this[string id] { get; }
		IList AbscissaData { get; }
		string BaseId { get; }
	}
}
