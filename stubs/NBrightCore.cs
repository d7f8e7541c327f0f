// Stand-in for NBrightCore: templates of [textbox:id], [label:id] and [button:command:text] bound to an NBrightInfo.
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.WebControls;
using NBrightDNN;

namespace NBrightCore.common
{
    public static class Utils
    {
        public static string GetCurrentCulture() { return System.Globalization.CultureInfo.CurrentCulture.Name; }
    }
}
namespace NBrightCore.providers { }
namespace NBrightCore.render
{
    public class GenXmlTemplate : ITemplate
    {
        private readonly string _templ;

        public GenXmlTemplate(string templ) { _templ = templ; }

        public void InstantiateIn(Control container)
        {
            var pos = 0;
            foreach (Match m in Regex.Matches(_templ, @"\[(textbox|label|button):(\w+):?([^\]]*)\]"))
            {
                container.Controls.Add(new LiteralControl(_templ.Substring(pos, m.Index - pos)));
                pos = m.Index + m.Length;
                var id = m.Groups[2].Value;
                Control ctl;
                if (m.Groups[1].Value == "textbox") ctl = new TextBox { ID = id };
                else if (m.Groups[1].Value == "label") ctl = new Label { ID = id };
                else ctl = new Button { ID = "cmd" + id, CommandName = id, Text = m.Groups[3].Value };
                ctl.DataBinding += Bind;
                container.Controls.Add(ctl);
            }
            container.Controls.Add(new LiteralControl(_templ.Substring(pos)));
        }

        private static void Bind(object sender, System.EventArgs e)
        {
            var ctl = (Control)sender;
            var info = DataBinder.GetDataItem(ctl.NamingContainer) as NBrightInfo;
            if (info == null) return;
            if (ctl is Button) ((Button)ctl).CommandArgument = info.ItemID.ToString();
            else ((ITextControl)ctl).Text = info.Node(ctl.ID).InnerText;
        }
    }

    public static class GenXmlFunctions
    {
        public static int GetFieldAsInteger(Repeater rp, string fieldId, int defaultValue)
        {
            int v;
            return int.TryParse(((TextBox)rp.Items[0].FindControl(fieldId)).Text, out v) ? v : defaultValue;
        }

        public static string GetGenXml(NBrightInfo info, Control row)
        {
            foreach (Control c in row.Controls)
                if (c is TextBox) info.Node(c.ID).InnerText = ((TextBox)c).Text;
            return info.XMLData;
        }
    }
}
