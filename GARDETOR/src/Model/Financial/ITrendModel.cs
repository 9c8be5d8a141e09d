namespace GARDETOR.Model.Financial
{
    /// <summary>
    /// A model drawn as plots over the price chart (moving averages, bands, channels, SAR,
    /// Ichimoku). Create is that of ITrend.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface ITrendModel : ITrend
    {
    }
}
