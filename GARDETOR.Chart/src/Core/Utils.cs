using System;
using System.Collections;
using System.Collections.Generic;

namespace GARDETOR.Chart
{
	public static class Utils
	{
		/// <summary>
		/// Smallest and largest number in the list; NaN and null entries are skipped. An empty
		/// list gives NaN for both.
		/// </summary>
		public static void ArrayMinMax(IList a, out double min, out double max)
		{
			min = double.NaN;
			max = double.NaN;
			if (a == null) return;
			foreach (object o in a)
			{
				if (o == null) continue;
				double v = (o is DateTime) ? ((DateTime)o).Ticks : Convert.ToDouble(o);
				if (double.IsNaN(v)) continue;
				if (double.IsNaN(min) || v < min) min = v;
				if (double.IsNaN(max) || v > max) max = v;
			}
		}

		/// <summary>
		/// Smallest and largest of one price field over price records.
		/// </summary>
		public static void ArrayMinMax(List<string> hloc, PriceType type, out double min, out double max)
		{
			List<double> values = new List<double>();
			if (hloc != null)
			{
				for (int i = 0; i < hloc.Count; i++)
					values.Add(PriceOf(new PointHLOC(i, hloc[i]), type));
			}
			ArrayMinMax(values, out min, out max);
		}

		internal static double PriceOf(PointHLOC p, PriceType type)
		{
			switch (type)
			{
				case PriceType.ctOpen: return p.Open;
				case PriceType.ctHigh: return p.High;
				case PriceType.ctLow: return p.Low;
				default: return p.Close;
			}
		}
	}
}
