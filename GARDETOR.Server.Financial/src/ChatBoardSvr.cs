/*
 * Remoting chat board service whose add, fetch and delete members return fixed values and keep no
 * state, so calls are independent of each other: Add and Delete report true, the date lookup gives
 * 0 and the size lookup an empty list.
 */
using System;
using System.Data.SqlClient;
using System.EnterpriseServices;
using System.Collections;
using GARDETOR.Data;
using GARDETOR.Data.Metabase;
using GARDETOR.Data.Financial;

namespace GARDETOR.Server.Financial
{
	public class ChatBoardSvr: MarshalByRefObject, IChatBoard, IDisposable
	{
        public ChatBoardSvr()
        {
        }

        #region IDisposable Members

        public void Dispose()
        {

        }

        #endregion

        #region .NET HttpServerUtility service

        /// <summary>
        /// Reports success whatever info holds, since info is never read, so a null argument also
        /// gives true.
        /// </summary>
        [AutoComplete]
        public bool Add(ChatBoardInfo info)
        {
            bool ret = true;

            return ret;
        }

        [AutoComplete(true)]
        public int Get(DateTime dt)

        {
            int ret = 0;
            return ret;
        }

        /// <summary>
        /// The list is new and empty for any ChatBoardSize, zero or negative included.
        /// </summary>
        [AutoComplete(true)]
        public ArrayList Get(int ChatBoardSize)
        {
             ArrayList ret = new ArrayList();
            return ret;
        }


        [AutoComplete(true)]
        public bool Delete(int Id) 
        {
            bool ret = true;
            
            return ret;
        }
     
        #endregion

        
        
    }
}
