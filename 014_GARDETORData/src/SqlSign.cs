namespace GARDETOR.Data
{
	/// <summary>Comparison of a condition.</summary>
	public enum SqlSign
	{
		Equal,
		Eq = Equal
	}

	/// <summary>How a condition joins the ones before it (In: the value is a list).</summary>
	public enum SqlCondition
	{
		And,
		In
	}
}
