// Stand-in for the commercial grid control C1.Win.C1FlexGrid (not available): the settings the
// address grids of 010 and 011 give the grid, one value each as the callers use them.
namespace C1.Win.C1FlexGrid
{
    /// <summary>Whether the user may drag columns to another place.</summary>
    public enum AllowDraggingEnum
    {
        None,
    }

    /// <summary>Whether a click on a column caption sorts the rows.</summary>
    public enum AllowSortingEnum
    {
        None,
    }

    /// <summary>Extra editing aids; None for plain editing.</summary>
    public enum EditFlags
    {
        None,
    }

    /// <summary>When the selected cell is highlighted.</summary>
    public enum HighLightEnum
    {
        Never,
    }

    /// <summary>What the Enter key does in the grid.</summary>
    public enum KeyActionEnum
    {
        None,
    }

    /// <summary>What the user selects.</summary>
    public enum SelectionModeEnum
    {
        Cell,
    }

    /// <summary>What Clear removes from a cell.</summary>
    public enum ClearFlags
    {
        /// <summary>The value and the image.</summary>
        Content,
    }
}

namespace C1.Win.C1FlexGrid.Util.BaseControls
{
    public enum BorderStyleEnum
    {
        FixedSingle,
    }
}
