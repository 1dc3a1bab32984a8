/*
 * Keeps an edit project and a preview project for a movie or photo slideshow, and loads, saves,
 * edits, previews and exports them as one document. Edits go to the edit project. Switching to
 * preview clones it into the play project and cuts every masked time range out of the clone.
 * Export does the same on a temporary clone. Tags, masks and marks are stored as one XML string in
 * the edit project's extra data: written on save and parsed back on load. Photo and music edits
 * run inside an engine undo block and then pass an operation object to the inherited Operate,
 * while photo capture dates are cached by worker threads and added photo files are held open for
 * reading.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using RenvoLix.Model.VideoCoreAdapter;
using RenvoLix.Utilities;
using System.Xml;
using System.Windows;
using System.Threading;
namespace RenvoLix.Model
{
    /// <summary>
    /// Gets its undo and redo stack from UndoRedoManager; the photo, transition, arrangement and
    /// music edits below feed it through Operate.
    /// </summary>
    public class Document : UndoRedoManager, IDocument
    {
        /// <summary>
        /// The project that edits, saves, loads and exports start from.
        /// </summary>
        protected RenvoLix.Model.VideoCoreAdapter.Project m_vcaEditPrj;
        /// <summary>
        /// Preview copy of the edit project, cloned and cut by the masks when the mode changes to
        /// preview while m_maskApplied is false.
        /// </summary>
        protected RenvoLix.Model.VideoCoreAdapter.Project m_vcaPlayPrj;
        /// <summary>
        /// Time ranges cut out of preview and export output; saved as Start and End tick
        /// attributes.
        /// </summary>
        protected MaskArray m_MaskArray;
        protected RenvoLix.Model.VideoCoreAdapter.DOCUMENT_MODE m_Mode;
        protected string m_FilePath;
        protected string m_TagData;
        protected bool m_Dirty = false;
        /// <summary>
        /// True while the play project reflects the current edit project with masks cut; the
        /// constructors, LoadDocument, AddClip and SetDirty set it false so the next preview
        /// rebuilds it.
        /// </summary>
        protected bool m_maskApplied = false;
        protected bool m_MetadataDirty = false;
        /// <summary>
        /// Mark positions written to and read from the Marks element; while null, the Marks element
        /// is written empty.
        /// </summary>
        double[] m_marks = null;
        /// <summary>
        /// Backing field for AllowAutoTransition, which ApplyMask2Prj checks after its cuts.
        /// </summary>
        private bool _AllowAutoTranstion = false;
        /// <summary>
        /// Starting arrangement; AddPhotos uses it to decide where new photos go.
        /// </summary>
        protected RenvoLix.Model.VideoCoreAdapter.SLIDESHOW_MODE m_SlideMode = RenvoLix.Model.VideoCoreAdapter.SLIDESHOW_MODE.SLIDE_DATE;
        /// <summary>
        /// Current transition style, reapplied after every rearrangement and compared against in
        /// SetTransitionStyle.
        /// </summary>
        private RenvoLix.Model.VideoCoreAdapter.TRANSITION_MODE m_transitionStyle = RenvoLix.Model.VideoCoreAdapter.TRANSITION_MODE.TRANSITION_DISSOLVES;
        /// <summary>
        /// Filled in the order batches were added, alphabetical within each batch; the SLIDE_ADDED
        /// arrangement rebuilds the timeline from it.
        /// </summary>
        public ArrayList m_arrPhotos = new ArrayList(); //所有的照片
        /// <summary>
        /// Written by the date worker threads under a lock on this document, then read by every
        /// date comparison.
        /// </summary>
        public Hashtable m_arrPhotosDate = new Hashtable(); //照片对应的时间
        /// <summary>
        /// Maps each path to the FileStream opened for it; keyed by path, so a file already held is
        /// not opened twice.
        /// </summary>
        public Hashtable m_arrPhotosHandle = new Hashtable(); //文件被锁住的文件句柄

        /// <summary>
        /// Leaves both projects and the mask array null until LoadDocument creates them.
        /// </summary>
        public Document()
        {
        }

        /// <summary>
        /// Starts an empty movie in edit mode; the mask array is given its owner before any mask is
        /// added.
        /// </summary>
        public Document(int aspectWidth,int aspectHeight)
        {
            m_vcaEditPrj = new Project();
            m_vcaPlayPrj = new Project();
            m_MaskArray = new MaskArray();
            m_MaskArray.SetDocument(this);
            m_vcaEditPrj.NewProject(aspectWidth, aspectHeight);
            m_vcaPlayPrj.NewProject(aspectWidth, aspectHeight);
            m_Mode = DOCUMENT_MODE.MOVIE_STATE_EDIT;
            m_maskApplied = false;
        }

        /// <summary>
        /// Like the movie constructor, but hands the still-image duration to both projects and
        /// starts in slideshow mode.
        /// </summary>
        public Document(int aspectWidth,int aspectHeight,double stillDuration)
        {
            m_vcaEditPrj = new Project();
            m_vcaPlayPrj = new Project();
            m_MaskArray = new MaskArray();
            m_MaskArray.SetDocument(this);
            m_vcaEditPrj.NewProject(aspectWidth, aspectHeight, stillDuration);
            m_vcaPlayPrj.NewProject(aspectWidth, aspectHeight, stillDuration);
            m_Mode = DOCUMENT_MODE.MOVIE_STATE_SLIDESHOW;
            m_maskApplied = false;
        }
        
        public void Dispose()
        {
            // Both engine projects are shut down before any held photo file is closed.
            InternalClose();
            // a slideshow keeps its still images locked; release them
            if (Mode == DOCUMENT_MODE.MOVIE_STATE_SLIDESHOW)
            {
                UnlockPhotos();
            }
        }

        //the video is or not editor, return zero indicate the file can be editor
        public static int IsEditable(string path)
        {
            // Returns 0 for an editable file. A .tivo file (extension compared in lowercase) first
            // passes two player checks; each failing check returns its own nonzero code without
            // reaching the graph processor, and a SystemException from the player object gives -1.
            // Every other file, and a .tivo file that passes, gets the graph processor's result
            // unchanged.
            FileInfo file = new FileInfo(path);
            if (file.Extension.ToLower() == ".tivo")
            {
                try
                {
                    SimplePlayerCtrlLib.IMediaSupportObj player = new SimplePlayerCtrlLib.MediaSupportObjClass();
                    if (!player.IsTivoInstalled())
                        return 0x7F00FF01;
                    if (!player.IsTivoKeyValid(path))
                        return 0x7F00FF02;
                }
                catch (SystemException)
                {
                    return -1;
                }
            }

            VWGraphProLib.GraphProcessClass gpClass = null;
            gpClass = new VWGraphProLib.GraphProcessClass();
            int result = gpClass.IsFileEditable(path);
            return result;
        }

        public static double GetVideoRatio(string path)
        {
            // A null or empty path is rejected here instead of reaching the media object.
            if (string.IsNullOrEmpty(path))
            {
                throw new Exception("double GetVideoRatio(): file path not exist");
            }

            RMFMediaObjectsLib.VCGMediaFilePropClass vmedia = new RMFMediaObjectsLib.VCGMediaFilePropClass();
            vmedia.SetFile(path);
            // Starts at 4/3 and is passed by reference for GetVideoAspectRatio to overwrite.
            double ratio = 4.0 / 3.0;
            vmedia.GetVideoAspectRatio(ref ratio);

            return ratio;
        }

        /// <summary>
        /// Computes a display size from stream 0's frame size, corrected for a differing aspect
        /// ratio and rounded up to even sides.
        /// </summary>
        public static Size GetVideoSize(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new Exception("System.Windows.Size GetVideoSize(): file path not exist");
            }

            RMFMediaObjectsLib.VCGMediaFilePropClass vmedia = new RMFMediaObjectsLib.VCGMediaFilePropClass();
            vmedia.SetFile(path);

            RMFMediaObjectsLib._VWMediaFile_VideoInfo info = new RMFMediaObjectsLib._VWMediaFile_VideoInfo();
            vmedia.GetVideoInfo(0, ref info);

            // Fallback returned when the reported frame height is zero: 320 and 240 are already
            // even, so the final rounding leaves them.
            Size VideoSize = new Size(320, 240);

            if (0 != info.lFrameHeight)
            {
                // Only when the stated aspect differs from the frame's own shape by more than
                // 0.001 is the width rebuilt from the height. Example: a 720x480 frame with aspect
                // 16:9 gives 1.78 against 1.5, so the width becomes 480*16/9, about 853, and a
                // width that isn't even gets one added.
                if ((0 != info.lAspectRatioY)
                    && (Math.Abs((double)info.lAspectRatioX / (double)info.lAspectRatioY - (double)info.lFrameWidth / (double)info.lFrameHeight) > 0.001))
                {
                    VideoSize.Width = info.lFrameHeight * info.lAspectRatioX / info.lAspectRatioY;
                    VideoSize.Height = info.lFrameHeight;
                    if (0 != VideoSize.Width % 2)
                        VideoSize.Width += 1;
                    if (0 != VideoSize.Height % 2)
                        VideoSize.Height += 1;
                    return VideoSize;
                }
                // A matching or zero aspect keeps the stored frame size.
                VideoSize.Width = info.lFrameWidth;
                VideoSize.Height = info.lFrameHeight;
            }

            // Odd sides get one added here too. Example: 321x241 becomes 322x242.
            if (0 != VideoSize.Width % 2)
                VideoSize.Width += 1;
            if (0 != VideoSize.Height % 2)
                VideoSize.Height += 1;

            return VideoSize;
        }

        public void LoadDocument(string path)
        {
            // Fresh objects replace any earlier ones, so masks and projects from a previous load
            // don't carry over.
            m_vcaEditPrj = new Project();
            m_vcaPlayPrj = new Project();
            m_MaskArray = new MaskArray();
            m_MaskArray.SetDocument(this);
            // Must run before DecomposeXML2MetaData, which builds mask times from this project's
            // frame rate and reads its ExtraData.
            m_vcaEditPrj.LoadProject(path);
            // The play project stays blank until the first switch to preview clones the edit
            // project into it.
            m_vcaPlayPrj.NewProject(0, 0);
            DecomposeXML2MetaData(m_vcaEditPrj.ExtraData);
            m_FilePath = path;
            m_Mode = DOCUMENT_MODE.MOVIE_STATE_EDIT;
            m_maskApplied = false;
        }

        /// <summary>
        /// True once LoadDocument or SaveDocumentAs has set a path.
        /// </summary>
        public bool IsBacked
        {
            get
            {
                if (m_FilePath == null)
                {
                    return false;
                }
                return true;
            }
        }

        public string FilePath
        {
            get
            {
                return m_FilePath;
            }
        }

        /// <summary>
        /// The null checks let this run on a document made by the parameterless constructor.
        /// </summary>
        protected void InternalClose()
        {
            if (m_vcaEditPrj != null)
            {
                m_vcaEditPrj.ShutDownProject();
            }
            if (m_vcaPlayPrj != null)
            {
                m_vcaPlayPrj.ShutDownProject();
            }
        }

        public void SaveDocument()
        {
            // Throws when no path is set, so an unsaved document needs SaveDocumentAs first.
            if (m_FilePath == null || m_FilePath.Length == 0)
            {
                throw new Exception("m_FilePath is empty");
            }
            // Metadata is embedded before saving so the project file carries tags, masks and
            // marks.
            m_vcaEditPrj.ExtraData = ComposeMetadata2XML();
            m_vcaEditPrj.SaveProject(m_FilePath);
            // Clears only this document's flag; IsDirty also asks the engine project.
            m_Dirty = false;
        }

        public void SaveDocumentAs(string path)
        {
            // If SaveProject throws, the next lines don't run, so the old path and dirty flag
            // stay.
            m_vcaEditPrj.ExtraData = ComposeMetadata2XML();
            m_vcaEditPrj.SaveProject(path);
            m_FilePath = path;
            m_Dirty = false;
        }

        public bool IsDirty
        {
            get
            {
                // Dirty when either this class or the engine reports unsaved changes.
                return m_Dirty || m_vcaEditPrj.IsDirty();
            }
        }

        /// <summary>
        /// Builds one root element named MetaData with children Tags, Masks and Marks in that
        /// order. Example: one mask from tick 100 to tick 250 becomes a Mask element with Start
        /// "100" and End "250" under Masks.
        /// </summary>
        protected string ComposeMetadata2XML()
        {
            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            xmlDoc.AppendChild(xmlDoc.CreateElement("MetaData"));
            System.Xml.XmlNode xmlRoot = xmlDoc.DocumentElement;
            System.Xml.XmlNode node;
            System.Xml.XmlNode node1;
            System.Xml.XmlNode node2;
            System.Xml.XmlDocumentFragment fragment;
            node = xmlRoot.AppendChild(xmlDoc.CreateElement("Tags"));
            node1 = xmlRoot.AppendChild(xmlDoc.CreateElement("Masks"));
            node2 = xmlRoot.AppendChild(xmlDoc.CreateElement("Marks")); //先保存下Mask时间点，这样在Load工程时直接加载就好，如果不保存就要累积进度条，然后时间太长了就未响应，不行的。
            fragment = xmlDoc.CreateDocumentFragment();

            if (m_TagData != null)
            {
                // InnerXml parses the tag text, so m_TagData must be a well-formed XML fragment or
                // XmlException is thrown and nothing is saved.
                fragment.InnerXml = m_TagData; //we need embed the metadata into the xml fragment
                node.AppendChild(fragment);
            }

            if (m_marks != null)
            {
                foreach (double d in m_marks)
                {
                    System.Xml.XmlElement element = xmlDoc.CreateElement("Mark");
                    // Written with ToString and read back with Double.Parse in
                    // DecomposeXML2MetaData.
                    element.SetAttribute("Position", d.ToString());
                    node2.AppendChild(element);
                }
            }
            for (int i = 0; i < m_MaskArray.Count; i++)
            {
                System.Xml.XmlElement element = xmlDoc.CreateElement("Mask");
                // Ticks are written as decimal integers for UInt64.Parse on load.
                element.SetAttribute("Start", m_MaskArray[i].StartTime.Ticks.ToString());
                element.SetAttribute("End", m_MaskArray[i].EndTime.Ticks.ToString());

                node1.AppendChild(element);
            }

            return xmlRoot.OuterXml;
        }

        /// <summary>
        /// Reverses ComposeMetadata2XML. Missing Tags, Masks or Marks elements leave the matching
        /// field as it was.
        /// </summary>
        protected void DecomposeXML2MetaData(string xml)
        {
            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();

            // Throws XmlException when the extra data isn't well-formed XML, and LoadDocument then
            // stops before setting the path or mode.
            xmlDoc.LoadXml(xml);
            System.Xml.XmlNode node = xmlDoc.DocumentElement.SelectSingleNode("Tags");
            if (node != null)
            {
                // InnerXml keeps the inner markup, so the tags round-trip unchanged through save
                // and load.
                m_TagData = node.InnerXml;
            }

            System.Xml.XmlNode maskRoot = xmlDoc.DocumentElement.SelectSingleNode("Masks");
            if (maskRoot != null)
            {
                for (int i = 0; i < maskRoot.ChildNodes.Count; ++i)
                {
                    System.Xml.XmlNode maskNode = maskRoot.ChildNodes[i];
                    Mask mask = new Mask();
                    // Both times use the loaded project's frame rate, which is why the project
                    // must be loaded first.
                    Time startTime = new Time(m_vcaEditPrj.Movie.MovieProperty.FrameRate);
                    Time endTime = new Time(m_vcaEditPrj.Movie.MovieProperty.FrameRate);
                    mask.StartTime = startTime;
                    mask.EndTime = endTime;
                    // Only Start and End are read; a missing one keeps the fresh Time's default,
                    // and other attributes are ignored.
                    for (int j = 0; j < maskNode.Attributes.Count; ++j)
                    {
                        System.Xml.XmlAttribute attribute = maskNode.Attributes[j];
                        if (attribute.Name == "Start")
                        {
                            mask.StartTime.Ticks = System.UInt64.Parse(attribute.Value);
                        }
                        else if (attribute.Name == "End")
                        {
                            mask.EndTime.Ticks = System.UInt64.Parse(attribute.Value);
                        }
                    }
                    // Adds to the existing array rather than replacing it.
                    m_MaskArray.AddMask(mask);
                }
            }

            //get marks
            System.Xml.XmlNode markRoot = xmlDoc.DocumentElement.SelectSingleNode("Marks");
            if (null != markRoot)
            {
                // One slot per child node. A slot whose first attribute isn't Position stays 0.
                m_marks = new double[markRoot.ChildNodes.Count];
                for (int i = 0; i < markRoot.ChildNodes.Count; ++i)
                {
                    System.Xml.XmlNode markNode = markRoot.ChildNodes[i];
                    System.Xml.XmlAttribute attribute = markNode.Attributes[0];   // One attribute "Position"
                    if (attribute.Name == "Position")
                    {
                        m_marks[i] = System.Double.Parse(attribute.Value);
                    }
                }
            }
        }

        public double[] Marks
        {
            get
            {
                return m_marks;
            }
            // Replaces the array reference; nothing here marks the document dirty.
            set
            {
                m_marks = value;
            }
        }

        public string Metadata
        {
            get
            {
                return m_TagData;
            }
            set
            {
                m_TagData = value;
            }
        }

        public bool HasMetadata
        {
            get
            {
                // Null and zero-length tag text both count as no metadata.
                if (m_TagData == null || m_TagData.Length == 0)
                {
                    return false;
                }
                return true;
            }
        }

        public bool IsMetadataDirty
        {
            // A plain flag for callers; neither save method reads or clears it.
            get
            {
                return m_MetadataDirty;
            }
            set
            {
                m_MetadataDirty = value;
            }
        }

        public DOCUMENT_MODE Mode
        {
            get
            {
                return m_Mode;
            }
            set
            {
                // Setting the current mode again does nothing, so re-entering preview with no
                // change doesn't clone again.
                if (m_Mode == value)
                {
                    return;
                }
                // The field changes before ChangeModeTo runs, so Duration already follows the new
                // mode during the rebuild.
                m_Mode = value;
                ChangeModeTo(value);
            }
        }

        /// <summary>
        /// Only the preview case does work; edit and slideshow just keep the new mode.
        /// </summary>
        protected void ChangeModeTo(DOCUMENT_MODE mode)
        {
            switch (mode)
            {
                case DOCUMENT_MODE.MOVIE_STATE_EDIT:
                    break;
                case DOCUMENT_MODE.MOVIE_STATE_PREVIEW:
                    // The clone and cuts happen once per change to the edit project, because
                    // m_maskApplied stays true until an edit resets it.
                    if (!m_maskApplied)
                    {
                        m_maskApplied = true;
                        // The play project is overwritten from the edit project first, so masks
                        // are cut from fresh content and never cut twice.
                        m_vcaPlayPrj.CloneProject(m_vcaEditPrj);
                        ApplyMask2Prj(ref m_vcaPlayPrj);
                    }
                    break;
                case DOCUMENT_MODE.MOVIE_STATE_SLIDESHOW:
                    break;
            }
        }

        /// <summary>
        /// Cuts every masked range out of the given project inside one engine undo block,
        /// optionally applies dissolve transitions, then signals the change.
        /// </summary>
        protected void ApplyMask2Prj(ref Project prj)
        {
            bool blockOpen = false;
            try
            {
                // Works on a copy so ReserverSort doesn't reorder the shared mask array that the
                // editor and saving use.
                MaskArray maskArray = m_MaskArray.Clone();
                maskArray.ReserverSort();

                prj.Movie.StartUndoRedoBlock();
                blockOpen = true;
                Logger.Instance.AddLog("Start to call Document.ApplyMask2Prj");
                for (int i = 0; i < maskArray.Count; i++)
                {
                    // Each mask's own start and end Time objects are passed to CutScene.
                    IMask mask = maskArray.GetMask(i); //keep the interface point is the same
                    Time stime = mask.StartTime;
                    Time etime = mask.EndTime;
                    Logger.Instance.AddLog(string.Format("CutScene, StartFrame={0}, EndFrame={1}", stime.FrameNumber, etime.FrameNumber));
                    prj.Movie.CutScene(stime, etime);
                }
                // Uses the dissolve style no matter what m_transitionStyle holds.
                if (AllowAutoTransition)
                    prj.Movie.AutoTransitionStyle(0, RenvoLix.Model.VideoCoreAdapter.TRANSITION_MODE.TRANSITION_DISSOLVES);
                prj.Movie.EndUndoRedoBlock();
                blockOpen = false;
                // Runs only after the block closes, so listeners see the finished cuts.
                prj.Movie.OnModified();
            }
            catch (System.Exception)
            {
                // The cuts made before the failure stay, as the preview and the export go on with
                // them; the block is closed so that later edits are not drawn into it.
                if (blockOpen)
                    prj.Movie.EndUndoRedoBlock();
            }
        }

        public bool AllowAutoTransition
        {
            get
            {
                return _AllowAutoTranstion;
            }
            set
            {
                _AllowAutoTranstion = value;
            }
        }

        /// <summary>
        /// Adds a clip without recording an operation; clearing m_maskApplied makes the next
        /// preview include it.
        /// </summary>
        public void AddClip(string path)
        {
            m_vcaEditPrj.Movie.AddClip(path);
            m_maskApplied = false;
        }

        public RenvoLix.Model.VideoCoreAdapter.SLIDESHOW_MODE SlideMode
        {
            get { return m_SlideMode; }
            // Stores the choice only; ChangeSlideMode is what rearranges the timeline.
            set
            {
                if (m_SlideMode == value)
                    return;

                m_SlideMode = value;
            }
        }

        public RenvoLix.Model.VideoCoreAdapter.TRANSITION_MODE TransitionMode
        {
            get { return m_transitionStyle; }
            // Stores the style without touching the movie; SetTransitionStyle compares against
            // this value, so setting it first makes that call return early.
            set { m_transitionStyle = value; }
        }

        /// <summary>
        /// Reapplies the transition across the timeline from clip 0 and realigns the background
        /// music in one engine block, then records the change for undo.
        /// </summary>
        public void SetTransitionStyle(RenvoLix.Model.VideoCoreAdapter.TRANSITION_MODE style)
        {
            // Choosing the current style records nothing.
            if (m_transitionStyle == style) return;

            m_vcaEditPrj.Movie.StartUndoRedoBlock();
            m_vcaEditPrj.Movie.AutoTransitionStyle(0,style); //apply transition
            m_vcaEditPrj.Movie.AdjustBGMusic(); //adjust BGmusice to the trailer
            m_vcaEditPrj.Movie.EndUndoRedoBlock(); //End
            TransitionOperation op = new TransitionOperation(this);
            // The old style is recorded before m_transitionStyle is updated below, so undo knows
            // what to restore.
            op.RecordTransitons(m_transitionStyle, style);
            Operate(op);
            m_transitionStyle = style;
        }

        /// <summary>
        /// Rebuilds the whole timeline in the chosen order, then motion and the current transition
        /// style are reapplied, and the old and new modes are recorded for undo.
        /// </summary>
        public void ChangeSlideMode(RenvoLix.Model.VideoCoreAdapter.SLIDESHOW_MODE mode)
        {

            int nCount = m_vcaEditPrj.Movie.GetClipCount();
            // With no clips it returns without recording an operation or changing m_SlideMode.
            if (nCount == 0)
                return;
            if (mode == RenvoLix.Model.VideoCoreAdapter.SLIDESHOW_MODE.SLIDE_DATE)
            {
                ArrayList arrData = new ArrayList();
                for (int i = 0; i < nCount; i++)
                {
                    IClip p = m_vcaEditPrj.Movie.GetClip(i);
                    // Only null names are skipped here, while the shuffle branch also skips empty
                    // ones.
                    if (p.FileName != null)
                    {
                        arrData.Add(p.FileName);
                    }
                }
                string[] listFile = arrData.ToArray(typeof(string)) as string[];
                // Every listed file needs a cached date in m_arrPhotosDate, because the comparison
                // unboxes the stored value.
                SortByDate(ref listFile);
                m_vcaEditPrj.Movie.StartUndoRedoBlock();
                // All panels are removed before the sorted list is inserted from position 0, so
                // each file appears once.
                m_vcaEditPrj.Movie.DeleteAllPanels();
                m_vcaEditPrj.Movie.InsertClips(listFile, 0);
                m_vcaEditPrj.Movie.AutoMotion();
                m_vcaEditPrj.Movie.AutoTransitionStyle(0, m_transitionStyle);
                m_vcaEditPrj.Movie.EndUndoRedoBlock();
            }
            else if (mode == RenvoLix.Model.VideoCoreAdapter.SLIDESHOW_MODE.SLIDE_SHUFFLE)
            {
                ArrayList arrData = new ArrayList();
                for (int i = 0; i < nCount; i++)
                {
                    IClip p = m_vcaEditPrj.Movie.GetClip(i);
                    if (!string.IsNullOrEmpty(p.FileName))
                    {
                        arrData.Add(p.FileName);
                    }
                }
                string[] listFile = arrData.ToArray(typeof(string)) as string[];
                Shuffle(ref listFile);
                m_vcaEditPrj.Movie.StartUndoRedoBlock();
                m_vcaEditPrj.Movie.DeleteAllPanels();
                m_vcaEditPrj.Movie.InsertClips(listFile, 0);
                m_vcaEditPrj.Movie.AutoMotion();
                m_vcaEditPrj.Movie.AutoTransitionStyle(0, m_transitionStyle);
                m_vcaEditPrj.Movie.EndUndoRedoBlock();
            }
            else if (mode == RenvoLix.Model.VideoCoreAdapter.SLIDESHOW_MODE.SLIDE_ADDED)
            {
                m_vcaEditPrj.Movie.StartUndoRedoBlock();
                m_vcaEditPrj.Movie.DeleteAllPanels();
                // Rebuilt from m_arrPhotos rather than the current clips, restoring the order
                // photos were added in.
                m_vcaEditPrj.Movie.InsertClips((string[])m_arrPhotos.ToArray(typeof(string)), 0);
                m_vcaEditPrj.Movie.AutoMotion();
                m_vcaEditPrj.Movie.AutoTransitionStyle(0, m_transitionStyle);
                m_vcaEditPrj.Movie.EndUndoRedoBlock();
            }

            ArrangeOperation op = new ArrangeOperation(this);
            op.RecordSlideMode(m_SlideMode, mode);
            Operate(op);
            // Updated after the operation records the old mode.
            m_SlideMode = mode;
        }
        /// <summary>
        /// Swaps each position with a randomly chosen one, in place; an empty array is left as it
        /// is.
        /// </summary>
        private void Shuffle(ref string[] path)
        {
            System.Random rnd = new Random();
            int nLength = path.GetLength(0);
            for (int i = 0; i < nLength; ++i)
            {
                int nRand = rnd.Next(nLength - 1);
                string temp = path[i];
                path[i] = path[nRand];
                path[nRand] = temp;
            }
        }
        /// <summary>
        /// Holds each new photo open for reading; a path already in the table is skipped.
        /// </summary>
        private void LockPhotos(string[] photos)
        {
            foreach (string s in photos)
            {
                if (!m_arrPhotosHandle.ContainsKey(s))
                {
                    // FileShare.Read lets others read the file but not write or delete it while it
                    // is held. If File.Open throws, the files earlier in the batch stay held.
                    FileStream fs = File.Open(s, FileMode.Open, FileAccess.Read, FileShare.Read);
                    m_arrPhotosHandle.Add(s, fs);
                }
            }
        }

        /// <summary>
        /// Closes every stream stored in the handle table.
        /// </summary>
        private void UnlockPhotos()
        {
            foreach (DictionaryEntry de in m_arrPhotosHandle)
            {
                if (de.Value is FileStream)
                {
                    (de.Value as FileStream).Close();
                }
            }
        }

        /// <summary>
        /// Reads capture dates for one slice of paths, as started by CachePhotoDate.
        /// </summary>
        private void WorkerThreadGetDate(object data)
        {
            string[] files = (string[])data;
            foreach (string s in files)
            {
                // Read outside the lock so the threads can open files at the same time; only the
                // shared hashtable update is locked.
                DateTime dt = Movie.GetPhotoTime(s);
                Monitor.Enter(this);
                // A path seen again has its date overwritten with the newer reading.
                if (!m_arrPhotosDate.ContainsKey(s))
                {
                    m_arrPhotosDate.Add(s, dt);
                }
                else
                {
                    m_arrPhotosDate[s] = dt;
                }
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Splits the paths into slices of 10, one thread each, and waits for all of them. Example:
        /// 25 paths start 3 threads taking 10, 10 and 5; 20 paths also start 3, the last with an
        /// empty slice.
        /// </summary>
        private void CachePhotoDate(string[] path)
        {
            int iThreadCount = (path.Length / 10) + 1;
            ArrayList arrThread = new ArrayList();

            for (int i = 0; i < iThreadCount; i++)
            {
                Thread thread = new Thread(new ParameterizedThreadStart(WorkerThreadGetDate));
                arrThread.Add(thread);
                // The last thread takes what's left after i*10 paths; every other thread takes
                // exactly 10.
                int nCount = (i == iThreadCount - 1 ? path.Length - i * 10 : 10);
                string[] parameter = new string[nCount];
                for (int j = 0; j < nCount; j++)
                {
                    parameter[j] = path[i * 10 + j];
                }
                Logger.Instance.AddLog("Start the thread to get photo date");
                thread.Start(parameter);
            }
            // Joining every thread guarantees all dates are cached before AddPhotos sorts or
            // compares by date.
            foreach (object o in arrThread)
            {
                Thread thread = (o as Thread);
                thread.Join();
            }
        }

        /// <summary>
        /// Keeps only the paths for which IsEditable returns 0, in their original order; the passed
        /// array itself is not changed.
        /// </summary>
        public string[] FilterUnsupportedPhotos(ref string[] path)
        {
            ArrayList arrData = new ArrayList();
            foreach (string s in path)
            {
                if (0 == IsEditable(s))
                {
                    arrData.Add(s);
                }
            }
            return arrData.ToArray(typeof(string)) as string[];
        }

        public bool HasBackgroundMusic
        {
            get
            {
                // Always false outside slideshow mode; the engine is asked only in slideshow mode.
                if(m_Mode != DOCUMENT_MODE.MOVIE_STATE_SLIDESHOW)
                    return false;
                Logger.Instance.AddLog("HasBackgroundMusic called");
                return m_vcaEditPrj.Movie.HasBGMusic;
            }
        }

        /// <summary>
        /// Filters the files, caches their dates, inserts them according to SlideMode, then
        /// reapplies motion, transitions and background music in one engine block, and finally
        /// records the files, holds them open and logs an undo operation.
        /// </summary>
        public void AddPhotos(string[] files,int pos)
        {
            Logger.Instance.AddLog("AddPhotos called");
            //Filter the photos, may throw a exception with a feedback-info
            Logger.Instance.AddLog("Filter unsupported photos");
            string[] listFile = FilterUnsupportedPhotos(ref files);

            Logger.Instance.AddLog("Cache the photo's date");
            // Must run before the date sort and the date comparisons below, which unbox the cached
            // values.
            CachePhotoDate(listFile);
            m_vcaEditPrj.Movie.StartUndoRedoBlock();
            switch (SlideMode)
            {
                case RenvoLix.Model.VideoCoreAdapter.SLIDESHOW_MODE.SLIDE_DATE:
                    // Merges the date-sorted new files into the timeline: each goes before the
                    // first clip from iStart on whose cached date is later. Example: existing
                    // photos at times 10 and 50 and a new one at 30, so the scan passes 10, finds
                    // 50 and inserts there.
                    SortByDate(ref listFile);
                    int iStart = 0;
                    for (int i = 0; i < listFile.Length; i++)
                    {
                        int nClips = m_vcaEditPrj.Movie.GetClipCount();
                        int j = iStart;
                        for (; j < nClips; j++)
                        {
                            IClip clip = m_vcaEditPrj.Movie.GetClip(j);
                            // Clips with a file name are compared by date, so each such file needs
                            // a cached date; clips without one are passed over.
                            if (clip.FileName != null)
                            {
                                if (CompareByData(clip.FileName, listFile[i]))
                                {
                                    Logger.Instance.AddLog(string.Format("Add photo {0}", listFile[i]));
                                    m_vcaEditPrj.Movie.InsertClip(listFile[i], j);
                                    // The next new file is no earlier than this one, so the search
                                    // resumes two positions past the insertion point.
                                    iStart = j + 2;
                                    break;
                                }
                            }
                        }
                        // Once no later clip is found, this file and every file after it in the
                        // sorted list are appended at the end.
                        if (j == nClips)
                        {
                            for (; i < listFile.Length; i++)
                            {
                                Logger.Instance.AddLog(string.Format("Add photo {0}", listFile[i]));
                                m_vcaEditPrj.Movie.AddClip(listFile[i]);
                            }
                            break;
                        }
                    }
                    break;
                case RenvoLix.Model.VideoCoreAdapter.SLIDESHOW_MODE.SLIDE_SHUFFLE:
                    // A single photo goes exactly at pos; with more than one, pos is ignored and
                    // each photo lands at a random index below the current clip count.
                    if (listFile.Length == 1)
                    {
                        m_vcaEditPrj.Movie.InsertClip(listFile[0], pos);
                    }
                    else
                    {
                        Random rnd = new Random();
                        for (int i = 0; i < listFile.Length; i++)
                        {
                            m_vcaEditPrj.Movie.InsertClip(listFile[i], rnd.Next(m_vcaEditPrj.Movie.GetClipCount()));
                        }
                    }
                    break;
                case RenvoLix.Model.VideoCoreAdapter.SLIDESHOW_MODE.SLIDE_ADDED:
                    // Sorted with String.Compare and appended after the last clip.
                    InsertionSortByAlphabet(ref listFile);
                    m_vcaEditPrj.Movie.InsertClips(listFile, m_vcaEditPrj.Movie.GetClipCount());
                    break;
            }
            Logger.Instance.AddLog("Photos has been added");
            m_vcaEditPrj.Movie.AutoMotion();
            m_vcaEditPrj.Movie.AutoTransitionStyle(0, m_transitionStyle);
            m_vcaEditPrj.Movie.AdjustBGMusic();
            m_vcaEditPrj.Movie.EndUndoRedoBlock();
            // m_arrPhotos gets the filtered list in the order left by the chosen branch's sort.
            m_arrPhotos.AddRange(listFile);
            LockPhotos(listFile);
            AddPhotoOperation op = new AddPhotoOperation(this);
            op.RecordAddedPhotos(listFile);
            Operate(op);
            Logger.Instance.AddLog("Add photos OK");
        }

        public int Photos
        {
            get
            {
                // Counts photos as the even clip indices that DeletePhoto accepts. Example: 5
                // clips give (5+1)/2 = 3 photos.
                return (m_vcaEditPrj.Movie.GetClipCount() + 1) / 2;
            }
        }

        public bool DeletePhoto(Time time)
        {
            // Uses the index of the clip under the given time, so a time over an odd-index clip
            // returns false.
            return DeletePhoto(m_vcaEditPrj.Movie.GetClipAt(time).Index); //Delete at specific position
        }

        public bool DeletePhoto(int photo)
        {
            // Odd indices are refused with nothing changed; only even indices count as photos
            // here.
            if (UtilityFunctions.IsOdd(photo))
            {
                return false;
            }

            m_vcaEditPrj.Movie.StartUndoRedoBlock();
            // The clip after the photo goes first, so the photo's own index stays valid.
            if (m_vcaEditPrj.Movie.IsPanelExist(photo + 1))
            {
                m_vcaEditPrj.Movie.DeleteClip(photo + 1);
            }
            // Checked after that delete, against the shrunk count. Example: 5 clips, deleting
            // photo 4: no clip 5 exists, 4 >= 4 is true, so clips 4 and then 3 are removed,
            // leaving 3.
            bool deleteTheLast = photo >= m_vcaEditPrj.Movie.GetClipCount() - 1;
            string filename = m_vcaEditPrj.Movie.GetClip(photo).FileName;
            // Only the first matching entry is removed; its index, -1 if not found, goes into the
            // operation with the file name.
            int index = m_arrPhotos.IndexOf(filename);
            if (index >= 0)
            {
                m_arrPhotos.RemoveAt(index);
            }
            m_vcaEditPrj.Movie.DeleteClip(photo);
            // Removing the last photo also removes the clip before it, unless that photo was the
            // only one at index 0.
            if (deleteTheLast && photo != 0)
            {
                m_vcaEditPrj.Movie.DeleteClip(photo - 1);
            }
            m_vcaEditPrj.Movie.AdjustBGMusic();
            m_vcaEditPrj.Movie.EndUndoRedoBlock();
            DeletePhotoOperation op = new DeletePhotoOperation(this);
            op.RecordDeletedPhoto(index, filename); 
            Operate(op);
            return true;
        }

        public bool DeleteAllPhotos()
        {
            m_vcaEditPrj.Movie.StartUndoRedoBlock();
            // Clears the timeline and the added-photo list; the held file handles and cached dates
            // stay.
            m_vcaEditPrj.Movie.DeleteAllPanels();
            m_vcaEditPrj.Movie.EndUndoRedoBlock();
            m_arrPhotos.Clear();
            Operate(new NativeOperation(this));
            return true;
        }

        private bool CompareByData(string path1, string path2)
        {
            // True when path1's cached date is later than path2's. A path without an entry unboxes
            // null and throws NullReferenceException.
            return ((DateTime)m_arrPhotosDate[path1]).CompareTo(((DateTime)m_arrPhotosDate[path2])) > 0;
        }

        /// <summary>
        /// Selection sort into ascending date order, in place. Example: dates 30, 10, 20 become 10,
        /// 20, 30 after two swaps.
        /// </summary>
        private void SortByDate(ref string[] paths)
        {
            for (int i = 0; i < paths.Length; i++)
            {
                int nMin = i;
                for (int j = i + 1; j < paths.Length; j++)
                {
                    if (CompareByData(paths[nMin], paths[j]))
                    {
                        nMin = j;
                    }
                }
                if (nMin != i)
                {
                    string tempString = paths[nMin];
                    paths[nMin] = paths[i];
                    paths[i] = tempString;
                }
            }
        }

        /// <summary>
        /// Stable insertion sort into ascending String.Compare order, in place.
        /// </summary>
        private void InsertionSortByAlphabet(ref string[] paths)
        {
            for (int j = 1; j < paths.Length; j++)
            {
                string key = paths[j];
                int i = j - 1;
                while (i >= 0 && (String.Compare(paths[i], key) > 0))
                {
                    paths[i + 1] = paths[i];
                    --i;
                }
                paths[i + 1] = key;
            }
        }

        /// <summary>
        /// Does one random pair swap per element, in place.
        /// </summary>
        private void ShuffleFiles(ref string[] path)
        {
            System.Random rnd = new Random();
            for (int i = 0; i < path.Length; ++i)
            {
                int iMemory = 0;
                int jMemory = 0;
                iMemory = rnd.Next(path.Length - 1);
                jMemory = rnd.Next(path.Length - 1);
                string temp = path[iMemory];
                path[iMemory] = path[jMemory];
                path[jMemory] = temp;
            }
        }

        public void AddBGMusic(string path)
        {
            // The add is one engine undo step and is then logged as a native operation.
            m_vcaEditPrj.Movie.StartUndoRedoBlock();
            m_vcaEditPrj.Movie.AddBGMusic(path);
            m_vcaEditPrj.Movie.EndUndoRedoBlock();
            Operate(new NativeOperation(this));
        }

        public void DeleteBGMusic()
        {
            m_vcaEditPrj.Movie.StartUndoRedoBlock();
            // A native operation is recorded only when something was removed; otherwise the block
            // is closed with false and nothing is logged.
            if(m_vcaEditPrj.Movie.DeleteBGMusic())
            {
                m_vcaEditPrj.Movie.EndUndoRedoBlock();
                Operate(new NativeOperation(this));
            }
            else
            {
                m_vcaEditPrj.Movie.EndUndoRedoBlock(false);
            }
        }

        /// <summary>
        /// Estimates how many photos fill the background music at the default still duration: -1
        /// outside slideshow or with no music.
        /// </summary>
        public int GetPreferredPhotosByBGMusic()
        {
            if(Mode != DOCUMENT_MODE.MOVIE_STATE_SLIDESHOW)
                return -1;
            Time musicTime = m_vcaEditPrj.Movie.GetBGMusicDuration();
            if(musicTime == null)
                return -1;
            double defaultTime = m_vcaEditPrj.Movie.MovieProperty.DefaultStillDuration;
            double minMediaTime = 0.69;
            // Example: 30 s of music with a 5 s default gives (30 - 0.69) / (5 - 0.69) = 6.8,
            // truncated to 6, plus 1 = 7.
            int prefferedPhotos = (int)((musicTime.Seconds-minMediaTime)/(defaultTime-minMediaTime)) + 1;
            return prefferedPhotos;
        }
        public IMaskArray MaskArrayObj
        {
            get
            {
                return m_MaskArray;
            }
        }

        public Movie EditMovie
        {
            get
            {
                return m_vcaEditPrj.Movie;
            }
        }

        /// <summary>
        /// Reflects the masks only after a switch to preview has rebuilt the play project.
        /// </summary>
        public Movie PreviewMovie
        {
            get
            {
                return m_vcaPlayPrj.Movie;
            }
        }

        public Time Duration
        {
            get
            {
                // Preview reports the cut play project; edit and slideshow report the edit
                // project; any other mode gives null.
                switch (m_Mode)
                {
                    case DOCUMENT_MODE.MOVIE_STATE_EDIT:
                        return m_vcaEditPrj.Movie.Duration;

                    case DOCUMENT_MODE.MOVIE_STATE_PREVIEW:
                        return m_vcaPlayPrj.Movie.Duration;

                    case DOCUMENT_MODE.MOVIE_STATE_SLIDESHOW:
                        return m_vcaEditPrj.Movie.Duration;
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Returns a movie from a new project cloned from the edit project, with masks cut out and
        /// an optional list file appended; the document's own projects are unchanged.
        /// </summary>
        public Movie Export(string listpath)
        {
            Project tempPrj = new Project();
            tempPrj.NewProject(0, 0);
            tempPrj.CloneProject(m_vcaEditPrj);

            if (m_Mode == DOCUMENT_MODE.MOVIE_STATE_SLIDESHOW)
            {
                // A slideshow keeps the edit project's video size on the copy.
                tempPrj.Movie.MovieProperty.VideoSize = m_vcaEditPrj.Movie.MovieProperty.VideoSize;
            }

            ApplyMask2Prj(ref tempPrj);

            //Append a listpath to it
            if (listpath != null && listpath.Length > 0)
            {
                tempPrj.Movie.AddClip(listpath);
            }
            return tempPrj.Movie;
        }
        
        public Time CreateTime()
        {
            // Times made here use the edit project's frame rate, matching the mask times read on
            // load.
            return new Time(m_vcaEditPrj.Movie.MovieProperty.FrameRate);
        }

        public IMask CreateMask()
        {
            IMask mask = new Mask();
            mask.StartTime = CreateTime();
            mask.EndTime = CreateTime();
            return mask;
        }

        /// <summary>
        /// Any dirty change also forces the next preview to re-clone and re-cut.
        /// </summary>
        public void SetDirty(bool dirty)
        {
            m_Dirty = dirty;
            m_maskApplied = false;
        }

        public bool HasClip
        {
            get
            {
                return m_vcaEditPrj.Movie.GetClipCount() > 0;
            }
        }

        public override bool CanUndo
        {
            get
            {
                // Undo is blocked in preview; when allowed, the base manager decides.
                return Mode != DOCUMENT_MODE.MOVIE_STATE_PREVIEW && base.CanUndo;
            }
        }

        public override bool CanRedo
        {
            get
            {
                // Redo follows the same rule as CanUndo.
                return Mode != DOCUMENT_MODE.MOVIE_STATE_PREVIEW && base.CanRedo;
            }
        }
    }
}
