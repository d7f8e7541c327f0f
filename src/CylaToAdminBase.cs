/*
 * Shows DataCtrl records through one Repeater: as a list filtered by EntityTypeCode, or as a
 * single edit form when the query string has itemid. A derived control sets the type codes and
 * picks its templates during init. OnLoad binds data on the first request only. Repeater commands
 * go to CtrlItemCommand, which creates or saves a record and then always ends by redirecting back
 * to this control.
 */
using System;
using System.Web.UI.WebControls;
using DotNetNuke.Entities.Modules;
using NBrightCore.common;
using NBrightCore.render;
using NBrightDNN;

namespace DotNetNuke.Modules.CylaTo
{
    public class CylaToAdminBase : PortalModuleBase
    {
        /// <summary>
        /// Set by the derived control; CtrlTypeCode also prefixes template file names and is the
        /// control key in redirect URLs.
        /// </summary>
        public string EntityTypeCode, EntityTypeCodeLang, CtrlTypeCode;
        public TemplateController TemplCtrl;
        public DataCtrl ModCtrl;
        public UserDataInfo UInfo;
        private readonly Repeater _rpData = new Repeater();

        public string ItemId { get { return Request.QueryString["itemid"] ?? ""; } }

        public string EntityLangauge { get { return Utils.GetCurrentCulture(); } }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            TemplCtrl = new TemplateController(MapPath(ControlPath));
            ModCtrl = new DataCtrl();
            UInfo = new UserDataInfo();
            _rpData.ItemCommand += CtrlItemCommand;
            // Inserted during init so that, on postback, the repeater can rebuild its rows from
            // view state and raise ItemCommand; that rebuild uses the templates, so they must be
            // set during init.
            Controls.AddAt(0, _rpData);
        }

        public void OnInitActivateList(bool header, bool paging, string templatePath)
        {
            _rpData.HeaderTemplate = Templ("_ListH.html");
            _rpData.ItemTemplate = Templ("_List.html");
        }

        public void OnInitActivateData()
        {
            _rpData.ItemTemplate = Templ("_Edit.html");
        }

        private GenXmlTemplate Templ(string name)
        {
            // With CtrlTypeCode prd, the list template is prd_List.html in the control's folder.
            return new GenXmlTemplate(TemplCtrl.GetTemplateData(CtrlTypeCode + name, EntityLangauge, true));
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (IsPostBack) return;
            if (ItemId != "") DoDisplay(_rpData);
            else
            {
                _rpData.DataSource = ModCtrl.GetList().FindAll(i => i.TypeCode == EntityTypeCode);
                _rpData.DataBind();
            }
            EventAfterLoadDisplayData();
        }

        private void CtrlItemCommand(object source, RepeaterCommandEventArgs e)
        {
            var id = e.CommandArgument.ToString();
            switch (e.CommandName)
            {
                case "addnew":
                    id = ModCtrl.UpdateInfo(new NBrightInfo { TypeCode = EntityTypeCode }).ToString();
                    break;
                case "update":
                case "updateexit":
                    EventCtrlEditItemCommand(source, e);
                    // Reloads the stored record, so values read from the posted row are laid over
                    // the saved data rather than over a blank record.
                    var info = GetData();
                    GenXmlFunctions.GetGenXml(info, e.Item);
                    ModCtrl.UpdateInfo(info);
                    EventAfterUpdateData(info);
                    // An empty itemid makes OnLoad show the list.
                    if (e.CommandName == "updateexit") id = "";
                    break;
            }
            Response.Redirect(EditUrl("itemid", id, CtrlTypeCode));
        }

        public NBrightInfo GetData()
        {
            // A non-numeric itemid makes Convert.ToInt32 throw a FormatException.
            return ItemId == "" ? null : ModCtrl.GetInfo(Convert.ToInt32(ItemId));
        }

        public NBrightInfo GetData(string lang, int moduleId, string typeCode)
        {
            return GetData(ItemId, lang, moduleId, typeCode);
        }

        public NBrightInfo GetData(string itemId, string lang, int moduleId, string typeCode)
        {
            var info = new NBrightInfo { TypeCode = EntityTypeCodeLang, ParentItemId = Convert.ToInt32(itemId), Lang = lang };
            // Looks up the language record for this item, for example ParentItemId 5 with Lang
            // en-US; if there is none, it returns an unsaved one with ItemID 0, which UpdateInfo
            // would add.
            return ModCtrl.GetList().Find(i => i.TypeCode == info.TypeCode && i.ParentItemId == info.ParentItemId && i.Lang == lang) ?? info;
        }

        public void DoDisplay(Repeater rp)
        {
            rp.DataSource = new[] { GetData() };
            rp.DataBind();
        }

        protected virtual void EventCtrlEditItemCommand(object source, RepeaterCommandEventArgs e) { }

        protected virtual void EventAfterUpdateData(NBrightInfo objInfo) { }

        protected virtual void EventAfterLoadDisplayData() { }
    }
}
