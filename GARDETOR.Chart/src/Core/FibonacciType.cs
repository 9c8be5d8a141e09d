namespace GARDETOR.Chart
{
	/// <summary>
	/// Stored as the EnumId of a saved drawing, so the values must keep their order.
	/// </summary>
	public enum FibonacciType : byte { Retracement, Extension }
}
