using System;
using System.Windows;

using RenvoLix.Utilities;

using PRODUCTIONDATALib;

namespace RenvoLix.Model.VideoCoreAdapter
{
	///
	/// Clip – a view of a Source File I n the VC-Engine. Because multitrack Source
	///  Files (video + audio) permeate the VC interface to a great extend, it is not difficult to access the IBaseObject or SourceFile interfaces etc.
	/// 
	/// You pass in an IVCEProductionData object and a panel index. The IBaseObject interface is immediately accessible.
	/// If the IBaseObject interface is an ISourceFile interface, then certain other interfaces are also available.
	///
	class Clip : IClip
	{
		/// <summary>
		/// Video info is read once here, and only for panels holding an ISourceFile. FrameRate,
		/// FrameSize and aspect ratio reflect that moment.
		/// </summary>
		public Clip(Movie movie, int panelIndex)
		{
			m_PanelIndex = -1;
			m_HasSourceFile = false;

			m_Movie = movie;
			m_PanelIndex = panelIndex;

			object obj;
			m_Movie.VCEProdData.GetPanelBaseObject(m_PanelIndex, out obj);
			ISourceFile clip = obj as ISourceFile;
			if (clip != null)
			{
				m_HasSourceFile = true;

				RMFMediaObjectsLib.VCGMediaFilePropClass file = new RMFMediaObjectsLib.VCGMediaFilePropClass();
				file.SetFile(FileName);
				m_VideoInfo = new RMFMediaObjectsLib._VWMediaFile_VideoInfo();
				file.GetVideoInfo(0, ref m_VideoInfo);
			}
		}

		protected Movie m_Movie;
		protected int m_PanelIndex;
		protected bool m_HasSourceFile;
		protected RMFMediaObjectsLib._VWMediaFile_VideoInfo m_VideoInfo;

		#region IClip members
		public Time Duration
		{
			get
			{
				Time duration = new Time(m_Movie.MovieProperty.FrameRate);
				object obj;
				m_Movie.VCEProdData.GetPanelBaseObject(m_PanelIndex, out obj);
				IBaseObject panel = (IBaseObject)obj;
				// Example code use formater string to round off "Seconds" to four decimal places, but this cause a very small inaccuracy 
				// that once passed to the Export SDK turned a 438 frame duration into 437.  The formater string has led us astray.
				duration.Seconds = Math.Round(panel.Duration, 4);
				return duration;
			}
		}

		public Time ComputeDuration
		{
			get
			{
				Time duration = new Time(m_Movie.MovieProperty.FrameRate);
				object obj;
				m_Movie.VCEProdData.GetPanelBaseObject(m_PanelIndex, out obj);
				IBaseObject panel = (IBaseObject)obj;
				// Rounded to four places like Duration, so both give the same frame count for
				// equal values.
				duration.Seconds = Math.Round(panel.ComputeDuration(), 4);
				return duration;
			}
		}
		public double Speed
		{
			get
			{
				return VideoWaveHelper.PanelFromProdData(m_Movie.VCEProdData, m_PanelIndex).Speed;
			}

			set
			{
				VideoWaveHelper.PanelFromProdData(m_Movie.VCEProdData, m_PanelIndex).Speed = value;
			}
		}
		public Time StartPoint
		{
			get
			{
				IBaseObject panel = VideoWaveHelper.PanelFromProdData(m_Movie.VCEProdData, m_PanelIndex);
				Time start = new Time(m_Movie.MovieProperty.FrameRate);
				start.Seconds = panel.GetStartTime();
				return start;
			}
		}
		public Time In
		{
			get
			{
				// A panel that is not a source file gets a default Time(25.0).
				Time inTime = new Time(25.0);
				if (m_HasSourceFile == true)
				{
					ISourceFile clip = (ISourceFile)VideoWaveHelper.PanelFromProdData(m_Movie.VCEProdData, m_PanelIndex);
					// InPoint is converted with the source file's own frame rate, not the movie's
					// rate used by Duration and StartPoint.
					inTime = new Time(clip.InPoint, m_VideoInfo.dFrameRate);
				}
				return inTime;
			}
		}
		public Time Out
		{
			get
			{
				Time outTime = new Time(25.0);
				if (m_HasSourceFile == true)
				{
					ISourceFile clip = (ISourceFile)VideoWaveHelper.PanelFromProdData(m_Movie.VCEProdData, m_PanelIndex);
					outTime = new Time(clip.OutPoint, m_VideoInfo.dFrameRate);
				}
				return outTime;
			}
		}
		public double DisplayAspectRatio
		{
			get
			{
				double ratio = 1.0;
				if (m_HasSourceFile == true)
				{
					// Uses the stored aspect ratio when both parts are non-zero. Otherwise it uses
					// pixel size: for example 16:9 gives about 1.778, and 720x576 pixels give
					// 1.25.
					if (m_VideoInfo.lAspectRatioY != 0 && m_VideoInfo.lAspectRatioX != 0)
						ratio = (double)m_VideoInfo.lAspectRatioX / m_VideoInfo.lAspectRatioY;
					else
						ratio = (double)m_VideoInfo.lFrameWidth / m_VideoInfo.lFrameHeight;
				}
				return ratio;
			}
		}
		public double FrameRate
		{
			get
			{
				// 0.0 signals a panel without a source file.
				double frameRate = 0.0;
				if (m_HasSourceFile == true)
					frameRate = m_VideoInfo.dFrameRate;
				return frameRate;
			}
		}
		public Size FrameSize
		{
			get
			{
				Size size = new Size();
				if (m_HasSourceFile == true)
					size = new Size(m_VideoInfo.lFrameWidth, m_VideoInfo.lFrameHeight);
				return size;
			}
		}
		/// <summary>
		/// Throws InvalidCastException if the panel is not a source file. InPoint is set before
		/// OutPoint.
		/// </summary>
		public void Trim(double dStart, double dEnd)
		{
			ISourceFile clip = (ISourceFile)VideoWaveHelper.PanelFromProdData(m_Movie.VCEProdData, m_PanelIndex);
			clip.InPoint = dStart;
			clip.OutPoint = dEnd;
		}

