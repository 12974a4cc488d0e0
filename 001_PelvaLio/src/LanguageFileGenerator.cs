using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace PelvaLio
{
    /// <summary>
    /// Writes one .lng translation file: the language's name and every text key with its
    /// translation, as UTF-8 XML (keys in ordinal order), e.g.
    /// <c>&lt;Translations Language="English"&gt;&lt;Text Key="Mt_About_Ims"&gt;About&lt;/Text&gt;...</c>.
    /// An existing file is replaced; the folder must exist.
    /// </summary>
    public class LanguageFileGenerator
    {
        private readonly string fileName;
        private readonly string languageName;
        private readonly Dictionary<string, string> texts;

        public LanguageFileGenerator(string fileName, string languageName, Dictionary<string, string> texts)
        {
            this.fileName = fileName;
            this.languageName = languageName;
            this.texts = texts;
        }

        public void Generate()
        {
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
            using (XmlWriter writer = XmlWriter.Create(fileName, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("Translations");
                writer.WriteAttributeString("Language", languageName);
                foreach (KeyValuePair<string, string> text in texts.OrderBy(t => t.Key, System.StringComparer.Ordinal))
                {
                    writer.WriteStartElement("Text");
                    writer.WriteAttributeString("Key", text.Key);
                    writer.WriteString(text.Value ?? string.Empty);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
        }
    }
}
