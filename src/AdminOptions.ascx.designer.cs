namespace DotNetNuke.Modules.CylaTo
{
    public partial class AdminOptions
    {
        protected global::System.Web.UI.WebControls.Repeater rpOptionValH;

        protected global::System.Web.UI.WebControls.Repeater rpOptionVal;

        protected global::System.Web.UI.WebControls.Repeater rpOptionValLang;

        protected global::System.Web.UI.WebControls.Repeater rpOptionValF;
    }
}
