/*
 * Code-behind for the parcel variant of the inspection scheduling search form, which the search
 * applet loads instead of the plain form when the trade-license template's property option is
 * Parcel. It declares the form's controls as protected fields, and its only runtime work is
 * subscribing an empty Page_Load handler during initialisation.
 */
namespace Welririx.CDR.TradeLicense
{
    using Welririx.Search;
    using Welririx.UI.Web.Controls;
    using System;
    using System.Web.UI.WebControls;

    public abstract class TradeInspectionScheduleSearchParcel : System.Web.UI.UserControl
    {
        protected Welririx.UI.Web.Controls.Button button1;
        /// <summary>
        /// The search applet finds these two checkboxes and the gTradeInspections grid by
        /// control-value keys ending in these names, so renaming a field silently drops its filter
        /// or its row selection.
        /// </summary>
        protected Welririx.UI.Web.Controls.CheckBox cbUnassignedOnly;
        protected Welririx.UI.Web.Controls.CheckBox cbUnscheduledOnly;
        protected Welririx.UI.Web.Controls.EditBox ebApNumber;
        protected Welririx.UI.Web.Controls.EditBox ebApplType;
        protected Welririx.UI.Web.Controls.EditBox ebAssignedTo;
        protected Welririx.UI.Web.Controls.EditBox ebInspResult;
        protected Welririx.UI.Web.Controls.EditBox ebInspType;
        protected Welririx.UI.Web.Controls.EditBox ebParcel;
        protected Welririx.UI.Web.Controls.EditBox ebParcelArea;
        protected Welririx.UI.Web.Controls.EditBox ebPriority;
        protected Welririx.UI.Web.Controls.EditBox ebSupervisor;
        protected Welririx.UI.Web.Controls.GridColumn gcAppType;
        protected Welririx.UI.Web.Controls.Grid gTradeInspections;
        protected Welririx.UI.Web.Controls.GroupBox gbAPSearchCriteria;
        protected Welririx.UI.Web.Controls.GroupBox gbInspSearchCriteria;
        protected Welririx.UI.Web.Controls.NavigationBar nbSearchTradeAppl;
        protected Welririx.UI.Web.Controls.SearchGridLayout RG;
        protected Welririx.UI.Web.Controls.SearchRange srScheduleDate;

        protected TradeInspectionScheduleSearchParcel()
        {
        }

        private void InitializeComponent()
        {
            base.Load += new EventHandler(this.Page_Load);
        }

        protected override void OnInit(EventArgs e)
        {
            // Subscribing here, before base initialisation, registers Page_Load ahead of the Load
            // event.
            this.InitializeComponent();
            base.OnInit(e);
        }

        private void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
