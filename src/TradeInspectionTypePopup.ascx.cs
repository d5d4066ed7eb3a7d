/*
 * Code-behind for the inspection-type popup form that the popup search applet loads as
 * TradeInspectionTypePopup.ascx, declaring its filter boxes, result grid, grid columns and address
 * container as protected fields; initialisation only subscribes an empty Page_Load handler.
 */
namespace Welririx.CDR.TradeLicense
{
    using Welririx.Search;
    using Welririx.UI.Web.Controls;
    using System;
    using System.Web.UI.WebControls;

    public abstract class TradeInspectionTypePopup : System.Web.UI.UserControl
    {
        /// <summary>
        /// The popup applet looks this checkbox up by decorated name; when it is checked, or cannot
        /// be found, the search keeps only inspection types whose effective date is null or not
        /// after today and whose expire date is null or after today.
        /// </summary>
        protected Welririx.UI.Web.Controls.CheckBox ckEffectiveOnly;
        protected Welririx.UI.Web.Controls.EditBox ebInspType;
        protected Welririx.UI.Web.Controls.Grid gdSearch;
        protected Welririx.UI.Web.Controls.GridColumn gcApplKey;
        protected Welririx.UI.Web.Controls.GridColumn gcDescription;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn1;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn10;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn2;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn3;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn4;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn5;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn6;
        protected Welririx.UI.Web.Controls.SearchGridLayout RG;
        protected Welririx.UI.Web.Controls.UserControlContainer uccAddress;

        protected TradeInspectionTypePopup()
        {
        }

        private void ebWorkType_TextChanged(object sender, EventArgs e)
        {
        }

        private void InitializeComponent()
        {
            base.Load += new EventHandler(this.Page_Load);
        }

        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        private void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
