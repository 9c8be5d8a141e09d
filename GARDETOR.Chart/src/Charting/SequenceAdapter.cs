using System;
using System.Collections;
using System.Data;
using GARDETOR.Chart;

namespace GARDETOR.Charting
{
	/// <summary>
	/// Reads a plot's values as points: Y from the ordinate data (or from the data source, a
	/// list or a table column named by the data member), X from the abscissa data or, without
	/// it, the position.
	/// </summary>
	public class SequenceAdapter
	{
		protected IList ordinate_;
		protected IList abscissa_;

		public SequenceAdapter(object dataSource, object dataMember, object ordinateData, object abscissaData)
		{
			ordinate_ = ordinateData as IList;
			if (ordinate_ == null && dataSource is IList)
				ordinate_ = (IList)dataSource;
			if (ordinate_ == null && dataSource is DataTable && dataMember != null)
			{
				ArrayList values = new ArrayList();
				foreach (DataRow row in ((DataTable)dataSource).Rows)
					values.Add(row[dataMember.ToString()]);
				ordinate_ = values;
			}
			abscissa_ = abscissaData as IList;
		}

		public int Count
		{
			get { return ordinate_ == null ? 0 : ordinate_.Count; }
		}

		public PointD this[int i]
		{
			get
			{
				double x = (abscissa_ != null && i < abscissa_.Count) ? toDouble_(abscissa_[i]) : i;
				return new PointD(x, toDouble_(ordinate_[i]));
			}
		}

		private static double toDouble_(object o)
		{
			if (o == null || o is DBNull) return double.NaN;
			if (o is DateTime) return ((DateTime)o).Ticks;
			return Convert.ToDouble(o);
		}

		public Axis SuggestYAxis()
		{
			return SuggestYAxis(double.MinValue, double.MaxValue);
		}

		/// <summary>
		/// The range of the values whose X lies between WorldMin and WorldMax, widened by 8%;
		/// without values the range is NaN, which the chart does not take in.
		/// </summary>
		public Axis SuggestYAxis(double WorldMin, double WorldMax)
		{
			double min = double.NaN, max = double.NaN;
			for (int i = 0; i < Count; i++)
			{
				PointD p = this[i];
				if (p.X < WorldMin || p.X > WorldMax || double.IsNaN(p.Y)) continue;
				if (double.IsNaN(min) || p.Y < min) min = p.Y;
				if (double.IsNaN(max) || p.Y > max) max = p.Y;
			}
			Axis a = new LinearAxis(min, max);
			a.IncreaseRange(0.08);
			return a;
		}
	}
}
