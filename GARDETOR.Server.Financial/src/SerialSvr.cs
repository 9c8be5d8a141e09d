/*
 * Issues serial strings for remote callers; New is marked AutoComplete(false) and returns an empty
 * string for every tag, office and update flag.
 */
using System;

using System.EnterpriseServices;
using GARDETOR.Data.Metabase;

namespace GARDETOR.Server.Financial
{
	/// <summary>
	/// Summary description for SerialSvr.
	/// </summary>
	public class SerialSvr : MarshalByRefObject, ISerial, System.IDisposable
	{
		private DateTime dtObjectLife = DateTime.Now;

		public SerialSvr()
		{ }

		public void Dispose()
		{ }

		#region ISerial Members

		[AutoComplete(false)]
		public string New(SerialTag st, int OfficeId, bool Update) 
		{
			string Serial = string.Empty;

			return Serial;
		}
		#endregion
	}
}
