/*
 * A byte-sized comparison choice: greater, less, or any value.
 */
namespace GARDETOR.Financial.Reader
{
    public enum ValueCompareSign : byte
    {
        vcGreater = 0,
        vcLess = 1,
        vcAnyValue = 2
    }
}
