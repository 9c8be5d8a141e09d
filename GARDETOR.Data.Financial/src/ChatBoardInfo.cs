/*
 * Holds one chat board entry: an id, a user id, first name, nickname, message text and two
 * timestamps. Values are filled once through the constructor. The class implements
 * IMemInfoComparer so that a list of entries can be ordered by TranstampVR. Only TranstampVR can
 * be changed after construction, and every other value is fixed when the entry is created.
 */
#region "Using..."
using System;
using GARDETOR.Data.Metabase;
#endregion

namespace GARDETOR.Data.Financial
{
    #region "Class..."
    [Serializable()]
    public sealed class ChatBoardInfo : IMemInfoComparer
    {
        #region "private"
        private int id = 0;
        private int userid = 0;
        private string firstname = string.Empty;
        private string nickname = string.Empty;
        private string message = string.Empty;
        /// <summary>
        /// Both timestamps default to the construction moment minus one hundred years, computed
        /// separately for each instance. An entry built with the parameterless constructor
        /// therefore sorts ahead of any recent stamp in ascending order.
        /// </summary>
        private DateTime transtampvr = DateTime.Now.AddYears(-100);
        private DateTime chatstamp = DateTime.Now.AddYears(-100);
        #endregion

        public ChatBoardInfo() { }

        /// <summary>
        /// Stores every argument as given, with no checks. A null string replaces the empty-string
        /// default and is later returned as null.
        /// </summary>
        public ChatBoardInfo(int Id,
            int Userid,
            string Firstname,
            string Nickname,
            string Message,
            DateTime TranstampVR,
            DateTime Chatstamp)
        {
            id = Id;
            userid = Userid;
            firstname = Firstname;
            nickname = Nickname;
            message = Message;
            transtampvr = TranstampVR;
            chatstamp = Chatstamp;
        }

        #region Reader properties...
        /// <summary>
        /// Id property.
        /// </summary>
        public int Id
        {
            get
            {
                return id;
            }
        }

        /// <summary>
        /// Userid property.
        /// </summary>
        public int Userid
        {
            get
            {
                return userid;
            }
        }

        /// <summary>
        /// Firstname property.
        /// </summary>
        public string Firstname
        {
            get
            {
                return firstname;
            }
        }

        /// <summary>
        /// Nickname property.
        /// </summary>
        public string Nickname
        {
            get
            {
                return nickname;
            }
        }

        /// <summary>
        /// Message property.
        /// </summary>
        public string Message
        {
            get
            {
                return message;
            }
        }
        #endregion

        #region Read/Write properties...
        /// <summary>
        /// TranstampVR property.
        /// </summary>
        public DateTime TranstampVR
        {
            get
            {
                return transtampvr;
            }
            set
            {
                transtampvr = value;
            }
        }

        /// <summary>
        /// Chatstamp property.
        /// </summary>
        public DateTime Chatstamp
        {
            get
            {
                return chatstamp;
            }
        }
        #endregion

        /// <summary>
        /// SortField is matched against the lower-cased TranstampVR column name from Tchatboard, so
        /// the caller must pass it in lower case. SortOrder must be exactly "ASC" for ascending,
        /// and any other value, including "asc", sorts descending. Both objects are cast directly,
        /// so an object of another type throws InvalidCastException.
        /// </summary>
        public int Compare(string SortField, string SortOrder, object x, object y)
        {
            Tchatboard _columns = new Tchatboard();
            ChatBoardInfo _x = (ChatBoardInfo)x;
            ChatBoardInfo _y = (ChatBoardInfo)y;

            //Sort by TranstampVR
            if (SortField == _columns.TranstampVR.ToLower())
            {
                if (SortOrder == "ASC")
                    return DateTime.Compare(_x.TranstampVR, _y.TranstampVR);
                else
                    return DateTime.Compare(_y.TranstampVR, _x.TranstampVR);
            }

            // Any unmatched SortField still orders ascending by TranstampVR and ignores SortOrder.
            return DateTime.Compare(_x.TranstampVR, _y.TranstampVR);
        }
    }
    #endregion
}
