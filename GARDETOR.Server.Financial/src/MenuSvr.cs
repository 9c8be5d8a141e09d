/*
 * Answers menu permission checks for remote callers; HasRights returns false for every menu item
 * and session, and the private helpers neither read nor fill the menu configuration field.
 */
using System;

using System.EnterpriseServices;

namespace GARDETOR.Server.Financial
{
	/// <summary>
	/// Summary description for MenuSvr.
	/// </summary>
	public class MenuSvr : MarshalByRefObject, IMenu, System.IDisposable
	{
		private GARDETOR.Data.Metabase.MenuConf[] menuconf_;

		/// <summary>
		/// Holds the local time at which this instance was constructed.
		/// </summary>
		private DateTime dtObjectLife = DateTime.Now;

		public MenuSvr()
		{ }

		public void Dispose() 
		{ }
		#region IMenu Members

		[AutoComplete(false)]
		private void initMenuConfig_() 
		{ }

		[AutoComplete(false)]
		private bool isParentActive(int parent_Id) 
		{
			bool ret = false;

			return ret;
		}

		[AutoComplete(true)]
		public bool HasRights(string MenuItemText, GARDETOR.Data.Metabase.UserSession us) 
		{
			bool ret = false;

			return ret;
		}

		#endregion
	}
}
