/*
 * Read-only system settings drawn from an XML file in a configuration folder. The folder comes
 * from the giconfig environment variable or, if that is unset, is a giconfig folder under windir.
 * Each static property passes its tag and a default to read_, which opens the file afresh on every
 * access, so edits to the file apply on the next read. A missing file or tag yields the default.
 */
using System;
using System.IO;
using GARDETOR.Systems.Common;

namespace GARDETOR.Data.Metabase
{
	public sealed class SystemInfo
	{
		private static string custom_folder = Environment.GetEnvironmentVariable("giconfig");
		/// <summary>
		/// If windir is unset, concatenation treats the null as empty, giving a path that starts
		/// with the separator.
		/// </summary>
		private static string default_folder = Environment.GetEnvironmentVariable("windir")+Path.DirectorySeparatorChar.ToString()+@"giconfig";
		/// <summary>
		/// Static initializers run in declaration order, so folder and config rely on the fields
		/// above them; moving them up would make them read null. Only an unset variable falls back
		/// to the default folder; an empty one is still used.
		/// </summary>
		private static string folder = custom_folder==null?default_folder:custom_folder;
		private static string config=folder+Path.DirectorySeparatorChar.ToString()+"GARDETOR.System.config.xml";

		public SystemInfo()
		{
		}

		private static string read_(string tag,string defaultvalue)
		{
			if(File.Exists(config))
			{
				XmlReader reader=new XmlReader(config);
				try
				{
					// The indexer is consulted twice: once to detect a missing tag, and once for
					// the value.
					return reader[tag]==null? defaultvalue : reader[tag].ToString();
				}
				finally
				{
					reader=null;
				}
			}
			else
			{
				return defaultvalue;
			}
		}

		public static string DBDateFormat
		{
			get { return read_("DBDateFormat","yyyy-MM-dd"); }
		}

		public static string DBTimeFormat
		{
			get { return read_("DBTimeFormat","HHmmss"); }
		}

		public static string DBDateTimeFormat
		{
			get { return read_("DBDateTimeFormat","yyyy-MM-dd HH:mm:ss"); }
		}

		public static string EmailExpression
		{
			get { return read_("EmailExpression",@"\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*"); }
		}

		public static string LogFile
		{
			get { return read_("LogFile",String.Empty); }
		}

		public static string LogEventName
		{
			get { return read_("LogEventName","GI_Services"); }
		}

		public static string DocPath
		{
			get { return read_("DocPath",String.Empty); }
		}

		public static string AppServer
		{
			get { return read_("AppServer",@"127.0.0.1"); }
		}

		public static string ServerProtocol
		{
			get { return read_("ServerProtocol","http"); }
		}

		public static int DbAccessType
		{
			// int.Parse throws FormatException if the configured value is not an integer.
			get { return int.Parse(read_("DbAccessType","4")); }
		}

		public static string SystemConn
		{
			get { return read_("SystemConn",String.Empty); }
		}

		public static string SmtpServer
		{
			get { return read_("SmtpServer",String.Empty); }
		}

		public static string SmtpServerPort
		{
			get { return read_("SmtpServerPort",String.Empty); }
		}

		public static string SmtpServerAuthUser
		{
			get { return read_("SmtpServerAuthUser",String.Empty); }
		}

		public static string SmtpServerAuthPwd
		{
			get { return read_("SmtpServerAuthPwd",String.Empty); }
		}

		public static string FromEmail
		{
			get { return read_("FromEmail","financial@company.example"); }
		}

		public static string AdminEmail
		{
			get { return read_("AdminEmail","admin@company.example"); }
		}

		public static string InfoEmail
		{
			get { return read_("InfoEmail","info@company.example"); }
		}

		//sms
		public static string SmsCenter
		{
			get { return read_("SmsCenter",String.Empty); }
		}

		public static string SmsId
		{
			get { return read_("SmsId",String.Empty); }
		}

		public static string SmsUid
		{
			get { return read_("SmsUid",String.Empty); }
		}

		public static string SmsPwd
		{
			get { return read_("SmsPwd",String.Empty); }
		}
	}
}
