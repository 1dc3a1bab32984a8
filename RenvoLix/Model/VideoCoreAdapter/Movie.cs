using System;
using System.Windows;
using System.IO;

using VWGraphProLib;
using PRODUCTIONDATALib;

using Microsoft.Win32;

using RenvoLix;
using RenvoLix.Utilities;

namespace RenvoLix.Model.VideoCoreAdapter
{
    /// <summary>
    /// the concret moive class
    /// </summary>
    public class Movie : IMovie, IErrorHandle
    {
        protected MovieProperty m_MovieProperty;

        /// <summary>
        /// the VCE UDAM object instance 
        /// </summary>
        protected IVCEProductionData      m_ProdData = null;

        /// <summary>
        /// expose the "VCEProdData" interface of the "Movie"
        /// 
        /// </summary>
        public IVCEProductionData VCEProdData
        {
            get { return m_ProdData; }
        }

        /// <summary>
        /// The wrapper keeps no clip state of its own. Every query and edit goes straight to the
        /// production data passed in here, which must not be null.
        /// </summary>
        public Movie(IVCEProductionData data)
        {
            m_ProdData = data;
            m_MovieProperty = new MovieProperty(this);
        }

        #region NotifyModified Event
        private event NotifyMovieModifiedHandler NotifyModifiedEvent;
        public event NotifyMovieModifiedHandler NotifyModified
        {
            add
            {
                NotifyModifiedEvent += value;
            }
            remove
            {
                NotifyModifiedEvent -= value;
            }
        }
        #endregion // NotifyModified Event

        public void AddClip(String path)
        {
            AddClips(new String[]{path});
        }

        /// <summary>
        /// add a set of clips
        /// 
        /// </summary>
        /// <param name="paths">
        /// the array of the movies' paths
        /// </param>
        public void AddClips(String[] paths)
        {
            InsertClips(paths, GetClipCount());
        }

        public void InsertClip(String path, int pos)
        {
            InsertClips(new String[] { path }, pos);
        }

        /// <summary>
        /// insert a set of clips
        /// 
        /// </summary>
        /// <param name="path">
        /// the array of the movies' paths
        /// </param>
        /// 
        /// <param name="pos">
        /// the position the clips will be inserted
        /// </param>
        public void InsertClips(String[] path, int pos)
        {
            // The count is taken before the insert so the code can tell when the first clips go
            // into an empty movie; only then are defaults taken from clip 0.
            int nPanels = GetClipCount();

            object varPath = path;
            object varPanelIDs = null;

            m_ProdData.AddSourceFiles(ref varPath, pos, false, ref varPanelIDs);

            if (nPanels == 0 && GetClipCount() > 0)
                SetPropertiesFromClip(GetClip(0));
        }

        /// <summary>
        /// 设置视频属性，仅在第一个视频文件加入时用于设置默认值
        /// 
        /// </summary>
        /// <param name="clip"></param>
        public void SetPropertiesFromClip(IClip clip)
        {
        }

        #region MUSIC

