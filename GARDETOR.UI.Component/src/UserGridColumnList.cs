/*
 * Keeps a named list of grid column names and converts it to and from XML through XmlBase. The XML
 * constructor lets the base parse the data, then fills one UserGridColumn per element by index.
 * Value rebuilds the XML from the current list under the id.
 */
using System;
using System.Collections.Generic;
using GARDETOR.Systems;

namespace GARDETOR.UI.Component
{
	/// <summary>
	/// Summary description for UserGridColumnList.
	/// </summary>
    public sealed class UserGridColumnList : XmlBase
    {
        private List<UserGridColumn>	itemlist = new List<UserGridColumn>();
        private string 	id_		= string.Empty;

        public UserGridColumnList(string Id)
        {
            id_ = Id;
        }
        public UserGridColumnList(string Id, string xmldata)
            : base(xmldata)
        {
            id_ = Id;
            // Each item is added before SetPropertiesValue fills it, so index i always refers to
            // the new element.
            itemlist = new List<UserGridColumn>(base.EleCount);
            for (int i = 0; i < base.EleCount; i++)
            {
                itemlist.Add(new UserGridColumn());
                SetPropertiesValue(i, itemlist[i]);
            }
        }

        public override string Value
        {
            get
            {
                Initialize();
                for (int i = 0; i < itemlist.Count; i++)
                    BuildXmlProperties(i, itemlist[i], typeof(UserGridColumn));
                return Finalize(id_);
            }
        }

        public void Add(UserGridColumn item) { itemlist.Add(item); }
        /// <summary>
        /// Returns the live list, so changes to it show up in the next Value.
        /// </summary>
        public List<UserGridColumn> List
        {
            get
            {
                return itemlist;
            }
        }

        /// <summary>
        /// Return Userlist as array of string
        /// </summary>
        public string[] ToArray()
        {
            string[] data = new string[itemlist.Count];
            // Names are lower-cased here because names set through the property keep their casing.
            for (int i = 0; i < itemlist.Count; i++) data[i] = itemlist[i].ColumnName.ToLower();
            return data;
        }
    }
}
