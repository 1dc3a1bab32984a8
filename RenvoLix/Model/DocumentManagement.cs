using System;
using System.Collections.Generic;
using System.Xml;

namespace RenvoLix.Model
{
    /// <summary>
    /// The project list: an XML file that maps each source video to its projects, the project
    /// opened last and the video's metadata:
    /// &lt;SourceList&gt;&lt;Source Path=".." LastProject=".."&gt;&lt;Metadata&gt;..&lt;/Metadata&gt;&lt;Project Path=".."/&gt;..&lt;/Source&gt;..&lt;/SourceList&gt;.
    /// Video paths are matched ignoring case, as Windows file names are. Changes stay in memory
    /// until Save writes them back to the file that Load read.
    /// </summary>
    public class DocumentManagement
    {
        const string c_Root = "SourceList";
        const string c_Source = "Source";
        const string c_Project = "Project";
        const string c_Metadata = "Metadata";
        const string c_Path = "Path";
        const string c_LastProject = "LastProject";

        XmlDocument _XmlDoc;
        string _ListXmlPath;

        /// <summary>
        /// Writes an empty list to path.
        /// </summary>
        public static void CreateTemplateXML(string path)
        {
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
            doc.AppendChild(doc.CreateElement(c_Root));
            doc.Save(path);
        }

        /// <summary>
        /// False when the file is missing, is not XML or is not a project list.
        /// </summary>
        public bool Load(string path)
        {
            _ListXmlPath = path;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(path);
                if (doc.DocumentElement == null || doc.DocumentElement.Name != c_Root)
                    return false;
                _XmlDoc = doc;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void Save()
        {
            _XmlDoc.Save(_ListXmlPath);
        }

        public bool IsSourceExisting(string videoPath)
        {
            return FindSource(videoPath) != null;
        }

        public void AddSourceAndAssociatedProject(string videoPath, string projectPath)
        {
            XmlElement source = GetOrAddSource(videoPath);
            if (FindProject(source, projectPath) == null)
            {
                XmlElement project = _XmlDoc.CreateElement(c_Project);
                project.SetAttribute(c_Path, projectPath);
                source.AppendChild(project);
            }
        }

        /// <summary>
        /// The project paths of the video, or null when the video is not in the list.
        /// </summary>
        public string[] GetAssociatedProjects(string videoPath)
        {
            XmlElement source = FindSource(videoPath);
            if (source == null)
                return null;
            List<string> projects = new List<string>();
            foreach (XmlElement project in source.GetElementsByTagName(c_Project))
            {
                projects.Add(project.GetAttribute(c_Path));
            }
            return projects.ToArray();
        }

        public void RenameAssociatedProject(string videoPath, string oldProjectPath, string newProjectPath)
        {
            XmlElement project = FindProject(FindSource(videoPath), oldProjectPath);
            if (project != null)
                project.SetAttribute(c_Path, newProjectPath);
        }

        public void DeleteAssociatedProject(string videoPath, string projectPath)
        {
            XmlElement project = FindProject(FindSource(videoPath), projectPath);
            if (project != null)
                project.ParentNode.RemoveChild(project);
        }

        public void DeleteSourceAndAssociatedProjects(string videoPath)
        {
            XmlElement source = FindSource(videoPath);
            if (source != null)
                source.ParentNode.RemoveChild(source);
        }

        /// <summary>
        /// The project opened last for the video; empty when there is none.
        /// </summary>
        public string GetLastProject(string videoPath)
        {
            XmlElement source = FindSource(videoPath);
            return (source == null) ? string.Empty : source.GetAttribute(c_LastProject);
        }

        public void SetLastProject(string videoPath, string projectPath)
        {
            GetOrAddSource(videoPath).SetAttribute(c_LastProject, projectPath);
        }

        /// <summary>
        /// The metadata stored for the video; empty when there is none.
        /// </summary>
        public string GetMetadata(string videoPath)
        {
            XmlElement source = FindSource(videoPath);
            XmlNode metadata = (source == null) ? null : source.SelectSingleNode(c_Metadata);
            return (metadata == null) ? string.Empty : metadata.InnerText;
        }

        public void AddMetadata(string videoPath, string metadata)
        {
            XmlElement element = _XmlDoc.CreateElement(c_Metadata);
            element.InnerText = metadata;
            GetOrAddSource(videoPath).AppendChild(element);
        }

        public void DeleteMetadata(string videoPath)
        {
            XmlElement source = FindSource(videoPath);
            XmlNode metadata;
            while (source != null && (metadata = source.SelectSingleNode(c_Metadata)) != null)
            {
                source.RemoveChild(metadata);
            }
        }

        XmlElement FindSource(string videoPath)
        {
            return FindByPath(_XmlDoc.DocumentElement, c_Source, videoPath);
        }

        XmlElement GetOrAddSource(string videoPath)
        {
            XmlElement source = FindSource(videoPath);
            if (source == null)
            {
                source = _XmlDoc.CreateElement(c_Source);
                source.SetAttribute(c_Path, videoPath);
                _XmlDoc.DocumentElement.AppendChild(source);
            }
            return source;
        }

        static XmlElement FindProject(XmlElement source, string projectPath)
        {
            return (source == null) ? null : FindByPath(source, c_Project, projectPath);
        }

        static XmlElement FindByPath(XmlElement parent, string tag, string path)
        {
            foreach (XmlElement element in parent.GetElementsByTagName(tag))
            {
                if (string.Equals(element.GetAttribute(c_Path), path, StringComparison.OrdinalIgnoreCase))
                    return element;
            }
            return null;
        }
    }
}
