/*
 * Code-behind for the trade license inspection search popup user control. It holds the grid, the
 * columns, the search criteria group, the inspection number range and the layout control declared
 * for it, and attaches an empty Load handler, so it adds no behavior of its own beyond
 * UserControl.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using Welririx.UI.Web.Controls;
using Welririx.CDR.TradeLicense;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Business;

using Welririx.Core.Data.Paging;
using System.Security.Principal;
using Welririx.Search;

namespace Welririx.CDR.TradeLicense
{
    /// <summary>
    ///        Trade license inspection search popup user control.
    /// </summary>
    public abstract class TradeInspectionPopup : System.Web.UI.UserControl
    {
        /// <summary>
        /// Protected fields that ASP.NET binds to the controls with matching IDs in the control's
        /// markup; nothing in this class reads them.
        /// </summary>
        protected Welririx.UI.Web.Controls.GridColumn gridColumn1;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn2;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn3;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn4;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn5;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn10;
        protected Welririx.UI.Web.Controls.GridColumn gcApplKey;
        protected Welririx.UI.Web.Controls.Grid gdSearch;
        protected Welririx.UI.Web.Controls.UserControlContainer uccAddress;
        protected Welririx.UI.Web.Controls.GroupBox gbSearchCriteria;
        protected Welririx.UI.Web.Controls.SearchRange srInspNo;
        protected Welririx.UI.Web.Controls.SearchGridLayout RG;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn6;


        /// <summary>
        /// Attached to Load in InitializeComponent; it performs no work.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {



        }

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // InitializeComponent runs first, so the Load handler is attached before base
            // initialization continues.
            base.OnInit(e);
        }

        /// <summary>
        ///        Required method for Designer support - do not modify
        ///        the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        private void ebWorkType_TextChanged(object sender, System.EventArgs e)
        {

        }

    }
}
