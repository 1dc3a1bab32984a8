namespace RenvoLix.CommonControls
{
    /// <summary>
    /// Kind of a section on the track. Canvas children are kept in this order, so a later kind is
    /// drawn above an earlier one; Unknown matches any kind in the look-ups.
    /// </summary>
    public enum ScreenMaskType
    {
        Unknown,
        Deleted,
        Kept,
        PreviewMark,
        SpliceMark,
        SpliceMask
    }
}