        /// <summary>
        /// 添加背景音乐
        /// 
        /// </summary>
        /// <param name="path">
        /// String 背景音乐文件的路径</param>
        public bool AddBGMusic(String path)
        {
            if (String.IsNullOrEmpty(path))
            {
                return false;
            }

            IEditData edit = (IEditData)m_ProdData;
            IProductionInfo proInfo = VideoWaveHelper.ProInfoFromProData(m_ProdData);
 
            object varSuboject = null;            
            ISubObject subObj = null;
            // Any existing music is removed first, so the movie only ever carries one background
            // track, made of its looped copies.
            if (HasBGMusic)
            {
                DeleteBGMusic();
            }

            double at = 0;
            Time videoDuration = new Time(this.MovieProperty.FrameRate);
            videoDuration.Seconds = proInfo.Duration;
            Time BGMusicDuration = new Time(this.MovieProperty.FrameRate);
            BGMusicDuration.Seconds = at;
            bool b0 = true;
            // Copies of the track are appended end to end, each starting where the last one ended,
            // until their total is within one second of the video or past it. Example: a 90 s video and a 30
            // s track give copies at 0, 30 and 60 s, then the total is 90 and the loop stops. If
            // the video is one second or shorter, no copy is added at all.
            while (videoDuration.Seconds - BGMusicDuration.Seconds > 1)
            {
                edit.AddProductionAudio(path,
                                        tagENM_AUDIO_TYPE.ENM_AT_REGULAR,
                                        at,
                                        ref varSuboject);
                // Only the first copy fades in, so the loop seams stay silent-free.
                if ( b0 )
                {
                    IAudioInfo audioInfo = (IAudioInfo)varSuboject;
                    audioInfo.FadeIn = 1;  //在音乐播放的开始++++
                    b0 = false;
                }
            
                subObj = (ISubObject)varSuboject;
                at += subObj.Duration;

                BGMusicDuration.Seconds = at;
            }

            // Skipped when the loop added nothing. Otherwise the last copy gets its out point set
            // to its own duration and a fade-out.
            if (varSuboject != null)
            {
                ISourceFile sourceFile = (ISourceFile)varSuboject;
                sourceFile.OutPoint = subObj.Duration;

                IAudioInfo audioInfo = (IAudioInfo)varSuboject;
                audioInfo.FadeOut = 2; //在音乐结束++++
            }

            return true;
        }

        public void AdjustBGMusic()
        {
            if (HasBGMusic)
            {
                IProductionInfo proInfo = VideoWaveHelper.ProInfoFromProData(m_ProdData);
                IParentObject parentObj = (IParentObject)proInfo;
                Object varAudio;
                parentObj.GetLinkedAudio(out varAudio);
                Object[] pAudio = (Object[])varAudio;
                // Only the first linked audio item is used; every looped copy points at the same
                // file.
                ISourceFile sourceFile = (ISourceFile)pAudio[0];//背景音乐只允许有一个
                // The path is read before the delete because deleting removes the source objects
                // it comes from. Re-adding then fits the loop to the current video length.
                string path = sourceFile.FileName;
                DeleteBGMusic();
                AddBGMusic(path);
            }
        }

        /// <summary>
        /// 
        /// 删除背景音乐
        /// </summary>
        /// <returns></returns>
        public bool DeleteBGMusic()
        {
            IProductionInfo proInfo = VideoWaveHelper.ProInfoFromProData(m_ProdData);
            IParentObject parentObj = (IParentObject)(proInfo);
            Object varAudio;
            parentObj.GetLinkedAudio(out varAudio);
            IEditData edit = (IEditData)m_ProdData;

            object m_varSubject;
            IAudioInfo pAudioInfo;
            ISubObject subObj;
            Object[] pAudio = varAudio as Object[];
            // Every linked audio item is deleted, so all looped copies of the track go together.
            for (int i = 0; i < pAudio.Length; i++)
            {
                m_varSubject = pAudio[i];
                pAudioInfo = m_varSubject as IAudioInfo;
                subObj = m_varSubject as ISubObject;
                edit.DeleteProductionAudio(subObj.ID);
            }
            return true;
        }

        public bool HasBGMusic
        {
            get
            {
                IProductionInfo proInfo = VideoWaveHelper.ProInfoFromProData(m_ProdData);

                IParentObject parentObj = (IParentObject)proInfo;
                Object varAudio;
                parentObj.GetLinkedAudio(out varAudio);

                // True when any linked audio exists, whether one copy or many.
                return ((varAudio as Object[]).Length > 0) ? true : false;
            }
        }

        public Time GetBGMusicDuration()
        {
            IProductionInfo proInfo = VideoWaveHelper.ProInfoFromProData(m_ProdData);
            IParentObject parentObj = (IParentObject)proInfo;
            Object varAudio;
            parentObj.GetLinkedAudio(out varAudio);

            Object[] pAudio = (Object[])varAudio;
            //背景音乐只允许有一个
            if (pAudio.Length == 0)
            {
                return null;
            }

            ISourceFile sourceFile = (ISourceFile)pAudio[0];
            Time objDuration = new Time(this.MovieProperty.FrameRate);
            // This is the length of the file, i.e. one pass of the track, not the total of the
            // looped copies.
            objDuration.Seconds = sourceFile.FileDuration;
            return objDuration;
        }

