/*
 * Sorts dropped file names into audio, photo and video lists, in that order, so each filter sees
 * only names the earlier ones did not take. From these lists it sets the UI mode flags to switch
 * to and builds a message for drops that contain both video and photos.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Forms;

using RenvoLix.Utilities;

namespace RenvoLix.View_Controller
{
    public class MediaFilesAnalyser
    {
        private UIMode _ModeToSet = UIMode.UnknownMode;
        private string[] videoFiles = null;
        private string[] audioFiles = null;
        private string[] photosFiles = null;
        private string _DragFileMsg = null;

        public MediaFilesAnalyser()
        { }

        private string[] shrink(string[] raw_data, string[] remove_data)
        {
            List<string> raw_list = new List<string>(raw_data);
            // Removes every entry of raw_data that also appears in remove_data, duplicates
            // included. For example, {a.mp3, b.jpg, a.mp3} minus {a.mp3} gives {b.jpg}.
            raw_list.RemoveAll(delegate (string filename) { return Array.IndexOf(remove_data, filename) == -1 ? false : true; });
            return raw_list.ToArray();
        }

        public string[] VideoFiles
        {
            get { return videoFiles; }
        }

        public string[] AudioFiles
        {
            get { return audioFiles; }
        }

        public string[] PhotosFiles
        {
            get { return photosFiles; }
        }

        public UIMode ModeToSet
        {
            get { return _ModeToSet; }
        }

        public string DragFileMsg
        {
            get { return _DragFileMsg; }
        }

        public void DifferMediaFiles(string[] fileNames, UIMode currentMode)
        {
            // A null input returns at once and keeps every result from the previous call.
            if (null == fileNames)
                return;

            _ModeToSet = UIMode.UnknownMode;
            audioFiles = Model.ClipFileTypes.FilterAudios(fileNames);
            fileNames = shrink(fileNames, audioFiles);

            photosFiles = Model.ClipFileTypes.FilterPhotos(fileNames);
            fileNames = shrink(fileNames, photosFiles);

            videoFiles = Model.ClipFileTypes.FilterVideos(fileNames);

            System.Text.StringBuilder strBuf = new System.Text.StringBuilder();

            bool hasVideo = false;
            bool hasPhotos = false;

            // Audio alone counts as photos only in SlideshowMode. So an audio-only drop in any
            // other mode returns early with ModeToSet set to UnknownMode, and DragFileMsg is left
            // from any earlier call.
            hasVideo = !UtilityFunctions.IsArrayNullOrEmpty(videoFiles);

            // if only add audio, stay current mode.
            hasPhotos = !UtilityFunctions.IsArrayNullOrEmpty(photosFiles) ||
                (!UtilityFunctions.IsArrayNullOrEmpty(audioFiles) && (UIMode.SlideshowMode == currentMode));

            if (!hasVideo && !hasPhotos)
            {
                return;
            }

            if ((hasVideo && hasPhotos))
            {
                strBuf.Append(System.Windows.Application.Current.Resources["WarningVideoAndPhotos"] as string);
            }

            if (hasVideo)
            {
                    // Flags combine: a drop with both video and photos sets VideoPreviewMode and
                    // SlideshowMode together.
                    _ModeToSet |= UIMode.VideoPreviewMode;
                    if (videoFiles.Length > 1)
                    {
                        Array.Copy(videoFiles, videoFiles, 1);
                    }
            }

            if (hasPhotos)
            {
                _ModeToSet |= UIMode.SlideshowMode;
                if ((false == UtilityFunctions.IsArrayNullOrEmpty(audioFiles)) && (audioFiles.Length > 1))
                {
                    Array.Copy(audioFiles, audioFiles, 1);
                }
            }

            if (hasVideo && hasPhotos)
            {
                // The message is the warning text, a line break and the confirm text, and it is
                // built only when both kinds are present; otherwise it is set to empty.
                strBuf.Append("\r\n");
                strBuf.Append(System.Windows.Application.Current.Resources["ConfirmVideoOrPhotos"] as string);
            }

            _DragFileMsg = strBuf.ToString();
        }
    }
}
