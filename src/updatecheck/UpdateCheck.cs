using System;
using System.Xml.Linq;
using DrawingLib;

namespace updatecheck
{
    // Reads the update description at url (an XML file like LorlaRel_updates.xml beside this file)
    // and tells whether it names a newer version than the running program. A failed download or an
    // unreadable description throws.
    public class UpdateCheck
    {
        public bool NewerAvailable { get; private set; }
        public string Alert { get; private set; }
        public string Website { get; private set; }

        public UpdateCheck(string url)
        {
            XElement update = XDocument.Load(url).Root;
            NewerAvailable = int.Parse((string)update.Element("version")) > int.Parse(AppInfos.AppVersionName);
            Alert = (string)update.Element("alert");
            Website = (string)update.Element("website");
        }
    }
}
