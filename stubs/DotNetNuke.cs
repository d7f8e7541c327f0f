// Stand-in for the DotNetNuke host: the module base class and the namespaces the control imports.
namespace DotNetNuke.Entities.Modules
{
    public class PortalModuleBase : System.Web.UI.UserControl
    {
        public string ControlPath { get { return TemplateSourceDirectory + "/"; } }

        public string EditUrl(string keyName, string keyValue, string controlKey)
        {
            return Request.Path + "?ctl=" + controlKey + "&" + keyName + "=" + keyValue;
        }
    }
}
namespace DotNetNuke.Common { }
namespace DotNetNuke.Entities.Modules.Actions { }
namespace DotNetNuke.Framework { }
namespace DotNetNuke.Security { }
namespace DotNetNuke.Services { namespace Exceptions { } namespace Localization { } }
