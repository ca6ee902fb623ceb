/*
 * Deserializes a quiz file into Questions, a set of pages that each hold asks. The expected shape
 * is a questions root with page elements carrying an integer id attribute. Each page holds ask
 * elements with a string id attribute and the question as their text.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using MyScripts.GameCore;

namespace MyScripts.Utilities
{
    /// <summary>
    /// Loads a XML file into the game for all kind of data.
    /// Clone and customize this file.
    /// </summary>
    public class XmlUtility : MonoBehaviour
    {
        [Tooltip("The file name from the application path.")]
        [SerializeField] private string _fileName = "fileName.xml";
        private Questions questions;

        /// <summary>
        /// Example of load xml questions.
        /// </summary>
        public void Example()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(Questions));
            // A relative name resolves against the application data path, and a missing file throws.
            using (Stream reader = new FileStream(Path.Combine(Application.dataPath, _fileName), FileMode.Open))
            using (XmlReader xmlReader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
            {
                // The result is kept only in the private questions field.
                questions = (Questions)serializer.Deserialize(xmlReader);
            }

        }
    }

    [XmlRootAttribute("questions")]
    public class Questions
    {
        [XmlElement("page")]
        public Page[] Pages { get; set; }
    }

    public class Page
    {
        [XmlAttribute("id")]
        public int Id { get; set; }
        [XmlElement("ask")]
        public Ask[] Asks { get; set; }
    }

    public class Ask
    {
        [XmlAttribute("id")]
        public string Id { get; set; }
        [XmlText(typeof(string))]
        public string Value { get; set; }
    }
}
