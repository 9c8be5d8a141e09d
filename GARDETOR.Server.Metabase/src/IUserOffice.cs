/*
 * Declares operations on user-office records. A record is addressed by a user id or alias paired
 * with an office id, and records can also be listed by system id.
 */
using System.Collections;
using GARDETOR.Data.Metabase;

namespace GARDETOR.Server.Metabase
{
	public interface IUserOffice
	{
		bool Add(ArrayList data);
		bool Update(int UserId, int OfficeId, ArrayList data);
		bool UpdateUser(int UserId, string FirstName, string LastName);
		bool Delete(int UserId, int OfficeId);
		ArrayList Get();
		ArrayList Get(string SystemId) ;      
		ArrayList Get(int UserId, int OfficeId, string Search);
		UserOfficeInfo Get(int UserId, int OfficeId);
		UserOfficeInfo Get(string UserAlias, int OfficeId);
	}
}
