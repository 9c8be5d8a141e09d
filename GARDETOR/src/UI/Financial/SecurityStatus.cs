/*
 * Lists three states for a security: unchanged, deleted or modified.
 */
namespace GARDETOR.UI.Financial
{
    public enum SecurityStatus
    {
        Unchanged,
        Deleted,
        Modified
    }
}
