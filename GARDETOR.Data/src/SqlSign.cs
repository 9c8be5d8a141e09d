namespace GARDETOR.Data
{
	/// <summary>Comparison of a condition.</summary>
	public enum SqlSign
	{
		Eq
	}

	/// <summary>Kind of condition (In: the field is in a list of values).</summary>
	public enum SqlCondition
	{
		In
	}
}
