using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls; 

namespace Welririx.CDR.TradeLicense
{
    /// <summary>
    ///	Tab control - Results.
    /// </summary>

    public abstract class TradeInspViewerResultsTab : System.Web.UI.UserControl
    {
        protected Welririx.UI.Web.Controls.EditBox ebInspBy;
        protected Welririx.UI.Web.Controls.EditBox ebInspStartedDate;
        protected Welririx.UI.Web.Controls.EditBox ebInspStartedTime;
        protected Welririx.UI.Web.Controls.EditBox ebInspComplDate;
        protected Welririx.UI.Web.Controls.EditBox ebInspComplTime;
        protected Welririx.UI.Web.Controls.EditBox ebInspResult;
        protected Welririx.UI.Web.Controls.EditBox ebInspResultDate;
        protected Welririx.UI.Web.Controls.EditBox ebInspResultTime;
        protected Welririx.UI.Web.Controls.EditBox ebInspResultBy;
        protected Welririx.UI.Web.Controls.EditBox ebInspOdometerStart;
        protected Welririx.UI.Web.Controls.EditBox ebInspOdometerStop;
        protected Welririx.UI.Web.Controls.EditBox ebInspHrs;
        protected Welririx.UI.Web.Controls.EditBox ebInspSameTripInsp;

        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        #region Web Form Designer generated code
        /// <summary>
        /// Wires Page_Load before base initialisation so that the Load event reaches it.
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
