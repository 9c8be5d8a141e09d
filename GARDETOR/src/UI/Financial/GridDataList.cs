/*
 * Keeps an ordered, id-tagged list of user grid columns that round-trips through XmlBase. The xml
 * constructor rebuilds one UserGridColumn per parsed element, and Value writes every column back
 * out under the same id.
 */
using System;
using System.Collections.Generic;
using GARDETOR.Systems;

namespace GARDETOR.UI.Financial
{
	public sealed class UserGridColumnList:XmlBase
	{
		private List<UserGridColumn> itemlist=new List<UserGridColumn>();
		string id_= string.Empty;
		public UserGridColumnList(string Id)
		{
			id_= Id;
		}
		public UserGridColumnList(string Id,string xmldata):base(xmldata)
		{
			id_= Id;
			itemlist=new List<UserGridColumn>(this.EleCount);
			for(int i=0;i<this.EleCount;i++)
			{
				itemlist.Add(new UserGridColumn());
				SetPropertiesValue(i,itemlist[i]);
			}

		}

		public override string Value
		{
			get
			{
				// Each read rebuilds the xml from the current list, so changes made through Add,
				// Insert, Remove or List appear in the next Value.
				Initialize();
				for(int i=0;i<itemlist.Count;i++)
					BuildXmlProperties(i,itemlist[i],typeof(UserGridColumn));

				return Finalize (id_);
			}
		}
		public void Insert(int index,UserGridColumn item)
		{
			itemlist.Insert(index,item);
		}
		public void Remove(string Name)
		{
			// Matching ignores case by lowering both sides, and only the first match is removed.
			for(int i=0;i<itemlist.Count;i++)
				if(itemlist[i].ColumnName.ToLower()==Name.ToLower())
				{
					itemlist.RemoveAt(i);
					return;
				}
		}
		public void Add(UserGridColumn item)
		{
			itemlist.Add(item);
		}
        public List<UserGridColumn> List
		{
			get 
			{
				return itemlist;	
			}
		}

		public string[] ToArray()
		{
			string[] lst=new string[itemlist.Count];
			for(int i=0;i<itemlist.Count;i++)
			{
				// Names are returned lower-cased. The string constructor also lowers them, but the
				// setter stores them as given.
				lst[i]= itemlist[i].ColumnName.ToLower();
			}
			return lst;
		}

	}

	[Serializable]
	public sealed class UserGridColumn
	{
		private string columnname_= String.Empty;
		public UserGridColumn()
		{}

		public UserGridColumn(string ColumnName)
		{
			columnname_= ColumnName.ToLower();
		}

		public string ColumnName
		{
			get {return columnname_;}
			set {columnname_= value;}
		}
	}

}
