/*
 * Unit tests, run with xUnit, cover several model types: the per-video project list saved as XML,
 * reading the date a JPEG photo was taken, the undo and redo stacks, the cut masks of a video, and
 * fitting an encoder template to a size limit. Each test builds its own input, either in the temp
 * directory or in memory, then runs the type and checks what it returns or writes. The
 * project-list tests share a folder that the constructor creates and Dispose deletes. xUnit makes
 * a new instance for each test, so those tests never see each other's files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using RenvoLix.Model;
using RenvoLix.Model.VideoCoreAdapter;
using RenvoLix.Utilities;
using Xunit;

namespace RenvoLix.Tests
{
    // The project list behind DocumentManager: which projects belong to a video, and which was open last.
    public class ProjectListTests : IDisposable
    {
        /// <summary>
        /// The GUID in the folder name keeps each test instance in a folder of its own.
        /// </summary>
        readonly string _dir = Path.Combine(Path.GetTempPath(), "renvolix_" + Guid.NewGuid().ToString("N"));
        readonly string _list;

        public ProjectListTests()
        {
            Directory.CreateDirectory(_dir);
            _list = Path.Combine(_dir, "list.xml");
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void VideoWithTwoProjectsRenamedDeletedSavedAndLoaded()
        {
            // Load succeeds on a list built from the template. The second test shows that a
            // missing file, or a file with another root, fails.
            DocumentManagement.CreateTemplateXML(_list);
            DocumentManagement dm = new DocumentManagement();
            Assert.True(dm.Load(_list));
            // An unknown video gives false, a null project list and an empty last-project string
            // rather than an exception.
            Assert.False(dm.IsSourceExisting(@"C:\v\trip.avi"));
            Assert.Null(dm.GetAssociatedProjects(@"C:\v\trip.avi"));
            Assert.Equal(string.Empty, dm.GetLastProject(@"C:\v\trip.avi"));

            dm.AddSourceAndAssociatedProject(@"C:\v\trip.avi", @"C:\p\A.bzp");
            dm.AddSourceAndAssociatedProject(@"C:\v\trip.avi", @"C:\p\B.bzp");
            dm.SetLastProject(@"C:\v\trip.avi", @"C:\p\B.bzp");
            dm.RenameAssociatedProject(@"C:\v\trip.avi", @"C:\p\B.bzp", @"C:\p\C.bzp");
            dm.SetLastProject(@"C:\v\trip.avi", @"C:\p\C.bzp");
            dm.DeleteAssociatedProject(@"C:\v\trip.avi", @"C:\p\A.bzp");
            dm.DeleteMetadata(@"C:\v\trip.avi");
            dm.AddMetadata(@"C:\v\trip.avi", "<Tag>beach</Tag>");
            dm.Save();

            // A fresh instance sees only what Save wrote, so every assertion below checks the
            // saved file.
            DocumentManagement loaded = new DocumentManagement();
            Assert.True(loaded.Load(_list));
            // The path is given in other letter case, and the video is still found.
            Assert.True(loaded.IsSourceExisting(@"c:\V\TRIP.avi"));
            // Only C remains, because A was deleted and B was renamed to C.
            Assert.Equal(new[] { @"C:\p\C.bzp" }, loaded.GetAssociatedProjects(@"C:\v\trip.avi"));
            Assert.Equal(@"C:\p\C.bzp", loaded.GetLastProject(@"C:\v\trip.avi"));
            Assert.Equal("<Tag>beach</Tag>", loaded.GetMetadata(@"C:\v\trip.avi"));

            // Removing the source drops its projects with it. This check runs on the in-memory
            // list without saving again.
            loaded.DeleteSourceAndAssociatedProjects(@"C:\v\trip.avi");
            Assert.False(loaded.IsSourceExisting(@"C:\v\trip.avi"));
        }

        [Fact]
        public void MissingOrForeignListDoesNotLoad()
        {
            DocumentManagement dm = new DocumentManagement();
            Assert.False(dm.Load(_list));
            // A well-formed XML file whose root is not the template's must be rejected as well.
            File.WriteAllText(_list, "<Settings/>");
            Assert.False(dm.Load(_list));
        }
    }

    // The slide show orders photos by the EXIF date they were taken.
    public class ExifTests
    {
        [Fact]
        public void DateTakenIsReadFromTheExifIfdOfAJpeg()
        {
            string file = Path.Combine(Path.GetTempPath(), "renvolix_" + Guid.NewGuid().ToString("N") + ".jpg");
            try
            {
                File.WriteAllBytes(file, JpegWithDateTaken("2009:07:14 18:30:05"));
                // To reach this date, GetPhotoTime has to follow IFD0's pointer into the EXIF IFD.
                Assert.Equal(new DateTime(2009, 7, 14, 18, 30, 5), Movie.GetPhotoTime(file));

                // Without EXIF the photo is dated by its file.
                File.WriteAllBytes(file, new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
                // A known write time makes the fallback value checkable.
                File.SetLastWriteTime(file, new DateTime(2001, 2, 3, 4, 5, 6));
                Assert.Equal(new DateTime(2001, 2, 3, 4, 5, 6), Movie.GetPhotoTime(file));
            }
            finally
            {
                File.Delete(file);
            }
        }

        // SOI, APP1 "Exif" with a little-endian TIFF: IFD0 points to the EXIF IFD, which holds DateTimeOriginal; EOI.
        static byte[] JpegWithDateTaken(string date)
        {
            MemoryStream tiff = new MemoryStream();
            BinaryWriter w = new BinaryWriter(tiff);
            // "II" marks little-endian byte order and 42 is the TIFF marker. 8 is the offset of
            // IFD0, which starts right after this 8-byte header.
            w.Write(Encoding.ASCII.GetBytes("II")); w.Write((short)42); w.Write(8);
            // IFD0 holds one entry: tag 0x8769 (the EXIF IFD pointer), type 4 (LONG), count 1,
            // value 26, then a next-IFD of 0. It spans bytes 8 to 26, so the EXIF IFD starts at
            // 26.
            w.Write((short)1); w.Write((ushort)0x8769); w.Write((short)4); w.Write(1); w.Write(26); w.Write(0);
            // The EXIF IFD holds one entry: tag 0x9003 (DateTimeOriginal), type 2 (ASCII), count
            // 20, data at offset 44, because 26 + 2 + 12 + 4 = 44. The next-IFD is 0.
            w.Write((short)1); w.Write((ushort)0x9003); w.Write((short)2); w.Write(20); w.Write(44); w.Write(0);
            // The 19-character date plus its terminating zero fills exactly the 20 bytes the entry
            // declares.
            w.Write(Encoding.ASCII.GetBytes(date + "\0"));
            byte[] body = tiff.ToArray();

            MemoryStream jpeg = new MemoryStream();
            // The APP1 length counts its own 2 bytes, the 6-byte Exif header and the 64-byte body:
            // 2 + 6 + 64 = 72. Only the low byte is written, so this works only while the total
            // stays under 256.
            jpeg.Write(new byte[] { 0xFF, 0xD8, 0xFF, 0xE1, 0, (byte)(2 + 6 + body.Length) }, 0, 6);
            // TIFF offsets are counted from the start of the body, which begins right after this
            // header.
            jpeg.Write(Encoding.ASCII.GetBytes("Exif\0\0"), 0, 6);
            jpeg.Write(body, 0, body.Length);
            jpeg.Write(new byte[] { 0xFF, 0xD9 }, 0, 2);
            return jpeg.ToArray();
        }
    }

    // The undo/redo stacks of a slide show (Document is an UndoRedoManager) and the cut scenes (masks) of a video.
    public class EditingTests
    {
        /// <summary>
        /// Test step that records each Undo or Redo call in a shared log and returns Result. The
        /// tests use it to check call order and how a failing step is handled.
        /// </summary>
        class Step : IUndoRedo
        {
            public List<string> Log;
            public string Name;
            public bool Result = true;
            public bool Undo() { Log.Add("undo " + Name); return Result; }
            public bool Redo() { Log.Add("redo " + Name); return Result; }
        }

        [Fact]
        public void UndoAndRedoWalkTheStacksAndANewEditDropsTheRedos()
        {
            List<string> log = new List<string>();
            UndoRedoManager m = new UndoRedoManager();
            Assert.False(m.UndoLast());
            m.Operate(new Step { Log = log, Name = "a" });
            m.Operate(new Step { Log = log, Name = "b" });
            Assert.True(m.UndoLast());
            Assert.True(m.UndoLast());
            Assert.False(m.CanUndo);
            Assert.True(m.RedoLast());
            // Operate itself calls neither method, since the log holds only these three entries.
            // Steps come off the undo stack last in, first out.
            Assert.Equal(new[] { "undo b", "undo a", "redo a" }, log);
            Assert.True(m.CanRedo);
            // Step b is still waiting on the redo stack, and this new operation discards it.
            m.Operate(new Step { Log = log, Name = "c" });
            Assert.False(m.CanRedo);
            m.ClearOperations();
            Assert.False(m.CanUndo);
        }

        [Fact]
        public void AFailedUndoStillMovesTheStepToRedo()
        {
            List<string> log = new List<string>();
            UndoRedoManager m = new UndoRedoManager();
            m.Operate(new Step { Log = log, Name = "a", Result = false });
            Assert.False(m.UndoLast());
            Assert.False(m.CanUndo);
            Assert.True(m.CanRedo);
        }

        /// <summary>
        /// Builds a cut scene from start and end seconds at 25 frames per second.
        /// </summary>
        static Mask Cut(double start, double end)
        {
            return new Mask { StartTime = new Time(start, 25), EndTime = new Time(end, 25) };
        }

        [Fact]
        public void MasksAreFoundByTimeAndSortedLastFirstForCutting()
        {
            Document doc = new Document();
            MaskArray masks = new MaskArray();
            masks.SetDocument(doc);
            Mask early = Cut(10, 20), late = Cut(40, 50), first = Cut(0, 5);
            masks.AddMask(early);
            masks.AddMask(late);
            masks.AddMask(first);
            // Adding the same mask object a second time adds no new entry, so Count stays 3.
            masks.AddMask(late);
            Assert.Equal(3, masks.Count);

            // Indexes follow insertion order (early 0, late 1, first 2). A mask's end (50) and
            // start (10) both count as inside it, while 30 falls between masks and gives -1.
            Assert.Equal(1, masks.IndexOfMaskArray(new Time(50, 25)));
            Assert.Equal(0, masks.IndexOfMaskArray(new Time(10, 25)));
            Assert.Equal(-1, masks.IndexOfMaskArray(new Time(30, 25)));

            // Sorts by time in descending order, so the mask starting at 40 comes first and the
            // one at 0 comes last.
            masks.ReserverSort();
            Assert.Same(late, masks.GetMask(0));
            Assert.Same(early, masks.GetMask(1));
            Assert.Same(first, masks.GetMask(2));
        }
    }

    // Before an upload export, the shipped encoder template is fitted to the host's size limit.
    public class TranscodingProfileTests
    {
        /// <summary>
        /// Stub movie whose only real value is its 60-second length, which the bitrate calculation
        /// divides by. The other members return null, and the event ignores handlers.
        /// </summary>
        class Movie60s : IMovie
        {
            public Time Duration { get { return new Time(60, 25); } }
            public IMovieProperty MovieProperty { get { return null; } }
            public IClip GetClip(int index) { return null; }
            public IPlayer CreatePlayer() { return null; }
            public event NotifyMovieModifiedHandler NotifyModified { add { } remove { } }
        }

        [Fact]
        public void UploadTemplateIsLoweredToFitTheSizeLimit()
        {
            string profile = Path.Combine(Path.GetTempPath(), "renvolix_" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                // OptimizeProfile rewrites the file it is given, so the shipped template is copied
                // first. The second call below works on the file the first call already changed.
                File.Copy(Path.Combine(AppContext.BaseDirectory, "BuzzEncoder.xml"), profile);
                // With no size limit, the local profile at 2,000,000 bits per second is kept.
                new TranscodingProfile(new Movie60s(), null).OptimizeProfile(profile);
                Assert.Contains("Profile=\"wmv9_local.prx\" Bitrate=\"2000000\"", File.ReadAllText(profile));

                // 7,500,000 bytes over 60 s allow 1,000,000 bits per second.
                new TranscodingProfile(new Movie60s(), new LimitedCondition(7500000, -1)).OptimizeProfile(profile);
                Assert.Contains("Profile=\"wmv9_upload.prx\" Bitrate=\"1000000\"", File.ReadAllText(profile));
            }
            finally
            {
                File.Delete(profile);
            }
        }
    }
}
