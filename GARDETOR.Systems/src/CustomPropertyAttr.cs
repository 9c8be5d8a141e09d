using System;

namespace GARDETOR.Systems
{
	/// <summary>
	/// Marks a property as calculated (not entered by the user) and/or as a system column (not shown).
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class CustomPropertyAttr : Attribute
	{
		private bool iscalculated_;
		private bool issystem_;

		public CustomPropertyAttr(bool isCalculated)
		{
			iscalculated_ = isCalculated;
		}

		public CustomPropertyAttr(bool isCalculated, bool isSystem)
		{
			iscalculated_ = isCalculated;
			issystem_ = isSystem;
		}

		public bool isCalculated
		{
			get { return iscalculated_; }
		}

		public bool isSystem
		{
			get { return issystem_; }
		}
	}
}
