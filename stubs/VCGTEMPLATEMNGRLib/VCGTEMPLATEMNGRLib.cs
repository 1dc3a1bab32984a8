// Stand-in for the encoder's template manager (VCGTEMPLATEMNGRLib). The encoder is not rebuilt:
// load keeps the templates named in the given profile files (each Template element with a Name
// attribute, as in BuzzEncoder.xml), the filter set is kept as given, and the iterator answers the
// loaded templates in file order.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml;

namespace VCGTEMPLATEMNGRLib
{
    public enum _enVCGAccessMode { ACCESSMODE_READONLY = 1 }
    public enum _enVCGBasicFileTypes { eFT_Video = 1 }
    public enum _enVCGPurposeTypes { ePT_Web = 1 }
    public enum _enVCGVideoStandardTypes { VST_UnKnown = 0 }

    public struct VCGTemplateFilterSet
    {
        public _enVCGBasicFileTypes m_eBaseType;
        public _enVCGPurposeTypes m_ePurposeType;
        public _enVCGVideoStandardTypes m_eVideoStandardType;
        public int m_dwAspectRatio;
    }

    public class VCGTemplate
    {
        public string Name { get; set; }
    }

    public interface IVCGTemplateManager2
    {
        int Mode { set; }
    }

    public class VCGTemplateManagerClass : IVCGTemplateManager2
    {
        private readonly List<VCGTemplate> m_Templates = new List<VCGTemplate>();
        private VCGTemplateFilterSet m_FilterSet;
        private int m_Next;

        /// <summary>The stand-in only reads profiles, so the access mode is not kept.</summary>
        public int Mode { set { } }

        /// <summary>pathList holds a string[] of profile file paths.</summary>
        public void load(ref object pathList, bool bAppend, int lReserved1, int lReserved2)
        {
            if (!bAppend)
                m_Templates.Clear();
            foreach (string path in (string[])pathList)
            {
                XmlDocument profile = new XmlDocument();
                profile.XmlResolver = null;
                profile.Load(path);
                foreach (XmlAttribute name in profile.SelectNodes("//Template/@Name"))
                    m_Templates.Add(new VCGTemplate { Name = name.Value });
            }
            ResetIterator();
        }

        public void ResetIterator()
        {
            m_Next = 0;
        }

        /// <summary>Throws COMException past the last template.</summary>
        public void GetNextTemplate(ref VCGTemplate ppTemplate)
        {
            if (m_Next >= m_Templates.Count)
                throw new COMException("No more templates", unchecked((int)0x80004005));
            ppTemplate = m_Templates[m_Next++];
        }

        /// <summary>Writes into ppFilterSet a pointer to a copy of the filter set, which the caller frees with FreeCoTaskMem.</summary>
        public void GetFilterInfo(IntPtr ppFilterSet)
        {
            IntPtr copy = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(VCGTemplateFilterSet)));
            Marshal.StructureToPtr(m_FilterSet, copy, false);
            Marshal.WriteIntPtr(ppFilterSet, copy);
        }

        public void SetFilterInfo(ref VCGTemplateFilterSet pFilterSet)
        {
            m_FilterSet = pFilterSet;
        }
    }
}