        #endregion ** MUSIC
        
        #region SEGMENT

        /// <summary>
        /// split the clip in the specified position
        /// 
        /// </summary>
        /// <param name="index">
        /// the index of the split clip
        /// </param>
        /// 
        /// <param name="time">
        /// the absolutely time position of the orgin clip
        /// </param>
        public void SplitClip(int index, Time time)
        {
            IEditData edit = (IEditData)m_ProdData;
            IBaseObject panel = VideoWaveHelper.PanelFromProdData(m_ProdData, index);
            edit.SplitObject(time.Seconds, panel);
        }

        /// <summary>
        /// set the input point of the clip
        /// 
        /// </summary>
        /// <param name="index">
        /// the index of cliip
        /// </param>
        /// 
        /// <param name="inTime">
        /// the time position
        /// </param>
        public void SetClipInPoint(int index, Time inTime)
        {
            IBaseObject panel = VideoWaveHelper.PanelFromProdData(m_ProdData, index);
            ISourceFile clip = (ISourceFile)panel;
            clip.InPoint = inTime.Seconds;
        }

        /// <summary>
        /// set the out point of the clip
        /// 
        /// </summary>
        /// <param name="index">
        /// the index of the clip
        /// </param>
        /// 
        /// <param name="outTime">
        /// the time position
        /// </param>
        public void SetClipOutPoint(int index, Time outTime)
        {
            IBaseObject panel = VideoWaveHelper.PanelFromProdData(m_ProdData, index);
            ISourceFile clip = (ISourceFile)panel;
            clip.OutPoint = outTime.Seconds;
        }

        /// <summary>
        /// return the clip, which contain the time point
        /// 
        /// </summary>
        /// <returns>the interface of the clip</returns>
        public IClip GetClipAt(Time time)
        {
            int iPanelId = -1;
            // The engine reports the index of the panel under the given time, and that index is
            // wrapped as a clip.
            m_ProdData.GetPanelAt(time.Seconds, ref iPanelId);
            return new Clip(this, iPanelId);
        }

        /// <summary>
        /// return the clip at the index
        /// 
        /// </summary>
        /// <returns>
        /// the interface of the clip
        /// </returns>
        public IClip GetClip(int index)
        {
            Clip clipObject = new Clip(this, index) as Clip;
            return clipObject;
        }

        /// <summary>
        /// get the count of the clip
        /// 
        /// </summary>
        /// <returns>
        /// the number of the clip
        /// </returns>
        public int GetClipCount()
        {
            int nPanels = 0;
            m_ProdData.GetNumberOfPanels(ref nPanels);
            return nPanels;
        }
        #endregion //SEGMENT
        /// <summary>
        /// delete all the panels
        /// 
        /// </summary>
        public void DeleteAllPanels()
        {
            GraphProcessClass obj = new GraphProcessClass();
            int nPanels = GetClipCount();
            // Indices 0 to n-1 are collected so all panels go in one call. With no clips the array
            // is empty.
            int[] iPanel = new int[nPanels];
            for (int i =0; i < nPanels; i++)
            {
                iPanel[i] = i;
            }
            obj.DeletePanels(m_ProdData, iPanel);
        }
        /// <summary>
        /// delete the clip
        /// 
        /// </summary>
        /// <param name="time">
        /// the time point of the clip
        /// </param>
        public void DeleteClipAt(Time time)
        {
            DeleteClip(GetClipAt(time).Index);
        }

        public void DeleteClip(int iClip)
        {
            m_ProdData.DeletePanel(iClip);
        }

        /// <summary>
        /// if the Panel is exist
        /// 
        /// Checks that the index of Panel is out of range 
        /// and that the Panel doesn't exist (has been deleted).
        /// </summary>
        /// <param name="iPanel">
        /// the index of Panel
        /// </param>
        /// <returns>
        /// bool if the Panel is exist
        /// </returns>
        public bool IsPanelExist(int iPanel)
        {
            // The range is checked first so the engine is never asked for an index outside the
            // current panel count.
            if (iPanel < 0 || iPanel >= GetClipCount())
                return false;
            
            object varPanelObject = null;
            m_ProdData.GetPanelBaseObject(iPanel, out varPanelObject);

            return (varPanelObject != null) ? true : false;
        }

