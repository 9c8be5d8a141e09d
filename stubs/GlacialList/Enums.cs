// Small working replacement for the third-party GlacialList control (GlacialComponents.Controls),
// written for this project from its callers: the enumerations they use.
namespace GlacialComponents.Controls
{
    /// <summary>
    /// Control a column shows when one of its cells is activated.
    /// </summary>
    public enum GLActivatedEmbeddedTypes
    {
        None,
        Button,
        CheckBox,
        TextBox
    }

    public enum GLControlStyles
    {
        XP
    }

    public enum GLGridLineStyles
    {
        gridSolid,
        gridNone
    }

    public enum GLGridLines
    {
        gridBoth,
        gridHorizontal
    }

    /// <summary>
    /// gridOnExists draws grid lines only where rows exist.
    /// </summary>
    public enum GLGridTypes
    {
        gridOnExists
    }

    /// <summary>
    /// None leaves the rows in the order they were added; InsertionSort sorts them (stably) when a
    /// column header is clicked.
    /// </summary>
    public enum SortTypes
    {
        None,
        InsertionSort
    }
}
