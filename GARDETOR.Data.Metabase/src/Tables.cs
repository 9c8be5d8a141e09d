/*
 * Central names for the user and system tables and their columns. SysTables returns each table
 * name as a constant string. Each T-prefixed class pairs a TableName method that reads from
 * SysTables with readonly instance fields holding column names, so callers create an instance to
 * read them. The strings act as keys elsewhere: UserPackageInfo.Compare, for example, lowercases
 * Tuserpackage's names and matches them against sort fields, so renaming one changes which sort
 * field selects it.
 */
using System;
using System.Diagnostics;
using System.IO;
using GARDETOR.Systems;

namespace GARDETOR.Data.Metabase
{
	public sealed class SysTables
	{
		/// <summary>
		/// Passes the current directory, the separator, the process name and ".exe.config" to
		/// StringEx.Add. It returns that path only if the file exists, otherwise an empty string.
		/// The result depends on the working directory, not on where the executable lives.
		/// </summary>
		private static string LocalConfigFile
		{
			get
			{
				string localcfgfile=
					StringEx.Add(Environment.CurrentDirectory.ToString(),Path.DirectorySeparatorChar,Process.GetCurrentProcess().ProcessName.ToString(),".exe.config");

				if (File.Exists(localcfgfile))
					return localcfgfile;
				else
					return String.Empty;
			}
		}

		public SysTables()
		{
		}

		/// <summary>
		/// Each property returns a fixed literal, and the table classes' TableName methods return
		/// these, so a change here renames the table for all of them.
		/// </summary>
		public static string Users
		{
			get
			{
				return "Users";
			}
		}

		public static string UserPackage
		{
			get
			{
				return "UserPackage";
			}
		}

		public static string UserCompany
		{
			get
			{
				return "UserCompany";
			}
		}

		public static string UserRegLog
		{
			get
			{
				return "UserRegLog";
			}
		}

		public static string UserOffice
		{
			get
			{
				return "UserOffice";
			}
		}

		public static string SystemDb
		{
			get
			{
				return "SystemDb";
			}
		}
	}

	/// <summary>
	/// Column names for the Users table; they mirror the fields UsersInfo holds, plus transtamp,
	/// which UsersInfo does not carry.
	/// </summary>
	[Serializable]
	public sealed class Tusers
	{
		public string TableName()
		{
			return SysTables.Users;
		}
		public readonly string userid ="userid";
		public readonly string useralias="useralias";
		public readonly string firstname="firstname";
		public readonly string lastname="lastname";
		public readonly string officecount="officecount";
		public readonly string passwordraw="passwordraw";
		public readonly string passwordhash="passwordhash";
		public readonly string roles="roles";
		public readonly string salt="salt";
		public readonly string activate_code="activate_code";
		public readonly string activate_lic="activate_lic";
		public readonly string is_activate="is_activate";
		public readonly string transtamp="transtamp";
	}

	/// <summary>
	/// Column names for the registration log; UserRegLogInfo carries all of them except transtamp.
	/// </summary>
	[Serializable]
	public sealed class Tuserreglog
	{
		public string TableName()
		{
			return SysTables.UserRegLog;
		}
		public readonly string id="id";
		public readonly string userid="userid";
		public readonly string appversion="appversion";
		public readonly string activate_code="activate_code";
		public readonly string machineserial="machineserial";
		public readonly string register_code="register_code";
		public readonly string transtamp="transtamp";
	}

	/// <summary>
	/// TypeDesc is the one mixed-case name here. UserPackageInfo.Compare lowercases every name
	/// before matching, so case changes here do not alter sorting, but spelling changes do.
	/// </summary>
	[Serializable]
	public sealed class Tuserpackage
	{
		public string TableName()
		{
			return SysTables.UserPackage;
		}
		public readonly string id="id";
		public readonly string userid="userid";
		public readonly string usertype="usertype";
		public readonly string TypeDesc="TypeDesc";
		public readonly string lastexpiry="lastexpiry";
		public readonly string servicebegin="servicebegin";
		public readonly string serviceexpiry="serviceexpiry";
		public readonly string transtamp="transtamp";
	}

	[Serializable]
	public sealed class Tusercompany
	{
		public string TableName()
		{
			return SysTables.UserCompany;
		}
		public readonly string companyid="companyid";
		public readonly string companyname="companyname";
		public readonly string companyreg_no="companyreg_no";
		public readonly string parentid="parentid";
		public readonly string address1="address1";
		public readonly string address2="address2";
		public readonly string address3="address3";
		public readonly string address4="address4";
		public readonly string postcode="postcode";
		public readonly string state="state";
		public readonly string countrycode="countrycode";
		public readonly string mobile_no1="mobile_no1";
		public readonly string tel_no1="tel_no1";
		public readonly string tel_no2="tel_no2";
		public readonly string fax_no1="fax_no1";
		public readonly string contact_p1="contact_p1";
		public readonly string contact_p2="contact_p2";
		public readonly string effectivedate="effectivedate";
		public readonly string lastvisit="lastvisit";
		public readonly string email="email";
		public readonly string website="website";
		public readonly string remarks="remarks";
		public readonly string transtamp="transtamp";
	}

	[Serializable]
	public sealed class Tsystemdb
	{
		public string TableName()
		{
			return SysTables.SystemDb;
		}
		public readonly string id="id";
		public readonly string officecode="officecode";
		public readonly string officedesc="officedesc";
		public readonly string serverip="serverip";
		public readonly string systemdb="systemdb";
		public readonly string transtamp="transtamp";
	}

	/// <summary>
	/// Column names for user-office rows; the VR-suffixed names keep mixed case exactly as written.
	/// </summary>
	[Serializable]
	public sealed class Tuseroffice
	{
		public string TableName()
		{
			return SysTables.UserOffice;
		}
		public readonly string userid="userid";
		public readonly string UserAliasVR="UserAliasVR";
		public readonly string FirstNameVR="FirstNameVR";
		public readonly string LastNameVR="LastNameVR";
		public readonly string Mobile_noVR="Mobile_noVR";
		public readonly string officeid="officeid";
		public readonly string OfficeCodeVR="OfficeCodeVR";
		public readonly string OfficeDescVR="OfficeDescVR";
		public readonly string companyid="companyid";
		public readonly string systemid="systemid";
		public readonly string RolesVR="RolesVR";
		public readonly string transtamp="transtamp";
	}
}
