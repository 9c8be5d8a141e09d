namespace GARDETOR.Server.Financial
{
	/// <summary>
	/// Summary description for IProcessQueue.
	/// </summary>
	public interface IProcessQueue
	{
		/// <summary>
		/// The bool reports the outcome of a queue pass.
		/// </summary>
		bool ProcessEmail();
	}
}
