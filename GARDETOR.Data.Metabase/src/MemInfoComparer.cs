/*
 * Adapts IMemInfoComparer to IComparer: SortField is stored lowercased and SortOrder uppercased,
 * and Compare forwards both with the two items to Comparer, which must be set first.
 */
using System;
using System.Collections;

namespace GARDETOR.Data.Metabase
{
	/// <summary>
	/// A Sorting Comparer
	/// </summary>

	[Serializable]
	public sealed class MemInfoComparer : IComparer
	{
		private string _SortField;
		public string SortField
		{
			get
			{
				return _SortField;
			}
			set
			{
				// Assigning null throws, because ToLower runs on the value.
				_SortField = value.ToLower();
			}
		}

		private string _SortOrder;
		public string SortOrder
		{
			get
			{
				return _SortOrder;
			}
			set
			{
				_SortOrder = value.ToUpper();
			}
		}

		private IMemInfoComparer _comparer;
		public IMemInfoComparer Comparer
		{
			get
			{
				return _comparer;
			}
			set
			{
				_comparer = value;
			}
		}

		public int Compare(object x, object y)
		{
			return _comparer.Compare(SortField,SortOrder,x,y);
		}
	}

}
