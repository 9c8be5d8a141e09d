/*
 * Internal byte enum choosing a week (0) or month (1) filter period.
 */
namespace GARDETOR.UI.Component
{
    internal enum DataFilterPeriod : byte
    {
        dfWeek = 0,
        dfMonth = 1
    }
}
