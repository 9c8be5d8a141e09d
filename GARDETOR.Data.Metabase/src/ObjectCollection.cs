/*
 * Exposes NameObjectCollectionBase's keyed storage publicly, with access by position or by key and
 * a search by value.
 */
using System;
using System.Collections.Specialized;

namespace GARDETOR.Data.Metabase
{
	[Serializable]
	public sealed class ObjectCollection:NameObjectCollectionBase
	{
		public ObjectCollection()
		{
		}

		public void Clear()
		{
			BaseClear();
		}

		public void Add(string Key,object Value)
		{
			BaseAdd(Key,Value);
		}

		public void Remove(string Key)
		{
			BaseRemove(Key);
		}

		public void RemoveAt(int Index)
		{
			BaseRemoveAt(Index);
		}

		/// <summary>
		/// Scans values in stored order and returns the first index whose value equals Value as a
		/// string, or -1. For example, values "a","b","b" give 1 for "b". A non-string value throws
		/// on the cast.
		/// </summary>
		public int ItemByValue(string Value)
		{
			int r=-1;
			object[] objz=BaseGetAllValues();
			for (int i=0;i<objz.Length;i++)
			{
				if ((string)objz[i]==Value)
				{
					r=i;
					break;
				}
			}
			return r;
		}

		public object this[int Index]
		{
			get
			{
				return BaseGet(Index);
			}
			set
			{
				BaseSet(Index,value);
			}
		}

		public object this[string Key]
		{
			get
			{
				return BaseGet(Key);
			}
			set
			{
				BaseSet(Key,value);
			}
		}
	}
}
