/*
 * Reads values from XML laid out as a dict of key elements, each followed by its value element.
 */
using System;
using System.Linq;
using System.Xml.Linq;


namespace Quavelio.Common.Utility
{
    public class XmlHandler
    {
        public static XDocument GetXDocument(XDocument doc, string element, string key)
        {
            try
            {
                // Single throws on a missing or repeated key; any failure returns the input
                // document unchanged.
                doc = XDocument.Parse(doc.Element(element).Element("dict").Elements("key").Single(e => e.Value == key).NextNode.ToString());
                return doc;
            }
            catch { return doc; }
        }

        public static string ReadValue(XDocument xDoc, string key)
        {
            try
            {
                // Returns an empty string on the same failures.
                return (xDoc.Element("dict").Elements("key").Single(e => e.Value == key).NextNode as XElement).Value;
            }
            catch { return string.Empty; }
        }
    }
}
