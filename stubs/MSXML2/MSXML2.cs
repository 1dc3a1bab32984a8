// Stand-in for MSXML 4.0 (MSXML2): the DOM interfaces and the free-threaded document that the
// program calls, handed on to System.Xml.
using System;
using System.Globalization;
using System.Xml;

namespace MSXML2
{
    public interface IXMLDOMNode
    {
        string nodeName { get; }
        string text { get; set; }
        string xml { get; }
        IXMLDOMNode parentNode { get; }
        IXMLDOMNode firstChild { get; }
        IXMLDOMNode lastChild { get; }
        IXMLDOMNode previousSibling { get; }
        IXMLDOMNode nextSibling { get; }
        IXMLDOMNodeList childNodes { get; }
        IXMLDOMDocument ownerDocument { get; }
        bool hasChildNodes();
        IXMLDOMNode appendChild(IXMLDOMNode newChild);
        IXMLDOMNode removeChild(IXMLDOMNode childNode);
        IXMLDOMNode selectSingleNode(string queryString);
    }

    public interface IXMLDOMElement : IXMLDOMNode
    {
        object getAttribute(string name);
        void setAttribute(string name, object value);
        void removeAttribute(string name);
    }

    public interface IXMLDOMNodeList
    {
        int length { get; }
        IXMLDOMNode get_item(int index);
    }

    public interface IXMLDOMDocument : IXMLDOMNode
    {
        IXMLDOMElement documentElement { get; }
        bool resolveExternals { set; }
        IXMLDOMElement createElement(string tagName);
        bool loadXML(string bstrXML);
    }

    /// <summary>
    /// A DOM node over the System.Xml node that holds it. It is also the production library's
    /// copy of the node interface, as the one COM node answers both.
    /// </summary>
    public class XMLDOMNode : IXMLDOMNode, PRODUCTIONDATALib.IXMLDOMNode
    {
        internal XmlNode m_Node;

        internal XMLDOMNode(XmlNode node)
        {
            m_Node = node;
        }

        internal static IXMLDOMNode Wrap(XmlNode node)
        {
            if (node == null)
                return null;
            if (node is OwnedDocument)
                return ((OwnedDocument)node).Owner;
            return node is XmlElement ? new XMLDOMElement((XmlElement)node) : new XMLDOMNode(node);
        }

        public string nodeName { get { return m_Node.Name; } }
        public string text { get { return m_Node.InnerText; } set { m_Node.InnerText = value; } }
        public string xml { get { return m_Node.OuterXml; } }
        public IXMLDOMNode parentNode { get { return Wrap(m_Node.ParentNode); } }
        public IXMLDOMNode firstChild { get { return Wrap(m_Node.FirstChild); } }
        public IXMLDOMNode lastChild { get { return Wrap(m_Node.LastChild); } }
        public IXMLDOMNode previousSibling { get { return Wrap(m_Node.PreviousSibling); } }
        public IXMLDOMNode nextSibling { get { return Wrap(m_Node.NextSibling); } }
        public IXMLDOMNodeList childNodes { get { return new XMLDOMNodeList(m_Node.ChildNodes); } }

        public IXMLDOMDocument ownerDocument
        {
            get { return m_Node.OwnerDocument == null ? null : ((OwnedDocument)m_Node.OwnerDocument).Owner; }
        }

        public bool hasChildNodes()
        {
            return m_Node.HasChildNodes;
        }

        public IXMLDOMNode appendChild(IXMLDOMNode newChild)
        {
            XMLDOMNode child = (XMLDOMNode)newChild;
            XmlDocument doc = m_Node as XmlDocument ?? m_Node.OwnerDocument;
            if (child.m_Node.OwnerDocument != doc)
            {
                // A node of another document moves here: System.Xml needs it imported, and this
                // wrapper follows the imported copy.
                if (child.m_Node.ParentNode != null)
                    child.m_Node.ParentNode.RemoveChild(child.m_Node);
                child.m_Node = doc.ImportNode(child.m_Node, true);
            }
            m_Node.AppendChild(child.m_Node);
            return child;
        }

        public IXMLDOMNode removeChild(IXMLDOMNode childNode)
        {
            m_Node.RemoveChild(((XMLDOMNode)childNode).m_Node);
            return childNode;
        }

        public IXMLDOMNode selectSingleNode(string queryString)
        {
            return Wrap(m_Node.SelectSingleNode(queryString));
        }
    }

    public class XMLDOMElement : XMLDOMNode, IXMLDOMElement
    {
        internal XMLDOMElement(XmlElement element) : base(element)
        {
        }

        /// <summary>Null when the element has no such attribute.</summary>
        public object getAttribute(string name)
        {
            XmlAttribute attribute = ((XmlElement)m_Node).GetAttributeNode(name);
            return attribute == null ? null : attribute.Value;
        }

        public void setAttribute(string name, object value)
        {
            ((XmlElement)m_Node).SetAttribute(name, Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        public void removeAttribute(string name)
        {
            ((XmlElement)m_Node).RemoveAttribute(name);
        }
    }

    /// <summary>The live child list of a node.</summary>
    internal class XMLDOMNodeList : IXMLDOMNodeList
    {
        private readonly XmlNodeList m_List;

        internal XMLDOMNodeList(XmlNodeList list)
        {
            m_List = list;
        }

        public int length { get { return m_List.Count; } }

        public IXMLDOMNode get_item(int index)
        {
            return XMLDOMNode.Wrap(m_List[index]);
        }
    }

    /// <summary>The System.Xml document behind a FreeThreadedDOMDocument40Class.</summary>
    internal class OwnedDocument : XmlDocument
    {
        internal FreeThreadedDOMDocument40Class Owner;
    }

    public class FreeThreadedDOMDocument40Class : XMLDOMNode, IXMLDOMDocument
    {
        public FreeThreadedDOMDocument40Class() : base(new OwnedDocument())
        {
            ((OwnedDocument)m_Node).Owner = this;
        }

        private XmlDocument Document { get { return (XmlDocument)m_Node; } }

        public IXMLDOMElement documentElement
        {
            get { return (IXMLDOMElement)Wrap(Document.DocumentElement); }
        }

        public bool resolveExternals
        {
            set { Document.XmlResolver = value ? new XmlUrlResolver() : null; }
        }

        public IXMLDOMElement createElement(string tagName)
        {
            return new XMLDOMElement(Document.CreateElement(tagName));
        }

        /// <summary>
        /// False, with the document left empty, when the text is not well-formed XML.
        /// </summary>
        public bool loadXML(string bstrXML)
        {
            try
            {
                Document.LoadXml(bstrXML);
                return true;
            }
            catch (XmlException)
            {
                // MSXML also records why the text failed to parse in the document's parseError
                // object; this stub keeps no such record, so the false result is all a caller
                // learns.
                Document.RemoveAll();
                return false;
            }
        }
    }
}
