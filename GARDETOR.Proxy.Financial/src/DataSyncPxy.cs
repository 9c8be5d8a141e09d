using System;
using GARDETOR.Server.Financial;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Data.Metabase;
using GARDETOR.Data.Financial;
using System.Net;
using System.Security.Permissions;
using System.Security;

namespace GARDETOR.Proxy.Financial
{
	/// <summary>
	/// Client-end of the DataSync
	/// </summary>
	public class DataSyncPxy : BaseProxy
	{
		/// <summary>
		/// Remoting proxy for downloads and sync bookkeeping.
		/// </summary>
		private IDataSync proxy;
		
		public DataSyncPxy(string Server):base(Server)
		{
			proxy = (IDataSync)this.Create(typeof(DataSyncSvr));
		}

		public DataSyncPxy(string Server,string RemotingProtocol):base(Server,RemotingProtocol)
		{
			proxy = (IDataSync)this.Create(typeof(DataSyncSvr));
		}

		public override void Dispose()
		{
			dispose_(true);
			base.Dispose();
		}

        /// <summary>
        /// Builds a permission set with unrestricted security, socket, web and registry
        /// permissions, then asserts it.
        /// </summary>
        private void AssertPermission_()
        {
            /* Grant some permission while downloading HLOC data, 
			 * thus NO need to explicitly set permission in .NET wizard
			 * Ref. http://support.microsoft.com/default.aspx?scid=kb;en-us;828690,
			 * http://msdn.microsoft.com/library/?url=/library/en-us/cpguide/html/cpcondemonstrationrequestsdeniedpermissions.asp
			 */			
            PermissionSet ps = new PermissionSet(PermissionState.None);
            ps.AddPermission(new SecurityPermission(PermissionState.Unrestricted));
            ps.AddPermission(new SocketPermission(PermissionState.Unrestricted));
            ps.AddPermission(new WebPermission(PermissionState.Unrestricted));
            ps.AddPermission(new RegistryPermission(PermissionState.Unrestricted));
            ps.Assert();
        }

		private void dispose_(bool disposing)
		{
			if(disposing)
			{
				if(proxy!=null)
				{
					proxy.Dispose();
				}
			}
		}
		
		public void ThrowLog(Exception ex, string MethodName)
		{
			
		}
		/// <summary>
		/// Watchlist counter updates are fetched on demand, not tracked continuously. The sample
		/// shows one element per counter, with a LastUpdt timestamp.
		/// </summary>
		public string[] GetCounterUpdates(int UserId)
		{
			/*
			GetCounterUpdates()
			The feature which need to get the counter updates for a particular from WatchList. 
			This is on-demand basis since, most users rarely use the watchlist feature. 
			Therefore, there is no need to keep track of the update for those counters.
			Use this method, only the user choose to access the webservice feature.
			
			<?xml version="1.0" encoding="utf-8"?>
			<CounterList>
			  <bo_hk_SS_001 LastUpdt="2004-12-17 09:42:04"/>
			  <bo_hk_SS_340 LastUpdt="2004-12-17 09:25:45"/>
			  <bo_hk_SS_573 LastUpdt="2004-12-17 09:10:36"/>
			</CounterList>	
			*/
			string[] str=proxy.GetCounterUpdates(UserId);
			return str;
		}
		/// <summary>
		/// Not gated by validation, so it reaches the server in either mode.
		/// </summary>
		public string[] GetDownloadFredFiles(int UserId)
		{
			string[] str=proxy.GetDownloadFredFiles(UserId);
			return str;
		}
		public byte[] DownloadFredFile(int UserId,string Filename)
		{
			// An empty array, never null, is returned when not validated. Callers can test Length
			// to detect offline mode.
			byte[] b=new byte[0];
			if(LocalConfig.isValidated==true)
			{
				b=proxy.DownloadFredFile(UserId,Filename);
			}
			return b;
		}
		public bool UpdateLastfred(int UserId,string Filename)
		{
			// Offline, the update is skipped and false is reported, the same as a server-side
			// failure.
			bool flag=false;
			if(LocalConfig.isValidated==true)
			{
				flag=proxy.UpdateLastfred(UserId,Filename);
			}
			return flag;
		}
		public byte[] DownloadMsedTool(int UserId)
		{
			byte[] b=new byte[0];
			if(LocalConfig.isValidated==true)
			{
				b=proxy.DownloadMsedTool(UserId);
			}
			return b;
		}
		public byte[] DownloadMsedExtractTool(int UserId)
		{
			byte[] b=new byte[0];
			if(LocalConfig.isValidated==true)
			{
				b=proxy.DownloadMsedExtractTool(UserId);
			}
			return b;
		}
		public byte[] DownloadMsedText(int UserId)
		{
			byte[] b=new byte[0];
			if(LocalConfig.isValidated==true)
			{
				b=proxy.DownloadMsedText(UserId);
			}
			return b;
		}
		public DateTime GetLastmsed(int UserId)
		{
			DateTime dt=proxy.GetLastmsed(UserId);
			return dt;
		}
		/// <summary>
		/// An empty list is returned offline, so callers need no null check in that case.
		/// </summary>
		public CustomUserPackageInfo[] GetPackageList(int UserId)
		{
			CustomUserPackageInfo[] info=new CustomUserPackageInfo[0];
			if(LocalConfig.isValidated==true)
			{
				info=proxy.GetPackageList(UserId);
			}
			return info;
		}
		public string[] GetEodHistCopies(int UserId,int usertype)
		{
			string[] str=new string[0];
			if(LocalConfig.isValidated==true)
			{
				str=proxy.GetEodHistCopies(UserId,usertype);
			}
			return str;
		}
		/// <summary>
		/// Filename is passed to the server unchanged. An empty array means either offline or no
		/// data.
		/// </summary>
		public byte[] DownloadEodHist(int UserId,int usertype,string Filename)
		{
			byte[] b=new byte[0];
			if(LocalConfig.isValidated==true)
			{
				//for customer purpose, must allowed to download the prev day
				b=proxy.DownloadEodHist(UserId,usertype,Filename);
			}
			return b;
		}
		public byte[] DownloadEodLast(int UserId,int usertype)
		{
			byte[] b=new byte[0];
			if(LocalConfig.isValidated==true)
			{
				b=proxy.DownloadEodLast(UserId,usertype);
			}
			return b;
		}
		public bool UpdateLastmsed(int UserId)
		{
			bool flag=false;
			if(LocalConfig.isValidated==true)
			{
				flag=proxy.UpdateLastmsed(UserId);
			}
			return flag;
		}
		/// <summary>
		/// Overload carrying usertype. It follows the same offline rule of returning false.
		/// </summary>
		public bool UpdateLastmsed(int UserId,int usertype)
		{
			bool flag=false;
			if(LocalConfig.isValidated==true)
			{
				flag=proxy.UpdateLastmsed(UserId,usertype);
			}
			return flag;
		}
		public bool UpdateEodHist(int UserId,int usertype)
		{
			bool flag=false;
			if(LocalConfig.isValidated==true)
			{
				flag=proxy.UpdateEodHist(UserId,usertype);
			}
			return flag;
		}

    }
}
