/*
 * Ordering contract: compares two objects by a named field and sort direction.
 */
#region Using Directives
#endregion
  
namespace GARDETOR.Data.Metabase
{
    public interface IMemInfoComparer
    {
        int Compare(string SortField, string SortOrder, object x, object y);
    }
}
