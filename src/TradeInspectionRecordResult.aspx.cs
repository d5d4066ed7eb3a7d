using System;
using System.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.TradeLicense
{
    /// <summary>
    /// Record result page for a trade license inspection.
    /// </summary>
    public class TradeInspectionRecordResult : InfoViewerPage
    {
        /// <summary>
        /// Control fields for the record result markup; ids must match the declarations in
        /// TradeInspectionRecordResult.aspx.
        /// </summary>
        protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
        protected Welririx.UI.Web.Controls.EditBox ebReviewNo;
        protected Welririx.UI.Web.Controls.EditBox ebLicenseNumber;
        protected Welririx.UI.Web.Controls.EditBox ebInspectionType;
        protected Welririx.UI.Web.Controls.TabPane tpResultInfo;
        protected Welririx.UI.Web.Controls.TabPage tpgProblems;
        protected Welririx.UI.Web.Controls.EditBox ebInspectionNo;
        protected Welririx.UI.Web.Controls.Button button1;
        protected Welririx.UI.Web.Controls.Button button2;
        protected Welririx.UI.Web.Controls.TabPage tpgAttachments;
        protected Welririx.UI.Web.Controls.EditBox ebInspTypeNo;
        protected Welririx.UI.Web.Controls.EditBox ebLocation;
        protected Welririx.UI.Web.Controls.TabPage tpgApplViewer9;
        protected Welririx.UI.Web.Controls.Label lblMobileInfo;
        /// <summary>
        /// Navigation bar for this page; the page class defines no handlers for it.
        /// </summary>
        protected Welririx.UI.Web.Controls.NavigationBar nbTradeInspectionRecordResult;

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
            // InitializeComponent sets HeaderTitle and attaches Page_Load before the base
            // InfoViewerPage initialisation runs.
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.HeaderTitle = "Trade License Inspection - Record Result InfoViewer";
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