        #region MASK
        public void CutScene(Time start, Time end)
        {
            // start and end are absolute movie times and both frames are inclusive. Each is mapped
            // to the clip that contains it.
            int p1 = GetClipAt(start).Index;
            int p2 = GetClipAt(end).Index;

            if (p1 == p2)
            {
                Time t1 = new Time(this.MovieProperty.FrameRate);
                // The lengths of the earlier clips are summed so start and end can be made
                // relative to clip p1.
                for (int i = 0; i < p1; i++)
                {
                    t1 += GetClip(i).Duration;
                }
                start -= t1;
                end -= t1;
                // If the cut begins at the clip's first frame, only its head is trimmed, unless
                // the cut reaches the last frame, in which case the whole clip goes.
                if (start.FrameNumber == 0)
                {
                    if (end.FrameNumber < GetClip(p1).Duration.FrameNumber - 1)
                    {
                        end.FrameNumber++;
                        SetClipInPoint(p1, end);
                    }
                    else
                    {
                        DeleteClip(p1);
                    }
                }
                else
                {
                    // If the cut runs to the clip's last frame, only the tail is trimmed, ending
                    // at the frame before start.
                    if (end.FrameNumber == GetClip(p1).Duration.FrameNumber - 1)
                    {
                        start.FrameNumber--;
                        SetClipOutPoint(p1, start);
                    }
                    else
                    {
                        // Here the cut lies in the middle. Example: a 100-frame clip cut over
                        // frames 20..39 is split at 40, and the first part gets out point 19,
                        // keeping 0..19 and 40..99. The split comes first because its position
                        // lies past the new out point.
                        end.FrameNumber++;
                        SplitClip(p1, end);
                        start.FrameNumber--;
                        SetClipOutPoint(p1, start);
                    }
                }

            }//if

            else
            {
                Time t1 = new Time(this.MovieProperty.FrameRate);
                Time t2 = new Time(this.MovieProperty.FrameRate);
                for (int i = 0; i < p1; i++)
                {
                    t1 += GetClip(i).Duration;
                }
                for (int i = 0; i < p2; i++)
                {
                    t2 += GetClip(i).Duration;
                }
                start -= t1;
                end -= t2;

                // If end is on p2's last frame, p2 is dropped whole by widening the delete range.
                // Otherwise its head is trimmed to start one frame after end.
                if (end.FrameNumber == GetClip(p2).Duration.FrameNumber - 1)
                {
                    p2 += 1;
                }
                else
                {
                    end.FrameNumber++;
                    SetClipInPoint(p2, end);
                }

                // Likewise, if start is on p1's first frame, p1 joins the delete range. Otherwise
                // p1 keeps frames up to one before start.
                if (start.FrameNumber == 0)
                {
                    p1 -= 1;
                }
                else
                {
                    start.FrameNumber--;
                    SetClipOutPoint(p1, start);
                }

                // Clips strictly between p1 and p2 are deleted from the highest index down, so
                // each deletion leaves the lower indices still to be deleted unchanged.
                for (int i = p2 - 1; i > p1; i--)
                {
                    DeleteClip(i);
                }
            }//else
        }
        #endregion//MASK

        #region TRANSITION

        public IClip GetTransitionAt(Time time)
        {
            // Transitions sit at the odd indices between clips. Example: 5 panels give the slots 1
            // and 3. Both ends of each slot count as inside; null means no slot covers the time.
            int nClip = GetClipCount() / 2;
            for (int i = 0; i < nClip; i++)
            {
                int index = i * 2 + 1;
                IClip clip = GetClip(index);
                if (clip.StartPoint <= time && time <= (clip.StartPoint + clip.ComputeDuration))
                    return new Clip(this, index);
            }
            return null;
        }

        #endregion //TRANSITION


        #region GetMethod

