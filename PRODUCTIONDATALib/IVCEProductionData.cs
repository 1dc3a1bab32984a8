namespace PRODUCTIONDATALib
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The production: its panels (clips at the even indices, transitions between them), undo
    /// blocks, and the file it is saved to. Member order must match the native vtable.
    /// </summary>
    [Guid("0B7E3A52-91C4-4D6F-8A2E-5C13F9D04B77")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IVCEProductionData
    {
        void NewProduction();
        void LoadProduction([In, MarshalAs(UnmanagedType.BStr)] string bsFileName, [In] uint dwMode);
        void SaveAsProduction([In, MarshalAs(UnmanagedType.BStr)] string bsFileName);
        /// <summary>
        /// Fills a set of VCEPRODUCTIONSTATUSEnum bits.
        /// </summary>
        void IsDirty(ref uint pdwStatus);
        void SaveProductionToXML([In, MarshalAs(UnmanagedType.IUnknown)] object piElement);
        void LoadProductionFromXML([In, MarshalAs(UnmanagedType.IUnknown)] object piElement);
        /// <summary>
        /// varFiles holds an array of paths; the IDs of the new panels come back in varPanelIDs.
        /// </summary>
        void AddSourceFiles([In, MarshalAs(UnmanagedType.Struct)] ref object varFiles, [In] int nPanel, [In] bool bUseNativeAudio, [MarshalAs(UnmanagedType.Struct)] ref object varPanelIDs);
        void DeletePanel([In] int nPanel);
        /// <summary>
        /// Inserts at nPanel the panels last copied (GraphProcessClass.CopyPanels).
        /// </summary>
        void PastePanels([In] int nPanel, [MarshalAs(UnmanagedType.Struct)] ref object varPanelIDs);
        void GetNumberOfPanels(ref int pnPanels);
        void GetPanelAt([In] double dOffset, ref int pnPanel);
        void GetPanelBaseObject([In] int nPanel, [MarshalAs(UnmanagedType.IUnknown)] out object ppiObject);
        void GetObjectByID([In] int lID, [MarshalAs(UnmanagedType.IUnknown)] ref object ppiObject);
        /// <summary>
        /// The production object, which implements IProductionInfo and IParentObject.
        /// </summary>
        void GetProductionObj([MarshalAs(UnmanagedType.IUnknown)] out object ppiProduction);
        void SetDefaultStillDuration([In] double dDuration);
        void StartUndoRedoBlock();
        void EndUndoRedoBlock([In] bool bCommit);
        void UndoLast();
        void RedoLast();
        bool UseSourceAspectRatio { [param: In] set; }
    }
}
