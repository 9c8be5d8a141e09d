/*
 * Contract for objects that decide whether a given user session has access.
 */
#region Using Directives
#endregion
  
namespace GARDETOR.Data.Metabase
{
	public interface IAccess
	{
		bool HasRights(UserSession us);
	}
}
