namespace GARDETOR.Chart
{
	/// <summary>
	/// The legend text of a chart at the bar under the mouse; isCurrent is false when the
	/// mouse is past the data.
	/// </summary>
	public class LegendInfo
	{
		private string label_ = string.Empty;
		private bool iscurrent_;

		public LegendInfo(string label, bool isCurrent)
		{
			label_ = label;
			iscurrent_ = isCurrent;
		}

		public string Label
		{
			get { return label_; }
			set { label_ = value; }
		}

		public bool isCurrent
		{
			get { return iscurrent_; }
			set { iscurrent_ = value; }
		}
	}
}
