// Stand-in for the elevated file-association server (ElevationObjectLib): only the interface that
// the program asks of the object it creates through the elevation moniker
// (UtilityFunctions.CreateElevationObject, IID from there). The server itself is not in the tree;
// where it is not registered, the program's calls there return null and it goes on without it.
using System.Runtime.InteropServices;

namespace ElevationObjectLib
{
    [ComImport, Guid("0BEA43B6-585D-425A-8809-5D7A16CB67E9"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IElevationObjectImpl
    {
        void CreateArbitraryFileAssoc([MarshalAs(UnmanagedType.BStr)] string bsKey, [MarshalAs(UnmanagedType.BStr)] string bsValueName, [MarshalAs(UnmanagedType.BStr)] string bsValue);
        void RemoveArbitraryFileAssoc([MarshalAs(UnmanagedType.BStr)] string bsExt);
        void CreateRegValue(int hRoot, [MarshalAs(UnmanagedType.BStr)] string bsKey, [MarshalAs(UnmanagedType.BStr)] string bsValueName, [MarshalAs(UnmanagedType.BStr)] string bsValue);
        void SetRegValue(int hRoot, [MarshalAs(UnmanagedType.BStr)] string bsKey, [MarshalAs(UnmanagedType.BStr)] string bsValueName, [MarshalAs(UnmanagedType.BStr)] string bsValue);
    }
}
