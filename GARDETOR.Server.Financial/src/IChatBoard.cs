/*
 * Declares a disposable chat-board contract to add an entry, delete one by Id, and read an int by
 * date or an ArrayList by board size.
 */
using System;

using GARDETOR.Data.Financial;
using System.Collections;

namespace GARDETOR.Server.Financial
{
	/// <summary>
	/// Summary description for IChatBoard.
	/// </summary>
	public interface IChatBoard : System.IDisposable
	{
		bool Add(ChatBoardInfo info);

		int Get(DateTime dt);

		ArrayList Get(int ChatBoardSize);

		bool Delete(int Id);
	}
}
