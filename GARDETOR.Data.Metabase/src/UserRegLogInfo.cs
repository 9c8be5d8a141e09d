/*
 * Serializable, read-only registration log record whose values are all fixed by the constructor.
 * Its Compare, required by IMemInfoComparer, returns 0 for every pair, so sorting with it treats
 * all entries as equal and gives them no defined order.
 */
using System;

namespace GARDETOR.Data.Metabase
{
	[Serializable]
	public sealed class UserRegLogInfo:IMemInfoComparer
	{
		private int id;
		private int userid;
		private string appversion=String.Empty;
		private string activate_code=String.Empty;
		private string machineserial=String.Empty;
		private string register_code=String.Empty;

		public UserRegLogInfo()
		{
		}

		public UserRegLogInfo(	int	Id,
			int 	Userid,
			string   AppVersion,
			string Activate_code,
			string Machineserial,
			string Register_code)
		{
			// Values are stored unchecked; a null string replaces the empty default.
			id=Id;
			userid=Userid;
			appversion=AppVersion;
			activate_code=Activate_code;
			machineserial=Machineserial;
			register_code=Register_code;
		}

		public int Id
		{
			get
			{
				return id;
			}
		}

		public int Userid
		{
			get
			{
				return userid;
			}
		}

		public string AppVersion
		{
			get
			{
				return appversion;
			}
		}

		public string Activate_code
		{
			get
			{
				return activate_code;
			}
		}

		public string Machineserial
		{
			get
			{
				return machineserial;
			}
		}

		public string Register_code
		{
			get
			{
				return register_code;
			}
		}

		#region Sort
		public int Compare(string SortField,string SortOrder,object x,object y)
		{
			// Neither argument is cast, so any objects, even nulls, compare equal.
			return 0;
		}
		#endregion
	}
}
