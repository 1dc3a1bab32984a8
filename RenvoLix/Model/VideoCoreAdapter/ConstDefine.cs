/*
 * Holds shared constants: bit masks for kinds of video-core items, frame rates for two broadcast
 * standards, registry key paths and XML tag names used for metadata.
 */
using System;

namespace RenvoLix.Model.VideoCoreAdapter
{
    class ConstDefine
    {
        /// <summary>
        /// Each mask is a distinct power of two, so masks combine with bitwise OR and are tested
        /// with AND, e.g. AUDIOMASK | VIDEOMASK = 20.
        /// </summary>
        public const Int32 TRANSMASK = 1;
        public const Int32 EFFECTMASK = 2;
        public const Int32 AUDIOMASK = 4;
        public const Int32 PRODUCTIONMASK = 8;
        public const Int32 VIDEOMASK = 16;
        public const Int32 STILLVIDEOMASK = 32;
        public const Int32 REPACKETIZEVIDEOMASK = 64;
        public const Int32 DECODE_VIDEO_FULLSIZE = (8 * 65536);

        public const double c_NTSC = 29.97; // 29.97 frame per second for NTSC
        public const double c_PAL = 25;     // 25 frame per second for PAL

        public const string c_REGDirectories = "SOFTWARE\\Valletra\\Buzz\\Directories";
        public const string c_RegBuzz = "SOFTWARE\\Valletra\\Buzz";

        public const string c_XMLTagMetadata = "MetaData";
        public const string c_XMLTagTags = "Tags";
        public const string c_XMLTagMasks = "Masks";
        public const string c_XMLTagMask = "Mask";
        public const string c_XMLTagStart = "Start";
        public const string c_XMLTagEnd = "End";
        public const string c_XMLTagMarks = "Marks";
        public const string c_XMLTagMark = "Mark";
        public const string c_XMLTagPosition = "Position";
    }
}
