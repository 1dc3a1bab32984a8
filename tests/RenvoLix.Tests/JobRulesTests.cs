using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using RenvoLix.CommonControls;
using RenvoLix.Model;
using RenvoLix.Model.VideoCoreAdapter;
using RenvoLix.Utilities;
using RenvoLix.View_Controller;
using Xunit;

namespace RenvoLix.Tests
{
    /// <summary>
    /// A fresh folder for each test, deleted after it.
    /// </summary>
    public abstract class TempFolderTests : IDisposable
    {
        /// <summary>
        /// The GUID in "N" form (32 hex digits, no dashes) keeps the folders of separate tests and
        /// runs apart.
        /// </summary>
        protected readonly string _dir = Path.Combine(Path.GetTempPath(), "renvolix_" + Guid.NewGuid().ToString("N"));

        protected TempFolderTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            // Recursive, so every file a test left behind goes with the folder.
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// A silent sound of the given length (8 kHz, 8-bit mono); it also stands for a video, since
        /// the engine reads any clip's length.
        /// </summary>
        protected string Sound(string name, double seconds)
        {
            string path = Path.Combine(_dir, name + ".wav");
            // One byte per sample at 8000 samples a second: 10 s gives 80000 bytes, 4.5 s gives
            // 36000; the cast drops any part of a sample.
            int bytes = (int)(seconds * 8000);
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                // The RIFF size is 36 plus the data: 4 for the form type, 8 plus 16 for the fmt
                // chunk, and 8 for the data chunk header.
                w.Write(System.Text.Encoding.ASCII.GetBytes("RIFF")); w.Write(36 + bytes); w.Write(System.Text.Encoding.ASCII.GetBytes("WAVEfmt "));
                // The fmt chunk: 16 bytes long, PCM format 1, one channel, 8000 Hz, 8000 bytes a
                // second, 1-byte blocks, 8 bits a sample, matching the byte count above.
                w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(8000); w.Write((short)1); w.Write((short)8);
                w.Write(System.Text.Encoding.ASCII.GetBytes("data")); w.Write(bytes); w.Write(new byte[bytes]);
            }
            return path;
        }
    }

    /// <summary>
    /// Document(width, height) and LoadDocument less Project.NewProject, which reads the build
    /// flavour from the registry.
    /// </summary>
    class NewDocument : Document
    {
        /// <summary>
        /// Sets up the two projects and the mask array as the full constructor would; SetDocument
        /// links the array to this document before any mask is added to it.
        /// </summary>
        public NewDocument()
        {
            m_vcaEditPrj = new Project();
            m_vcaPlayPrj = new Project();
            m_MaskArray = new MaskArray();
            m_MaskArray.SetDocument(this);
        }

        public void Load(string path)
        {
            m_vcaEditPrj.LoadProject(path);
            // The project file alone does not restore the document's own data: this turns the
            // project's ExtraData back into the document's metadata, which the reopen test checks
            // for cuts, marks, tags and video size.
            DecomposeXML2MetaData(m_vcaEditPrj.ExtraData);
        }
    }

    /// <summary>
    /// A video's project: saved and reopened with its cuts, marks and tags, previewed without its
    /// cut scenes, shown on the track's time tip, and copied under the next free copy name.
    /// </summary>
    public class ProjectJobTests : TempFolderTests
    {
        /// <summary>
        /// Saving at once gives the document a FilePath in the test folder, which a later
        /// SaveDocument and the copy-name test rely on.
        /// </summary>
        Document SavedProject(string name)
        {
            Document doc = new NewDocument();
            doc.SaveDocumentAs(Path.Combine(_dir, name + ".bzp"));
            return doc;
        }

        [Fact]
        public void AReopenedProjectHasItsCutsMarksAndTags()
        {
            Document doc = SavedProject("Trip");
            // Two sections, frames 30..90 and 300..450, added in that order; the reopen check
            // reads the second at index 1.
            Cut(doc, new uint[] { 30, 90 }, new uint[] { 300, 450 });
            doc.Marks = new double[] { 1.5, 12.25 };
            doc.Metadata = "<Tag>beach</Tag><Tag>dog</Tag>";
            // VideoSize sits in the movie's properties, so checking it after reopening shows that
            // block survives a save as well.
            doc.EditMovie.MovieProperty.VideoSize = new System.Drawing.Size(1280, 720);
            doc.SaveDocument();

            NewDocument reopened = new NewDocument();
            reopened.Load(doc.FilePath);
            Assert.Equal(2, reopened.MaskArrayObj.Count);
            Assert.Equal(new uint[] { 300, 450 }, new[] { reopened.MaskArrayObj[1].StartTime.FrameNumber, reopened.MaskArrayObj[1].EndTime.FrameNumber });
            Assert.Equal(new[] { 1.5, 12.25 }, reopened.Marks);
            Assert.Equal("<Tag>beach</Tag><Tag>dog</Tag>", reopened.Metadata);
            Assert.Equal(new System.Drawing.Size(1280, 720), reopened.EditMovie.MovieProperty.VideoSize);
        }

        /// <summary>
        /// A 10 s AVI (300 frames at 29.97 fps) of the given frame size, headers only.
        /// </summary>
        string Video(int width, int height)
        {
            string path = Path.Combine(_dir, "video.avi");
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                Action<string> tag = t => w.Write(System.Text.Encoding.ASCII.GetBytes(t));
                // The RIFF size counts the "AVI " type (4), the hdrl LIST header (12), avih (64),
                // the strl LIST header (12), strh (64), strf (48) and the empty movi LIST (12).
                tag("RIFF"); w.Write(4 + 12 + 64 + 12 + 64 + 48 + 12); tag("AVI ");
                // The hdrl size is its type (4) plus avih, the strl header, strh and strf.
                tag("LIST"); w.Write(4 + 64 + 12 + 64 + 48); tag("hdrl");
                // Main header, 56 bytes: 33367 microseconds a frame (about 1/29.97 s), zero byte
                // rate, padding and flags, 300 frames, no initial frames, one stream, zero buffer
                // size, then width, height and 16 reserved bytes.
                tag("avih"); w.Write(56); w.Write(33367); w.Write(0); w.Write(0); w.Write(0); w.Write(300); w.Write(0); w.Write(1); w.Write(0);
                w.Write(width); w.Write(height); w.Write(new byte[16]);
                tag("LIST"); w.Write(4 + 64 + 48); tag("strl");
                // Stream header, 56 bytes: a video stream with handler "DIB ", 12 zero bytes for
                // flags, priority, language and initial frames, scale 1001 over rate 30000 (30000
                // / 1001 ≈ 29.97 fps), start 0, length 300, then 20 zero bytes up to and including
                // the frame rectangle.
                tag("strh"); w.Write(56); tag("vids"); tag("DIB "); w.Write(new byte[12]); w.Write(1001); w.Write(30000); w.Write(0); w.Write(300); w.Write(new byte[20]);
                // Stream format is a 40-byte bitmap header: its own size, width, height, one
                // plane, 24 bits a pixel and 24 zero bytes for compression, image size, resolution
                // and colour counts.
                tag("strf"); w.Write(40); w.Write(40); w.Write(width); w.Write(height); w.Write((short)1); w.Write((short)24); w.Write(new byte[24]);
                // An empty movi list, whose size 4 covers only its type, so the file has headers
                // and no frames.
                tag("LIST"); w.Write(4); tag("movi");
            }
            return path;
        }

        [Fact]
        public void AVideoKeepsTheShapeOfItsFrames()
        {
            Document doc = SavedProject("Trip");
            doc.AddClip(Video(640, 360));
            // The display aspect ratio is the frame width over height read from those headers, 640
            // / 360 ≈ 1.78.
            Assert.Equal(640.0 / 360, doc.EditMovie.DisplayAspectRatio);
        }

        /// <summary>
        /// Each pair becomes one mask with its start and end frame set before it joins the mask
        /// array; the preview test shows both ends are cut.
        /// </summary>
        static void Cut(Document doc, params uint[][] sections)
        {
            foreach (uint[] frames in sections)
            {
                IMask mask = doc.CreateMask();
                mask.StartTime.FrameNumber = frames[0];
                mask.EndTime.FrameNumber = frames[1];
                doc.MaskArrayObj.AddMask(mask);
            }
        }

        /// <summary>
        /// Each clip's In..Out frames separated by spaces; Trim drops the last space, and a movie
        /// with no clips gives "".
        /// </summary>
        static string Clips(Movie movie)
        {
            string clips = "";
            for (int i = 0; i < movie.GetClipCount(); i++)
                clips += movie.GetClip(i).In.FrameNumber + ".." + movie.GetClip(i).Out.FrameNumber + " ";
            return clips.Trim();
        }

        [Fact]
        public void ThePreviewPlaysTheVideoWithoutItsCutScenes()
        {
            Document doc = SavedProject("Trip");
            doc.AddClip(Sound("clip", 10));
            // The edit movie shows the 10 s clip as frames 0..299, so last is 299 here; the cuts
            // below are added out of frame order.
            uint last = doc.EditMovie.GetClip(0).Duration.FrameNumber - 1;
            // Cuts at the head, in the middle and at the tail keep frames 30..99 and 150..268.
            Cut(doc, new uint[] { 100, 149 }, new uint[] { 0, 29 }, new uint[] { last - 29, last });
            // Switching to preview builds PreviewMovie from the edit movie less the cut sections,
            // while the edit movie keeps every frame.
            doc.Mode = DOCUMENT_MODE.MOVIE_STATE_PREVIEW;
            Assert.Equal("30..99 150..268", Clips(doc.PreviewMovie));
            Assert.Equal("0..299", Clips(doc.EditMovie));

            // Cuts changed after a preview are cut afresh on the next one.
            doc.Mode = DOCUMENT_MODE.MOVIE_STATE_EDIT;
            // Clear and one cut over the whole clip: on the next switch to preview the movie has
            // no clips at all.
            doc.MaskArrayObj.Clear();
            Cut(doc, new uint[] { 0, last });
            doc.Mode = DOCUMENT_MODE.MOVIE_STATE_PREVIEW;
            Assert.Equal("", Clips(doc.PreviewMovie));
        }

        [Fact]
        public void TheTimeTipShowsHoursMinutesAndSecondsOfAFrame()
        {
            TimeTipConvert tip = new TimeTipConvert(SavedProject("Trip"));
            // A value before the start of the movie shows as zero time.
            Assert.Equal("00:00:00", tip.TipFromValue(-3));
            // Frame 111638 at 29.97 fps lies in second 3725.
            Assert.Equal("01:02:05", tip.TipFromValue(111638));
        }

        [Fact]
        public void ACopyIsNamedOneAboveTheHighestCopyOfTheVideo()
        {
            string list = Path.Combine(_dir, "list.xml");
            DocumentManagement.CreateTemplateXML(list);
            DocumentManagement projects = new DocumentManagement();
            projects.Load(list);

            // The constructor starts the players and reads WPF properties; copying uses only these.
            DocumentManager manager = (DocumentManager)RuntimeHelpers.GetUninitializedObject(typeof(DocumentManager));
            Set(manager, "_DocumentManagement", projects);
            Set(manager, "_CurVideoPath", @"C:\v\trip.avi");
            Set(manager, "_CurDocument", SavedProject("Trip"));
            // With no project listed for the video yet, the first copy is numbered 0.
            Assert.Equal("Trip_copy_0", manager.NewCopyProjectName("Trip"));

            // The copies of trip.avi reach number 4, so the next is 5; the expected name shows
            // that the copy of a copy and Trip_copy_9, listed under another video, do not raise
            // it.
            foreach (string name in new[] { "Trip", "Trip_copy_4", "Trip_copy_0", "Trip_copy_4_copy_7" })
                projects.AddSourceAndAssociatedProject(@"C:\v\trip.avi", Path.Combine(_dir, name + ".bzp"));
            projects.AddSourceAndAssociatedProject(@"C:\v\other.avi", Path.Combine(_dir, "Trip_copy_9.bzp"));
            Assert.Equal("Trip_copy_5", manager.NewCopyProjectName("Trip"));
        }

        static void Set(DocumentManager manager, string field, object value)
        {
            // A private field found by name; if it is not there GetField returns null and SetValue
            // throws a NullReferenceException.
            typeof(DocumentManager).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(manager, value);
        }
    }

    /// <summary>
    /// The open dialogs' filters and the sorting of opened or dropped files by their extension.
    /// </summary>
    public class FileTypeJobTests
    {
        [Fact]
        public void TheOpenDialogsListEveryExtensionOnceOnEachSide()
        {
            // The extensions appear twice, in the label and in the pattern after "|", the form
            // file dialogs take.
            Assert.Equal("Music Files(*.wav;*.wma;*.mp3)|*.wav;*.wma;*.mp3", ClipFileTypes.GetOpenAudioFileFilter());
            string video = ClipFileTypes.GetOpenVideoFileFilter();
            Assert.StartsWith("Video Files(*.avi;*.mpeg;", video);
            Assert.EndsWith(";*.dvr-ms;*.tivo", video);
            // Every photo extension shows up once in the label and once in the pattern, so the
            // filter holds twice as many '*' as there are extensions; Split gives one piece more
            // than there are separators, hence the minus 1.
            Assert.Equal(ClipFileTypes.gs_PhotoFileExtensions.Length * 2, ClipFileTypes.GetOpenPhotoFileFilter().Split('*').Length - 1);
        }

        [Fact]
        public void DroppedFilesAreSortedByTheirExtensionWhateverItsCase()
        {
            // Covers an upper-case extension, a folder named like a photo, a mixed-case audio
            // file, a video and a name ending in .tmp after .jpg: only the file's last extension
            // counts, whatever its case.
            string[] dropped = { @"C:\p\IMG_1.JPG", @"C:\p.jpg\notes", @"C:\p\song.Mp3", @"C:\p\clip.avi", @"C:\p\raw.jpg.tmp", @"C:\p\a.tif" };
            Assert.Equal(new[] { @"C:\p\IMG_1.JPG", @"C:\p\a.tif" }, ClipFileTypes.FilterPhotos(dropped));
            Assert.Equal(new[] { @"C:\p\song.Mp3" }, ClipFileTypes.FilterAudios(dropped));
        }

        [Fact]
        public void AVideoThatWontOpenAsksForTheTransportStreamCodecByItsExtension()
        {
            // IsTSFile is given the extension from GetExtension, not the whole path.
            Assert.True(ClipFileTypes.IsTSFile(ClipFileTypes.GetExtension(@"C:\rec\show.m2ts")));
            Assert.False(ClipFileTypes.IsTSFile(ClipFileTypes.GetExtension(@"C:\rec\show.avi")));
        }
    }

    /// <summary>
    /// The welcome screen's libraries: files that appear, move or go in the watched folders, kept
    /// newest first; and the export's free file name.
    /// </summary>
    public class LibraryJobTests : TempFolderTests
    {

        string Photo(string name, int day)
        {
            string path = Path.Combine(_dir, name);
            File.WriteAllText(path, "");
            // Creation days of one fixed month, so the library's newest-first order follows the
            // day number alone.
            File.SetCreationTime(path, new DateTime(2009, 7, day));
            return path;
        }

        [Fact]
        public void PhotosAddedToTheLibraryStayNewestFirst()
        {
            // PhotoPath and the photo list are static, so the path is pointed at this test's
            // folder before any photo is added.
            MediaLoader.PhotoPath = _dir;
            string[] photos = { Photo("3.jpg", 3), Photo("9.jpg", 9), Photo("1.jpg", 1), Photo("5.jpg", 5), Photo("7.jpg", 7), Photo("4.jpg", 4) };
            foreach (string photo in photos)
                Assert.True(MediaLoader.AddPhoto(photo));
            // Adding a listed photo again and removing one already gone both return false.
            Assert.False(MediaLoader.AddPhoto(photos[0]));
            Assert.True(MediaLoader.RemovePhoto(photos[1]));
            Assert.False(MediaLoader.RemovePhoto(photos[1]));
            // The renamed photo keeps its place: 5.jpg becomes five.jpg between 7.jpg and 4.jpg,
            // while 9.jpg has been removed.
            MediaLoader.RenamePhoto(photos[3], "five.jpg");

            // The list is read through its private static field.
            List<string> listed = (List<string>)typeof(MediaLoader).GetField("_pictureFiles", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Assert.Equal(new[] { "7.jpg", "five.jpg", "4.jpg", "3.jpg", "1.jpg" }, listed.ConvertAll(Path.GetFileName));
        }

        [Fact]
        public void TheWatcherReportsFilesCreatedRenamedAndDeleted()
        {
            FilesWatcher watcher = new FilesWatcher();
            List<string> seen = new List<string>();
            AutoResetEvent fired = new AutoResetEvent(false);
            // Handlers may run off the test thread, so the list is locked and each one sets fired
            // for the test to wait on.
            watcher.OnRequestReloadEvent += (s, e) => { lock (seen) seen.Add("reload " + e.Name); fired.Set(); };
            watcher.OnRequestRenameEvent += (s, e) => { lock (seen) seen.Add("rename " + e.OldName + " " + e.Name); fired.Set(); };
            watcher.OnRequestRemoveEvent += (s, e) => { lock (seen) seen.Add("remove " + e.Name); fired.Set(); };
            watcher.InitFilesWatcher(_dir);
            try
            {
                File.WriteAllText(Path.Combine(_dir, "a.avi"), "");
                // Each change waits up to 5 s for its event before the next one is made, so the
                // events arrive in order; the move must come as one rename, not a removal and an
                // addition.
                Assert.True(fired.WaitOne(5000));
                File.Move(Path.Combine(_dir, "a.avi"), Path.Combine(_dir, "b.avi"));
                Assert.True(fired.WaitOne(5000));
                File.Delete(Path.Combine(_dir, "b.avi"));
                Assert.True(fired.WaitOne(5000));
            }
            finally
            {
                // Closed in finally so the watcher is stopped before Dispose deletes the folder,
                // even when a wait fails.
                watcher.CloseFilesWatcher();
            }
            Assert.Equal(new[] { "reload a.avi", "rename a.avi b.avi", "remove b.avi" }, seen);
        }

        [Fact]
        public void ImportIsOfferedOnlyWithPhotosSelectedWhileTheScreenIsEnabled()
        {
            EnableController controller = new EnableController();
            List<string> told = new List<string>();
            controller.PropertyChanged += (s, e) => told.Add(e.PropertyName);
            Assert.False(controller.IsImportEnabled);
            // Any nonzero count of selected photos turns import on; setting it raises
            // IsImportEnabled alone.
            controller.ImportSelected = 2;
            Assert.True(controller.IsImportEnabled);
            // Turning the screen off raises IsEnabled and then IsImportEnabled, as the recorded
            // names show.
            controller.IsEnabled = false;
            Assert.False(controller.IsImportEnabled);
            Assert.Equal(new[] { "IsImportEnabled", "IsEnabled", "IsImportEnabled" }, told);
        }

        [Fact]
        public void TheExportTakesTheFirstFreeNumberedName()
        {
            string movie = Path.Combine(_dir, "Trip.wmv");
            // A number is added even though Trip.wmv itself does not exist; with Trip_0 taken, the
            // next free number is 1.
            Assert.Equal(Path.Combine(_dir, "Trip_0.wmv"), UtilityFunctions.CreateUniqueFileName(movie));
            File.WriteAllText(Path.Combine(_dir, "Trip_0.wmv"), "");
            Assert.Equal(Path.Combine(_dir, "Trip_1.wmv"), UtilityFunctions.CreateUniqueFileName(movie));
        }
    }

    /// <summary>
    /// The options kept between runs in Settings.xml.
    /// </summary>
    public class SettingsJobTests : TempFolderTests
    {
        /// <summary>
        /// As the constructor, on a file of the test's; the shell's My Music, Videos and Pictures
        /// folders, which only Windows has, are the test folder.
        /// </summary>
        ApplicationSettings Settings()
        {
            // Built without its constructor; filePath is pointed into the test folder before
            // InitSettings, run by reflection, reads it.
            ApplicationSettings settings = (ApplicationSettings)RuntimeHelpers.GetUninitializedObject(typeof(ApplicationSettings));
            typeof(ApplicationSettings).GetField("filePath", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(settings, Path.Combine(_dir, "Settings.xml"));
            try
            {
                // Invoke wraps any exception in TargetInvocationException; the one for a missing
                // native library is let go, and the folders it could not look up are set below.
                typeof(ApplicationSettings).GetMethod("InitSettings", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(settings, null);
            }
            catch (TargetInvocationException e) when (e.InnerException is DllNotFoundException)
            {
            }
            // Set after InitSettings and before LoadSettings, so they stand as the defaults that a
            // saved value replaces.
            settings.musicPath = settings.videoPath = settings.picturePath = settings.capturePath = _dir;
            settings.videoPathForWelcomeScreen = settings.picturePathForWelcomeScreen = _dir;
            settings.voiceSource = "";
            settings.LoadSettings();
            return settings;
        }

        [Fact]
        public void ChangedOptionsAreThereOnTheNextStart()
        {
            ApplicationSettings settings = Settings();
            Assert.True(settings.isFirstLaunch);
            string videos = Directory.CreateDirectory(Path.Combine(_dir, "videos")).FullName;
            settings.isFirstLaunch = false;
            settings.playerVolume = 0.75;
            settings.editMode = ApplicationSettings.EditMode.SpliceMode;
            settings.isShowValletraAd = false;
            settings.isProxyEnabled = true;
            settings.proxyAddress = "localhost:8080";
            // The key added as MP4 is looked up as mp4 after reloading.
            settings.fileTypes.Add("MP4", "Buzzfile");
            settings.recipients.Add("a@example.com");
            settings.recipients.Add("b@example.com");
            settings.videoPath = videos;
            // A folder that does not exist, to show on reload that the default takes its place.
            settings.capturePath = Path.Combine(_dir, "gone");
            Assert.True(settings.SaveSettings());

            ApplicationSettings next = Settings();
            Assert.False(next.isFirstLaunch);
            Assert.Equal(0.75, next.playerVolume);
            Assert.Equal(ApplicationSettings.EditMode.SpliceMode, next.editMode);
            Assert.False(next.isShowValletraAd);
            Assert.True(next.isProxyEnabled);
            Assert.Equal("localhost:8080", next.proxyAddress);
            Assert.Equal("Buzzfile", next.fileTypes["mp4"]);
            Assert.Equal(new[] { "a@example.com", "b@example.com" }, next.recipients);
            Assert.Equal(videos, next.videoPath);
            // A folder that is no longer there gives way to the default.
            Assert.Equal(_dir, next.capturePath);
        }

        [Fact]
        public void ADamagedFileIsWrittenAgainSoThatOptionsCanBeSaved()
        {
            // Cut off in the middle of an element, so the file cannot be parsed: the settings fall
            // back to defaults, and isFirstLaunch is true although the file says 0.
            File.WriteAllText(Path.Combine(_dir, "Settings.xml"), "<Settings><IsFirstLaunch>0</IsFirstLaunch><IsLoop");
            ApplicationSettings settings = Settings();
            Assert.True(settings.isFirstLaunch);
            settings.isLoopVideo = true;
            Assert.True(settings.SaveSettings());
            Assert.True(Settings().isLoopVideo);
        }
    }

    /// <summary>
    /// A slide show's photos: placed by the date they were taken, deleted with their panel, and
    /// put back by undo.
    /// </summary>
    public class SlideShowJobTests : TempFolderTests
    {
        /// <summary>
        /// Four bytes holding only the JPEG start and end markers; the last write time gives each
        /// photo its date.
        /// </summary>
        string Photo(int day)
        {
            string path = Path.Combine(_dir, "p" + day + ".jpg");
            File.WriteAllBytes(path, new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
            File.SetLastWriteTime(path, new DateTime(2009, 7, day));
            return path;
        }

        /// <summary>
        /// The movie's panels ("-" for a transition), then the photo list in the order added.
        /// </summary>
        static string Slides(Document doc)
        {
            List<string> panels = new List<string>();
            for (int i = 0; i < doc.EditMovie.GetClipCount(); i++)
                panels.Add(doc.EditMovie.GetClip(i).FileName == null ? "-" : Path.GetFileNameWithoutExtension(doc.EditMovie.GetClip(i).FileName));
            // Panels from the clips, a clip without a file name being a transition, then
            // m_arrPhotos in the order it holds them.
            return string.Join(" ", panels) + " | " + string.Join(" ", doc.m_arrPhotos.ToArray().Select(p => Path.GetFileNameWithoutExtension((string)p)));
        }

        [Fact]
        public void PhotosGoInByDateAndDeletesAreUndoneInTurn()
        {
            Document doc = new NewDocument();
            doc.Mode = DOCUMENT_MODE.MOVIE_STATE_SLIDESHOW;
            try
            {
                doc.AddPhotos(new[] { Photo(3), Photo(1) }, 0);
                doc.AddPhotos(new[] { Photo(4), Photo(2), Photo(5) }, 0);
                // The panels merge both batches by date with a transition between photos, while
                // the photo list sorts each batch and appends it after the one before.
                Assert.Equal("p1 - p2 - p3 - p4 - p5 | p1 p3 p2 p4 p5", Slides(doc));

                // A photo takes the panel after it; the last photo the panel before it.
                doc.DeletePhoto(2);
                doc.DeletePhoto(6);
                Assert.Equal("p1 - p3 - p4 | p1 p3 p4", Slides(doc));
                doc.UndoLast();
                doc.UndoLast();
                Assert.Equal("p1 - p2 - p3 - p4 - p5 | p1 p3 p2 p4 p5", Slides(doc));
                // With both deletes undone, this undo takes back the second AddPhotos batch, p2,
                // p4 and p5 together.
                doc.UndoLast();
                Assert.Equal("p1 - p3 | p1 p3", Slides(doc));
                doc.RedoLast();
                Assert.Equal(5, doc.Photos);
            }
            finally
            {
                // Disposed in finally, as the document is made with its own constructor rather
                // than through a using block.
                doc.Dispose();
            }
        }

        /// <summary>
        /// The start and length of each piece of background music.
        /// </summary>
        static string Music(Document doc)
        {
            object audio;
            ((PRODUCTIONDATALib.IParentObject)VideoWaveHelper.ProInfoFromProData(doc.EditMovie.VCEProdData)).GetLinkedAudio(out audio);
            return string.Join(" ", ((object[])audio).Cast<PRODUCTIONDATALib.ISubObject>()
                .Select(a => string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}+{1}", a.GetStartTime(), a.Duration)));
        }

        [Fact]
        public void MusicRepeatsToTheEndOfTheShowAndIsReplacedByTheNext()
        {
            Document doc = new NewDocument();
            doc.Mode = DOCUMENT_MODE.MOVIE_STATE_SLIDESHOW;
            // Three photos of 4.5 s make a show of 13.5 s; the expected music shows that
            // transitions add nothing to it.
            doc.EditMovie.MovieProperty.DefaultStillDuration = 4.5;
            try
            {
                doc.AddPhotos(new[] { Photo(1), Photo(2), Photo(3) }, 0);
                doc.AddBGMusic(Sound("six", 6));
                // The 6 s sound repeats at 0 and 6 and the third piece is cut to the 1.5 s left;
                // the 4.5 s sound that follows replaces it and fills 13.5 s in three whole pieces.
                Assert.Equal("0+6 6+6 12+1.5", Music(doc));
                doc.AddBGMusic(Sound("four", 4.5));
                Assert.Equal("0+4.5 4.5+4.5 9+4.5", Music(doc));
            }
            finally
            {
                doc.Dispose();
            }
        }
    }

    /// <summary>
    /// The player of a video: a frame step moves one frame, and another movie starts at its beginning.
    /// </summary>
    public class PlayerJobTests : TempFolderTests
    {
        [Fact]
        public void AFrameStepMovesOneWholeFrame()
        {
            Document doc = new NewDocument();
            doc.AddClip(Sound("clip", 10));
            IPlayer player = doc.EditMovie.CreatePlayer();
            // Two times of this document, one the start point and one the step length, both in
            // frames.
            Time at = doc.CreateTime(), step = doc.CreateTime();
            at.FrameNumber = 30;
            step.FrameNumber = 1;
            player.Seek(at);
            player.Seek(PLAYER_SEEK.PALYER_SEEK_NEXT, step);
            player.Seek(PLAYER_SEEK.PALYER_SEEK_NEXT, step);
            // From frame 30, two one-frame steps forward reach 32 and one step back 31.
            Assert.Equal(32u, player.Position.FrameNumber);
            player.Seek(PLAYER_SEEK.PLAYER_SEEK_PREV, step);
            Assert.Equal(31u, player.Position.FrameNumber);
        }

        [Fact]
        public void AnotherMovieStartsAtItsBeginning()
        {
            Document first = new NewDocument(), second = new NewDocument();
            first.AddClip(Sound("first", 10));
            second.AddClip(Sound("second", 10));
            IPlayer player = first.EditMovie.CreatePlayer();
            // Six seconds into the first movie at 29.97 fps, so a position of zero after AddMovie
            // comes from the switch and not from where the player stood.
            player.Seek(new Time(6, 29.97));
            player.AddMovie(second.EditMovie);
            Assert.Equal(0, player.Position.Seconds);
        }
    }
}
