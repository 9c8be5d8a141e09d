/*
 * Declares generic add, update, delete and get operations on ArrayList data, keyed by a string.
 */
using System.Collections;
using GARDETOR.Data;

namespace GARDETOR.Server.Metabase
{
	public interface IdbCommon
	{
		bool Add(ArrayList data);
		bool Update(string key, ArrayList data);
		bool Delete(string key);
		ArrayList Get();
		ArrayList Get(string key); 
	}
}
