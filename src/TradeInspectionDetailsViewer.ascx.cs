using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;


namespace Welririx.CDR.TradeLicense
{
    /// <summary>
    ///		Summary description for TradeInspectionDetailsViewer.
    /// </summary>
    public class TradeInspectionDetailsViewer : System.Web.UI.UserControl
    {
        /// <summary>
        /// Field names must match the control ids in the viewer markup, or these fields stay null.
        /// </summary>
        protected Welririx.UI.Web.Controls.GridColumn gcKey;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn1;
        protected Welririx.UI.Web.Controls.Grid gridInspectionDetails;
        protected Welririx.UI.Web.Controls.Grid gridDetails;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Put user code to initialize the page here
        }

        #region Web Form Designer generated code
        /// <summary>
        /// Runs InitializeComponent before base.OnInit, as in the other user controls.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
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
