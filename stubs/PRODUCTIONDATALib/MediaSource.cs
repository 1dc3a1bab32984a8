// Stand-in for the production-data engine's media probe: it tells a file's kind from its extension
// and reads the length of a video or audio file (and, for the media file property reader, the frame
// size of a video) with TagLib#.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace PRODUCTIONDATALib
{
    internal static class MediaSource
    {
        public const short Audio = 0, Still = 1, Video = 2;

        static readonly string[] s_Stills = { ".jpg", ".jpeg", ".jpe", ".png", ".bmp", ".gif", ".tif", ".tiff" };
        static readonly string[] s_Audio = { ".mp3", ".wav", ".wma", ".m4a", ".aac", ".ogg", ".flac" };
        // Video types the program opens (ClipFileTypes) whose extension TagLib# does not know, read as the container they are.
        static readonly Dictionary<string, string> s_Containers = new Dictionary<string, string>
            { { ".mov", "taglib/mp4" }, { ".3gp", "taglib/mp4" }, { ".m2p", "taglib/mpg" }, { ".mpeg2", "taglib/mpg" }, { ".dvr-ms", "taglib/asf" } };

        /// <summary>
        /// 0 audio, 1 still, 2 video (any other extension).
        /// </summary>
        public static short KindOf(string file)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            return s_Stills.Contains(ext) ? Still : s_Audio.Contains(ext) ? Audio : Video;
        }

        /// <summary>
        /// The file read by TagLib#; it fails as TagLib# does.
        /// </summary>
        public static TagLib.File Open(string file)
        {
            string container;
            return s_Containers.TryGetValue(Path.GetExtension(file).ToLowerInvariant(), out container)
                ? TagLib.File.Create(file, container, TagLib.ReadStyle.Average) : TagLib.File.Create(file);
        }

        /// <summary>
        /// Length in seconds of a video or audio file; a missing or unreadable file fails with a
        /// COMException carrying the error's HRESULT.
        /// </summary>
        static double Duration(string file)
        {
            try
            {
                using (TagLib.File media = Open(file))
                {
                    double seconds = media.Properties.Duration.TotalSeconds;
                    if (seconds > 0)
                        return seconds;
                }
            }
            catch (Exception e)
            {
                throw new COMException(file + ": " + e.Message, e.HResult);
            }
            throw new COMException(file + ": no playing time found", unchecked((int)0x80004005));
        }

        /// <summary>
        /// Fails as Duration does unless the file can be added to a production; else its length
        /// in seconds (0 for a still).
        /// </summary>
        public static double Check(string file)
        {
            if (!File.Exists(file))
                throw new COMException(file + ": file not found", unchecked((int)0xC2000003));
            return KindOf(file) == Still ? 0 : Duration(file);
        }
    }
}
