// Stand-in for NBrightDNN: records kept in App_Data/NBrightData.xml in place of the portal's database.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Xml;
using System.Xml.Serialization;

namespace NBrightDNN
{
    public class NBrightInfo
    {
        public int ItemID, ParentItemId;
        public string TypeCode, Lang;
        [XmlIgnore] public XmlDocument XMLDoc = new XmlDocument();

        public NBrightInfo() { XMLData = "<genxml/>"; }

        public string XMLData { get { return XMLDoc.OuterXml; } set { XMLDoc.LoadXml(value); } }

        public XmlNode Node(string name)
        {
            return XMLDoc.SelectSingleNode("genxml/" + name) ?? XMLDoc.DocumentElement.AppendChild(XMLDoc.CreateElement(name));
        }

        public List<string> GetXrefList(string type)
        {
            return XMLDoc.SelectNodes("genxml/" + type).Cast<XmlNode>().Select(n => n.InnerText).ToList();
        }

        public void AddXref(string type, string itemId)
        {
            if (!GetXrefList(type).Contains(itemId)) XMLDoc.DocumentElement.AppendChild(XMLDoc.CreateElement(type)).InnerText = itemId;
        }
    }

    public class DataCtrl
    {
        private static readonly XmlSerializer Xs = new XmlSerializer(typeof(List<NBrightInfo>));
        private readonly string _file = HttpContext.Current.Server.MapPath("~/App_Data/NBrightData.xml");

        public List<NBrightInfo> GetList()
        {
            if (!File.Exists(_file)) return new List<NBrightInfo>();
            using (var s = File.OpenRead(_file)) return (List<NBrightInfo>)Xs.Deserialize(s);
        }

        public NBrightInfo GetInfo(int itemId) { return GetList().Find(i => i.ItemID == itemId); }

        public int UpdateInfo(NBrightInfo info)
        {
            var l = GetList();
            // In this stub, a new ID is one above the highest ID in the file, or 1 when the file
            // is empty, and each save rewrites the whole file; the library takes IDs from its
            // database table instead.
            if (info.ItemID == 0) info.ItemID = l.Select(i => i.ItemID).DefaultIfEmpty().Max() + 1;
            var idx = l.FindIndex(i => i.ItemID == info.ItemID);
            if (idx < 0) l.Add(info); else l[idx] = info;
            Directory.CreateDirectory(Path.GetDirectoryName(_file));
            using (var s = File.Create(_file)) Xs.Serialize(s, l);
            return info.ItemID;
        }
    }

    public class UserDataInfo
    {
        public string FromItemId, RtnUrl;

        public UserDataInfo()
        {
            var c = HttpContext.Current.Request.Cookies["uinfo"] ?? new HttpCookie("uinfo");
            FromItemId = c["FromItemId"] ?? "";
            RtnUrl = c["RtnUrl"] ?? "";
        }

        public void Save()
        {
            var c = new HttpCookie("uinfo");
            c["FromItemId"] = FromItemId;
            c["RtnUrl"] = RtnUrl;
            HttpContext.Current.Response.Cookies.Add(c);
        }
    }

    public class TemplateController
    {
        private readonly string _folder;

        public TemplateController(string folder) { _folder = folder; }

        public string GetTemplateData(string name, string lang, bool useCache) { return File.ReadAllText(Path.Combine(_folder, name)); }
    }
}
