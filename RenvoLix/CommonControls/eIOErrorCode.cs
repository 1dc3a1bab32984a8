namespace RenvoLix.CommonControls
{
    /// <summary>
    /// Result of checking a capture folder and file name.
    /// </summary>
    public enum eIOErrorCode
    {
        Success,
        FileNameInvalid,
        FolderAccessDenied,
        NetworkUnmapped
    }
}
