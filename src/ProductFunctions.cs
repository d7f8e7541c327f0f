/*
 * Manages lists of genxml fragments stored under a named child node of an NBrightInfo, reading
 * them as separate records, rebuilding them from repeater rows, and building product models from
 * option values. Writers change and return the info passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using NBrightCore.render;
using NBrightDNN;

namespace DotNetNuke.Modules.CylaTo
{
    public static class ProductFunctions
    {
        public static NBrightInfo AddEntity(NBrightInfo info, string listName, int qty, string xml)
        {
            // A qty of zero or less changes nothing.
            for (var i = 0; i < qty; i++) info.Node(listName).InnerXml += xml;
            return info;
        }

        public static List<NBrightInfo> GetEntityList(NBrightInfo info, string listName)
        {
            return info.Node(listName).SelectNodes("genxml").Cast<System.Xml.XmlNode>().Select(n => new NBrightInfo { XMLData = n.OuterXml }).ToList();
        }

        public static List<NBrightInfo> GetEntityLangList(NBrightInfo info, NBrightInfo langInfo, string listName)
        {
            var langList = GetEntityList(langInfo, listName);
            // With 3 base entries and 2 language ones, the third result is an empty NBrightInfo;
            // extra language entries are dropped.
            return GetEntityList(info, listName).Select((n, i) => i < langList.Count ? langList[i] : new NBrightInfo()).ToList();
        }

        public static NBrightInfo InsertEntityData(NBrightInfo info, Repeater rp, string listName, string extraFieldAttrib)
        {
            // Replaces the whole list with one entry per repeater row.
            return SetList(info, listName, rp.Items.Cast<RepeaterItem>().Select(r => GenXmlFunctions.GetGenXml(new NBrightInfo(), r)));
        }

        public static NBrightInfo InsertEntityLangData(NBrightInfo langInfo, Repeater rp, Repeater rpLang, string listName, string extraFieldAttrib)
        {
            return InsertEntityData(langInfo, rpLang, listName, extraFieldAttrib);
        }

        public static NBrightInfo CalculateModels(NBrightInfo prdInfo, string modulePath)
        {
            IEnumerable<string> models = new[] { "" };
            foreach (var id in prdInfo.GetXrefList("prdopt"))
            {
                var values = GetEntityList(new DataCtrl().GetInfo(Convert.ToInt32(id)), "optionval");
                // Cross product: options with 2 and 3 values give 6 models, each joining one value
                // per option in order; no options gives one empty model.
                models = models.SelectMany(m => values.Select(v => m + v.XMLData));
            }
            return SetList(prdInfo, "models", models.Select(m => "<genxml>" + m + "</genxml>"));
        }

        private static NBrightInfo SetList(NBrightInfo info, string listName, IEnumerable<string> entities)
        {
            info.Node(listName).InnerXml = string.Concat(entities);
            return info;
        }
    }
}
