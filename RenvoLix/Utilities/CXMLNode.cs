/*
 * Wraps a single MSXML DOM node and exposes navigation, child editing, text and attribute access.
 * Each navigation member builds a fresh wrapper around the node it finds, so two wrappers of one
 * node are separate objects. These members return null wherever the DOM has no node. The attribute
 * methods cast the node to an element, so they throw on text and other non-element nodes.
 */
using MSXML2;

namespace RenvoLix.Utilities
{
	/// <summary>
	/// Summary description for CXMLNode.
	/// </summary>
	internal class CXMLNode
	{
		public IXMLDOMNode m_node;

		public CXMLNode(IXMLDOMNode node)
		{
			m_node = node;
		}

		private CXMLNode()
		{
		}

		public string XML
		{
			get
			{
				return m_node.xml;
			}
		}

		/// <summary>
		/// This throws when the node has no parent, because parentNode is then null.
		/// </summary>
		public void Remove()
		{
			IXMLDOMNode parentNode = m_node.parentNode;
			parentNode.removeChild(m_node);
		}

		public CXMLNode ParentNode
		{
			get
			{
				if (m_node.parentNode != null)
					return new CXMLNode(m_node.parentNode);
				else
					return null;
			}
		}

		/// <summary>
		/// The name is evaluated as an XPath expression relative to this node, and only the first
		/// match is returned.
		/// </summary>
		public CXMLNode GetChild(string nodeName)
		{
			IXMLDOMNode child = m_node.selectSingleNode(nodeName);
			
			if(child != null)
				return new CXMLNode(child);
			else
				return null;
		}

		public CXMLNode FirstChild
		{
			get
			{
				if(m_node.firstChild != null)
					return new CXMLNode(m_node.firstChild);
				else
					return null;
			}
		}

		public CXMLNode LastChild
		{
			get
			{
				if(m_node.lastChild != null)
					return new CXMLNode(m_node.lastChild);
				else
					return null;
			}
		}

		public CXMLNode NextSibling
		{
			get
			{
				if (m_node.nextSibling != null  )
					return new CXMLNode(m_node.nextSibling);
				else
					return null;
			}
		}

		public CXMLNode PreviousSibling
		{
			get
			{
				if(m_node.previousSibling != null)
					return new CXMLNode(m_node.previousSibling);
				else
					return null;
			}
		}
    
		public bool HasChild()
		{
			return m_node.hasChildNodes();
		}

		public CXMLNode RemoveChild(string tag)
		{
			IXMLDOMNode child = m_node.selectSingleNode(tag);
			
			if (child != null)
			{
				m_node.removeChild(child);
				return new CXMLNode(child);
			}
			else
				return null;
		}

		public void RemoveChilds()
		{
			if (!HasChild())
                return;

			// The live child list shrinks with each removal, so the count is read once and item 0
			// is taken on every pass. For example, with three children the loop removes index 0
			// three times.
			IXMLDOMNodeList childList = m_node.childNodes;
			int nCount = childList.length;

			for (int i=0; i<nCount; i++)
			{
				IXMLDOMNode child = childList.get_item(0);
				m_node.removeChild(child);
			}
		}
		public CXMLNode NewChild(string tag)
		{
			IXMLDOMElement newChild = m_node.ownerDocument.createElement(tag);
			
			m_node.appendChild(newChild);

			return new CXMLNode(newChild);
		}
		
		/// <summary>
		/// Parses the fragment in a separate document and appends its root element here. A string
		/// that does not parse gives no root, so the method returns null and changes nothing.
		/// </summary>
		public CXMLNode AddXMLChild(string xml)
		{
			FreeThreadedDOMDocument40Class doc= new FreeThreadedDOMDocument40Class();
			doc.resolveExternals = false;
			
			doc.loadXML(xml);

			IXMLDOMElement root = doc.documentElement;
			if(root!=null)
			{
				m_node.appendChild(root);
				return new CXMLNode(root);
			}
			else
				return null;

		}

		public string NodeName
		{
			get
			{
				return m_node.nodeName;
			}
		}

		/// <summary>
		/// Reads and writes the text of this node and its descendants. Setting it replaces any
		/// child nodes with a single text node.
		/// </summary>
		public string NodeValue
		{
			get
			{
				return m_node.text;
			}
			set
			{
				m_node.text = value;
			}
		}

		public void SetAttribute(string name, string strvalue)
		{
			IXMLDOMElement element = (IXMLDOMElement)m_node;

			element.setAttribute(name,strvalue);
		}

		/// <summary>
		/// Returns null when the attribute is absent, because getAttribute then gives a null value
		/// that the as cast keeps as null.
		/// </summary>
		public string GetAttribute(string name)
		{
			IXMLDOMElement element = (IXMLDOMElement)m_node;

			return element.getAttribute(name) as string;
		}

		public void RemoveAttribute(string name)
		{
			IXMLDOMElement element = (IXMLDOMElement)m_node;
			element.removeAttribute(name);
		}
	}
}
