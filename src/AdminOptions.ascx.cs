/*
 * Edits an option record (codes "OPT" and "OPTLANG") and its list of option values, shown through
 * four repeaters whose item templates come from html files for the current culture. OnInit sets
 * the type codes before the base initialisation, then shows either the list or a single item
 * depending on ItemId. The add command appends blank option values, saves, and redirects to reload
 * the item. After an update, the repeaters' values are written into the base and language records.
 * On "updateexit" from another item, the option is cross-linked to that item, its models are
 * recalculated, and the page returns to a saved URL.
 */
using System;
using System.Web.UI.WebControls;
using System.Xml.XPath;
using DotNetNuke.Common;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Entities.Modules.Actions;
using DotNetNuke.Framework;
using DotNetNuke.Security;
using DotNetNuke.Services.Exceptions;
using DotNetNuke.Services.Localization;
using NBrightCore.common;
using NBrightCore.render;
using NBrightDNN;
using NBrightCore.providers;

namespace DotNetNuke.Modules.CylaTo
{
    public partial class AdminOptions : CylaToAdminBase
    {
        #region Event Handlers

        /// <summary>
        /// Holds the lower-cased command from the edit repeater; EventAfterUpdateData only
        /// cross-links to the source item when this is "updateexit", so it must be set before that
        /// hook runs in the same request.
        /// </summary>
        private string _EditAction = "";

        protected override void OnInit(EventArgs e)
        {

            // Assigned before base.OnInit(e) so the codes are already set when the base
            // initialisation runs.
            EntityTypeCode = "OPT";
            EntityTypeCodeLang = "OPTLANG";
            CtrlTypeCode = "AdminOptions";

            base.OnInit(e);

            // An empty ItemId means no item is selected, so the list view is activated; otherwise
            // one item's data is loaded.
            if (ItemId == "")
            {
                OnInitActivateList(true, true, MapPath(ControlPath));
            }
            else
            {
                OnInitActivateData();
            }

            // template repeaters to inject fields in option value.
            var strTempl = TemplCtrl.GetTemplateData(CtrlTypeCode + "_ValH.html", Utils.GetCurrentCulture(), true);
            rpOptionValH.ItemTemplate =  new GenXmlTemplate(strTempl);

            strTempl = TemplCtrl.GetTemplateData(CtrlTypeCode + "_Val.html", Utils.GetCurrentCulture(), true);
            rpOptionVal.ItemTemplate =  new GenXmlTemplate(strTempl);

            strTempl = TemplCtrl.GetTemplateData(CtrlTypeCode + "_ValLang.html", Utils.GetCurrentCulture(), true);
            rpOptionValLang.ItemTemplate =  new GenXmlTemplate(strTempl);

            strTempl = TemplCtrl.GetTemplateData(CtrlTypeCode + "_ValF.html", Utils.GetCurrentCulture(), true);
            rpOptionValF.ItemTemplate = new GenXmlTemplate(strTempl);

        }

        protected void CtrlOptionItemCommand(object source, RepeaterCommandEventArgs e)
        {
            var info = GetData();

            var qty = 0;
            switch (e.CommandName.ToLower())
            {
                case "addoptionval":
                    // A missing or zero amount is forced to 1, so each add command appends at
                    // least one entry.
                    qty = GenXmlFunctions.GetFieldAsInteger((Repeater)source, "txtOptionValAmount",0);
                    if (qty == 0) qty = 1; // just incase javascript used to add entity is corrupted.
                    // Appends qty empty "<genxml></genxml>" entries to the "optionval" list,
                    // saves, then redirects to the same item's edit URL so the page is rebuilt
                    // with the new rows.
                    info = ProductFunctions.AddEntity(info, "optionval", qty, "<genxml></genxml>");
                    ModCtrl.UpdateInfo(info);
                    Response.Redirect(EditUrl("itemid", ItemId, CtrlTypeCode));
                    break;
            }
        }

