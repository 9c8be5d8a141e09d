/*
 * Serializable value holders for user and lookup data, with no behaviour beyond storing what they
 * are given. DescriptorCode pairs a code with a description; both are writable and start empty.
 * UserInfo keeps id, type, expiry and contact details fixed after construction, and only the SMS
 * and e-mail flag strings can be set later. UserVerboseInfo has every field writable but only one
 * constructor, which sets them all.
 */
using System;
using System.Security.Principal;

namespace GARDETOR.Data.Metabase
{
	[Serializable]
	public sealed class DescriptorCode
	{
		private string code=String.Empty;
		private string description=String.Empty;

		public DescriptorCode()
		{
		}

		public DescriptorCode(string Code,string Description)
		{
			code			=	Code;
			description		=	Description;
		}

		public string Code
		{
			get
			{
				return code;
			}
			set
			{
				code=value;
			}
		}

		public string Description
		{
			get
			{
				return description;
			}
			set
			{
				description=value;
			}
		}

	}



	[Serializable]
	public sealed class UserInfo 
	{
		private int userid;
		private byte usertype;
		/// <summary>
		/// Evaluated when the instance is created, so an object made with the parameterless
		/// constructor expires at its own creation time.
		/// </summary>
		private DateTime expiry=DateTime.Now;
		/// <summary>
		/// The flag fields hold strings, not booleans; both start as "N" unless the full
		/// constructor supplies other values.
		/// </summary>
		private string is_sms="N";
		private string is_email="N";
		private string email=String.Empty;
		private string mobile_no=String.Empty;

		public UserInfo()
		{
		}

		/// <summary>
		/// Arguments are stored as given, so a null string replaces the empty default.
		/// </summary>
		public UserInfo(	int	    UserId,
			byte   UserType,
			DateTime Expiry,
			string Is_Sms,
			string Is_Email,
			string Email,
			string Mobile_No)
		{
			userid=UserId;
			usertype=UserType;
			expiry=Expiry;
			is_sms=Is_Sms;
			is_email=Is_Email;
			email=Email;
			mobile_no=Mobile_No;
		}

		public int UserId
		{
			get
			{
				return userid;
			}
		}

		public byte UserType
		{
			get
			{
				return usertype;
			}
		}

		public DateTime Expiry
		{
			get
			{
				return expiry;
			}
		}

		public string Is_Sms
		{
			get
			{
				return is_sms;
			}
			set
			{
				is_sms=value;
			}
		}

		public string Is_Email
		{
			get
			{
				return is_email;
			}
			set
			{
				is_email=value;
			}
		}

		public string Email
		{
			get
			{
				return email;
			}
		}
		
		public string Mobile_No
		{
			get
			{
				return mobile_no;
			}
		}

	}

	[Serializable]
	public sealed class UserVerboseInfo
	{
		private int userid;
		/// <summary>
		/// The only constructor assigns every field, so these initial values are always
		/// overwritten, including the date a hundred years back.
		/// </summary>
		private DateTime expiry=DateTime.Now.AddYears(-100);
		private int usertype=0;
		private string useralias=String.Empty;
		private string firstname=String.Empty;

		public UserVerboseInfo(	int	      UserId,
		                       DateTime Expiry,
		                       int   UserType,
		                       string UserAlias,
		                       string FirstName)
		{
			userid=UserId;
			expiry=Expiry;
			usertype=UserType;
			useralias=UserAlias;
			firstname=FirstName;
		}

		public int UserId
		{
			get
			{
				return userid;
			}
			set
			{
				userid=value;
			}
		}

		public DateTime Expiry
		{
			get
			{
				return expiry;
			}
			set
			{
				expiry=value;
			}
		}

		public int UserType
		{
			get
			{
				return usertype;
			}
			set
			{
				usertype=value;
			}
		}

		public string UserAlias
		{
			get
			{
				return useralias;
			}
			set
			{
				useralias=value;
			}
		}

		public string FirstName
		{
			get
			{
				return firstname;
			}
			set
			{
				firstname=value;
			}
		}
	}
}
