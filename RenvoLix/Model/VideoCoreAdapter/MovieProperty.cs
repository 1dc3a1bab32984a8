/*
 * Exposes a movie's editing properties. The frame rate is read and written through the production
 * data of the wrapped Movie on every access. The default still duration is cached here and also
 * pushed to that production data when set. The video size lives only in this object.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Drawing;



namespace RenvoLix.Model.VideoCoreAdapter
{
    public class MovieProperty:IMovieProperty
    {
        #region Private Properties
        protected Movie m_Movie;
        private System.Drawing.Size m_Size; //320 * 240 by default for SD
        protected bool m_HasNativeAudio = false;

        /// <summary>
        /// The getter returns this cached value, not one read back from the production data, so it
        /// reads 3.5 until the setter runs.
        /// </summary>
        private double m_dDefaultStillDuration = 3.5;
        #endregion
        #region Constructors
        public MovieProperty(Movie movie)
        {
            m_Movie = movie;
            // Size starts at 320 by 240. The VideoSize setter replaces it without passing it on to
            // the movie.
            m_Size.Width = 320;
            m_Size.Height = 240;
        }
        #endregion

        #region IMovieProperty Members

        public double FrameRate
        {
            get
            {
                return VideoWaveHelper.ProInfoFromProData(m_Movie.VCEProdData).EditingFrameRate;
            }
            set
            {
                VideoWaveHelper.ProInfoFromProData(m_Movie.VCEProdData).EditingFrameRate = value;
            }
        }

        public bool HasNativeAudio
        {
            get { return m_HasNativeAudio; }
        }

        public double DefaultStillDuration
        {
            get
            {
                return m_dDefaultStillDuration;
            }
            set
            {
                m_dDefaultStillDuration = value;
                m_Movie.VCEProdData.SetDefaultStillDuration( m_dDefaultStillDuration);
            }
        }

        public System.Drawing.Size VideoSize
        {
            get 
            {
                return m_Size;
            }
            set 
            {
                m_Size = value;
            }
        }

        #endregion
        
    }
}