		public string FileName
		{
			get
			{
				IBaseObject obj = VideoWaveHelper.PanelFromProdData(m_Movie.VCEProdData, m_PanelIndex);
				if (obj == null)
				{
					return null;
				}
				// Any failure, including the cast on a non-source panel, yields null rather than
				// an exception.
				try
				{
					ISourceFile clip = (ISourceFile)obj;
					if (clip != null)
					{
						return clip.FileName;
					}
				}
				catch (System.Runtime.InteropServices.COMException)
				{
					return null;
				}
				catch (Exception )
				{
					return null;
				}

				return null;
			}
		}

		public bool IsVideo
		{
			get
			{
				// SourceType codes as used here are 0 audio, 1 still and 2 video. Reading
				// SourceType throws on a non-source panel.
				return SourceType == 2;
			}
		}

		public bool IsStill
		{
			get
			{
				return SourceType == 1;
			}
		}

		public bool IsAudio
		{
			get
			{
				return SourceType == 0;
			}
		}

		public int Index
		{
			get
			{
				return m_PanelIndex;
			}
		}

		private short SourceType
		{
			get
			{
				IBaseObject obj = VideoWaveHelper.PanelFromProdData(m_Movie.VCEProdData, m_PanelIndex);
				ISourceFile clip = (ISourceFile)obj;
				return clip.SourceType;
			}
		}

		public IPlayer CreatePlayer()
		{
			return new ClipPlayer(this);
		}

		
		public void AutoMotion()
		{
			if ((m_PanelIndex & 1) == 1)
			{
				//Do nothing if the panel index is odd number, since audio won't need auto 
			}
			else
			{
				// ApplyAutoMotion takes an array. A single element applies it to this clip only.
				IEditData EditDataInterface = (IEditData)m_Movie.VCEProdData;
				PRODUCTIONDATALib.ISourceFile[] clip = new PRODUCTIONDATALib.ISourceFile[1];
				object obj = null;
				m_Movie.VCEProdData.GetPanelBaseObject(m_PanelIndex, out obj);
				PRODUCTIONDATALib.ISourceFile _clip = (PRODUCTIONDATALib.ISourceFile)obj;
				// Casting a null object yields null, so an empty panel returns here. A non-source
				// object throws at the cast instead.
				if (_clip == null)
				{
					return;
				}

				clip[0] = _clip;
				EditDataInterface.ApplyAutoMotion(clip);
				return;
			}
		}

		#endregion
	}
}
