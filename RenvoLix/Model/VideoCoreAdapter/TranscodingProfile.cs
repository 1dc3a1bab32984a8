using System;
using System.Xml;

namespace RenvoLix.Model.VideoCoreAdapter
{
    /// <summary>
    /// Fits the export template of the encoder profile (BuzzEncoder.xml, see Profiles/) to the
    /// limits of an upload before MovieExporter produces. Without limits the template keeps the
    /// local profile and bitrate it ships with.
    /// </summary>
    public class TranscodingProfile
    {
        private const string c_TemplateName = "Windows Media Video 9, Buzz";
        private const string c_UploadProfile = "wmv9_upload.prx";

        private IMovie m_Movie;
        private LimitedCondition m_Limit;

        public TranscodingProfile(IMovie movie, LimitedCondition limit)
        {
            m_Movie = movie;
            m_Limit = limit;
        }

        /// <summary>
        /// With limits, switches the template to the upload profile and lowers its bitrate, in
        /// bits per second, so that the whole movie fits MaxSize bytes: 60 s and 15,000,000 bytes
        /// allow 2,000,000. A MaxSize of -1 keeps the bitrate.
        /// </summary>
        public void OptimizeProfile(string profilePath)
        {
            if (m_Limit == null)
                return;

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(profilePath);
            foreach (XmlElement template in doc.DocumentElement.GetElementsByTagName("Template"))
            {
                if (template.GetAttribute("Name") != c_TemplateName)
                    continue;
                template.SetAttribute("Profile", c_UploadProfile);
                double seconds = m_Movie.Duration.Seconds;
                long bitrate = long.Parse(template.GetAttribute("Bitrate"));
                if (m_Limit.MaxSize > 0 && seconds > 0)
                    bitrate = Math.Min(bitrate, (long)(m_Limit.MaxSize * 8 / seconds));
                template.SetAttribute("Bitrate", bitrate.ToString());
            }
            doc.Save(profilePath);
        }
    }
}
