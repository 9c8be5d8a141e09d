using System;
using System.Collections.Generic;

namespace GARDETOR.Chart
{
	/// <summary>
	/// Date of the bar at a position on the X axis.
	/// </summary>
	public delegate DateTime GetDateDelegate(int index);
	/// <summary>
	/// Dates of all bars, in X axis order.
	/// </summary>
	public delegate List<DateTime> GetDateListDelegate();
}