        public IPlayer CreatePlayer()
        {
            return new Player(this);
        }

        public IExporter CreateExporter()
        {
            return new MovieExporter(this);
        }
        #endregion //GetMethod

        #region Undo/Redo

        public void StartUndoRedoBlock()
        {
            m_ProdData.StartUndoRedoBlock();
        }
        public void EndUndoRedoBlock()
        {
            // With no argument the block is committed.
            EndUndoRedoBlock(true);
        }

        public void EndUndoRedoBlock(bool bCommit)
        {
            m_ProdData.EndUndoRedoBlock(bCommit);
        }

        public void UndoLast()
        {
            m_ProdData.UndoLast();
        }

        public void RedoLast()
        {
            m_ProdData.RedoLast();
        }

        #endregion //Undo/Reod

        #region Time Property

        /// <summary>
        /// real time length of the video
        /// </summary>
        public Time Duration
        {
            get
            {
                Time time = new Time(this.MovieProperty.FrameRate);
                // The length is rounded to 4 decimals before conversion, e.g. 12.345678 s becomes
                // 12.3457 s.
                time.Seconds = Math.Round(VideoWaveHelper.ProInfoFromProData(m_ProdData).Duration, 4);
                return time;
            }
        }

        public double DisplayAspectRatio
        {
            get
            {
                // This is 1 when the movie has no clips; otherwise it is the first clip's ratio.
                double r = 1;
                if (GetClipCount() > 0)
                    r = GetClip(0).DisplayAspectRatio;

                return r;
            }
        }

        #endregion //Time Property

        #region IErrorHandle Members

        public IErrorHandle GetIErrorHandle()
        {
            return (IErrorHandle)this;
        }
        #endregion

        #region IMovie Members

        public IMovieProperty MovieProperty
        {
            get
            {
                return m_MovieProperty;
            }
        }

        #endregion

        public void AutoMotion()
        {
            int c0 = GetClipCount();
            for (int i = 0; i < c0; ++i)
            {
                GetClip(i).AutoMotion();                
            }
        }

        public void AutoTransitionStyle(int hwnd, TRANSITION_MODE style)
        {
            try
            {
                GraphProcessClass wave = new GraphProcessClass();
                IEffectImp effectObj = (IEffectImp)wave;
                effectObj.ProductionData = m_ProdData;
                // Every mode other than dissolves is passed on as "Random". Failures are logged
                // and swallowed, leaving the transitions unchanged.
                effectObj.AutoTransitionStyle(hwnd, (style == TRANSITION_MODE.TRANSITION_DISSOLVES) ? "Dissolves" : "Random");
                                               
            }
            catch (Exception)
            {
                Logger.Instance.AddLog("=======Unexpected error occurred in AutoTransitionStyle");
                return;
            }


        }

        /// <summary>
        /// 从图片EXIF信息中获取拍摄时间
        /// 
        /// Get photo picture when it is taken from EXIF
        /// </summary>
        /// <param name="file">
        /// 图片文件的路径
        /// 
        /// Full path of the photo picture
        /// </param>
        /// 
        /// <returns>
        /// 时间
        /// 
        /// Time  
        /// </returns>
        public static DateTime GetPhotoTime(String file)
        {
            DateTime photoDate;
            ExifTags m_ExifTags = new ExifTags(file);
            EXIFPropertyItem dateItem = m_ExifTags.GetExifItem(KnownEXIFIDCodes.DateTimeOriginal);
            // Falls back in order: EXIF original capture time, then the file's last write time,
            // then the current time.
            if (dateItem != null)
            {
                try
                {
                    photoDate = dateItem.ParsedDate;
                }
                catch (Exception)
                {
                    try
                    {
                        photoDate = (new FileInfo(file)).LastWriteTime;
                    }
                    catch (Exception)
                    {
                        photoDate = DateTime.Now;
                    }
                }
            }
            else   // no date item set the date from file
            {
                try
                {
                    photoDate = (new FileInfo(file)).LastWriteTime;
                }
                catch (Exception)
                {
                    photoDate = DateTime.Now;
                }
            }
            return photoDate;
        }

