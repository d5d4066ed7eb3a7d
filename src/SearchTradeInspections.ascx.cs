/*
 * Code-behind for the user control that searches trade inspections. It declares protected fields
 * for the controls in its markup: edit boxes and a check box for search criteria, search ranges
 * for dates and the inspection number, the results grid with its columns, a navigation bar and a
 * delete menu command. ASP.NET fills each field from the markup control whose ID matches its name.
 * OnInit attaches Page_Load to the Load event, and Page_Load is empty, so this class adds no
 * behavior of its own.
 */
#pragma warning disable 1591,1573
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.CDR.TradeLicense;
using Welririx.Core.AccessControl;
using Welririx.Core.Data;

namespace Welririx.CDR.TradeLicense
{
    /// <summary>
    /// Abstract: the class the page parser generates from the markup derives from it and is the one
    /// created at run time.
    /// </summary>
    public abstract class SearchTradeInspections : System.Web.UI.UserControl
    {
        protected Welririx.UI.Web.Controls.EditBox ebApplType;
        protected Welririx.UI.Web.Controls.EditBox ebPriority;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn1;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn2;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn3;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn4;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn5;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn10;
        protected Welririx.UI.Web.Controls.GridColumn gcReviewNo;
        protected Welririx.UI.Web.Controls.EditBox ebInspBy;
        protected Welririx.UI.Web.Controls.EditBox ebInspType;
        protected Welririx.UI.Web.Controls.Grid gTradeInspections;
        protected Welririx.UI.Web.Controls.GridColumn gcInspApplKey;
        protected Welririx.UI.Web.Controls.GroupBox gbSearchCriteria;
        protected Welririx.UI.Web.Controls.NavigationBar nbSearchTradeInsp;
        protected Welririx.UI.Web.Controls.EditBox ebApplName;
        protected Welririx.UI.Web.Controls.EditBox ebResult;
        protected Welririx.UI.Web.Controls.EditBox ebAssignedTo;
        /// <summary>
        /// Search ranges give a from and to pair for each date criterion and for the inspection
        /// number.
        /// </summary>
        protected Welririx.UI.Web.Controls.SearchRange srCallDate;
        protected Welririx.UI.Web.Controls.SearchRange srScheduledDate;
        protected Welririx.UI.Web.Controls.SearchRange srStartedDate;
        protected Welririx.UI.Web.Controls.SearchRange srCompletedDate;
        protected Welririx.UI.Web.Controls.SearchRange srInspNo;
        protected Welririx.UI.Web.Controls.EditBox ebApNumber;
        protected Welririx.UI.Web.Controls.Button button1;
        protected Welririx.UI.Web.Controls.MenuCommand mcDeleteInspection;
        protected Welririx.UI.Web.Controls.CheckBox cbNoResultRecorded;
        protected Welririx.UI.Web.Controls.GridColumn gcAddress;
        protected Welririx.UI.Web.Controls.UserControlContainer UserControlContainer2;
        protected Welririx.UI.Web.Controls.Label lblAddress;
        protected Welririx.UI.Web.Controls.SearchGridLayout RG;

        /// <summary>
        /// These fields are set only if the markup has controls with matching IDs; otherwise they
        /// stay null.
        /// </summary>
        protected Welririx.UI.Web.Controls.SearchRange srMobileDate;
        protected Welririx.UI.Web.Controls.EditBox ebMobileEmployee;
        protected Welririx.UI.Web.Controls.EditBox ebGroupName;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn6;

        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        #region Web Form Designer generated code

        /// <summary>
        /// InitializeComponent must run before base.OnInit so the Load handler is attached before
        /// the load phase.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
