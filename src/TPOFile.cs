using System.IO;
using System.Xml;

namespace TPO.TPOFile
{
    /// <summary>
    /// Reads attribute values from an XML file by XPath.
    /// </summary>
    public class XMLFileReader
    {
        private readonly XmlDocument document;

        /// <summary>
        /// A reader with no file; every lookup gives "".
        /// </summary>
        public XMLFileReader()
        {
        }

        /// <summary>
        /// Loads the XML file at <paramref name="path"/>.
        /// </summary>
        public XMLFileReader(string path)
        {
            document = new XmlDocument();
            document.Load(path);
        }

        /// <summary>
        /// Text of the first node that <paramref name="xpath"/> selects, or "" when there is none.
        /// </summary>
        public string GetAttr(string xpath)
        {
            XmlNode node = document == null ? null : document.SelectSingleNode(xpath);
            return node == null ? "" : node.InnerText;
        }
    }

    /// <summary>
    /// Reads RTF test files as source text.
    /// </summary>
    public static class RtfReader
    {
        /// <summary>
        /// The 181-character header every reading file starts with; callers cut it off with
        /// Substring(181).
        /// </summary>
        internal const string Header = @"{\rtf1\ansi\ansicpg1252\deff0{\fonttbl{\f0\fswiss\fcharset0 Arial;}}{\colortbl ;\red0\green0\blue0;}{\*\generator TPO sample test file .................}\viewkind4\uc1\pard\f0\fs24 ";

        /// <summary>
        /// The whole RTF text of the file at <paramref name="path"/>.
        /// </summary>
        public static string getRTF(string path)
        {
            return File.ReadAllText(path);
        }

        /// <summary>
        /// Makes a whole RTF document of an RTF fragment.
        /// </summary>
        internal static string Wrap(string body)
        {
            return Header + body + "}";
        }
    }
}
