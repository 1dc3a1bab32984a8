/*
 * Holds an MSXML free-threaded DOM document with external resolution turned off and hands out
 * CXMLNode wrappers for its root. GetRoot returns null until XML is loaded or a root is created.
 */
using MSXML2;
using Microsoft.Win32;

namespace RenvoLix.Utilities
{
	/// <summary>
	/// Summary description for CXMLDocument.
	/// </summary>
    internal class CXMLDocument
	{
		private FreeThreadedDOMDocument40Class m_domDoc;
  
		public CXMLDocument()
		{
			m_domDoc = new FreeThreadedDOMDocument40Class();
			m_domDoc.resolveExternals = false;
		}

		public  CXMLNode GetRoot()
		{
			IXMLDOMElement root = m_domDoc.documentElement;

			if(root == null)
				return null;

			return new CXMLNode(root);
		}

		public  CXMLNode CreateRoot(string tag)
		{

			IXMLDOMElement head = m_domDoc.createElement(tag);
            return new CXMLNode(m_domDoc.appendChild(head));
		}

		public void LoadXML(string xml)
		{
			m_domDoc.loadXML(xml);
		}
	}
}
