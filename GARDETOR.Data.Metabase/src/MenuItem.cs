/*
 * Serializable menu data: MenuItemData is an immutable label plus active flag, and MenuConf is a
 * plain record of public fields with empty-string defaults.
 */
using System;
using System.Web;
using System.Security.Permissions;
using System.Security.Principal;

using GARDETOR.Systems;

namespace GARDETOR.Data.Metabase
{
	[Serializable]
	public sealed class MenuItemData
	{
		/// <summary>
		/// Always overwritten, since the only constructor assigns it.
		/// </summary>
		private string m_ = "Home";
		private bool isactive_;

		public MenuItemData(string MenuItem,bool IsActive)
		{
			m_=MenuItem;
			isactive_=IsActive;
		}

		public string MenuItem
		{
			get 
			{
				return m_;
			}
		}

		public bool IsActive
		{
			get 
			{
				return isactive_;
			}
		}
	}

	[Serializable]
	public sealed class MenuConf
	{
		public int ID;
		public int Parent_ID;
		public bool Is_Active;
		public bool Is_General;
		public string Menu_Label=String.Empty;
		public string Menu_URL=String.Empty;
		public string Menu_Role=String.Empty;
	}

}
