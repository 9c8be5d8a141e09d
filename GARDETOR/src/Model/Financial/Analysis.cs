namespace GARDETOR.Model.Financial
{
    /// <summary>
    /// Position of a model's output series in TAmodelInfo.Values; Line is the main line.
    /// </summary>
    public enum Analysis
    {
        Line = 0
    }
}
