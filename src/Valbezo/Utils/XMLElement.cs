using System.Collections.Generic;
using System.Xml;

namespace Valbezo.Utils
{
    /// <summary>
    /// One element of a parsed XML document.
    /// </summary>
    public class XMLElement
    {
        XmlElement _element;

        XMLElement(XmlElement element)
        {
            _element = element;
        }

        /// <summary>
        /// The root element of the text; throws XmlException when the text is not XML.
        /// </summary>
        public static XMLElement Parse(string xmlText)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(xmlText);
            return new XMLElement(document.DocumentElement);
        }

        public string Name
        {
            get { return _element.Name; }
        }

        /// <summary>
        /// The attribute's text, or null when the element has none of that name.
        /// </summary>
        public string GetAttribute(string name)
        {
            return _element.HasAttribute(name) ? _element.GetAttribute(name) : null;
        }

        /// <summary>
        /// The child elements of that name, in document order.
        /// </summary>
        public List<XMLElement> GetChildren(string name)
        {
            List<XMLElement> children = new List<XMLElement>();
            foreach (XmlNode node in _element.ChildNodes)
            {
                if (node is XmlElement && node.Name == name)
                {
                    children.Add(new XMLElement((XmlElement)node));
                }
            }
            return children;
        }
    }
}
