using System;
using System.Collections;
using GARDETOR.Chart;

namespace GARDETOR.Charting
{
	/// <summary>
	/// A plot of one value per bar (OrdinateData), placed on the surface that holds it.
	/// </summary>
	public abstract class BaseSequencePlot : BasePlot
	{
		private object ordinateData_;
		private bool drawzerovalue_ = true;
		internal IFiChart2D surface_;

		public object OrdinateData
		{
			get { return ordinateData_; }
			set { ordinateData_ = value; }
		}

		/// <summary>
		/// When false, zero values are gaps: not drawn and not counted in the Y range.
		/// </summary>
		public bool DrawZeroValue
		{
			get { return drawzerovalue_; }
			set { drawzerovalue_ = value; }
		}

		protected virtual IList Abscissa
		{
			get { return null; }
		}

		internal SequenceAdapter Adapter()
		{
			return new SequenceAdapter(DataSource, DataMember, OrdinateData, Abscissa);
		}

		internal bool isShown(double y)
		{
			return !double.IsNaN(y) && (drawzerovalue_ || y != 0);
		}

		/// <summary>
		/// Lowest and highest shown value of the bars between xmin and xmax; false when there
		/// is none.
		/// </summary>
		internal virtual bool YRange(double xmin, double xmax, out double min, out double max)
		{
			min = double.NaN;
			max = double.NaN;
			SequenceAdapter cd = Adapter();
			for (int i = 0; i < cd.Count; i++)
			{
				PointD p = cd[i];
				if (p.X < xmin || p.X > xmax || !isShown(p.Y)) continue;
				if (double.IsNaN(min) || p.Y < min) min = p.Y;
				if (double.IsNaN(max) || p.Y > max) max = p.Y;
			}
			return !double.IsNaN(min);
		}

		/// <summary>
		/// The legend text at a bar: LabelFormat filled with the bar's value, or empty when the
		/// bar has no shown value.
		/// </summary>
		internal virtual string ValueText(int index)
		{
			SequenceAdapter cd = Adapter();
			if (index < 0 || index >= cd.Count || !isShown(cd[index].Y)) return string.Empty;
			string format = this is VolumePlot ? ((VolumePlot)this).OrdinateFormat : Formatter.PriceFormat;
			return Format(LabelFormat, cd[index].Y.ToString(format));
		}

		internal static string Format(string format, params object[] args)
		{
			object[] padded = new object[Math.Max(10, args.Length)];
			for (int i = 0; i < padded.Length; i++)
				padded[i] = i < args.Length ? args[i] : string.Empty;
			try { return string.Format(string.IsNullOrEmpty(format) ? "{0}" : format, padded); }
			catch (FormatException) { return format + " " + string.Join(" ", args); }
		}

		/// <summary>
		/// Pixels between neighbouring bars on the X axis.
		/// </summary>
		internal static float BarSpacing(PhysicalAxis xAxis)
		{
			return Math.Abs(xAxis.WorldToPhysical(1, false).X - xAxis.WorldToPhysical(0, false).X);
		}
	}
}
