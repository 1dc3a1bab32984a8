// Stand-in for the production-data engine (PRODUCTIONDATALib.VCEProductionClass): it keeps the
// production in memory (panels: clips with transitions between them; background music; metadata;
// background and frame rate), keeps undo/redo by blocks, and saves the production as an XML file that
// LoadProduction reads back. It is also its own production object (IProductionInfo, IParentObject).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace PRODUCTIONDATALib
{
    public class VCEProductionClass : IVCEProductionData, IEditData, IProductionInfo, IParentObject
    {
        const int E_INVALIDARG = unchecked((int)0x80070057);

        internal readonly List<PanelObject> Panels = new List<PanelObject>();
        readonly List<SourceObject> m_Audio = new List<SourceObject>();
        readonly Dictionary<string, string> m_MetaData = new Dictionary<string, string>();
        readonly Stack<string> m_Undo = new Stack<string>(), m_Redo = new Stack<string>();
        int m_NextID;
        double m_StillDuration, m_FrameRate, m_AspectRatio;
        uint m_BackgroundColor;
        ENM_BACKGROUND_TYPE m_BackgroundType;
        bool m_UseSourceAspectRatio;
        string m_Saved, m_BlockStart, m_Copied;
        int m_BlockDepth;

        public VCEProductionClass()
        {
            NewProduction();
        }

        internal static Exception NotCalled([CallerMemberName] string member = null) =>
            new NotSupportedException(member + " is not part of the production-data stand-in");

        #region Saving and loading
        internal XElement ToXml() => new XElement("Production",
            new XAttribute("nextID", m_NextID), new XAttribute("stillDuration", m_StillDuration),
            new XAttribute("frameRate", m_FrameRate), new XAttribute("aspectRatio", m_AspectRatio),
            new XAttribute("useSourceAspectRatio", m_UseSourceAspectRatio), new XAttribute("backgroundType", (int)m_BackgroundType),
            new XAttribute("backgroundColor", m_BackgroundColor),
            new XElement("Panels", Panels.Select(p => p.ToXml())),
            new XElement("Audio", m_Audio.Select(a => a.ToXml())),
            new XElement("MetaData", m_MetaData.Select(m => new XElement("Item", new XAttribute("tag", m.Key), XElement.Parse(m.Value)))));

        void FromXml(XElement e)
        {
            m_NextID = (int)e.Attribute("nextID");
            m_StillDuration = (double)e.Attribute("stillDuration");
            m_FrameRate = (double)e.Attribute("frameRate");
            m_AspectRatio = (double)e.Attribute("aspectRatio");
            m_UseSourceAspectRatio = (bool)e.Attribute("useSourceAspectRatio");
            m_BackgroundType = (ENM_BACKGROUND_TYPE)(int)e.Attribute("backgroundType");
            m_BackgroundColor = (uint)e.Attribute("backgroundColor");
            Panels.Clear();
            Panels.AddRange(e.Element("Panels").Elements().Select(p => PanelObject.FromXml(this, p, (int)p.Attribute("id"))));
            m_Audio.Clear();
            m_Audio.AddRange(e.Element("Audio").Elements().Select(a => (SourceObject)PanelObject.FromXml(this, a, (int)a.Attribute("id"))));
            m_MetaData.Clear();
            foreach (XElement item in e.Element("MetaData").Elements())
                m_MetaData[(string)item.Attribute("tag")] = item.Elements().First().ToString(SaveOptions.DisableFormatting);
        }

        string Snapshot() => ToXml().ToString(SaveOptions.DisableFormatting);

        void Restore(string snapshot) => FromXml(XElement.Parse(snapshot));

        public void NewProduction()
        {
            m_NextID = 1;
            m_StillDuration = 3.5;
            m_FrameRate = 29.97;
            m_AspectRatio = 4.0 / 3.0;
            m_UseSourceAspectRatio = false;
            m_BackgroundType = ENM_BACKGROUND_TYPE.enFillColor;
            m_BackgroundColor = 0;
            Panels.Clear();
            m_Audio.Clear();
            m_MetaData.Clear();
            m_Undo.Clear();
            m_Redo.Clear();
            m_Saved = Snapshot();
        }

        public void SaveAsProduction(string bsFileName)
        {
            try
            {
                ToXml().Save(bsFileName);
            }
            catch (Exception e) when (!(e is COMException))
            {
                throw new COMException(e.Message, e.HResult);
            }
            m_Saved = Snapshot();
        }

        /// <summary>
        /// The stand-in keeps only data, so every load mode reads the whole file the same way.
        /// </summary>
        public void LoadProduction(string bsFileName, uint dwMode)
        {
            try
            {
                FromXml(XElement.Load(bsFileName));
            }
            catch (Exception e) when (!(e is COMException))
            {
                throw new COMException(e.Message, e.HResult);
            }
            m_Undo.Clear();
            m_Redo.Clear();
            m_Saved = Snapshot();
        }

        public void IsDirty(ref uint pdwStatus)
        {
            pdwStatus = Snapshot() != m_Saved ? (uint)VCEPRODUCTIONSTATUSEnum.VCE_PRODSTAT_PRODDATA_CHANGED : 0;
        }

        /// <summary>
        /// Writes the production into the element (an MSXML2 element), as its text.
        /// </summary>
        public void SaveProductionToXML(object piElement)
        {
            ((MSXML2.IXMLDOMNode)piElement).text = Snapshot();
        }

        public void LoadProductionFromXML(object piElement)
        {
            string snapshot = ((MSXML2.IXMLDOMNode)piElement).text;
            if (snapshot.Length == 0)
                throw new COMException("The element holds no production", E_INVALIDARG);
            Restore(snapshot);
        }
        #endregion

        #region Panels
        internal double StartOf(PanelObject panel) => Panels.TakeWhile(p => p != panel).Sum(p => p.Duration);

        PanelObject PanelAt(int nPanel)
        {
            if (nPanel < 0 || nPanel >= Panels.Count)
                throw new COMException("No panel " + nPanel, E_INVALIDARG);
            return Panels[nPanel];
        }

        SourceObject NewSource(string file)
        {
            double length = MediaSource.Check(file);
            short kind = MediaSource.KindOf(file);
            return new SourceObject(this, m_NextID++, file, kind, kind == MediaSource.Still ? m_StillDuration : length);
        }

        /// <summary>
        /// Inserts the clips at nPanel so that clips and transitions keep alternating: at a clip's
        /// index the new clip goes before it with a transition after; at a transition's index, or
        /// at the end, a transition goes first.
        /// </summary>
        public void AddSourceFiles(ref object varFiles, int nPanel, bool bUseNativeAudio, ref object varPanelIDs)
        {
            List<int> ids = new List<int>();
            int pos = Math.Max(0, nPanel);
            foreach (string file in (IEnumerable)varFiles)
            {
                SourceObject clip = NewSource(file);
                ids.Add(clip.ID);
                if (Panels.Count == 0)
                {
                    Panels.Add(clip);
                    pos = 1;
                    continue;
                }
                pos = Math.Min(pos, Panels.Count);
                TransitionObject transition = new TransitionObject(this, m_NextID++);
                bool atClip = pos < Panels.Count && pos % 2 == 0;
                Panels.InsertRange(pos, atClip ? new PanelObject[] { clip, transition } : new PanelObject[] { transition, clip });
                pos += 2;
            }
            varPanelIDs = ids.ToArray();
        }

        public void DeletePanel(int nPanel)
        {
            Panels.Remove(PanelAt(nPanel));
        }

        internal void DeletePanels(int[] panels)
        {
            foreach (PanelObject panel in panels.Select(PanelAt).ToArray())
                Panels.Remove(panel);
        }

        /// <summary>
        /// Keeps a copy of the panels for PastePanels and returns it as XML.
        /// </summary>
        internal string CopyPanels(int[] panels)
        {
            m_Copied = new XElement("Panels", panels.Select(i => PanelAt(i).ToXml())).ToString(SaveOptions.DisableFormatting);
            return m_Copied;
        }

        public void PastePanels(int nPanel, ref object varPanelIDs)
        {
            if (m_Copied == null)
                throw new COMException("Nothing has been copied", E_INVALIDARG);
            List<PanelObject> pasted = XElement.Parse(m_Copied).Elements().Select(e => PanelObject.FromXml(this, e, m_NextID++)).ToList();
            Panels.InsertRange(Math.Max(0, Math.Min(nPanel, Panels.Count)), pasted);
            varPanelIDs = pasted.Select(p => p.ID).ToArray();
        }

        internal void SetTransitionStyle(string style)
        {
            foreach (TransitionObject transition in Panels.OfType<TransitionObject>())
                transition.Style = style;
        }

        public void GetNumberOfPanels(ref int pnPanels)
        {
            pnPanels = Panels.Count;
        }

        /// <summary>
        /// The panel playing at dOffset; past the end, the last panel; -1 when there is none.
        /// </summary>
        public void GetPanelAt(double dOffset, ref int pnPanel)
        {
            double start = 0;
            pnPanel = Panels.Count - 1;
            for (int i = 0; i < Panels.Count; i++)
            {
                start += Panels[i].Duration;
                if (dOffset < start)
                {
                    pnPanel = i;
                    return;
                }
            }
        }

        public void GetPanelBaseObject(int nPanel, out object ppiObject)
        {
            ppiObject = PanelAt(nPanel);
        }

        public void GetObjectByID(int lID, ref object ppiObject)
        {
            ppiObject = Panels.Concat(m_Audio).FirstOrDefault(o => o.ID == lID);
        }

        public void GetProductionObj(out object ppiProduction)
        {
            ppiProduction = this;
        }

        public void SetDefaultStillDuration(double dDuration)
        {
            m_StillDuration = dDuration;
        }

        public bool UseSourceAspectRatio { set { m_UseSourceAspectRatio = value; } }
        #endregion

        #region Undo and redo
        /// <summary>
        /// Blocks nest; the outermost one becomes one undo step when it ends committed, and is
        /// rolled back when it ends uncommitted. Edits outside a block are not recorded.
        /// </summary>
        public void StartUndoRedoBlock()
        {
            if (m_BlockDepth++ == 0)
                m_BlockStart = Snapshot();
        }

        public void EndUndoRedoBlock(bool bCommit)
        {
            if (m_BlockDepth == 0 || --m_BlockDepth > 0)
                return;
            if (!bCommit)
            {
                Restore(m_BlockStart);
                return;
            }
            m_Undo.Push(m_BlockStart);
            m_Redo.Clear();
        }

        public void UndoLast()
        {
            Step(m_Undo, m_Redo);
        }

        public void RedoLast()
        {
            Step(m_Redo, m_Undo);
        }

        void Step(Stack<string> from, Stack<string> to)
        {
            if (from.Count == 0)
                return;
            to.Push(Snapshot());
            Restore(from.Pop());
        }
        #endregion

        #region IEditData
        /// <summary>
        /// The music ends at the end of the production: a piece that would run past it is cut there.
        /// </summary>
        public void AddProductionAudio(string bsFileName, tagENM_AUDIO_TYPE eAudioType, double dStartOffset, ref object piReturn)
        {
            SourceObject audio = NewSource(bsFileName);
            audio.Start = dStartOffset;
            audio.OutPoint = Math.Max(0, Math.Min(audio.OutPoint, Duration - dStartOffset));
            m_Audio.Add(audio);
            piReturn = audio;
        }

        public void DeleteProductionAudio(int audioID)
        {
            m_Audio.RemoveAll(a => a.ID == audioID);
        }

        /// <summary>
        /// Splits the clip dOffset seconds after its start: the clip ends there and a copy starting
        /// there follows it.
        /// </summary>
        public void SplitObject(double dOffset, object pUnkObject)
        {
            SourceObject clip = pUnkObject as SourceObject;
            double at = clip == null ? 0 : clip.InPoint + dOffset * clip.Speed;
            if (clip == null || clip.Panel < 0 || at <= clip.InPoint || at >= clip.OutPoint)
                throw new COMException("The object cannot be split there", E_INVALIDARG);
            SourceObject rest = clip.CopyAs(m_NextID++);
            rest.InPoint = at;
            clip.OutPoint = at;
            Panels.Insert(clip.Panel + 1, rest);
        }

        public void ApplyAutoMotion(object varSelectObjectUnks)
        {
            foreach (SourceObject clip in ((IEnumerable)varSelectObjectUnks).OfType<SourceObject>())
                clip.AutoMotion = true;
        }

        void IEditData.AppendEffect(int nPanel, int lLayer, tagENM_LAYER_TYPE enType, IXMLDOMNode ipParams, ref byte pThumb, int lSize, out object piReturn) => throw NotCalled();
        void IEditData.AddEffect(int nPanel, int lLayer, tagENM_LAYER_TYPE enType, IXMLDOMNode ipParams, ref byte pThumb, int lSize, double dStartOffset, out object piReturn) => throw NotCalled();
        void IEditData.ReplaceEffect(int nPanel, int lLayer, int lOldEffectID, IXMLDOMNode ipParams, ref byte pThumb, int lSize, out object piReturn) => throw NotCalled();
        void IEditData.DeleteEffect(int nPanel, int lLayer, int effectID) => throw NotCalled();
        void IEditData.AppendProductionEffect(int lLayer, tagENM_LAYER_TYPE enType, IXMLDOMNode ipParams, ref byte pThumb, int lSize, out object piReturn) => throw NotCalled();
        void IEditData.AddProductionEffect(int lLayer, tagENM_LAYER_TYPE enType, IXMLDOMNode ipParams, ref byte pThumb, int lSize, double dStartOffset, out object piReturn) => throw NotCalled();
        void IEditData.ReplaceProductionEffect(int lLayer, int lOldEffectID, IXMLDOMNode ipParams, ref byte pThumb, int lSize, out object piReturn) => throw NotCalled();
        void IEditData.DeleteProductionEffect(int lLayer, int effectID) => throw NotCalled();
        void IEditData.AddSolidColor(int nPanel, uint nColorRef, out object piReturn) => throw NotCalled();
        void IEditData.AddSourceFile(int nPanel, string bsFileName, double dInPoint, double dOutPoint, bool bUseNativeAudio, out object piReturn) => throw NotCalled();
        void IEditData.AddTransition(int nPanel, IXMLDOMNode ipParams, out object piReturn, ref _RemotableHandle hParentWnd) => throw NotCalled();
        void IEditData.AppendAudio(int nPanel, string bsFileName, tagENM_AUDIO_TYPE eAudioType, bool bCreateDefaultPanel, out object piReturn) => throw NotCalled();
        void IEditData.AddAudio(int nPanel, string bsFileName, tagENM_AUDIO_TYPE eAudioType, double dStartOffset, bool bCreateDefaultPanel, out object piReturn) => throw NotCalled();
        void IEditData.ReplaceAudio(int nPanel, int lOldAudioID, string bsFileName, tagENM_AUDIO_TYPE eAudioType, out object piReturn) => throw NotCalled();
        void IEditData.DeleteAudio(int nPanel, int audioID) => throw NotCalled();
        void IEditData.AppendProductionAudio(string bsFileName, tagENM_AUDIO_TYPE eAudioType, out object piReturn) => throw NotCalled();
        void IEditData.ReplaceProductionAudio(int lOldAudioID, string bsFileName, tagENM_AUDIO_TYPE eAudioType, out object piReturn) => throw NotCalled();
        void IEditData.EnableGraphUpdate(bool bUpdate) => throw NotCalled();
        bool IEditData.CanSplitObject(double dOffset, object pUnkObject) => throw NotCalled();
        void IEditData.AddTransitionEx(object pCPSItemUnk, int nPanel, IXMLDOMNode ipParams, object piCPSLibrary, out object piReturn) => throw NotCalled();
        void IEditData.AddProductionMoniker(int nPanel, string bsFileName, object piProdObj, double dInPoint, double dOutPoint, bool bUseNativeAudio, out object piReturn) => throw NotCalled();
        void IEditData.AddVOBMoniker(int nPanel, string bsFileName, bool bUseNativeAudio, out object piReturn) => throw NotCalled();
        void IEditData.CreateDefaultCenterCropXML(object piSource, out IXMLDOMNode ppiPanZoomNode) => throw NotCalled();
        #endregion

        #region IProductionInfo
        public double Duration => Panels.Sum(p => p.Duration);
        public double ComputeDuration() => Duration;
        public double EditingFrameRate { get { return m_FrameRate; } set { m_FrameRate = value; } }
        public ENM_BACKGROUND_TYPE BackgroundType { set { m_BackgroundType = value; } }
        public double AspectRatio { set { m_AspectRatio = value; } }

        public void SetBackgroundColor(uint Color)
        {
            m_BackgroundColor = Color;
        }

        public void GetBackgroundColor(ref uint pColor)
        {
            pColor = m_BackgroundColor;
        }

        /// <summary>
        /// Keeps a copy of the node's XML under the tag.
        /// </summary>
        public void SetMetaData(string bsTag, IXMLDOMNode piNode)
        {
            m_MetaData[bsTag] = piNode.xml;
        }

        /// <summary>
        /// Null when nothing is stored under the tag.
        /// </summary>
        public void GetMetaData(string bsTag, out IXMLDOMNode ppiNode)
        {
            string xml;
            ppiNode = m_MetaData.TryGetValue(bsTag, out xml) ? new ProductionXmlNode(xml) : null;
        }

        void IProductionInfo.RemoveMetaData(string bsTag) => throw NotCalled();
        void IProductionInfo.GetSpecialEffectObject(out object ppiSpecialEffect) => throw NotCalled();
        void IProductionInfo.PutSpecialEffectObject(IXMLDOMNode ipParams) => throw NotCalled();
        void IProductionInfo.SetBackgroundImage(string bsImageFile, bool bTile) => throw NotCalled();
        void IProductionInfo.GetBackgroundImage(ref string bsImageFile, ref bool pbTile) => throw NotCalled();
        void IProductionInfo.SetBackgroundGradient(uint nRows, uint nCols, ref uint pColors) => throw NotCalled();
        void IProductionInfo.GetBackgroundGradient(ref uint pnRows, ref uint pnCols, IntPtr ppColors) => throw NotCalled();
        #endregion

        #region IParentObject
        /// <summary>
        /// The background music, as an object array.
        /// </summary>
        public void GetLinkedAudio(out object pLinkedAudio)
        {
            pLinkedAudio = m_Audio.Cast<object>().ToArray();
        }

        void IParentObject.GetLinkedEffects(out object pLinkedEffects) => throw NotCalled();
        void IParentObject.GetLayerLinkedEffects(int lLayer, out object pLinkedEffects) => throw NotCalled();
        object IParentObject.FindAudio(int lAudioId) => throw NotCalled();
        object IParentObject.FindEffectById(int lID) => throw NotCalled();
        object IParentObject.FindEffect(int lLayer, int lID) => throw NotCalled();
        void IParentObject.CopyLinkedObjects(ref int lObjectID, int len, out string file) => throw NotCalled();
        void IParentObject.PasteLinkedObjects(double dStartOffset, tagENM_AUDIO_TYPE enAudioType, int lLayer, string bsFileName, out object varArray) => throw NotCalled();
        void IParentObject.GetEffectAt(int lLayer, double dOffset, out object ppiUnkEffect) => throw NotCalled();
        void IParentObject.GetAudioAt(tagENM_AUDIO_TYPE eAudioType, double dOffset, out object ppiUnkAudio) => throw NotCalled();
        void IParentObject.GetNextEffect(int lLayer, double dOffset, out object ppiUnkEffect) => throw NotCalled();
        void IParentObject.GetNextAudio(tagENM_AUDIO_TYPE eAudioType, double dOffset, out object ppiUnkAudio) => throw NotCalled();
        void IParentObject.InsertEffectLayer(int lPos, tagENM_LAYER_TYPE enType, out int plLayerID) => throw NotCalled();
        void IParentObject.AppendEffectLayer(tagENM_LAYER_TYPE enType, out int plLayerID) => throw NotCalled();
        void IParentObject.GetLayerType(int lLayer, out tagENM_LAYER_TYPE pType) => throw NotCalled();
        void IParentObject.GetLayerAtPosition(int lPos, out int plLayerID) => throw NotCalled();
        void IParentObject.GetNumberOfLayers(out int plLayers) => throw NotCalled();
        void IParentObject.GetPrevNextEffect(int lLayer, double dOffset, out object ppiUnkPrev, out object ppiUnkNext) => throw NotCalled();
        void IParentObject.GetPrevNextAudio(tagENM_AUDIO_TYPE eAudioType, double dOffset, out object ppiUnkPrev, out object ppiUnkNext) => throw NotCalled();
        void IParentObject.RemoveEffectLayer(int lLayerID) => throw NotCalled();
        void IParentObject.GetLayersByType(tagENM_LAYER_TYPE enType, out object varArrayIDs) => throw NotCalled();
        void IParentObject.GetLayerPosition(int lLayerID, out int plPos) => throw NotCalled();
        void IParentObject.GetPrevNextLinkedObject(double dOffset, out object ppiUnkPrev, out object ppiUnkNext) => throw NotCalled();
        void IParentObject.GetFirstEmptyLayer(tagENM_LAYER_TYPE enType, out int plLayerID) => throw NotCalled();
        #endregion
    }
}
