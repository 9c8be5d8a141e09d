/*
 * Remoting quotes service with lookups by code pattern, board and market category, user and
 * counter code. The list lookups return new empty ArrayLists, the byte lookups zero-length arrays
 * and GetView a new QuoteViewInfo, and no member reads data or shares state.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.EnterpriseServices;
using GARDETOR.Data;
using GARDETOR.Data.Financial;
using GARDETOR.Data.Metabase;

namespace GARDETOR.Server.Financial
{
    public class QuotesSvr : MarshalByRefObject, IQuotes, IDisposable
    {
        public QuotesSvr() {}

        public void Dispose() {}



        /// <summary>
        /// Byte-backed choice between list output at 0 and byte output at 1.
        /// </summary>
        private enum QuotesFormatType : byte
        {
            qfArrayList = (byte)0,
            qfByte = (byte)1
        }

        

        [AutoComplete(true)]
        public ArrayList Get(string Cntr_code_like)
        {
            
            ArrayList ret = new ArrayList();

             

            return ret;
        }

        
        [AutoComplete(true)]
        public ArrayList Get(string Board_cat, string Market_cat)
        {
            ArrayList ret = new ArrayList();

            
            
            return ret;
        }


        /// <summary>
        /// Zero-length array rather than null for every UserId.
        /// </summary>
        [AutoComplete(true)]
        public byte[] Get(int UserId)
        {
            
            byte[] ret = new byte[0];
            
            return ret;
        }


        [AutoComplete(true)]
        public byte[] GetPrices(int UserId, string Cntr_code)
        {
            
            byte[] ret = new byte[0];
            
            return ret;
        }


        /// <summary>
        /// Always a new object, so callers never receive null, even for an unknown code.
        /// </summary>
        [AutoComplete(true)]
        public QuoteViewInfo GetView(string Cntr_code)
        {
            
            QuoteViewInfo ret = new QuoteViewInfo();

            return ret;
        }
    }

}
