using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace RenvoLix.Model
{
    /// <summary>
    /// Extension lists come in two forms: without the dot for GetExtension and FilterFiles, with
    /// the dot for FileInfo.Extension and the open-dialog filters. A type added to one form needs
    /// adding to the other.
    /// </summary>
    class ClipFileTypes
    {
        static public readonly string[] gs_VideoTypes = { "avi", "mpeg", "mpg", "wmv", "asf", "mov", "m2p", "mpeg2", "3gp", "mp4", "divx", "dvr-ms", "tivo" };
        /// <summary>
        /// Same as gs_VideoTypes without "tivo"; FilterVideos uses it on NDE builds.
        /// </summary>
        static public readonly string[] gs_VideoTypes_NDE = { "avi", "mpeg", "mpg", "wmv", "asf", "mov", "m2p", "mpeg2", "3gp", "mp4", "divx", "dvr-ms" };
        static public readonly string[] gs_VideoFileExtensions = { ".avi", ".mpeg", ".mpg", ".wmv", ".asf", ".mov", ".m2p", ".mpeg2", ".3gp", ".mp4", ".divx", ".dvr-ms", ".tivo" };
        static public readonly string[] gs_PhotoTypes = { "jpg", "jpeg", "bmp", "gif", "png", "tiff", "tif", "jpe", "rle", "dib" };
        static public readonly string[] gs_PhotoFileExtensions = { ".jpg", ".jpeg", ".bmp", ".gif", ".png", ".tiff", ".tif", ".jpe", ".rle", ".dib" };
        static public readonly string[] gs_AudioTypes = { "wav", "wma", "mp3" };
        static public readonly string[] gs_AudioFileExtensions = { ".wav", ".wma", ".mp3" };
        /// <summary>
        /// Overlaps the video list ("mpg", "mpeg", "dvr-ms"), so a file can be both a video and a
        /// TS file.
        /// </summary>
        static public readonly string[] gs_TSExtensions = {"mpg", "mpeg", "m2t", "m2ts", "tp", "ts", "trp", "dvr-ms"};

        /// <summary>
        /// Get video file open fileter.
        /// </summary>
        /// <returns>Return filter string.</returns>
        static public String GetOpenVideoFileFilter()
        {
            StringBuilder wildcards = new StringBuilder();

            foreach (string ex in gs_VideoFileExtensions) {
                wildcards.Append("*" + ex + ";");
            }

            // Drops the trailing ';', giving "*.avi;*.mpeg;...;*.tivo". An empty extension list
            // would make the index -1 and throw.
            wildcards.Remove(wildcards.Length - 1, 1);

            // Windows Forms filter syntax: the text shown in the dialog, then '|', then the
            // patterns to match.
            return String.Format("Video Files({0})|{0}", wildcards);
        }

        /// <summary>
        /// Get photo file open filter.
        /// </summary>
        /// <returns>Return filter string.</returns>
        static public String GetOpenPhotoFileFilter()
        {
            StringBuilder wildcards = new StringBuilder();

            foreach (string ex in gs_PhotoFileExtensions)
            {
                wildcards.Append("*" + ex + ";");
            }

            wildcards.Remove(wildcards.Length - 1, 1);

            return String.Format("Photo Files({0})|{0}", wildcards);
        }

        /// <summary>
        /// Get audio file open filter.
        /// </summary>
        /// <returns>Return filter string.</returns>
        static public String GetOpenAudioFileFilter()
        {
            StringBuilder wildcards = new StringBuilder();

            foreach (string ex in gs_AudioFileExtensions)
            {
                wildcards.Append("*" + ex + ";");
            }

            wildcards.Remove(wildcards.Length - 1, 1);

            return String.Format("Music Files({0})|{0}", wildcards);
        }

        /// <summary>
        /// Is supported video type.
        /// </summary>
        /// <param name="strExtension">The video file extension.</param>
        /// <returns>Return true if it's supported type, otherwise return false.</returns>
        static public bool IsSupportedVideoType(string strExtension)
        {
            // Takes the extension with its dot, as FileInfo.Extension gives it. Matching is exact,
            // so ".AVI" is not found.
            int i = Array.IndexOf<string>(gs_VideoFileExtensions, strExtension);

            return (i != -1);
        }

        /// <summary>
        /// Is ts file or not
        /// </summary>
        /// <param name="strExt">The video file extension</param>
        /// <returns>Return true if it is mpeg2 TS file</returns>
        static public bool IsTSFile(string strExt)
        {
            // Unlike IsSupportedVideoType, this takes the extension without the dot.
            return -1 != Array.IndexOf<string>(gs_TSExtensions, strExt);
        }

        /// <summary>
        /// Get extension from file path.
        /// </summary>
        /// <param name="path"> file path </param>
        /// <returns>Return "" if there is no extension in path</returns>
        static public string GetExtension(string path)
        {
            int index0 = path.LastIndexOf('.');
            int index1 = path.LastIndexOf('\\');

            // Only '\\' counts as a separator. "C:\\v\\clip.mp4" gives "mp4"; "C:\\a.b\\clip"
            // gives "" because the dot lies in a folder name.
            if (index0 == -1 || index0 < index1)
            {
                // file name do not contain '.', or  '.' lies in path
                return string.Empty;
            }

            // A trailing dot, as in "clip.", yields "".
            return path.Substring(index0 + 1);
        }

        /// <summary>
        /// Filter file list by given file extensions list.
        /// </summary>
        /// <param name="paths">Given file path list.</param>
        /// <param name="extensions">Given file extension list.</param>
        /// <returns>Return filtered file path.</returns>
        static public string[] FilterFiles (string[] paths, string[] extensions) {
            System.Collections.ArrayList ar = new System.Collections.ArrayList();

            foreach (string path in paths)
            {
                // Lower-cased so "IMG.JPG" matches "jpg"; the extension lists must therefore be
                // lower case and dotless.
                if (System.Array.IndexOf<string>(extensions, ClipFileTypes.GetExtension(path).ToLower()) != -1)
                {
                    ar.Add(path);               
                }
            }
            
            return (string[])ar.ToArray(typeof(string));
        }

        /// <summary>
        /// Parse types supported.
        /// </summary>
        /// <param name="RawData">RawData</param>
        /// <returns>Supported types</returns>
        static public StringCollection ParseTypesSupported(string RawData)
        {
            StringCollection types = new StringCollection();
            bool bTudBuild = Utilities.UtilityFunctions.IsTUDBuild();
            // Each '&'-separated entry is kept, edited or dropped as a whole.
            string[] temps = RawData.Split(new char[] { '&' });
            foreach (string temp in temps)
            {
                // On TUD builds an entry is dropped if "3gp" or "tivo" occurs anywhere in it, and
                // "mpeg" also matches an entry holding only "mpeg2".
                if (bTudBuild)
                {
                    // Ignore 3GP and Tivo type for TUD build
                    if (temp.Contains("3gp") || temp.Contains("tivo"))
                        continue;
                    // There is a commom interface bug that mpeg has to be checked at first before mpeg2
                    if (temp.Contains("mpeg"))
                    {
                        string strTemp = temp;
                        // Only occurrences after a comma are removed: "mpeg,mpeg2,m2p,mp4" becomes
                        // "mpeg".
                        strTemp = strTemp.Replace(",mpeg2", "");
                        strTemp = strTemp.Replace(",m2p", "");
                        strTemp = strTemp.Replace(",mp4", "");
                        types.Add(strTemp);
                    }
                    else
                        types.Add(temp);
                }
                else
                    types.Add(temp);
            }

            return types;
        }

        static public string[] FilterPhotos(string[] paths)
        {
            return FilterFiles(paths, gs_PhotoTypes);
        }

        static public string[] FilterAudios(string[] paths)
        {
            return FilterFiles(paths, gs_AudioTypes);
        }

        static public string[] FilterVideos(string[] paths)
        {
            if (Utilities.UtilityFunctions.IsNDEBuild())
            {
                // no Tivo in NDE
                return FilterFiles(paths, gs_VideoTypes_NDE);
            }

            return FilterFiles(paths, gs_VideoTypes);
        }
    }
}
