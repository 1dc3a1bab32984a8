using RenvoLix.Utilities;
using Xunit;

namespace RenvoLix.Tests
{
    public class CXMLTests
    {
        // Project parses its <MovieProperty> metadata through CXMLDocument and hands the root
        // node on to the production library, which stores its xml.
        [Fact]
        public void MoviePropertyIsReadAndWrittenThroughTheWrapper()
        {
            CXMLDocument doc = new CXMLDocument();
            doc.LoadXML("<MovieProperty version=\"1\"><VideoSize width=\"720\" height=\"480\"/></MovieProperty>");
            CXMLNode root = doc.GetRoot();
            Assert.Equal("1", root.GetAttribute("version"));
            Assert.Equal("480", root.GetChild("VideoSize").GetAttribute("height"));

            root.GetChild("VideoSize").SetAttribute("width", "1280");
            root.NewChild("Name").NodeValue = "trip";
            Assert.Equal("b", root.AddXMLChild("<Extra a=\"b\"/>").GetAttribute("a"));
            Assert.Equal("<MovieProperty version=\"1\"><VideoSize width=\"1280\" height=\"480\" />"
                + "<Name>trip</Name><Extra a=\"b\" /></MovieProperty>", ((PRODUCTIONDATALib.IXMLDOMNode)root.m_node).xml);
        }
    }
}