        /// <summary>
        /// 根据图片EXIF信息中的拍摄时间进行排序
        /// 
        /// Sorting photos by time when it is taken from EXIF
        /// </summary>
        /// <param name="path1">
        /// 图片1
        /// 
        /// Photo picture 1
        /// </param>
        /// 
        /// <param name="path2">
        /// 图片2
        /// 
        /// Photo picture 2
        /// </param>
        /// 
        /// <returns>
        /// 设1拍摄时间为T1，图片2的拍摄时间为T2。如果T1晚于T2，则返回值为true， 否则为false 
        /// 
        /// Set picture1's taken time to T1, picture2's taken time to T2. if T1 is later than T2, returns true, otherwise, false 
        /// </returns>
 
        public static bool CompareFileByDate(String path1, String path2)
        {
            // True only when the first photo is strictly later; equal times give false.
            return (Movie.GetPhotoTime(path1).CompareTo(Movie.GetPhotoTime(path2)) > 0) ? true : false;

        }

        public void SortClipsByDate()
        {
            int c0 = GetClipCount();
            // This is a selection sort over the even indices only, so the transition panels at odd
            // indices stay in place. Each pass moves the earliest remaining photo forward, giving
            // ascending capture dates.
            for (int i = 0; i < c0; i += 2)
            {
                int k0 = i;
                for (int j = i + 2; j < c0; j += 2)
                {
                    // The EXIF data is re-read for every comparison, since the clips are rebuilt
                    // each time.
                    Clip c1 = new Clip(this,k0);
                    Clip c2 = new Clip(this,j);
                    if (Movie.CompareFileByDate(c1.FileName, c2.FileName))
                    {
                        k0 = j;
                    }
                }
                if (k0 == i)
                    continue;

                SwitchPanel(k0, i);

            }
        }

        public void ShuffleClips()
        {
            Random r = new Random();
            int c0 = GetClipCount();
            for (int i = 0; i < c0; ++i)
            {
                // Dividing by 2 and multiplying by 2 rounds down to an even index, so only clips
                // are swapped, never transitions. Example: with c0 = 5, the draws 0..4 become 0,
                // 0, 2, 2, 4.
                int k0 = (int)r.Next(c0) / 2*2;
                int k1 = (int)r.Next(c0) / 2*2;

                if (k0 == k1) continue;

                SwitchPanel(k0, k1);
            }
        }

        public void SwitchPanel(int pos1, int pos2)
        {
            // Panel indices change with each delete and paste, so the panel that started at pos2
            // is remembered by its ID and found again by ID later.
            if (pos1 == pos2) return;

            int k0, k1;
            object o;
            IBaseObject bo;

            string str = null;
            //remember the panel at the destination
            m_ProdData.GetPanelBaseObject(pos2, out o);
            bo = (IBaseObject)o;
            k0 = bo.ID;
            GraphProcessClass wg = new GraphProcessClass();
            int[] n1 = new int[1];
            //copy panel
            n1[0] = pos1;
            // The pos1 panel is copied, removed, and pasted at pos2. The former pos2 panel is then
            // looked up by ID, copied, removed and pasted at pos1.
            wg.CopyPanels(m_ProdData, n1, ref str);
            //delete old panel
            m_ProdData.DeletePanel(pos1);

            //paste panel
            m_ProdData.GetObjectByID(k0, ref o);
            bo = (IBaseObject)o;
            k1 = bo.Panel;

            object o1 = null;
            m_ProdData.PastePanels(pos2, ref o1);

            //copy temp panel
            m_ProdData.GetObjectByID(k0, ref o);
            bo = (IBaseObject)o;
            k1 = bo.Panel;
            n1[0] = k1;
            string str2 = null;
            wg.CopyPanels(m_ProdData, n1, ref str2);
            //delete old panel
            m_ProdData.DeletePanel(k1);
            //paste to destination
            object o2 = null;
            m_ProdData.PastePanels(pos1, ref o2);
        }

        public void OnModified()
        {
            // The event is raised only when someone has subscribed.
            if (NotifyModifiedEvent != null)
                NotifyModifiedEvent();
        }

    }
}
