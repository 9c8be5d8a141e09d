namespace GARDETOR.Financial.Reader
{
    /// <summary>
    /// Where an add-on window (e.g. the chart file dialog) opens.
    /// </summary>
    public enum AddonWindowLocation
    {
        CenterScreen,
        CenterParent
    }
}