        protected override void EventCtrlEditItemCommand(object source, RepeaterCommandEventArgs e)
        {
            _EditAction = e.CommandName.ToLower();
        }

        protected override void EventAfterUpdateData(NBrightInfo objInfo)
        {

            if (objInfo != null)
            {
                // Comma-separated list names; each name needs a matching switch case, or the loop
                // would read from the fresh empty repeaters created below.
                var strIdxs = "optionval";
                var EntList = new Repeater();
                var EntLangList = new Repeater();
                var extraFieldAttrib = ""; // need to override html encoding for these attribs
                string strListName;
                NBrightInfo langInfo;
                NBrightInfo nextInfo;
                string qs;
                var strIdx = strIdxs.Split(',');
                // loop round indexes ( to reuse code )
                for (var i = 0; i < strIdx.Length; i++)
                {
                    strListName = strIdx[i];
                    switch (strListName)
                    {
                        case "optionval":
                            EntList = rpOptionVal;
                            EntLangList = rpOptionValLang;
                            break;
                    }

                    // The base values are saved first so objInfo.ItemID can be used to fetch the
                    // matching language record.
                    objInfo = ProductFunctions.InsertEntityData(objInfo, EntList, strListName, extraFieldAttrib);
                    ModCtrl.UpdateInfo(objInfo);

                    // Update lang data
                    langInfo = GetData(objInfo.ItemID.ToString(), EntityLangauge, -1, "");
                    // Language fields are taken from the language repeater, alongside the base
                    // repeater for the same list.
                    langInfo = ProductFunctions.InsertEntityLangData(langInfo, EntList, EntLangList, strListName, "");
                    ModCtrl.UpdateInfo(langInfo);
 
                }

                // Cross-linking happens only when the edit was opened from another item and the
                // user chose update-and-exit.
                if (UInfo.FromItemId != "")
                {
                    if (_EditAction == "updateexit")
                    {
                        nextInfo = ModCtrl.GetInfo(Convert.ToInt32(UInfo.FromItemId));
                        if (nextInfo != null)
                        {
                            // Links are added in both directions under "prdopt". CalculateModels
                            // then rebuilds the source item's models with this option, and only
                            // then are both records saved.
                            objInfo.AddXref("prdopt", UInfo.FromItemId);
                            nextInfo.AddXref("prdopt", objInfo.ItemID.ToString());

                            nextInfo = ProductFunctions.CalculateModels(nextInfo, Server.MapPath("/DesktopModules/NBright/CylaTo"));

                            ModCtrl.UpdateInfo(objInfo);
                            ModCtrl.UpdateInfo(nextInfo);
                        }

                        if (UInfo.RtnUrl != "")
                        {
                            qs = UInfo.RtnUrl;
                            // The return state is cleared and saved before redirecting, so a later
                            // edit does not reuse the old source item or URL.
                            UInfo.FromItemId = "";
                            UInfo.RtnUrl = "";
                            UInfo.Save();
                            Response.Redirect(qs);
                        }
                    }

                }

            }

        }

        protected override void EventAfterLoadDisplayData()
        {
            var info = GetData();

            if (info != null)
            {

                var langInfo = GetData(EntityLangauge, -1, "");

                // Display the item.
                DoDisplay(rpOptionValH);

                var rpList = ProductFunctions.GetEntityList(info, "optionval");
                // With no saved values, the empty templates are displayed. Otherwise the stored
                // values are bound, and the language repeater is bound only when a language record
                // exists.
                if (rpList.Count == 0)
                {
                    DoDisplay(rpOptionVal);
                    DoDisplay(rpOptionValLang);
                }
                else
                {
                    rpOptionVal.DataSource = rpList;
                    rpOptionVal.DataBind();

                    if (langInfo != null)
                    {
                        rpList = ProductFunctions.GetEntityLangList(info, langInfo, "optionval");
                        rpOptionValLang.DataSource = rpList;
                        rpOptionValLang.DataBind();
                    }
                }

                DoDisplay(rpOptionValF);

            }

        }

        #endregion


    }
}
