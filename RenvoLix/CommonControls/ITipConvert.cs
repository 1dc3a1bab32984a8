namespace RenvoLix.CommonControls
{
    /// <summary>
    /// Turns a track value into the text of the playhead's tool tip.
    /// </summary>
    public interface ITipConvert
    {
        string TipFromValue(double Value);
    }
}
