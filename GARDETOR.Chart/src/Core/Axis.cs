using System;
using System.Collections.Generic;
using System.Drawing;

namespace GARDETOR.Chart
{
	/// <summary>
	/// A world range with the settings the chart surface reads when it draws the axis: ticks,
	/// tick text and the axis label.
	/// </summary>
	public abstract class Axis : ICloneable
	{
		private double worldmin_;
		private double worldmax_;
		private bool hidden_;
		private bool hideticktext_;
		private string label_ = string.Empty;
		private Font labelfont_ = new Font("Arial", 8);
		private int labeloffset_;
		private bool labeloffsetabsolute_;
		private bool autoscaletext_;
		private bool autoscaleticks_ = true;
		private int minphysicallargetickstep_ = 30;
		private string numberformat_;
		private bool ticktextnexttoaxis_ = true;
		private object parent_;

		protected Axis(double worldMin, double worldMax)
		{
			worldmin_ = worldMin;
			worldmax_ = worldMax;
		}

		public double WorldMin
		{
			get { return worldmin_; }
			set { worldmin_ = value; }
		}

		public double WorldMax
		{
			get { return worldmax_; }
			set { worldmax_ = value; }
		}

		public double WorldLength
		{
			get { return worldmax_ - worldmin_; }
		}

		public bool Hidden { get { return hidden_; } set { hidden_ = value; } }
		public bool HideTickText { get { return hideticktext_; } set { hideticktext_ = value; } }
		public string Label { get { return label_; } set { label_ = value; } }
		public Font LabelFont { get { return labelfont_; } set { labelfont_ = value; } }
		/// <summary>
		/// Room kept beside the axis for its tick text and label, in pixels when
		/// LabelOffsetAbsolute is set, otherwise added to the measured tick text.
		/// </summary>
		public int LabelOffset { get { return labeloffset_; } set { labeloffset_ = value; } }
		public bool LabelOffsetAbsolute { get { return labeloffsetabsolute_; } set { labeloffsetabsolute_ = value; } }
		/// <summary>
		/// When set, tick text grows and shrinks with the length of the axis.
		/// </summary>
		public bool AutoScaleText { get { return autoscaletext_; } set { autoscaletext_ = value; } }
		/// <summary>
		/// When set, the tick spacing follows the axis length alone; otherwise ticks are at
		/// least MinPhysicalLargeTickStep pixels apart.
		/// </summary>
		public bool AutoScaleTicks { get { return autoscaleticks_; } set { autoscaleticks_ = value; } }
		public int MinPhysicalLargeTickStep { get { return minphysicallargetickstep_; } set { minphysicallargetickstep_ = value; } }
		public string NumberFormat { get { return numberformat_; } set { numberformat_ = value; } }
		/// <summary>
		/// When false, tick text is aligned to the outer edge of the room beside the axis.
		/// </summary>
		public bool TickTextNextToAxis { get { return ticktextnexttoaxis_; } set { ticktextnexttoaxis_ = value; } }
		/// <summary>
		/// The plot that suggested this axis, if any.
		/// </summary>
		public object Parent { get { return parent_; } set { parent_ = value; } }

		/// <summary>
		/// Widens the range on both sides by the given share of its length: 0.08 on 100..200
		/// gives 92..208.
		/// </summary>
		public void IncreaseRange(double percent)
		{
			double range = WorldLength * percent;
			worldmin_ -= range;
			worldmax_ += range;
		}

		public abstract object Clone();

		protected void CopyTo(Axis a)
		{
			a.worldmin_ = worldmin_;
			a.worldmax_ = worldmax_;
			a.hidden_ = hidden_;
			a.hideticktext_ = hideticktext_;
			a.label_ = label_;
			a.labelfont_ = labelfont_;
			a.labeloffset_ = labeloffset_;
			a.labeloffsetabsolute_ = labeloffsetabsolute_;
			a.autoscaletext_ = autoscaletext_;
			a.autoscaleticks_ = autoscaleticks_;
			a.minphysicallargetickstep_ = minphysicallargetickstep_;
			a.numberformat_ = numberformat_;
			a.ticktextnexttoaxis_ = ticktextnexttoaxis_;
			a.parent_ = parent_;
		}

		/// <summary>
		/// Grows this range to take in the other's.
		/// </summary>
		internal void Merge(Axis a)
		{
			if (a == null || double.IsNaN(a.WorldMin) || double.IsNaN(a.WorldMax)) return;
			if (double.IsNaN(worldmin_) || a.WorldMin < worldmin_) worldmin_ = a.WorldMin;
			if (double.IsNaN(worldmax_) || a.WorldMax > worldmax_) worldmax_ = a.WorldMax;
		}

		/// <summary>
		/// World positions of the large ticks for an axis drawn physicalLength pixels long.
		/// Steps are 1, 2 or 5 times a power of ten.
		/// </summary>
		internal List<double> LargeTicks(double physicalLength)
		{
			List<double> ticks = new List<double>();
			double length = WorldLength;
			if (!(length > 0) || physicalLength < 1) return ticks;
			int minstep = autoscaleticks_ ? 50 : Math.Max(minphysicallargetickstep_, 1);
			double raw = length * minstep / physicalLength;
			double mag = Math.Pow(10, Math.Floor(Math.Log10(raw)));
			double step = mag;
			foreach (double m in new double[] { 1, 2, 5, 10 })
			{
				step = m * mag;
				if (step >= raw) break;
			}
			for (double t = Math.Ceiling(worldmin_ / step) * step; t <= worldmax_; t += step)
				ticks.Add(Math.Abs(t) < step * 1e-9 ? 0 : t);
			return ticks;
		}

		internal virtual string TickText(double world)
		{
			return world.ToString(string.IsNullOrEmpty(numberformat_) ? "#,0.###" : numberformat_);
		}
	}

	public class LinearAxis : Axis
	{
		public LinearAxis(double worldMin, double worldMax) : base(worldMin, worldMax)
		{
		}

		public override object Clone()
		{
			LinearAxis a = new LinearAxis(WorldMin, WorldMax);
			CopyTo(a);
			return a;
		}
	}

	/// <summary>
	/// An axis whose world values are DateTime ticks.
	/// </summary>
	public class DateTimeAxis : Axis
	{
		public DateTimeAxis(double worldMin, double worldMax) : base(worldMin, worldMax)
		{
		}

		public override object Clone()
		{
			DateTimeAxis a = new DateTimeAxis(WorldMin, WorldMax);
			CopyTo(a);
			return a;
		}

		internal override string TickText(double world)
		{
			long ticks = (long)Math.Max(DateTime.MinValue.Ticks, Math.Min(DateTime.MaxValue.Ticks, world));
			return new DateTime(ticks).ToString(string.IsNullOrEmpty(NumberFormat) ? "d" : NumberFormat);
		}
	}
}
