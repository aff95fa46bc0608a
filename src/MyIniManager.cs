using System;
using System.IO;
using System.Xml.Linq;

namespace GuduSoft.ppforvs
{
    /// <summary>
    /// Keeps the package's own settings in sqlppforvs.xml: the path of the layout template in use.
    /// </summary>
    class MyIniManager
    {
        private string xmlfile;

        public MyIniManager(string xmlfile)
        {
            this.xmlfile = xmlfile;
        }

        /// <summary>
        /// The saved template path, or "" when the file or the setting is missing.
        /// </summary>
        public string getTemplateFile()
        {
            if (!File.Exists(xmlfile)) return "";
            XElement template = XDocument.Load(xmlfile).Root.Element("templatefile");
            return template == null ? "" : template.Value;
        }

        /// <summary>
        /// Written at once, so the next start reads it back.
        /// </summary>
        public void setTemplateFile(string path)
        {
            new XDocument(new XElement("sqlppforvs", new XElement("templatefile", path))).Save(xmlfile);
        }
    }
}
