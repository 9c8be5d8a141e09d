using GARDETOR.Data.Metabase;

namespace GARDETOR.Server.Financial
{
	/// <summary>
	/// Summary description for IMenu.
	/// </summary>
	public interface IMenu
	{
		/// <summary>
		/// Contract implemented by MenuSvr.
		/// </summary>
		bool HasRights(string MenuItemText, UserSession us);
	}
}
