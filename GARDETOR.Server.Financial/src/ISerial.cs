namespace GARDETOR.Server.Financial
{
	/// <summary>
	/// Summary description for ISerial.
	/// </summary>
	public interface ISerial
	{
		/// <summary>
		/// Update is a plain flag; the shown implementation ignores every argument.
		/// </summary>
		string New(SerialTag st, int OfficeId, bool Update);
	}

	/// <summary>
	/// Backed by a byte; reordering the members changes the values sent to remote clients.
	/// </summary>
	public enum SerialTag : byte
	{ TReceipt, OReceipt }
}
