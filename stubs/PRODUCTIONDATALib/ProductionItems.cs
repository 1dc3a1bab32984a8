// Stand-in for the production-data engine's panel and audio objects: a source file (video, still or
// audio, with in/out points, speed and fades) and a transition between two clips. They keep what
// they are given and are written to and read from the production's XML.
using System;
using System.Xml.Linq;

namespace PRODUCTIONDATALib
{
    internal abstract class PanelObject : IBaseObject
    {
        protected readonly VCEProductionClass m_Production;

        protected PanelObject(VCEProductionClass production, int id)
        {
            m_Production = production;
            ID = id;
        }

        public int ID { get; }
        public int Panel => m_Production.Panels.IndexOf(this);
        public double Speed { get; set; } = 1;
        public abstract double Duration { get; }
        public double ComputeDuration() => Duration;
        public virtual double GetStartTime() => m_Production.StartOf(this);

        public abstract XElement ToXml();

        internal static PanelObject FromXml(VCEProductionClass production, XElement e, int id)
        {
            if (e.Name == "Transition")
                return new TransitionObject(production, id) { Style = (string)e.Attribute("style") };
            return new SourceObject(production, id, (string)e.Attribute("file"), (short)(int)e.Attribute("type"), (double)e.Attribute("fileDuration"))
            {
                InPoint = (double)e.Attribute("in"),
                OutPoint = (double)e.Attribute("out"),
                Speed = (double)e.Attribute("speed"),
                Start = (double)e.Attribute("start"),
                FadeIn = (double)e.Attribute("fadeIn"),
                FadeOut = (double)e.Attribute("fadeOut"),
                AutoMotion = (bool)e.Attribute("autoMotion"),
            };
        }

        void IBaseObject.GetThumbnail(out int pSize, IntPtr pThumbnail) => throw VCEProductionClass.NotCalled();
        void IBaseObject.GetGroupIndex(out int plIndex, out int plFirst) => throw VCEProductionClass.NotCalled();
        void IBaseObject.SetMetaData(string bsTag, IXMLDOMNode piNode) => throw VCEProductionClass.NotCalled();
        void IBaseObject.GetMetaData(string bsTag, out IXMLDOMNode ppiNode) => throw VCEProductionClass.NotCalled();
        void IBaseObject.RemoveMetaData(string bsTag) => throw VCEProductionClass.NotCalled();
        void IBaseObject.PutThumbnail(int lSize, ref byte pThumbnail) => throw VCEProductionClass.NotCalled();
    }

    /// <summary>
    /// The panel between two clips. The stand-in renders no transition, so it takes no time.
    /// </summary>
    internal sealed class TransitionObject : PanelObject
    {
        public TransitionObject(VCEProductionClass production, int id) : base(production, id) { }

        public string Style { get; set; }
        public override double Duration => 0;
        public override XElement ToXml() => new XElement("Transition", new XAttribute("id", ID), new XAttribute("style", Style ?? ""));
    }

    /// <summary>
    /// A clip panel or a piece of background music: the part InPoint..OutPoint of the file, played
    /// at Speed. Music starts at Start on the production's time line.
    /// </summary>
    internal sealed class SourceObject : PanelObject, ISourceFile, ISubObject, IAudioInfo
    {
        public SourceObject(VCEProductionClass production, int id, string file, short kind, double fileDuration) : base(production, id)
        {
            FileName = file;
            SourceType = kind;
            FileDuration = fileDuration;
            OutPoint = fileDuration;
        }

        public string FileName { get; }
        public short SourceType { get; }
        public double FileDuration { get; }
        public double InPoint { get; set; }
        public double OutPoint { get; set; }
        public double Start { get; set; }
        public double FadeIn { get; set; }
        public double FadeOut { get; set; }
        public bool AutoMotion { get; set; }
        public override double Duration => (OutPoint - InPoint) / Speed;
        public override double GetStartTime() => Panel < 0 ? Start : base.GetStartTime();

        public SourceObject CopyAs(int id) => (SourceObject)FromXml(m_Production, ToXml(), id);

        public override XElement ToXml() => new XElement("Source", new XAttribute("id", ID), new XAttribute("file", FileName),
            new XAttribute("type", SourceType), new XAttribute("fileDuration", FileDuration), new XAttribute("in", InPoint),
            new XAttribute("out", OutPoint), new XAttribute("speed", Speed), new XAttribute("start", Start),
            new XAttribute("fadeIn", FadeIn), new XAttribute("fadeOut", FadeOut), new XAttribute("autoMotion", AutoMotion));

        void ISourceFile.GetPanZoomEffect(out object ppiPanZoomEffect) => throw VCEProductionClass.NotCalled();
        void ISourceFile.PutPanZoomEffect(IXMLDOMNode ipParams) => throw VCEProductionClass.NotCalled();
        void ISourceFile.GetEditableState(out bool pVal) => throw VCEProductionClass.NotCalled();
        void ISourceFile.PutEditableState(object pMFP) => throw VCEProductionClass.NotCalled();
        void ISourceFile.GetInterlacedSettings(out uint pType, out uint pInfo) => throw VCEProductionClass.NotCalled();
        void ISourceFile.PutInterlacedSettings(uint dwType, uint dwInfo) => throw VCEProductionClass.NotCalled();
        void ISourceFile.GetTransparencyData(out IXMLDOMNode ppiPanZoomEffect) => throw VCEProductionClass.NotCalled();
        void ISourceFile.PutTransparencyData(IXMLDOMNode ipParams, int bUpdate) => throw VCEProductionClass.NotCalled();
        double ISubObject.GetSpeed() => throw VCEProductionClass.NotCalled();
        void ISubObject.SetFlags(uint Val) => throw VCEProductionClass.NotCalled();
        void IAudioInfo.GetMixLevels(ref uint pdwEvCount, IntPtr pEvents) => throw VCEProductionClass.NotCalled();
        void IAudioInfo.GetRelativeMixLevels(ref uint pdwEvCount, IntPtr pEvents) => throw VCEProductionClass.NotCalled();
        void IAudioInfo.AddMixLevel(double dTime, double dLevel) => throw VCEProductionClass.NotCalled();
        void IAudioInfo.RemoveMixLevel(double dTime) => throw VCEProductionClass.NotCalled();
        void IAudioInfo.RemoveAllLevels() => throw VCEProductionClass.NotCalled();
        void IAudioInfo.ReplaceMixLevel(double dTime, double dNewTime, double dNewLevel) => throw VCEProductionClass.NotCalled();
        void IAudioInfo.GetCurrentEqualizerKey(ref int plEQKey) => throw VCEProductionClass.NotCalled();
        void IAudioInfo.SetCurrentEqualizerKey(int lEQKey) => throw VCEProductionClass.NotCalled();
        void IAudioInfo.SetEqualizerModel(int lKeyBandsNo, int lFFTLength, ref float pFreq, ref float pValues) => throw VCEProductionClass.NotCalled();
        void IAudioInfo.GetEqualizerModel(int lKeyBandsNo, ref int plFFTLength, IntPtr ppFreq, IntPtr ppValues) => throw VCEProductionClass.NotCalled();
    }

    /// <summary>
    /// A metadata node handed back by GetMetaData: the XML that SetMetaData was given.
    /// </summary>
    internal sealed class ProductionXmlNode : IXMLDOMNode
    {
        public ProductionXmlNode(string xml) { this.xml = xml; }
        public string xml { get; }
    }
}
