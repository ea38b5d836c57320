using System;

namespace FenraNor
{
    /// <summary>
    /// Corners of a control to round.
    /// </summary>
    [Flags]
    public enum Corners
    {
        None = 0,
        TopLeft = 1,
        TopRight = 2,
        BottomLeft = 4,
        BottomRight = 8,
        All = TopLeft | TopRight | BottomLeft | BottomRight
    }

    /// <summary>
    /// Sides of a control.
    /// </summary>
    [Flags]
    public enum Sides
    {
        None = 0,
        Top = 1,
        Bottom = 2,
        Left = 4,
        Right = 8
    }

    public enum CollapsablePanelState
    {
        Expanded,
        Collapsed
    }

    /// <summary>
    /// Custom: the tab control paints its own tabs; Default: the control paints them.
    /// </summary>
    public enum TabControlDisplayManager
    {
        Default,
        Custom
    }

    public enum StackedDataGridViewColumnTypes
    {
        TextBox,
        CheckBox,
        Override,
        Alarm,
        BindStatus,
        Button,
        Image
    }

    /// <summary>
    /// A control whose corners can be rounded.
    /// </summary>
    public interface IRoundedControl
    {
        int CornerRadius { get; set; }
        Corners RoundCorners { get; set; }
    }
}
