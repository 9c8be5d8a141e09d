/*
 * Three byte-sized outcomes an activation attempt can report, numbered 0 to 2.
 */
#region Using Directives
#endregion

  
namespace GARDETOR.Data.Metabase
{
    public enum ActivateStatus : byte
    {
        asActivated,
        asPrevActivated,
        asInvalidCode
    }
}
